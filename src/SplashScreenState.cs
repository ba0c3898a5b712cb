using System.Collections;

using UnityEngine;
using UnityEngine.UI; //make use we include this.
using FSMLibraryNS;
using DG.Tweening;

public class SplashScreenState : BaseState
{
    private Transform _SplashScreen;
    private Image[] _SplashImages;

    private int nCurSplashImage;

    public SplashScreenState():base() { }

    public override void OnCreate()
    {
        base.OnCreate();

        _SplashScreen = Canvas.FindChild("SplashScreen");

        _SplashImages = _SplashScreen.GetComponentsInChildren<Image>();
    }

    public override void OnEnter()
    {        
        _SplashScreen.gameObject.SetActive(true);

        BlackFader.Fade(true, 0, null);

        //When showing, start at the first...
        nCurSplashImage = -1;

        foreach (Image img in _SplashImages)
        {
            img.DOFade(0, 0);
        }

        FadeNextImage();
    }

    public override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            FSMLibrary.Chapter(FSMConstructor._ChapterHash).ChangeState(typeof(MainMenuState));
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        _SplashScreen.gameObject.SetActive(false);

        foreach (Image img in _SplashImages)
        {
            img.DOKill();
        }
    }

    private void FadeNextImage()
    {
        nCurSplashImage++;

        if (nCurSplashImage < _SplashImages.Length)
        {
            _SplashImages[nCurSplashImage].StartCoroutine(HandleSplash(_SplashImages[nCurSplashImage]));
        }
        else
        {
            FSMLibrary.Chapter(FSMConstructor._ChapterHash).ChangeState(typeof(MainMenuState));
        }
    }

    IEnumerator HandleSplash(Image splash)
    {
        float fWaitTime = 1f;
        float fFadeTime = 3f;

        //Start by making the image invisible
        splash.DOFade(0, 0);
        splash.DOFade(1, fFadeTime);

        //wait for it to fade in, plus a little time
        yield return new WaitForSeconds(fFadeTime + fWaitTime);

        //Fade back out and onComplete go to the next splash
        splash.DOFade(0, fFadeTime).OnComplete(FadeNextImage);

        //wait for it to fade out, plus a little time
        yield return new WaitForSeconds(fFadeTime + fWaitTime);
    }
}
