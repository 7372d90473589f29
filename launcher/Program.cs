using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Launcher
{
    /// <summary>
    /// The start: does the host's part (scene table, player loop, input) and runs the game from the scene
    /// "Application", as the Unity player would. Typed lines on standard input play it:
    /// frames N | click NAME[#N] | touch X Y | drag X1 Y1 X2 Y2 | pause | resume | link URL | scenes | quit.
    /// </summary>
    public static class Program
    {
        static readonly string[] HostScenes = { "Application", "Empty", "Loading", "DontDestroyOnLoad", "Untitled" };

        public static int Main(string[] args)
        {
            PointContentServerAtThisMachine();
            SceneTable.Register();
            SceneManager.LoadScene("Application");
            bool firstSceneUp = PlayerLoop.RunUntil(FirstSceneUp, 60 * 120);
            Console.WriteLine(firstSceneUp ? "first scene up" : "no scene came up within two minutes of game time");
            PrintScenes();
            if (Console.IsInputRedirected && Console.In.Peek() < 0) return firstSceneUp ? 0 : 1;

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                switch (words[0])
                {
                    case "frames": PlayerLoop.RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "click": Click(string.Join(" ", words.Skip(1))); break;
                    case "touch": Drag(Point(words, 1), Point(words, 1), 1); break;
                    case "drag": Drag(Point(words, 1), Point(words, 3), 20); break;
                    // The app goes to the background and back: the player sends OnApplicationPause and OnApplicationFocus, then runs a frame.
                    case "pause": PlayerLoop.ApplicationPause(true); PlayerLoop.Frame(); break;
                    case "resume": PlayerLoop.ApplicationPause(false); PlayerLoop.Frame(); break;
                    // The app is opened from a link: the tracking SDK hands it on at its next check.
                    case "link": Alsanor.Services.Tracking.LifeCycle.TrackingLifeCycleDispatcher.OpenFromAppLink(words[1]); break;
                    case "scenes": PrintScenes(); break;
                    case "quit": Application.Quit(); return 0;
                    default: Console.WriteLine("commands: frames N | click NAME[#N] | touch X Y | drag X1 Y1 X2 Y2 | pause | resume | link URL | scenes | quit"); break;
                }
            }
            return 0;
        }

        /// <summary>
        /// The game's CDN host is a placeholder: unless the setting GAME_CDN_URL says otherwise, the content
        /// server is the stubs/cdn folder of this checkout, read through file://.
        /// </summary>
        static void PointContentServerAtThisMachine()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_CDN_URL"))) return;
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string cdn = Path.Combine(dir.FullName, "stubs", "cdn");
                if (!Directory.Exists(cdn)) continue;
                Environment.SetEnvironmentVariable("GAME_CDN_URL", new Uri(cdn + Path.DirectorySeparatorChar).AbsoluteUri);
                return;
            }
        }

        static bool FirstSceneUp()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (scene.isLoaded && !HostScenes.Contains(scene.name)) return true;
            }
            return false;
        }

        static void PrintScenes()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                Console.WriteLine("scene " + scene.name + ": " + string.Join(", ", scene.GetRootGameObjects().Select(g => g.name)));
            }
        }

        /// <summary>
        /// Clicks the active object of that name (a path as GameObject.Find takes it); NAME#N clicks the Nth of several
        /// objects that answer to it (rows cloned from one prefab share its name), in the order they were made.
        /// </summary>
        static void Click(string name)
        {
            int hash = name.LastIndexOf('#'), nth;
            GameObject target = hash > 0 && int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out nth)
                ? FindNth(name.Substring(0, hash), nth) : GameObject.Find(name);
            Console.WriteLine(target == null ? "no active object named " + name : (EventSystem.Click(target) ? "clicked " : "nothing handles a click on ") + name);
            PlayerLoop.Frame();
        }

        static GameObject FindNth(string path, int n)
        {
            string[] parts = path.Split('/');
            var matches = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => PathEndsWith(g.transform, parts)).ToList();
            return n >= 1 && n <= matches.Count ? matches[n - 1] : null;
        }

        static bool PathEndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        static Vector3 Point(string[] words, int at) =>
            new Vector3(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture), 0f);

        /// <summary>Presses at from, moves to to over the given frames, and releases: a tap when they are the same.</summary>
        static void Drag(Vector3 from, Vector3 to, int frames)
        {
            for (int i = 0; i <= frames; i++)
            {
                Input.SetMouse(Vector3.Lerp(from, to, (float)i / frames), true);
                PlayerLoop.Frame();
            }
            Input.SetMouse(to, false);
            PlayerLoop.RunFrames(2);
        }
    }
}
