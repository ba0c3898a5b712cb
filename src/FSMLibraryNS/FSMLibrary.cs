/*
 * Defines the contracts for a stack-based state machine: the RunningState values a state keeps,
 * the IState lifecycle hooks and the IFSMConstructor builders. A state is created, entered, and
 * then driven each cycle through PriorityUpdate, Update and LateUpdate in that order. It is paused
 * and resumed as other states are pushed above it and popped, and finally it is exited and
 * destroyed. RetrievePassthrough carries objects into a state during a transition. A constructor
 * exposes both a chapter name and its hash, so a builder can hand either key to the
 * StoryBook.Chapter overloads.
 */
using UnityEngine;
using StorybookEventsNS;
using FSMLibraryNS;
using System;
using System.Collections.Generic;

namespace FSMLibraryNS
{
	/// <summary>
	/// Running state is a property every state must maintain, it defaults to suspended
	/// and effects if and when the update and late updates are called
	/// as well as when the start method is called upon state change
	/// </summary>
	public enum RunningState
	{
		/// <summary>
		/// Listed first, so it is the enum's zero value and the value any RunningState field holds
		/// until it is assigned.
		/// </summary>
		Suspended,
		Paused,
		Running
	}
	/// <summary>
	/// The states responsibilities end upon exit, everything it needs is in its constructor and 
	/// nothing should be subscribed for delivery beyond its exit
	/// </summary>
	public interface IState
	{
		/// <summary>
		/// Kept by the machine that runs the state
		/// </summary>
		RunningState RunningState { get; set; }

		/// <summary>
		/// Called immediately upon the state's creation, prior to its entrance
		/// </summary>
		void OnCreate();

		/// <summary>
		/// Called on state entrance
		/// </summary>
		void OnEnter();

		/// <summary>
		/// Called before update, useful for updating variables that must be ready by the time
		/// the update is called
		/// </summary>
		void PriorityUpdate();

		/// <summary>
		/// Called when the Finite State Machine reccurs
		/// </summary>
		void Update();

		/// <summary>
		/// Just handing latent events off
		/// </summary>
		void LateUpdate();

		/// <summary>
		/// Called on state exit
		/// </summary>
		void OnExit();


		/// <summary>
		/// Called on destruction, can combine this and prior exit into one,
		/// for now probably want to separate
		/// </summary>
		void OnDestroy();


		/// <summary>
		/// Called when another state is placed above the state currently in control
		/// </summary>
		void OnPause();


		/// <summary>
		/// Called when a state above is popped off the stack causing the current state
		/// to resume
		/// </summary>
		void OnResume();
		/// <summary>
		/// A mechanism to be used when transitioning between states
		/// </summary>
		/// <param name="_PassthroughObjects">A list of inputs into state</param>
		void RetrievePassthrough(params System.Object[] _PassthroughObjects);
	}


	/// <summary>
	/// All Constructor states must contain a chapter to broadcast next events on, this is used
	/// to determine the next state. And a build method used to set up the state mechanics
	/// </summary>
    public interface IFSMConstructor
    {
		/// <summary>
		/// Returns the name of the chapter
		/// </summary>
        string Chapter { get; }

		/// <summary>
		/// Returns hash of the name of the chapter
		/// </summary>
        int ChapterHash { get; }

	
		/// <summary>
		/// Called on State Entrance
		/// </summary>
        void Build();

		/// <summary>
		/// Called on state exit
		/// </summary>
        void Destroy();
    }

	/// <summary>
	/// One state machine a chapter, made on first request: a stack of states, the top one runs
	/// </summary>
	public class FSMLibrary
	{
		static private Dictionary<int, FSMLibrary> _Machines = new Dictionary<int, FSMLibrary>();

		private Stack<IState> _States = new Stack<IState>();

		static public FSMLibrary Chapter(int nID)
		{
			if (!_Machines.ContainsKey(nID))
			{
				_Machines.Add(nID, new FSMLibrary());
			}
			return _Machines[nID];
		}

		// exits and destroys the whole stack, then creates the new state
		public void ChangeState(Type state, params System.Object[] _PassthroughObjects)
		{
			Clear();
			Create(state, _PassthroughObjects);
		}

		// pauses the state in control and creates the new one above it
		public void PushState(Type state, params System.Object[] _PassthroughObjects)
		{
			if (_States.Count > 0)
			{
				_States.Peek().RunningState = RunningState.Paused;
				_States.Peek().OnPause();
			}
			Create(state, _PassthroughObjects);
		}

		// exits and destroys the state in control and resumes the one below
		public void PopState()
		{
			IState state = _States.Pop();
			state.RunningState = RunningState.Suspended;
			state.OnExit();
			state.OnDestroy();

			if (_States.Count > 0)
			{
				_States.Peek().RunningState = RunningState.Running;
				_States.Peek().OnResume();
			}
		}

		public void Clear()
		{
			while (_States.Count > 0)
				PopState();
		}

		// called by the game loop
		public void Update()
		{
			IState state = _States.Count > 0 ? _States.Peek() : null;

			if (IsRunning(state))
				state.PriorityUpdate();
			if (IsRunning(state))
				state.Update();
			if (IsRunning(state))
				state.LateUpdate();
		}

		private bool IsRunning(IState state)
		{
			return _States.Count > 0 && _States.Peek() == state && state.RunningState == RunningState.Running;
		}

		private void Create(Type type, System.Object[] _PassthroughObjects)
		{
			IState state = (IState)Activator.CreateInstance(type);
			state.OnCreate();
			state.RetrievePassthrough(_PassthroughObjects);
			_States.Push(state);
			state.RunningState = RunningState.Running;
			state.OnEnter();
		}
	}
}
