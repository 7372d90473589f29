/*
 * Defines the city's tutorial entries and the model that lists them. Node tutorials pair a node
 * path with a trigger, and on-demand tutorials carry a required progress node path. Each entry
 * names its id and the command type to run, and the model also holds two running flags.
 */
using System.Collections.Generic;

namespace fenlevio.city {

    public abstract class BaseCityTutorial {
        public string tutorialId;
        public System.Type commandType;
    }

    public class CityNodeTutorial: BaseCityTutorial {
        public NodePath path;
        public Trigger trigger;

        /// <summary>
        /// Which event a node tutorial reacts to at its node path.
        /// </summary>
        public enum Trigger {
            LevelUnlocked,
            BuildingUnlocked,
            BuildingHasEnoughBuilders
        }

        public CityNodeTutorial(NodePath path, Trigger trigger, string tutorialId, System.Type commandType) {
            this.path = path;
            this.trigger = trigger;
            this.tutorialId = tutorialId;
            this.commandType = commandType;
        }
    }

    public class CityOnDemandTutorial : BaseCityTutorial {
        public NodePath requiredNodePathProgress;

        public CityOnDemandTutorial(NodePath requiredNodePathProgress, string tutorialId, System.Type commandType) {
            this.tutorialId = tutorialId;
            this.requiredNodePathProgress = requiredNodePathProgress;
            this.commandType = commandType;
        }
    }

    public class CityTutorialsModel : IInjectable {
		public bool isTutorialRunning = false;
        public bool wasATutorialRunning = false;
        public List<CityNodeTutorial> nodeTutorials = new List<CityNodeTutorial>();
        /// <summary>
        /// Node and on-demand tutorials are kept in separate lists, both empty until filled.
        /// </summary>
        public List<CityOnDemandTutorial> onDemandTutorials = new List<CityOnDemandTutorial>();
    }
}
