/*
 * Runs the main menu as a state machine state. On entry it shows the menu panel, starts a looping
 * alpha pulse on the prompt text, plays menu audio and listens for four buttons on every assigned
 * joystick. The first key event it receives starts a fade that is handed ExitState, which switches
 * the machine to JoinGameState. On exit the same keys are unregistered and the same chapters
 * unsubscribed. OnCreate must run before OnEnter, because the menu and text lookups happen only
 * there.
 */
using UnityEngine;
using System;
using StorybookEventsNS;
using FSMLibraryNS;
using DG.Tweening;
using UnityEngine.UI;

/**
* FSM state for the main menu.
*
* There's nothing special here 
*/
public class MainMenuState : BaseState, IReader
{
    private RectTransform _MainMenu;

    // text while menu is being displayed
    private Text _PressToPlayText;

    /// <summary>
    /// Gates the FadeText loop. Clearing it does not cancel the tween already running, but it ends
    /// the chain at the next call.
    /// </summary>
    private bool _bFade;
    /// <summary>
    /// Picks the next alpha target: true means 1.0 and false means 0.75. It flips after every tween
    /// is started.
    /// </summary>
    private bool _bFadeDir;
    /// <summary>
    /// Makes ReadPage act only on the first key event, so further presses during the fade cannot
    /// start a second fade or state change.
    /// </summary>
    private bool _bExiting;

    public override void OnCreate()
    {
        base.OnCreate();

        _MainMenu = Canvas.FindChild("MainMenu") as RectTransform;
        _PressToPlayText = _MainMenu.FindChild("text_PressToPlay").GetComponent<Text>();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        BlackFader.Fade(false, 1.0f, null);

        _MainMenu.gameObject.SetActive(true);

        _bFade = true;
        _bExiting = false;

        // Starts the self-repeating tween chain. _bFade must already be true, or the call returns
        // at once.
        FadeText();

        InputBehavior inputB = MonoBehaviour.FindObjectOfType<InputBehavior>();
        JoystickAssigner ja = MonoBehaviour.FindObjectOfType<JoystickAssigner>();		

        // Each joystick's key names are its ID plus a button name, and the matching StoryBook
        // chapter is that same name with "Input_" in front.
        foreach( JoystickBinding bind in ja.Joysticks )
        {
            string sJoy = JoystickAssigner.GetJoyID( bind );
            
            inputB.RegisterKey( sJoy + "triangle" , JoystickAssigner.JoystickKeycode( sJoy, 4 ), BroadcastKeyState.RELEASED );
            inputB.RegisterKey( sJoy + "square"   , JoystickAssigner.JoystickKeycode( sJoy, 1 ), BroadcastKeyState.RELEASED );
            inputB.RegisterKey( sJoy + "circle"   , JoystickAssigner.JoystickKeycode( sJoy, 3 ), BroadcastKeyState.RELEASED );
            inputB.RegisterKey( sJoy + "cross"    , JoystickAssigner.JoystickKeycode( sJoy, 2 ), BroadcastKeyState.RELEASED );

            // These subscriptions route each released button to ReadPage.
            StoryBook.Chapter( "Input_" + sJoy + "triangle" ).Subscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "square"   ).Subscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "circle"   ).Subscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "cross"    ).Subscribe< InputEvents.KeyInputEvent >( this );
        }

        CAudioMan audioman = GameObject.FindObjectOfType<CAudioMan>();

        audioman.PlayMainMenu();
    }

    public virtual void ReadPage(IPage page)
    {
        if ( _bExiting ) 
            return;

        if ( page is InputEvents.KeyInputEvent )
        {           
            // Set before the fade starts, so events arriving during the one-second fade return
            // early. Only OnEnter sets it back to false.
            _bExiting = true;
            InputEvents.KeyInputEvent ke = page as InputEvents.KeyInputEvent;

            Debug.Log( "Main Menu Input by: " + ke.BindKey );

            // ExitState is passed to the fade call and performs the switch to JoinGameState.
            BlackFader.Fade( true, 1.0f, ExitState );

        }
    }

    private void ExitState()
    {
        //Switch states!
        FSMLibrary.Chapter(FSMConstructor._ChapterHash).ChangeState(typeof(JoinGameState));
    }

    //Create Fade effect by fading in a fading out repeatedly, as if your console was fuzzing
    private void FadeText()
    {
        if ( !_bFade )
            return;

        Color tempColor = _PressToPlayText.color;

        if ( _bFadeDir )
        {
            tempColor.a = 1.0f;
        }
        else
        {
            tempColor.a = 0.75f;
        }

        // Each 0.15 s tween calls FadeText again on completion, so the alpha alternates between
        // 1.0 and 0.75 until _bFade is cleared.
        _PressToPlayText.DOColor( tempColor, 0.15f ).OnComplete( FadeText );

        _bFadeDir = ! _bFadeDir;
    }

    public override void OnExit()
    {
        base.OnExit();

        // Stops the pulse: the tween in flight still finishes, then the next FadeText call
        // returns.
        _bFade = false;
        
        _MainMenu.gameObject.SetActive(false);
        InputBehavior inputB = MonoBehaviour.FindObjectOfType<InputBehavior>();
        JoystickAssigner ja = MonoBehaviour.FindObjectOfType<JoystickAssigner>();		

        // Must mirror OnEnter exactly, with the same key names, button numbers, key state and
        // chapter names, or the handlers stay registered.
        foreach( JoystickBinding bind in ja.Joysticks )
        {
            string sJoy = JoystickAssigner.GetJoyID( bind );
            
            inputB.UnregisterKey( sJoy + "triangle" , JoystickAssigner.JoystickKeycode( sJoy, 4 ), BroadcastKeyState.RELEASED );
            inputB.UnregisterKey( sJoy + "square"   , JoystickAssigner.JoystickKeycode( sJoy, 1 ), BroadcastKeyState.RELEASED );
            inputB.UnregisterKey( sJoy + "circle"   , JoystickAssigner.JoystickKeycode( sJoy, 3 ), BroadcastKeyState.RELEASED );
            inputB.UnregisterKey( sJoy + "cross"    , JoystickAssigner.JoystickKeycode( sJoy, 2 ), BroadcastKeyState.RELEASED );

            StoryBook.Chapter( "Input_" + sJoy + "triangle" ).Unsubscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "square" ).Unsubscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "circle" ).Unsubscribe< InputEvents.KeyInputEvent >( this );
            StoryBook.Chapter( "Input_" + sJoy + "cross" ).Unsubscribe< InputEvents.KeyInputEvent >( this );
        }
    }
}
