/*
 * The game's states: each hook does nothing until overridden. Canvas is the UI canvas.
 */
using UnityEngine;

namespace FSMLibraryNS
{
    public class BaseState : IState
    {
        public RunningState RunningState { get; set; }

        /// <summary>
        /// Reads the static that FSMConstructor.Start sets, so it is null until that Start has run.
        /// </summary>
        public Transform Canvas
        {
            get { return FSMConstructor._Canvas; }
        }

        /// <summary>
        /// Every hook is empty, so a state overrides only what it uses, and a call such as
        /// base.OnEnter does nothing.
        /// </summary>
        public virtual void OnCreate() { }
        public virtual void OnEnter() { }
        public virtual void PriorityUpdate() { }
        public virtual void Update() { }
        public virtual void LateUpdate() { }
        public virtual void OnExit() { }
        public virtual void OnDestroy() { }
        public virtual void OnPause() { }
        public virtual void OnResume() { }
        public virtual void RetrievePassthrough(params System.Object[] _PassthroughObjects) { }
    }
}
