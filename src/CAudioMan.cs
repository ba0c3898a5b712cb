/*
 * Plays one of three serialized music clips through the AudioSource on the same GameObject. Each
 * Play method swaps the clip and restarts playback, so each call replaces whatever was playing.
 */
using UnityEngine;

public class CAudioMan : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_MainMenu;
    [SerializeField]
    private AudioClip m_Gameplay;
    [SerializeField]
    private AudioClip m_Win;

    AudioSource m_Source;
    
	// Use this for initialization
	void Start ()
    {
        // Start must run before any Play call, since m_Source stays null until then.
        m_Source = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void PlayMainMenu()
    {
        m_Source.clip = m_MainMenu;
        m_Source.Play();
    }

    public void PlayGameState()
    {
        m_Source.clip = m_Gameplay;
        m_Source.Play();
    }

    public void PlayWinState()
    {
        m_Source.clip = m_Win;
        m_Source.Play();
    }
}
