/*
 * Stands in for the Unity engine's player loop and editor, for the host: prefabs, Instantiate,
 * the frame step, and the input of a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Object> s_Doomed = new List<Object>();
        static HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();

        // a prefab's tree is no scene object
        public static GameObject Prefab(string name) { return new GameObject(name) { m_bPrefab = true }; }

        // every object of the scene, active or not
        public static GameObject[] SceneObjects() { return s_Objects.Where(go => go.InScene).ToArray(); }

        internal static List<GameObject> ActiveObjects() { return s_Objects.Where(go => go.InScene && go.activeInHierarchy).ToList(); }

        public static void Press(KeyCode key) { Input.s_Held.Add(key); }
        public static void Click(int button, Vector3 position) { Input.s_Clicked.Add(button); Input.mousePosition = position; }
        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }
        public static void PlugJoystick(string name) { Input.s_Joysticks.Add(name); }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_bAwake && mb.gameObject.InScene && mb.gameObject.activeInHierarchy)
            {
                mb.m_bAwake = true;
                mb.Send("Awake");
            }
        }

        internal static void Resume(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                mb.m_Coroutines.Add((routine, Time.time + Math.Max(wait == null ? 0 : wait.m_fSeconds, 1e-4f)));
            }
        }

        // serialized fields are copied; references into the original point into the clone, lists are copied
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            object remap(object value)
            {
                if (value != null && map.ContainsKey(value))
                    return map[value];
                // Only lists are copied and references into the copied tree remapped; any other
                // object in a field, such as an instance of a serializable class, stays shared
                // with the original here, whereas Unity gives the clone its own copy.
                if (!(value is IList) || value.GetType().IsArray)
                    return value;
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(remap(item));
                return copy;
            }
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, remap(field.GetValue(pair.Key)));
                    }
                }
            }
            foreach (MonoBehaviour mb in clone.GetComponentsInChildren<MonoBehaviour>())
                Wake(mb);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(original.name, original.transform.GetType());
            clone.tag = original.tag;
            clone.activeSelf = original.activeSelf;
            clone.transform.parent = parent;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component comp in original.m_Components)
            {
                map[comp] = Activator.CreateInstance(comp.GetType());
                ((Component)map[comp]).gameObject = clone;
                clone.m_Components.Add((Component)map[comp]);
            }
            foreach (Transform child in original.transform.m_Children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        static void Send(IEnumerable<MonoBehaviour> behaviours, string szMessage, bool bEnabledOnly, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb && (mb.enabled || !bEnabledOnly) && mb.gameObject.InScene && mb.gameObject.activeInHierarchy)
                    mb.Send(szMessage, arg);
            }
        }

        public static void Step(float fDelta)
        {
            Time.deltaTime = fDelta;
            Time.time += fDelta;
            // what is made during the frame starts first and meets physics on the next one
            HashSet<GameObject> settled = new HashSet<GameObject>(ActiveObjects());
            List<MonoBehaviour> behaviours = settled.SelectMany(go => go.m_Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in behaviours.Where(mb => mb.enabled && !mb.m_bStarted).ToList())
            {
                mb.m_bStarted = true;
                Send(new[] { mb }, "Start", true);
            }
            Send(behaviours, "Update", true);
            foreach (MonoBehaviour mb in behaviours)
            {
                foreach ((IEnumerator, float) routine in mb.m_Coroutines.ToArray())
                {
                    if (Time.time >= routine.Item2 && mb.m_Coroutines.Remove(routine))
                        Resume(mb, routine.Item1);
                }
            }
            Send(behaviours, "LateUpdate", true);

            // Bodies only move by their velocity, after LateUpdate, with no gravity and no
            // collision response, so solid boxes pass through each other; Unity steps physics
            // before Update, applies gravity by default and separates colliders.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => settled.Contains(b.gameObject)))
                body.transform.position += body.velocity * fDelta;
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => settled.Contains(b.gameObject)).ToArray();
            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; ++i)
            {
                for (int j = i + 1; j < boxes.Length; ++j)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Only the first frame of an overlap sends a message, and no Stay or Exit
                    // messages are sent, unlike Unity.
                    if (a.gameObject == b.gameObject || (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) || !a.Overlaps(b) || !touching.Add((a, b)) || s_Touching.Contains((a, b)))
                        continue;
                    bool bTrigger = a.isTrigger || b.isTrigger;
                    Send(a.gameObject.GetComponents<MonoBehaviour>(), bTrigger ? "OnTriggerEnter" : "OnCollisionEnter", false, bTrigger ? b : new Collision(b.gameObject));
                    Send(b.gameObject.GetComponents<MonoBehaviour>(), bTrigger ? "OnTriggerEnter" : "OnCollisionEnter", false, bTrigger ? a : new Collision(a.gameObject));
                }
            }
            s_Touching = touching;

            for (Object[] doomed; (doomed = s_Doomed.ToArray()).Length > 0; s_Doomed.RemoveRange(0, doomed.Length))
                Array.ForEach(doomed, Kill);
            Input.s_WasHeld = Input.s_Held;
            Input.s_Held = new HashSet<KeyCode>();
            Input.s_Clicked.Clear();
        }

        static void Kill(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp && comp.gameObject.m_Components.Remove(comp))
            {
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).m_bAwake)
                    ((MonoBehaviour)comp).Send("OnDestroy");
                comp.m_bDestroyed = true;
            }
            if (!go)
                return;
            foreach (Transform child in go.transform.m_Children.ToArray())
                Kill(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
                Kill(c);
            go.transform.parent = null;
            go.transform.m_bDestroyed = go.m_bDestroyed = true;
            s_Objects.Remove(go);
        }
    }
}
