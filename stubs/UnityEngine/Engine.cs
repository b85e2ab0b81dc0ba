// Stands in for the rest of UnityEngine that the scripts touch: Debug (to stderr), Application, Screen,
// Input, Handheld, and components the renderer, audio and physics own (they keep their state only).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
        public static void LogError(object message)
        {
            Player.Errors.Add(message == null ? "null" : message.ToString());
            Console.Error.WriteLine("[error] " + message);
        }
        public static void LogException(Exception exception) { LogError(exception.ToString()); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static bool isPlaying { get { return true; } }
        public static void Quit() { Player.Quit(); }
        /// <summary>
        /// The URL is only printed to standard output here, where Unity opens it in the device's
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size and dpi are fixed here, while Unity reports those of the actual display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static System.Collections.Generic.HashSet<KeyCode> next = new System.Collections.Generic.HashSet<KeyCode>();
        static System.Collections.Generic.HashSet<KeyCode> down = new System.Collections.Generic.HashSet<KeyCode>();

        /// <summary>The device key is pressed: GetKeyDown is true during the next frame.</summary>
        public static void Press(KeyCode key) { next.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void BeginFrame() { down = next; next = new System.Collections.Generic.HashSet<KeyCode>(); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("vibrate"); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Any Camera under an active root is returned here, whether enabled or tagged, whereas
        /// Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag and logs, so isPlaying stays true until Stop, while Unity clears
        /// it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("play " + (clip != null ? clip.name : name)); }
        public void Stop() { isPlaying = false; Debug.Log("stop " + (clip != null ? clip.name : name)); }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public void Emit(int count) { }
    }

    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
