// Stand-in of the Unity engine (not Unity itself): the host's side. Unity loads a scene, runs the
// frames, feeds the input and quits; here the program that plays the scripts (the example) does it
// through this class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Host
    {
        static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");

        /// <summary>The touches of the coming frame.</summary>
        public static Touch[] touches = new Touch[0];
        /// <summary>The mouse of the coming frame: its position and whether button 0 is held.</summary>
        public static Vector3 mousePosition;
        public static bool mouseButton;
        public static int screenWidth = 1080, screenHeight = 1920;
        public static float screenDpi = 440;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>What GUI.Label drew in the last frame.</summary>
        public static readonly List<string> guiLabels = new List<string>();
        /// <summary>The handler that WWW sends its requests through.</summary>
        public static HttpMessageHandler httpHandler = new HttpClientHandler();

        public static string persistentDataPath
        {
            get { return _persistentDataPath; }
            set
            {
                _persistentDataPath = value;
                PlayerPrefs.Unload();
                Debug.Close();
            }
        }

        /// <summary>Builds the scene as a scene file holds it: nothing is messaged until build returns,
        /// then every active object is awoken.</summary>
        public static void Load(Action build)
        {
            Scene.loading = true;
            try { build(); }
            finally { Scene.loading = false; }
            foreach (var go in Scene.objects.ToList())
                if (go.transform.parent == null && Scene.IsActive(go)) Scene.Activate(go);
        }

        /// <summary>An object kept outside the scene: never messaged, never found, only copied by Instantiate.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

        public static void Frame(float deltaTime) { Scene.Frame(deltaTime); }

        /// <summary>The game leaves the screen: OnApplicationPause, then OnApplicationQuit, reach every behaviour.</summary>
        public static void Quit()
        {
            foreach (var b in Scene.behaviours.ToList()) Scene.Send(b, "OnApplicationPause", true);
            foreach (var b in Scene.behaviours.ToList()) Scene.Send(b, "OnApplicationQuit");
            Debug.Close();
        }

        /// <summary>Runs an action on the main thread at the start of the next frame; any thread may call it.</summary>
        internal static void Post(Action action) { _posted.Enqueue(action); }

        internal static void RunPosted()
        {
            while (_posted.TryDequeue(out var action))
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
