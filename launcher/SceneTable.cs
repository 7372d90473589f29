using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Launcher
{
    /// <summary>
    /// The host's scene table, as the Unity project's build settings would hold it: each scene name with the
    /// root components its content holds. Built from the game assembly by the names the code loads scenes by.
    /// </summary>
    public static class SceneTable
    {
        public static Assembly GameAssembly => typeof(fenlevio.RefreshTimeHelper).Assembly;

        public static void Register()
        {
            var scenes = new Dictionary<string, List<Type>>();
            void Add(string scene, Type type)
            {
                if (!scenes.TryGetValue(scene, out var list)) scenes[scene] = list = new List<Type>();
                if (type != null && !list.Contains(type)) list.Add(type);
            }
            Type Find(string name) => GameAssembly.GetTypes().FirstOrDefault(t => t.Name == name && IsComponent(t));

            // The application scene: what ApplicationContextBootstrap.Awake finds beside itself comes first.
            Add("Application", Find("DontEverDestroyServices"));
            Add("Application", Find("ApplicationContextBootstrap"));
            Add("Empty", null);
            // The gameplay scene holds the grid the engines are parented to and the animator the bouncer and spike engines find there.
            Add("Gameplay", Find("HexGrid"));
            Add("Gameplay", Find("SpriteRemovalAnimatorBehaviour"));

            foreach (var type in GameAssembly.GetTypes().Where(IsComponent).OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                string name = type.Name;
                if (name.EndsWith("ContextBootstrap") && name != "ApplicationContextBootstrap") Add(name.Substring(0, name.Length - "ContextBootstrap".Length), type);
                else if (name.EndsWith("Root") && name.Length > 4) Add(name.Substring(0, name.Length - 4), type);
                // LoadGameplayEnginesCommand loads each engine from the scene of its own name.
                else if (name.EndsWith("Engine")) Add(name, type);
            }
            // Content scenes: each gameplay background the content listing names is a scene of the background kind
            // (its art is missing, so it holds what "BackgroundScene" holds).
            foreach (string id in ListedIds("gameplayBackgroundIds")) foreach (var type in scenes["BackgroundScene"]) Add(id, type);
            // Each loading screen it names ("Loading_01", or "cityId/Loading_01" from another city) is a scene of the
            // loading art kind; ShowLoadingScreenCommand shows it in the animator scene of its kind.
            foreach (string id in ListedIds("loadingScreenIds", "newsPaperLoadingScreenIds")) foreach (var type in scenes["LoadingScreenArt"]) Add(id.Substring(id.IndexOf('/') + 1), type);
            Add("PictureLoadingScreenAnimator", Find("CityPictureLoadingScreenAnimator"));
            Add("NewsPaperLoadingScreenAnimator", Find("CityNewsPaperLoadingScreenAnimator"));
            foreach (var type in scenes["LoadingScreenAnimator"]) { Add("PictureLoadingScreenAnimator", type); Add("NewsPaperLoadingScreenAnimator", type); }
            // Each theme the listing names for a TreasureHunt or Survival timed event is the content id of its overview and
            // level background scenes (a Survival one's per stage), which TimedEventContentLoader loads with their kind's roots.
            foreach (string theme in ListedThemes("TreasureHunt"))
            {
                foreach (var type in scenes["TreasureHuntOverviewBackground"]) Add(theme + fenlevio.application.ContentConstants.TIMED_EVENT_TREASURE_HUNT_OVERVIEW_SCENE_NAME, type);
                foreach (var type in scenes["BackgroundScene"]) Add(theme + fenlevio.application.ContentConstants.TIMED_EVENT_TREASURE_HUNT_LEVEL_SCENE_NAME, type);
            }
            foreach (string theme in ListedThemes("Survival"))
                foreach (int stage in Enum.GetValues(typeof(fenlevio.application.TimedEventConstants.SurvivalStage)).Cast<int>().Where(s => s > 0))
                {
                    foreach (var type in scenes["TimedEventSurvivalOverviewBackground"]) Add(theme + fenlevio.application.ContentConstants.TIMED_EVENT_SURVIVAL_OVERVIEW_FOLDER_NAME + stage, type);
                    foreach (var type in scenes["BackgroundScene"]) Add(theme + fenlevio.application.ContentConstants.TIMED_EVENT_SURVIVAL_LEVEL_BACKGROUND_SUFFIX + stage, type);
                }
            foreach (var type in scenes["TimedEventSurvivalTutorialAnimation"]) Add(fenlevio.application.ContentConstants.TIMED_EVENT_SURVIVAL_TUTORIAL_ANIMATION_SCENE_NAME, type);
            // A city's content holds its map under the one name the city loader asks for.
            foreach (var type in scenes["CityBackground"]) Add(fenlevio.application.ContentConstants.CITY_MAP_SCENE_NAME, type);
            // GameplayTutorialPopupRoot plays each popup type's animation from the scene "<type>GameplayTutorialPopupAnimation",
            // and BoostShopDialogRoot each boost's from "<boost>BoostGameplayTutorialPopupAnimation":
            // its root and the tutorial animator named for that type (the longest Tutorial<name>SceneAnimator the type begins with).
            var animators = GameAssembly.GetTypes().Where(t => IsComponent(t) && typeof(fenlevio.gameplay.TutorialSceneAnimator).IsAssignableFrom(t)).ToList();
            string Core(Type t) => t.Name.Substring("Tutorial".Length, t.Name.Length - "Tutorial".Length - "SceneAnimator".Length);
            foreach (string popup in Enum.GetNames(typeof(fenlevio.gameplay.TutorialPopupType)).Concat(fenlevio.gameplay.BoostTypeHelper.BOOST_TYPES.Select(b => b + "Boost")))
            {
                string scene = popup + "GameplayTutorialPopupAnimation";
                Add(scene, animators.Where(a => popup.StartsWith(Core(a), StringComparison.Ordinal)).OrderByDescending(a => a.Name.Length).FirstOrDefault());
                Add(scene, Find("GameplayTutorialPopupAnimationSceneRoot"));
            }
            // A root that another root of the scene references through a serialized field comes to life as that field's content.
            foreach (var scene in scenes)
                SceneManager.RegisterScene(scene.Key, scene.Value.Where(t => !scene.Value.Any(o => o != t && SerializedFieldTypes(o).Contains(t))).ToArray());
        }

        /// <summary>The ids of every city in the content listing under the given lists.</summary>
        static IEnumerable<string> ListedIds(params string[] lists) => Listed(lists.Select(l => "contentListing.cities[*]." + l + "[*]"));

        /// <summary>The themes the content listing names for the given timed event type.</summary>
        static IEnumerable<string> ListedThemes(string timedEventType) =>
            Listed(new[] { "contentListing.timedEventThemeLists[?(@.timedEventType == '" + timedEventType + "')].themeList[*]" });

        /// <summary>The strings at the given paths of the content listing, read as the game reads content.</summary>
        static IEnumerable<string> Listed(IEnumerable<string> paths)
        {
            byte[] listing = fenlevio.application.ContentAssets.ReadBytes(null, "ContentListing");
            if (listing == null) return Enumerable.Empty<string>();
            var json = JObject.Parse(Encoding.UTF8.GetString(listing));
            return paths.SelectMany(path => json.SelectTokens(path)).Select(t => (string)t).Distinct();
        }

        static IEnumerable<Type> SerializedFieldTypes(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), true)).Select(f => f.FieldType);

        static bool IsComponent(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsNested;
    }
}
