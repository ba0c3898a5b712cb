/*
 * A state-machine state for the pause menu. On entry it shows the menu, binds each player's
 * triangle and circle buttons through InputBehavior and subscribes to their StoryBook chapters; on
 * exit it undoes all of it. ReadPage gets the key events, changing to the main menu on triangle or
 * popping back to the previous state on circle. RetrievePassthrough must supply the joystick IDs
 * before OnEnter runs.
 */
using UnityEngine;
using FSMLibraryNS;
using InputEvents;
using StorybookEventsNS;

public class PauseState : BaseState, IReader
{
    private Transform _PauseMenu;

    /// <summary>
    /// Null until RetrievePassthrough runs; OnEnter and OnExit both iterate it.
    /// </summary>
    private string[] _PlayerJoystickIDs;

    public PauseState():base() { }

    public void ReadPage(IPage page)
    {
        if (page is KeyInputEvent)
        {
            KeyInputEvent kie = page as KeyInputEvent;

            // OnEnter builds key names as the joystick ID plus the button name, so a substring
            // match identifies the button for any player.
            if (kie.BindKey.ToString().Contains("triangle"))
            {
                FSMLibrary.Chapter(FSMConstructor._ChapterHash).ChangeState(typeof(MainMenuState));
            }
            else if (kie.BindKey.ToString().Contains("circle"))
            {
                FSMLibrary.Chapter(FSMConstructor._ChapterHash).PopState();
            }
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();

        _PauseMenu = Canvas.FindChild("PauseMenu");
    }

    public override void OnEnter()
    {
        base.OnEnter();

        _PauseMenu.gameObject.SetActive(true);

        InputBehavior iBehave = MonoBehaviour.FindObjectOfType<InputBehavior>();

        foreach (string strID in _PlayerJoystickIDs)
        {
            // Keys fire on release, and each bound key name reappears in the chapter subscribed
            // below, prefixed with Input_.
            iBehave.RegisterKey(strID + "triangle", JoystickAssigner.JoystickKeycode(strID, 4), BroadcastKeyState.RELEASED);
            iBehave.RegisterKey(strID + "circle", JoystickAssigner.JoystickKeycode(strID, 3), BroadcastKeyState.RELEASED);

            StoryBook.Chapter("Input_" + strID + "triangle").Subscribe<KeyInputEvent>(this);
            StoryBook.Chapter("Input_" + strID + "circle").Subscribe<KeyInputEvent>(this);
        }
    }

    public override void OnExit()
    {
        base.OnExit();

        _PauseMenu.gameObject.SetActive(false);

        InputBehavior iBehave = MonoBehaviour.FindObjectOfType<InputBehavior>();

        foreach (string strID in _PlayerJoystickIDs)
        {
            // Unregistering with the same name, keycode and state as OnEnter keeps the
            // registrations paired; each pause entry registers them again.
            iBehave.UnregisterKey(strID + "triangle", JoystickAssigner.JoystickKeycode(strID, 4), BroadcastKeyState.RELEASED);
            iBehave.UnregisterKey(strID + "circle", JoystickAssigner.JoystickKeycode(strID, 3), BroadcastKeyState.RELEASED);

            StoryBook.Chapter("Input_" + strID + "triangle").Unsubscribe<KeyInputEvent>(this);
            StoryBook.Chapter("Input_" + strID + "circle").Unsubscribe<KeyInputEvent>(this);
        }
    }

    public override void RetrievePassthrough(params object[] _PassthroughObjects)
    {
        base.RetrievePassthrough(_PassthroughObjects);
        
        // The cast succeeds only when the caller passes a string[] as the params array itself;
        // separate arguments arrive as an object[] and give null.
        _PlayerJoystickIDs = _PassthroughObjects as string[];
    }
}
