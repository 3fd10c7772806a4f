// Stand-in for the Unity player loop (not Unity itself): the one entry that the host's part (the
// example and the tests) calls to run frames at a fixed step. Per frame: Start (also an
// IEnumerator Start) before a script's first Update, FixedUpdate and the rigidbodies' moves,
// Update, coroutines, the outside services' answers, due destroys with OnDestroy, then a pending
// scene load. It also clones hierarchies for Instantiate and finds messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float step = 0.02f;
        public static readonly List<string> log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        internal static int pendingScene = -1;
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        // Empties the scene and every stand-in's state, PlayerPrefs included.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            delayedDestroys.Clear();
            nextFrame.Clear();
            log.Clear();
            pendingScene = -1;
            SceneManager.activeIndex = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Screen.width = 1080;
            Input.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear();
            ChartboostSDK.Chartboost.Clear();
            NativeToolkit.Clear();
            PlayerPrefs.DeleteAll();
        }

        // A prefab stays out of the scene: no messages, not found by the Find calls.
        public static GameObject Prefab(string name, params Type[] componentTypes)
        {
            var go = new GameObject(name, typeof(Transform)) { prefab = true };
            foreach (Type t in componentTypes) go.AddComponent(t);
            return go;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / step - 1e-4));
        }

        public static void Frame()
        {
            // Every frame lasts exactly step times timeScale in game time, whatever real time
            // passed; Unity measures deltaTime from the real length of the frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    if (b.destroyed || b.started || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    var routine = Call(b, "Start") as IEnumerator;
                    if (routine != null) b.StartCoroutine(routine);
                }
            }

            if (Time.deltaTime > 0)
            {
                // FixedUpdate and the rigidbody moves run once per frame with this frame's
                // deltaTime, and not at all when timeScale is 0; Unity runs FixedUpdate zero or
                // more times per frame at its own fixed step.
                Each("FixedUpdate");
                foreach (Rigidbody body in ActiveObjects().SelectMany(o => o.components).OfType<Rigidbody>().ToList())
                    body.transform.position += body.velocity * Time.deltaTime;
            }
            // No LateUpdate is sent here; in Unity it follows Update every frame.
            Each("Update");

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            List<Action> answers = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action answer in answers) answer();

            var due = delayedDestroys.Where(p => p.Value <= Time.time).ToList();
            delayedDestroys.RemoveAll(due.Contains);
            foreach (var p in due) DestroyNow(p.Key);

            if (pendingScene >= 0) LoadScene();
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(o => o.InScene && o.activeInHierarchy).ToList();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
        }

        // Finds a message by name, private ones too, and calls it with or without its argument.
        internal static object Call(MonoBehaviour target, string name, object value = null)
        {
            string key = target.GetType().FullName + "." + name;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                messages[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves Frame with its own stack trace and stops the rest
                // of the frame, whereas Unity logs it and carries on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Advance(Coroutine co)
        {
            var download = co.wait as WWW;
            // Only a WWW holds a coroutine back; any other yielded value lets it go on in the next
            // frame, while Unity waits out a WaitForSeconds.
            if (download != null && !download.isDone) return;
            if (co.routine.MoveNext()) co.wait = co.routine.Current;
            else co.done = true;
        }

        // Awake runs once for each script of an active object in the scene.
        internal static void Awaken(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken) Call(b, "OnDestroy");
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
                return;
            }
            var behaviour = obj as MonoBehaviour;
            if (behaviour != null && behaviour.awoken) Call(behaviour, "OnDestroy");
            obj.destroyed = true;
            var component = obj as Component;
            if (component != null) component.gameObject.components.Remove(component);
        }

        static void LoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            // Every root without keepOnLoad is destroyed and no objects of the new scene are
            // created, so only the survivors remain, unlike Unity, which loads the scene's
            // content.
            foreach (GameObject root in objects.Where(o => o.InScene && o.transform.parent == null && !o.keepOnLoad).ToList())
                DestroyNow(root);
            SceneManager.activeIndex = index;
            Debug.Log("Scene " + index + " loaded");
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", index);
            SceneManager.RaiseLoaded(index);
        }

        // Instantiate: clones the hierarchy with its components; fields are copied afterwards.
        internal static GameObject Clone(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var clone = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            clone.tag = source.tag;
            clone.SetActiveSilently(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            var rect = source.transform as RectTransform;
            if (rect != null) ((RectTransform)clone.transform).sizeDelta = rect.sizeDelta;
            if (parent != null) clone.transform.SetParent(parent.transform, false);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, clone, map);
            return clone;
        }

        // Copies the serialized fields; references into the original hierarchy point at the clone's parts.
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in SerializedFields(t))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var reference = value as Object;
            if (reference != null)
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : reference;
            }
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object element in list) copy.Add(CopyValue(element, map));
                return copy;
            }
            if (value == null || value is string || value.GetType().IsValueType || !value.GetType().IsSerializable) return value;
            object instance = Activator.CreateInstance(value.GetType(), true);
            // Only public fields of a nested serializable object are copied, so its private
            // [SerializeField] fields keep their defaults, which Unity would copy.
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(instance, CopyValue(f.GetValue(value), map));
            return instance;
        }
    }
}
