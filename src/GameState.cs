/*
 * Runs the rounds once the joined joysticks arrive as passthrough. OnEnter makes one human per
 * joystick, the god objects and the event bindings, and Update starts a round once _fRoundStart
 * has passed. StartRound spawns and resets every human, gives the god role to _GodHuman and leaves
 * the rest in _InRound. ReadPage pauses the game, ends a round on a sacrifice, or removes a dead
 * runner and ends the round when none is left, and OnExit undoes what OnEnter and the rounds made.
 */
using UnityEngine;
using System.Collections.Generic;
using StorybookEventsNS;
using FSMLibraryNS;
using InputEvents;

/**
* FSM state for the game: rounds in which one player is god and the others race to the altar.
*/
public class GameState : BaseState, IReader
{
    static public string GAME_EVENT_CHAPTER = "GameEvents";
    static public int GAME_EVENT_CHAPTER_HASH = GAME_EVENT_CHAPTER.GetHashCode();

    // how long the cut scene or the last death shows
    private const float ROUND_END_TIME = 2.0f;

    /// <summary>
    /// OnEnter loops over this, so the passthrough must arrive first; anything other than a
    /// JoystickBinding[] leaves it null.
    /// </summary>
    private JoystickBinding[] _Players;

    private List<HumanInput> _Humans = new List<HumanInput>();
    /// <summary>
    /// The runners still racing: every human but the god, less those killed this round.
    /// </summary>
    private List<HumanInput> _InRound = new List<HumanInput>();
    private HumanInput _GodHuman;

    private GameObject _God;
    private GodManager _GodManager;
    private CCameraMove _Camera;

    // when the next round starts, below 0 while a round runs
    private float _fRoundStart;

    public override void RetrievePassthrough(params object[] _PassthroughObjects)
    {
        _Players = _PassthroughObjects as JoystickBinding[];
    }

    public override void OnEnter()
    {
        base.OnEnter();

        BlackFader.Fade(false, 1.0f, null);

        PrefabLibrary prefabs = MonoBehaviour.FindObjectOfType<PrefabLibrary>();
        MaterialHolder matHold = MonoBehaviour.FindObjectOfType<MaterialHolder>();

        foreach (JoystickBinding bind in _Players)
        {
            HumanInput human = Object.Instantiate(prefabs.HumanPrefab).GetComponent<HumanInput>();

            human.FocusedJoystick = bind;
            human.Index = matHold.GiveIndex();
            human.GetComponent<MeshRenderer>().material = matHold.m_Mats[human.Index];

            _Humans.Add(human);
        }

        // the first joined player is the first god
        _GodHuman = _Humans[0];

        _God = Object.Instantiate(prefabs.GodPrefab);
        _GodManager = Object.Instantiate(prefabs.GodManagerPrefab).GetComponent<GodManager>();
        _Camera = MonoBehaviour.FindObjectOfType<CCameraMove>();

        BindKeys(true);

        // on the next update, once the new objects have started
        _fRoundStart = Time.time;
    }

    public override void Update()
    {
        base.Update();

        // A round starts on the first update after _fRoundStart: a round won at time 10 sets it to
        // 12, and StartRound runs on the first frame past 12.
        if (_fRoundStart >= 0 && Time.time > _fRoundStart)
        {
            StartRound();
        }
    }

    private void StartRound()
    {
        // It is set below 0 first, so Update starts no more rounds and ReadPage takes round events
        // again.
        _fRoundStart = -1.0f;

        Vector3[] spawns = MonoBehaviour.FindObjectOfType<CSpawnPositions>().SpawnPositions(_Humans.Count);

        for (int i = 0; i < _Humans.Count; ++i)
        {
            _Humans[i].gameObject.SetActive(true);
            // Runners killed in the last round were disabled, so every human is re-enabled, moved
            // and stopped.
            _Humans[i].enabled = true;
            _Humans[i].transform.position = spawns[i];
            _Humans[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            _Humans[i].GetComponent<CPlayer>().StartInputCD();
        }

        _GodManager.ForceRefresh();
        _GodManager.SetGod(_GodHuman);

        // the god's own character takes no part in the round
        _GodHuman.gameObject.SetActive(false);
        _GodHuman.GetComponent<CPlayer>().TurnOffCut();

        _InRound = new List<HumanInput>(_Humans);
        // A fresh copy each round, so deaths in one round do not carry over to the next.
        _InRound.Remove(_GodHuman);

        _Camera.Reset();
        _Camera.Play();

        MonoBehaviour.FindObjectOfType<CAudioMan>().PlayGameState();
    }

    public void ReadPage(IPage page)
    {
        // Pages are ignored unless this state is running, so nothing reacts while the pause state
        // is pushed on top.
        if (RunningState != RunningState.Running)
            return;

        if (page is KeyInputEvent)
        {
            // The options check comes before the round-over check, so pausing also works between
            // rounds.
            FSMLibrary.Chapter(FSMConstructor._ChapterHash).PushState(typeof(PauseState), JoystickIDs());
        }
        else if (_fRoundStart >= 0)
        {
            // the round is over already
        }
        else if (page is SacrificeCollisionEvent)
        {
            MonoBehaviour.FindObjectOfType<CAudioMan>().PlayWinState();
            _Camera.Pause();

            // The human from the sacrifice event becomes the next god, and the next round starts
            // ROUND_END_TIME later.
            _GodHuman = (page as SacrificeCollisionEvent).Human;
            _fRoundStart = Time.time + ROUND_END_TIME;
        }
        else if (page is ScreenDeathCollisionEvent)
        {
            HumanInput human = (page as ScreenDeathCollisionEvent).Human;

            // Remove fails for the god and for runners already dead, so a second death event for
            // the same human does nothing.
            if (!_InRound.Remove(human))
                return;

            human.GetComponent<CPlayer>().PlayDeath();
            human.enabled = false;
            human.GetComponent<Rigidbody>().velocity = Vector3.zero;

            // With the last runner dead the god wins and keeps the role, since _GodHuman is left
            // unchanged.
            if (_InRound.Count == 0)
            {
                _GodHuman.GetComponent<CPlayer>().WonAsGod();
                _fRoundStart = Time.time + ROUND_END_TIME;
            }
        }
    }

    public override void OnPause()
    {
        SetControls(false);
    }

    public override void OnResume()
    {
        SetControls(true);
    }

    // the round stands still while paused
    private void SetControls(bool bOn)
    {
        if (bOn)
            _Camera.Play();
        else
            _Camera.Pause();

        // Only the runners are touched, so the dead stay disabled after a resume.
        foreach (HumanInput human in _InRound)
            human.enabled = bOn;

        _God.SetActive(bOn);
    }

    public override void OnExit()
    {
        base.OnExit();

        BindKeys(false);

        foreach (HumanInput human in _Humans)
            Object.Destroy(human.gameObject);
        // and the rocks
        foreach (CPushable pushable in Object.FindObjectsOfType<CPushable>())
            Object.Destroy(pushable.gameObject);
        Object.Destroy(_God);
        Object.Destroy(_GodManager.gameObject);

        _Camera.Reset();
    }

    private void BindKeys(bool bBind)
    {
        InputBehavior inputB = MonoBehaviour.FindObjectOfType<InputBehavior>();
        Chapter events = StoryBook.Chapter(GAME_EVENT_CHAPTER_HASH);

        if (bBind)
        {
            events.Subscribe<SacrificeCollisionEvent>(this);
            events.Subscribe<ScreenDeathCollisionEvent>(this);
        }
        else
        {
            events.Unsubscribe<SacrificeCollisionEvent>(this);
            events.Unsubscribe<ScreenDeathCollisionEvent>(this);
        }

        foreach (string sJoy in JoystickIDs())
        {
            if (bBind)
            {
                // Button 9 of each joined joystick acts as options and is reported on release
                // under the bind key joystick ID plus options, such as Joystick1options.
                inputB.RegisterKey(sJoy + "options", JoystickAssigner.JoystickKeycode(sJoy, 9), BroadcastKeyState.RELEASED);
                StoryBook.Chapter("Input_" + sJoy + "options").Subscribe<KeyInputEvent>(this);
            }
            else
            {
                inputB.UnregisterKey(sJoy + "options", JoystickAssigner.JoystickKeycode(sJoy, 9), BroadcastKeyState.RELEASED);
                StoryBook.Chapter("Input_" + sJoy + "options").Unsubscribe<KeyInputEvent>(this);
            }
        }
    }

    private string[] JoystickIDs()
    {
        // Joystick IDs in join order, such as Joystick1; they also go to the pause state as
        // passthrough.
        return System.Array.ConvertAll(_Players, JoystickAssigner.GetJoyID);
    }
}
