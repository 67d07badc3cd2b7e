/*
 * Stand-in for the Unity engine (not Unity itself): input, screen, quality, player prefs, cursor,
 * audio, animator, camera, immediate GUI and TextMeshPro's dropdown, as plain state that the host
 * sets and the scripts read. Audio starts and quitting are printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, LeftShift, LeftControl, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector2 mouseScrollDelta;

        /// <summary>
        /// An axis that was never set reads 0 here, unlike Unity, which throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>The host presses or releases a key or mouse button.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds, unlike Unity, where deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static bool fullScreen;
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;

        /// <summary>
        /// The new size takes effect at once here, unlike Unity, which switches the resolution only
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for the run and only ints are kept, unlike Unity, which
        /// writes PlayerPrefs to disk and also stores floats and strings.
        /// </summary>
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag and prints, instead of closing the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
            Engine.Print("quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The ray starts at the camera's position, unlike Unity, where it starts on the camera's
        /// near clipping plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public enum AudioRolloffMode { Logarithmic }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        float end = -1;

        public bool isPlaying => Time.time < end;

        // Each start prints a line, a restart of a source that still plays too.
        public void Play()
        {
            if (!clip) return;
            Engine.Print("audio: " + clip.name);
            end = Time.time + clip.length;
        }
    }

    public static class GUI
    {
        internal static readonly List<(MonoBehaviour owner, string what)> drawn = new List<(MonoBehaviour, string)>();

        public static IEnumerable<string> DrawnBy(GameObject go) => drawn.Where(d => d.owner.gameObject == go).Select(d => d.what);

        public static void Label(Rect position, string text) => drawn.Add((Engine.current, $"label '{text}' at {position}"));
    }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Stores any name and always returns true, unlike Unity, which returns false when the
        /// mixer has no exposed parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);

        public override string ToString() => string.Join(", ", values.Select(v => $"{v.Key}={v.Value}"));
    }
}

namespace UnityEngine.UI
{
    // SettingsMenu imports this namespace and calls nothing in it.
    static class Unused { }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public List<string> options = new List<string>();
        public string captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;

        // Choosing an option shows it and tells the listeners, as the UI does.
        public int value
        {
            get => current;
            set
            {
                value = UnityEngine.Mathf.Clamp(value, 0, options.Count - 1);
                if (value == current) return;
                current = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<string> options) => this.options.AddRange(options);

        public void RefreshShownValue() => captionText = options.Count > current ? options[current] : "";

        public class DropdownEvent
        {
            readonly List<Action<int>> calls = new List<Action<int>>();
            public void AddListener(Action<int> call) => calls.Add(call);
            public void Invoke(int value) => calls.ForEach(c => c(value));
        }
    }
}
