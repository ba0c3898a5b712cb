/*
 * Drives a human's CPlayer from its joystick: the stick moves, cross dashes, square pushes.
 */
using UnityEngine;

public class HumanInput : MonoBehaviour
{
    public JoystickBinding FocusedJoystick;
    public int Index;

    private CPlayer _Player;

    void Start()
    {
        _Player = GetComponent<CPlayer>();
    }

    void Update()
    {
        // FocusedJoystick must be set before the first Update; GameState sets it right after
        // instantiating the human.
        string sJoy = JoystickAssigner.GetJoyID(FocusedJoystick);
        Vector3 v3Dir = new Vector3(Input.GetAxis(sJoy + "Horizontal"), 0, Input.GetAxis(sJoy + "Vertical"));

        _Player.Move(v3Dir);

        // The dash uses this frame's stick direction, the same one just passed to Move.
        if (Input.GetKeyDown(JoystickAssigner.JoystickKeycode(sJoy, 2)))
        {
            _Player.Dash(v3Dir);
        }
        if (Input.GetKeyDown(JoystickAssigner.JoystickKeycode(sJoy, 1)))
        {
            _Player.PushPlayers();
        }
    }
}
