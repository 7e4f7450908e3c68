// Stand-in for the game engine's runtime services: time, input, coroutine waits, downloads,
// platform and device facts, the local player's sign-in, logging and inspector attributes,
// since the engine can't be had here.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>The host sets the pressed state; Down and Up hold for the one frame in which it changed.</summary>
    public static class Input
    {
        private static bool[] _pressed = new bool[3], _before = new bool[3];

        public static void SetMouseButton(int button, bool pressed) => _pressed[button] = pressed;
        public static bool GetMouseButton(int button) => _pressed[button];
        public static bool GetMouseButtonDown(int button) => _pressed[button] && !_before[button];
        public static bool GetMouseButtonUp(int button) => !_pressed[button] && _before[button];

        internal static void EndFrame() => _before = (bool[])_pressed.Clone();
        internal static void Reset() { _pressed = new bool[3]; _before = new bool[3]; }
    }

    /// <summary>What a coroutine may yield; it resumes once Done.</summary>
    public class YieldInstruction
    {
        internal virtual bool Done => true;
    }

    public class WaitForSeconds : YieldInstruction
    {
        private readonly float _end;
        public WaitForSeconds(float seconds) { _end = Time.time + seconds; }
        internal override bool Done => Time.time >= _end;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly float _end;
        public WaitForSecondsRealtime(float seconds) { _end = Time.unscaledTime + seconds; }
        internal override bool Done => Time.unscaledTime >= _end;
    }

    public class WaitUntil : YieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        internal override bool Done => _predicate();
    }

    /// <summary>Fetches file:// addresses from disk and http(s) ones over the network when made.</summary>
    public class WWW : YieldInstruction
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly byte[] _bytes;
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                _bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : Client.GetByteArrayAsync(uri).Result;
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
        }

        public string text => _bytes == null ? "" : Encoding.UTF8.GetString(_bytes);

        /// <summary>Width and height come from a PNG's header.</summary>
        public Texture2D texture
        {
            get
            {
                int Read(int at) => _bytes != null && _bytes.Length >= 24 ? _bytes[at] << 24 | _bytes[at + 1] << 16 | _bytes[at + 2] << 8 | _bytes[at + 3] : 0;
                return new Texture2D(Read(16), Read(20));
            }
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    /// <summary>Sign-in stand-in: Authenticate signs in the machine's user.</summary>
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string id => authenticated ? "local-" + Environment.UserName : null;
        public string userName => authenticated ? Environment.UserName : null;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
