// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement) and TextMesh Pro's input field (TMPro): state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        internal override Object Copy()
        {
            var a = (Animator)base.Copy();
            a.parameters = new Dictionary<string, object>(parameters);
            return a;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float time { get; private set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        internal void Advance(float deltaTime)
        {
            if (isPlaying && (time += deltaTime) >= clip.length) Stop();
        }
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Canvas : Component
    {
        public float scaleFactor = 1;
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var w = angularVelocity;
            var v = new Vector3(w.x + torque.x * Time.deltaTime, w.y + torque.y * Time.deltaTime, w.z + torque.z * Time.deltaTime);
            var speed = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            var k = speed > maxAngularVelocity ? maxAngularVelocity / speed : 1;
            angularVelocity = new Vector3(v.x * k, v.y * k, v.z * k);
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Shader : Object
    {
        static readonly List<Shader> made = new List<Shader>();
        static readonly List<string> properties = new List<string>();
        internal static string PropertyName(int id) => properties[id];

        public Shader(string name)
        {
            this.name = name;
            made.Add(this);
        }

        public static Shader Find(string name) => made.LastOrDefault(s => s.name == name);

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name)) properties.Add(name);
            return properties.IndexOf(name);
        }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) => this.shader = shader;
        public void SetFloat(int nameID, float value) => floats[Shader.PropertyName(nameID)] = value;
        public float GetFloat(string name) => floats[name];
        public override string ToString() => base.ToString() + string.Concat(floats.Select(f => " " + f.Key + "=" + f.Value));
        internal override Object Copy()
        {
            var m = (Material)base.Copy();
            m.floats = new Dictionary<string, float>(floats);
            return m;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToList())
                try { call(); }
                catch (Exception x) { Engine.Log(x); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Material material;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0f, 1f); }
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Component
    {
        public string text = "";
        public UnityEvent onEndEdit = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.UI.InputField { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>The host builds the scene on the next step, after the current one is destroyed.</summary>
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.pendingScene = sceneName;
    }
}
