/*
 * Fades a CanvasGroup's alpha by playing queued fade requests one after another. The static Fade
 * enqueues a FadeEvent and starts the handler coroutine on the live instance if none is running.
 * The handler publishes each event on the fader's chapter, waits the event's time, then runs its
 * callback. The instance's subscriber turns each event into a DOTween alpha tween: to 1 when
 * FadeIn is true, to 0 otherwise.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using StorybookEventsNS;
using System;


[RequireComponent(typeof(CanvasGroup))]
public class BlackFader : MonoBehaviour
{
	static public string _Fade = "BlackFader";
	static public int FadeHash = _Fade.GetHashCode();

	/// <summary>
	/// Static, so requests made before any instance wakes are kept; they play on the first Fade
	/// call made once an instance exists, because Awake does not start the handler.
	/// </summary>
	static private Queue<FadeEvent> FadeQueue = new Queue<FadeEvent>();
	static private bool InCoroutene = false;

	void Awake()
	{
		Instance = this;
		Group = GetComponent<CanvasGroup>();
		StoryBook.Chapter(FadeHash).Subscribe<FadeEvent>(Fade);

	}
	void OnDestroy()
	{
		StoryBook.Chapter(FadeHash).Unsubscribe<FadeEvent>(Fade);
		InCoroutene = false;
	}
	void Fade(IPage page)
	{
		FadeEvent fe = page as FadeEvent;

		float alpha = 0.0f;
		if (fe.FadeIn)
			alpha = 1.0f;

		Group.DOFade(alpha, fe.Time);
	}

	static public void Fade(bool bFadeIn, float fTime = 1.0f, Action onFadeComplete = null)
	{
		FadeQueue.Enqueue(new FadeEvent(bFadeIn, fTime, onFadeComplete));
		if (!InCoroutene && Instance)
		{
			Instance.StartCoroutine(FadeQueueHandler());
		}	
	}

	static public WaitForSeconds WaitForFade(bool bFadeIn, float fTime = 1.0f)
	{
		Fade(bFadeIn, fTime);
		return new WaitForSeconds(fTime);
	}


	static System.Collections.IEnumerator FadeQueueHandler()
	{
		Instance.Group.blocksRaycasts = true;
		// Set before the first yield, so Fade calls made while the queue drains only enqueue, and
		// the running loop plays them instead of a second handler starting.
		InCoroutene = true;
		while (FadeQueue.Count > 0)
		{
			FadeEvent fe = FadeQueue.Dequeue();
			StoryBook.Chapter(FadeHash).Set(fe);
			yield return new WaitForSeconds(fe.Time);
			if (fe.OnFadeComplete != null)
			{
				fe.OnFadeComplete();
			}
		}
		InCoroutene = false;
		Instance.Group.blocksRaycasts = false;
	}

	private CanvasGroup Group;
	private static BlackFader Instance;
}


public class FadeEvent : IPage
{
	public FadeEvent(bool fadein, float time, Action onFadeComplete)
	{
		Time = time;
		FadeIn = fadein;
		OnFadeComplete = onFadeComplete;
	}
	public float Time { get; private set; }
	public bool FadeIn { get; private set; }
	public Action OnFadeComplete { get; private set; }
}
