/*
 * Keeps a JoystickBinding for each joystick that the engine reports (numbered from 1, as the
 * engine numbers them), and names their buttons.
 */
using UnityEngine;
using System.Linq;

public class JoystickBinding
{
    public JoystickBinding(int nNumber)
    {
        Number = nNumber;
    }
    public int Number { get; private set; }
}

public class JoystickAssigner : MonoBehaviour
{
    public JoystickBinding[] Joysticks { get; private set; }

    void Awake()
    {
        Joysticks = Input.GetJoystickNames().Select((szName, i) => new JoystickBinding(i + 1)).ToArray();
    }

    static public string GetJoyID(JoystickBinding bind)
    {
        return "Joystick" + bind.Number;
    }

    static public KeyCode JoystickKeycode(string szJoyID, int nButton)
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), szJoyID + "Button" + nButton);
    }
}
