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

namespace InputEvents
{
	public class InputEvent : StorybookEventsNS.IPage
	{
	}

	/// <summary>
	/// A bound key reached its state; BindKey is the name it was bound under
	/// </summary>
	public class KeyInputEvent : InputEvent
	{
		public KeyInputEvent(string bindKey)
		{
			BindKey = bindKey;
		}
		public string BindKey { get; private set; }
	}
}
