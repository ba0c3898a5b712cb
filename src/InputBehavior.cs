/*
 * Polls the states' key bindings each frame: a key that reaches its state sets a KeyInputEvent
 * on the chapter "Input_" + its bind key.
 */
using UnityEngine;
using System.Collections.Generic;
using StorybookEventsNS;
using InputEvents;

public class InputBehavior : MonoBehaviour
{
    private List<KeyBinding> _Bindings = new List<KeyBinding>();

    public void RegisterKey(string szBindKey, KeyCode key, BroadcastKeyState state)
    {
        // Nothing stops the same binding being added twice, and each copy then sets its own page.
        _Bindings.Add(new KeyBinding(szBindKey, key, state));
    }

    public void UnregisterKey(string szBindKey, KeyCode key, BroadcastKeyState state)
    {
        // A struct compares by its fields, so this removes one binding with the same bind key, key
        // code and state.
        _Bindings.Remove(new KeyBinding(szBindKey, key, state));
    }

    void Update()
    {
        foreach (IInputBinding binding in _Bindings.ToArray())
        {
            binding.PollBinding();
        }
    }
}

public struct KeyBinding : IInputBinding
{
    private string _szBindKey;
    private KeyCode _Key;
    private BroadcastKeyState _State;

    public KeyBinding(string szBindKey, KeyCode key, BroadcastKeyState state)
    {
        _szBindKey = szBindKey;
        _Key = key;
        _State = state;
    }

    public void PollBinding()
    {
        // PRESSED fires on the frame the key goes down, RELEASED on the frame it comes up, and any
        // other state on every frame it is held.
        bool bReached = _State == BroadcastKeyState.PRESSED ? Input.GetKeyDown(_Key)
            : _State == BroadcastKeyState.RELEASED ? Input.GetKeyUp(_Key) : Input.GetKey(_Key);

        if (bReached)
        {
            // Set only queues the page; readers see it when the StoryBook next processes that
            // chapter.
            StoryBook.Chapter("Input_" + _szBindKey).Set(new KeyInputEvent(_szBindKey));
        }
    }
}
