/*
 * The host, in place of the engine's editor and player: builds the scene and its prefabs in code
 * (blank art and sound), plugs in joysticks, runs frames of 1/30 s and plays the input lines. The
 * slope runs up along x under a camera looking down; with no floor, rocks sink slowly and the
 * edges and the altar are tall.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Every step of the host advances time by this much, and wait turns seconds into whole frames
    /// with it: wait 0.1 runs Math.Round(0.1 / FRAME) = 3 frames.
    /// </summary>
    public const float FRAME = 1f / 30f;
    /// <summary>
    /// Non-public fields are included so that Set and the clip loop in Build reach private
    /// serialized fields as well as public ones.
    /// </summary>
    const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static void Main(string[] args)
    {
        // The first argument is the number of joysticks, and 2 when none is given; each line read
        // from standard input then runs as a command until input ends.
        Build(args.Length > 0 ? int.Parse(args[0]) : 2);
        for (string szLine; (szLine = Console.ReadLine()) != null; )
            Run(szLine);
    }

    public static void Build(int nJoysticks)
    {
        // Joysticks are plugged before anything else so that JoystickAssigner, whose Awake reads
        // the engine's joystick names, sees them when the input controller is instantiated.
        for (int i = 1; i <= nJoysticks; ++i)
            EngineHost.PlugJoystick("Joystick " + i);

        GameObject human = EngineHost.Prefab("Human");
        CPlayer player = Set(human.AddComponent<CPlayer>(), "m_fSpeed", 10f, "m_fSLOWDOWNRATE", 60f);
        player.m_ASource = human.AddComponent<AudioSource>();
        player.m_AFootSource = human.AddComponent<AudioSource>();
        human.AddComponent<HumanInput>();
        human.AddComponent<Rigidbody>();
        // The Rigidbody is added first, so Box makes this a solid collider 1 along x, 1 across z
        // and 3 high; the rock below is built in the same order.
        Box(human, 1, 1, 3);
        human.AddComponent<MeshRenderer>();
        Child(human, "Animation", 0, 0).AddComponent<Animator>();

        GameObject god = EngineHost.Prefab("God");
        god.AddComponent<GodInput>();
        Set(god.AddComponent<CGod>(), "m_Pushables", new List<CPushable>());
        GameObject godManager = EngineHost.Prefab("GodManager");
        godManager.AddComponent<GodManager>();
        GameObject inputController = EngineHost.Prefab("InputController");
        inputController.AddComponent<InputBehavior>();
        inputController.AddComponent<JoystickAssigner>();

        GameObject canvas = EngineHost.Prefab("Canvas");
        // Panel leaves a panel made straight under Canvas inactive and any deeper one active, so
        // the splash screen, main menu and pause menu start hidden with their contents ready to
        // show.
        GameObject splash = Panel(canvas, "SplashScreen");
        Panel(splash, "Splash1").AddComponent<Image>();
        Panel(splash, "Splash2").AddComponent<Image>();
        Panel(Panel(canvas, "MainMenu"), "text_PressToPlay").AddComponent<Text>().text = "Press to play";
        Panel(Panel(canvas, "PauseMenu"), "text_Paused").AddComponent<Text>().text = "Paused";
        GameObject fader = Panel(canvas, "BlackFader");
        fader.SetActive(true);
        fader.AddComponent<BlackFader>();
        GameObject fsm = EngineHost.Prefab("FSM");
        fsm.AddComponent<FSMConstructor>();

        GameObject rock = EngineHost.Prefab("Rock");
        rock.tag = "Rock";
        rock.AddComponent<CPushable>();
        rock.AddComponent<HACKFakeGravity>().speed = 0.5f;
        rock.AddComponent<Rigidbody>();
        Box(rock, 1, 1, 1);

        GameObject camera = Child(null, "Main Camera", 0, 0);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 200, 0);
        camera.AddComponent<Camera>();
        CCameraMove cameraMove = camera.AddComponent<CCameraMove>();
        cameraMove.m_vStart = camera.transform.position;
        cameraMove.m_vEnd = new Vector3(40, 200, 0);
        // Conts is a trigger, since the camera has no Rigidbody, and is 20 along x, 40 across z
        // and 100 high.
        cameraMove.Conts = Box(camera, 20, 40);
        // Child cancels the camera's height of 200, so both edges sit at height 0, FrontEdge 9
        // ahead of the camera in x and BackEdge 10 behind; both are 40-deep, 100-high triggers.
        Set(Box(Child(camera, "FrontEdge", 9, 0), 1, 40).gameObject.AddComponent<CScreenPush>(), "cammo", cameraMove);
        Box(Child(camera, "BackEdge", -10, 0), 1, 40).gameObject.AddComponent<CScreenDeath>();

        Child(null, "CutSceneCamera", 50, 0).AddComponent<Camera>().depth = -2;
        Child(null, "USE", 50, 0);
        Child(null, "ShittyArrow", 0, -6).AddComponent<MeshRenderer>().material = new Material();
        Child(null, "MaterialHolder", 0, 0).AddComponent<MaterialHolder>().m_Mats = new List<Material>
        {
            new Material { name = "Red", color = new Color(1, 0, 0) },
            new Material { name = "Blue", color = new Color(0, 0, 1) },
            new Material { name = "Green", color = new Color(0, 1, 0) },
            new Material { name = "Yellow", color = new Color(1, 1, 0) },
        };
        GameObject audioMan = Child(null, "AudioMan", 0, 0);
        audioMan.AddComponent<AudioSource>();
        audioMan.AddComponent<CAudioMan>();
        // This resizes the BoxCollider found on the spawn positions object to 1 along x, 1 high
        // and 6 across z.
        Child(null, "SpawnPositions", 0, 0).AddComponent<CSpawnPositions>().GetComponent<BoxCollider>().size = new Vector3(1, 1, 6);

        GameObject spawner = Child(null, "RockSpawner", 20, 0);
        // Both boxes are triggers because the spawner has no Rigidbody: the spawn box is 2 along
        // x, 8 across z and 2 high, and the marker constraints are 0 by 8 and 100 high.
        Set(spawner.AddComponent<RockSpawner>(), "RockPrefab", rock, "_SpawnBox", Box(Child(spawner, "SpawnBox", 0, 0), 2, 8, 2),
            "_SpawnMarkerConstraints", Box(spawner, 0, 8), "SpawnMarker", Child(spawner, "Marker", 0, 0), "SpawnStrength", 10f);
        Box(Child(null, "Altar", 30, 0), 2, 10).gameObject.AddComponent<CSacraficeObj>();

        Set(Child(null, "PrefabLibrary", 0, 0).AddComponent<PrefabLibrary>(), "HumanPrefab", human, "GodPrefab", god,
            "GodManagerPrefab", godManager, "InputControllerPrefab", inputController, "CanvasePrefab", canvas, "FSMPrefab", fsm);

        // blank clips, named for the fields that hold them
        foreach (MonoBehaviour mb in new MonoBehaviour[] { player, audioMan.GetComponent<CAudioMan>() })
        {
            // Every AudioClip field, public or private, gets a clip named after the field without
            // its first two characters, so a field m_Step would hold a clip named Step.
            foreach (FieldInfo field in mb.GetType().GetFields(FIELDS).Where(f => f.FieldType == typeof(AudioClip)))
                field.SetValue(mb, new AudioClip { name = field.Name.Substring(2) });
        }
        // Only the FSM prefab is instantiated here; its FSMConstructor instantiates the input
        // controller and canvas when it starts, and the states make the rest.
        UnityEngine.Object.Instantiate(fsm);
    }

    // sets serialized fields by name, as the inspector does
    static T Set<T>(T target, params object[] namesAndValues)
    {
        // Arguments come in name and value pairs, so an odd count makes the last name read past
        // the end of the array.
        for (int i = 0; i < namesAndValues.Length; i += 2)
            target.GetType().GetField((string)namesAndValues[i], FIELDS).SetValue(target, namesAndValues[i + 1]);
        return target;
    }

    // at x, z from the parent, on the slope
    static GameObject Child(GameObject parent, string szName, float x, float z)
    {
        GameObject go = new GameObject(szName);
        go.transform.SetParent(parent ? parent.transform : null);
        // The local height is minus the parent's world height, so a child of the camera at 200
        // lands at height 0; a root object is placed at (x, 0, z).
        go.transform.localPosition = new Vector3(x, parent ? -parent.transform.position.y : 0, z);
        return go;
    }

    static GameObject Panel(GameObject parent, string szName)
    {
        GameObject go = new GameObject(szName, typeof(RectTransform));
        go.transform.SetParent(parent.transform);
        go.SetActive(parent.name != "Canvas");
        return go;
    }

    static BoxCollider Box(GameObject go, float fWidth, float fDepth, float fHeight = 100)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(fWidth, fHeight, fDepth);
        // Whether the box is a trigger is fixed here by the Rigidbody present at this moment, so a
        // Rigidbody added afterwards leaves it a trigger.
        box.isTrigger = !go.GetComponent<Rigidbody>();
        return box;
    }

    public static void Frames(int nFrames)
    {
        for (int i = 0; i < nFrames; ++i)
            EngineHost.Step(FRAME);
    }

    static float Number(string szNumber) { return float.Parse(szNumber, CultureInfo.InvariantCulture); }

    public static void Run(string szLine)
    {
        // Empty entries are dropped, so extra spaces are harmless and a blank line does nothing;
        // any other unknown command throws FormatException carrying the line.
        string[] words = szLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string szCommand = words.Length > 0 ? words[0] : "";
        // Each word after press is parsed as a KeyCode name, and an unknown name throws; an axis
        // keeps its value until it is set again, since the step never resets axes.
        if (szCommand == "wait")
            Frames((int)Math.Round(Number(words[1]) / FRAME));
        else if (szCommand == "press")
            Array.ForEach(words, szKey => { if (szKey != "press") EngineHost.Press(Enum.Parse<KeyCode>(szKey)); });
        else if (szCommand == "axis")
            EngineHost.SetAxis(words[1], Number(words[2]));
        else if (szCommand == "click")
            EngineHost.Click(1, new Vector3(Number(words[1]), Number(words[2]), 0));
        else if (szCommand == "look")
            Console.Write(Look());
        else if (szCommand != "")
            throw new FormatException(szLine);
        // Held keys and clicks are cleared at the end of every step, so press and click run
        // exactly one frame to let the game see them; axis runs none.
        if (szCommand == "press" || szCommand == "click")
            Frames(1);
    }

    // what the screen shows
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        GameObject[] objects = EngineHost.SceneObjects();
        GodInput god = UnityEngine.Object.FindObjectOfType<GodInput>();
        // Only objects active in the hierarchy are shown: a CanvasGroup marks the fader, a Graphic
        // with alpha 0 prints nothing, and other UI objects such as bare panels are skipped.
        foreach (GameObject go in objects.Where(go => go.activeInHierarchy))
        {
            MeshRenderer renderer = go.GetComponent<MeshRenderer>();
            Graphic graphic = go.GetComponent<Graphic>();
            if (go.GetComponent<CanvasGroup>())
                sb.AppendLine("fader alpha " + go.GetComponent<CanvasGroup>().alpha.ToString("F2"));
            else if (graphic)
                sb.Append(graphic.color.a > 0 ? go.transform.parent.gameObject.name + "/" + go.name + " alpha " + graphic.color.a.ToString("F2") + " " + go.GetComponent<Text>()?.text + "\n" : "");
            else if (!(go.transform is RectTransform))
                sb.AppendLine("object " + go.name + " " + go.transform.position + (renderer ? " colour " + renderer.material?.color : "")
                    + (go.GetComponent<Camera>() ? " depth " + go.GetComponent<Camera>().depth : ""));
        }
        // Audio and players are listed from every scene object, inactive ones included, so the
        // god's hidden character still appears, marked god when its joystick is the one GodInput
        // follows.
        foreach (AudioSource source in objects.SelectMany(go => go.GetComponents<AudioSource>()).Where(s => s.isPlaying))
            sb.AppendLine("playing " + source.clip.name + " on " + source.gameObject.name);
        foreach (HumanInput human in objects.Select(go => go.GetComponent<HumanInput>()).Where(h => h))
            sb.AppendLine("player " + JoystickAssigner.GetJoyID(human.FocusedJoystick) + " " + human.GetComponent<MeshRenderer>().material.name
                + " points " + human.GetComponent<CPlayer>().m_Points + (god && god.FocusedJoystick == human.FocusedJoystick ? " god" : ""));
        return sb.ToString();
    }
}
