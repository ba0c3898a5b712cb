/*
 * The start and the game loop: makes the input controller and the canvas, starts the machine
 * with the splash screen, then each frame processes the StoryBook and updates the machine.
 */
using UnityEngine;
using StorybookEventsNS;
using FSMLibraryNS;

public class FSMConstructor : MonoBehaviour, IFSMConstructor
{
    static public string _Chapter = "FSMConstructor";
    static public int _ChapterHash = _Chapter.GetHashCode();
    static public Transform _Canvas;

    public string Chapter { get { return _Chapter; } }
    public int ChapterHash { get { return _ChapterHash; } }

    void Start()
    {
        PrefabLibrary prefabs = FindObjectOfType<PrefabLibrary>();

        Instantiate(prefabs.InputControllerPrefab);
        _Canvas = Instantiate(prefabs.CanvasePrefab).transform;

        Build();
    }

    void Update()
    {
        StoryBook.Process();
        FSMLibrary.Chapter(_ChapterHash).Update();
    }

    void OnDestroy()
    {
        Destroy();
    }

    public void Build()
    {
        FSMLibrary.Chapter(_ChapterHash).ChangeState(typeof(SplashScreenState));
    }

    public void Destroy()
    {
        FSMLibrary.Chapter(_ChapterHash).Clear();
    }
}
