/*
 * Declares key and mouse button states, a handler delegate that returns an int, and the polling
 * contract for input bindings.
 */
using UnityEngine;


public enum BroadcastKeyState
{
	PRESSED,
	RELEASED, 
	HELD
};
public enum MouseButton
{
	LEFT,
	RIGHT, 
	MIDDLE
};
//Handlers, the meat of the events
public delegate int InputEventHandler(InputEvents.InputEvent e);

public interface IInputBinding
{
	void PollBinding();
}
