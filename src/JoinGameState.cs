/*
 * BindKeys registers the release of buttons 2 and 4 of every plugged joystick as cross and
 * triangle and subscribes ReadPage to each, and OnExit undoes the same list. ReadPage finds which
 * joystick a page came from by comparing its bind key with each joystick ID plus the button name.
 * Starting fades to black and only then changes to GameState, passing the joined bindings in join
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using StorybookEventsNS;
using FSMLibraryNS;
using InputEvents;

/**
* FSM state for joining: cross joins a joystick's player; once two or more have joined,
* triangle from one of them starts the game
*/
public class JoinGameState : BaseState, IReader
{
    private List<JoystickBinding> _Joined = new List<JoystickBinding>();

    private bool _bExiting;

    public override void OnEnter()
    {
        base.OnEnter();

        BlackFader.Fade(false, 1.0f, null);

        BindKeys(true);
    }

    public void ReadPage(IPage page)
    {
        KeyInputEvent ke = page as KeyInputEvent;

        // _bExiting stays set once the fade to the game has begun, so presses during the fade
        // neither join nor start again.
        if (_bExiting)
            return;

        foreach (JoystickBinding bind in MonoBehaviour.FindObjectOfType<JoystickAssigner>().Joysticks)
        {
            string sJoy = JoystickAssigner.GetJoyID(bind);

            // For example, releasing cross on the first joystick sets the bind key Joystick1cross,
            // which matches only that joystick's branch.
            if (ke.BindKey == sJoy + "cross" && !_Joined.Contains(bind))
            {
                _Joined.Add(bind);
                Debug.Log("Player joined: " + sJoy);
            }
            else if (ke.BindKey == sJoy + "triangle" && _Joined.Contains(bind) && _Joined.Count >= 2)
            {
                _bExiting = true;
                BlackFader.Fade(true, 1.0f, ExitState);
            }
        }
    }

    private void ExitState()
    {
        // Join order is kept, so the first to join becomes the first god in GameState.
        FSMLibrary.Chapter(FSMConstructor._ChapterHash).ChangeState(typeof(GameState), _Joined.ToArray());
    }

    public override void OnExit()
    {
        base.OnExit();

        BindKeys(false);
    }

    private void BindKeys(bool bBind)
    {
        InputBehavior inputB = MonoBehaviour.FindObjectOfType<InputBehavior>();

        foreach (JoystickBinding bind in MonoBehaviour.FindObjectOfType<JoystickAssigner>().Joysticks)
        {
            string sJoy = JoystickAssigner.GetJoyID(bind);

            foreach (string szButton in new string[] { "cross", "triangle" })
            {
                KeyCode key = JoystickAssigner.JoystickKeycode(sJoy, szButton == "cross" ? 2 : 4);

                if (bBind)
                {
                    inputB.RegisterKey(sJoy + szButton, key, BroadcastKeyState.RELEASED);
                    StoryBook.Chapter("Input_" + sJoy + szButton).Subscribe<KeyInputEvent>(this);
                }
                else
                {
                    inputB.UnregisterKey(sJoy + szButton, key, BroadcastKeyState.RELEASED);
                    StoryBook.Chapter("Input_" + sJoy + szButton).Unsubscribe<KeyInputEvent>(this);
                }
            }
        }
    }
}
