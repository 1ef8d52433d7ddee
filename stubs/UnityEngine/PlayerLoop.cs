/*
 * Stand-in for the Unity player: it keeps the loaded scene's objects and runs their scripts frame
 * by frame as the engine does. A frame wakes new scripts, calls Start before a script's first
 * Update, takes the host's input, calls Update, then FixedUpdate and the physics step while time
 * runs, resumes coroutines, destroys what was marked and loads a scene asked for. Its public
 * methods are the host's part: register and load scenes, run frames, and feed clicks, pointer
 * events, axes and keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static string pendingScene;
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        public static string scene { get; private set; }

        public static void AddScene(string name, System.Action build)
        {
            scenes[name] = build;
        }

        // Destroys all but the objects kept with DontDestroyOnLoad, builds the scene, then wakes
        // its scripts in the order they were made.
        public static void Load(string name)
        {
            System.Action build = scenes[name];
            foreach (GameObject go in objects.ToArray())
            {
                if (!Root(go).kept)
                {
                    Remove(go);
                }
            }
            scene = name;
            build();
            Wake();
        }

        // Takes the object and its children out of the scene, as a prefab that Instantiate copies.
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)System.Math.Round(seconds / 0.02); frames > 0; frames--)
            {
                Frame(null);
            }
        }

        // Clicks the active button of that name while it is enabled.
        public static void Click(string name)
        {
            Frame(() =>
            {
                Button button = GameObject.Find(name)?.GetComponent<Button>();
                if (button && button.enabled)
                {
                    EventSystem.current.currentSelectedGameObject = button.gameObject;
                    button.onClick.Invoke();
                }
            });
        }

        public static void Press(string name)
        {
            Point<IPointerDownHandler>(name, null, (handler, data) => handler.OnPointerDown(data));
        }

        public static void Drag(string name, Vector2 position)
        {
            Point<IDragHandler>(name, position, (handler, data) => handler.OnDrag(data));
        }

        public static void Release(string name)
        {
            Point<IPointerUpHandler>(name, null, (handler, data) => handler.OnPointerUp(data));
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        // The key is down for one frame.
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame(null);
            Input.keysDown.Clear();
        }

        // Ends the player: every object is destroyed, and time and input start afresh.
        public static void Quit()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            routines.Clear();
            doomed.Clear();
            pendingScene = null;
            Input.axes.Clear();
            Time.timeScale = 1;
            Time.scaledTime = Time.unscaledTime = 0;
        }

        // A pointer event at the given screen point, or at the object's own position.
        static void Point<T>(string name, Vector2? position, System.Action<T, PointerEventData> send) where T : class
        {
            Frame(() =>
            {
                GameObject go = GameObject.Find(name);
                foreach (T handler in go?.components.OfType<T>().ToArray() ?? new T[0])
                {
                    send(handler, new PointerEventData { position = position ?? go.transform.position });
                }
            });
        }

        static void Frame(System.Action input)
        {
            Time.scaledTime += Time.deltaTime;
            Time.unscaledTime += 0.02;
            Wake();
            MonoBehaviour[] scripts = Live(Object.FindObjectsOfType<MonoBehaviour>());
            foreach (MonoBehaviour script in scripts.Where(script => !script.started))
            {
                script.started = true;
                script.Send("Start");
            }
            input?.Invoke();
            foreach (MonoBehaviour script in Live(scripts))
            {
                script.Send("Update");
            }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour script in Live(scripts))
                {
                    script.Send("FixedUpdate");
                }
                Physics.Step();
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (Time.scaledTime >= routine.resumeAt - 1e-6)
                {
                    Step(routine);
                }
            }
            foreach (GameObject go in doomed.ToArray())
            {
                go.transform.parent?.children.Remove(go.transform);
                Remove(go);
            }
            doomed.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        // Awake, once, for each script whose object is active.
        internal static void Wake()
        {
            foreach (GameObject go in GameObject.Active())
            {
                foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!script.awoken && go.activeInHierarchy)
                    {
                        script.awoken = true;
                        script.Send("Awake");
                    }
                }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.resumeAt = Time.scaledTime + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        static MonoBehaviour[] Live(IEnumerable<MonoBehaviour> scripts)
        {
            return scripts.Where(script => script.enabled && script.gameObject.activeInHierarchy && !script.gameObject.destroyed).ToArray();
        }

        static GameObject Root(GameObject go)
        {
            return go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Remove(child.gameObject);
            }
        }
    }
}
