/*
 * Gathers six GameObject prefab references, assigned in the Unity inspector, on one component that
 * other code can read them from.
 */
using UnityEngine;

public class PrefabLibrary : MonoBehaviour 
{
    [SerializeField]
    public GameObject HumanPrefab;

    [SerializeField]
    public GameObject GodPrefab;

    [SerializeField]
    public GameObject GodManagerPrefab;

    [SerializeField]
    public GameObject InputControllerPrefab;

    [SerializeField]
    public GameObject CanvasePrefab;
    
    [SerializeField]
    public GameObject FSMPrefab;
}
