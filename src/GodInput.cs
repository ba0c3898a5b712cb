/*
 * Drives the RockSpawner from the god's joystick: the stick moves the marker, cross drops a rock
 * at it, square one at random.
 */
using UnityEngine;

public class GodInput : MonoBehaviour
{
    public JoystickBinding FocusedJoystick;

    private RockSpawner _Spawner;

    void Start()
    {
        _Spawner = FindObjectOfType<RockSpawner>();
    }

    void Update()
    {
        if (FocusedJoystick == null)
        {
            return;
        }

        string sJoy = JoystickAssigner.GetJoyID(FocusedJoystick);

        _Spawner.MoveMarker(new Vector3(Input.GetAxis(sJoy + "Horizontal"), 0, Input.GetAxis(sJoy + "Vertical")) * Time.deltaTime);

        if (Input.GetKeyDown(JoystickAssigner.JoystickKeycode(sJoy, 2)))
        {
            _Spawner.CreateRockAtMarker();
        }
        if (Input.GetKeyDown(JoystickAssigner.JoystickKeycode(sJoy, 1)))
        {
            _Spawner.CreateRockRandom();
        }
    }
}
