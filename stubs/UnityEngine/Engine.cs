// Stand-in for Unity's player loop: one Step() a frame at a fixed 1/60 s of real time, with Time, waits,
// delayed destroys, scene loading, layers, the main camera and Application.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public float until;

            // 次のyieldまで進める。終わったらfalse
            public bool Advance()
            {
                bool next = false;
                Try(() => next = routine.MoveNext());
                frame = frameCount;
                until = routine.Current is WaitForSeconds w ? Time.time + w.seconds
                    : routine.Current is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0f;
                return next;
            }

            public bool Due => frameCount > frame && (routine.Current is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time) >= until - 1e-4f;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

        static IEnumerable<T> All<T>() => Active().ToArray().SelectMany(g => g.components.OfType<T>());

        // プレハブはシーンに置かない：動かず、探されない
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            return obj;
        }

        // 1フレーム：Start、物理、Update、コルーチン、アニメーター、破棄、シーン読み込み、Awake/OnEnable
        public static void Step()
        {
            frameCount++;
            // Each Step adds exactly 1/60 s of real time, and that amount times timeScale to
            // scaled time, whatever time actually passes; Unity measures the real frame time.
            Time.realtimeSinceStartup += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake and OnEnable wait for Activate at the end of a Step, and Start waits for the
            // next Step. Unity calls Awake and OnEnable as soon as an active object is created.
            foreach (MonoBehaviour mb in All<MonoBehaviour>().Where(m => m.awoken && !m.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            Physics2D.Step();
            foreach (MonoBehaviour mb in All<MonoBehaviour>().Where(m => m.started && !m.destroyed))
            {
                Call(mb, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.Due && !c.Advance()) coroutines.Remove(c);
            }
            foreach (Animator animator in All<Animator>()) animator.Tick();
            foreach (var d in destroys.ToArray().Where(d => Time.time >= d.time - 1e-4f))
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            if (SceneManager.pending != null) SceneManager.Load();
            Activate();
        }

        // 有効になったスクリプトにAwake/OnEnable、無効になったものにOnDisable
        static void Activate()
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    bool active = !mb.destroyed && g.activeInHierarchy;
                    if (active && !mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                    if (active != mb.enabledNow)
                    {
                        mb.enabledNow = active;
                        Call(mb, active ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        internal static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            objects.Remove(g);
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.enabledNow)) Call(mb, "OnDisable");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // スクリプトのメソッドを名前で呼ぶ（あれば）
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null) Try(() => m.Invoke(mb, args));
        }

        // スクリプトの例外はUnityと同じくログに出し、その呼び出しだけ終わる
        public static void Try(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        // レイヤー名ごとに別の番号
        public static int NameToLayer(string name)
        {
            // An unknown name gets the next free number here, whereas Unity returns -1 for a layer
            // the project does not define.
            if (!layers.Contains(name)) layers.Add(name);
            return layers.IndexOf(name);
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; Unity's player would also exit.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static string activeScene { get; private set; }

        // 起動プログラムがシーンの作り方を登録する（シーンファイルの代わり）
        public static void Register(string name, Action build) => scenes[name] = build;

        // フレームの終わりに今のシーンを破棄して、名前のシーンを作る
        public static void LoadScene(string name) => pending = name;

        internal static void Load()
        {
            foreach (GameObject g in Engine.objects.ToArray()) Engine.Kill(g);
            Engine.destroys.Clear();
            Engine.coroutines.Clear();
            activeScene = pending;
            pending = null;
            scenes[activeScene]();
        }
    }
}
