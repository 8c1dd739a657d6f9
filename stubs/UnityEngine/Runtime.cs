// Stand-in for the rest of UnityEngine the scripts call: Debug, Application, Input, Resources,
// audio, plain 2D physics, the Animator, Camera, Sprite, attributes and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            Engine.QuitRequested = true;
        }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Resources
    {
        /// <summary>A blank placeholder asset named after the path's last part.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Prefabs always come back null here, even where Unity would find one; for other types
            // any path gives a new blank asset, whereas Unity returns null when nothing exists at
            // the path.
            if (typeof(GameObject).IsAssignableFrom(typeof(T)) || typeof(Component).IsAssignableFrom(typeof(T))) return null;
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path.Split('/').Last();
            return asset;
        }
    }

    public class Sprite : Object { }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length = 1;
        public AudioDataLoadState loadState = AudioDataLoadState.Loaded;
    }

    /// <summary>Prints what a player would hear, one line a call.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        bool paused;
        float left;

        void Say(string what) => Console.WriteLine("[audio] " + what + " " + (clip == null ? "" : clip.name));

        public void Play()
        {
            Say("play");
            isPlaying = true;
            paused = false;
            left = clip == null ? 0 : clip.length;
        }

        public void Stop()
        {
            Say("stop");
            isPlaying = paused = false;
        }

        public void Pause()
        {
            Say("pause");
            if (isPlaying) paused = true;
            isPlaying = false;
        }

        public void UnPause()
        {
            Say("unpause");
            if (paused) isPlaying = true;
            paused = false;
        }

        void Update()
        {
            if (!isPlaying || loop) return;
            left -= Time.deltaTime;
            if (left <= 0) isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>One state of the controller the host gives an Animator.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1;
        public string next;
        public List<string> events = new List<string>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        AnimatorState current;
        float elapsed;
        bool ended;

        public void Play(string stateName) => Enter(stateName);

        /// <summary>
        /// Enters the state named like the trigger here; in Unity a trigger sets a parameter that
        /// the controller's transitions read.
        /// </summary>
        public void SetTrigger(string name) => Enter(name);

        void Enter(string stateName)
        {
            var state = states.FirstOrDefault(s => s.name == stateName);
            if (state == null)
            {
                Debug.LogWarning("Animator state " + stateName + " not found");
                return;
            }
            current = state;
            elapsed = 0;
            ended = false;
            foreach (var b in state.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        void Update()
        {
            if (current == null && states.Count > 0) Enter(states[0].name);
            if (current == null || ended) return;
            elapsed += Time.deltaTime;
            if (elapsed < current.length) return;
            var done = current;
            ended = true;
            foreach (var e in done.events) gameObject.SendMessage(e);
            if (current == done && done.next != null) Enter(done.next);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; Unity adds the required component when the script is added to
        /// an object.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Prints [scene] NAME; the scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
