/*
 * Base for a city-map building node: it owns the node's click collider, lazily instantiated visual
 * elements and an info label, and reports taps as the node's path. Setup must run first; it wires
 * the button, records the collider's original offset and size, builds the hidden info label and
 * calls the AfterSetup hook. Each UpdateVisualState hides what was shown last time, lets the
 * subclass activate what the new state needs through the EnsureHas helpers, and fits the collider
 * to the visible prebuilt sprite. Coroutine wrappers run the reveal scale-up and construction-site
 * transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public abstract class BaseBuildingNodeButton : MonoBehaviour {
        /// <summary>
        /// Sent with every buttonPressed and upgradeButtonPressed dispatch; Setup overwrites it
        /// from SetupData.
        /// </summary>
        public NodePath path;
        public BuildingType type;

        
        CityMapElementPrefabs _prefabs;
        protected ResourceDescriptionConfig _resourceDescriptionConfig;
        protected FactoryDescriptionConfig _factoryDescriptionConfig;
        protected IDateTimeService _dateTimeService;

        public SpriteRenderer buildingRenderer;

        /// <summary>
        /// These stay null until the matching EnsureHas helper first runs; afterwards the instance
        /// is reused, hidden or shown, rather than recreated.
        /// </summary>
        protected ConstructionSite _constructionSite;
        protected CrimeScene _crimeScene;
        protected ConstructionSiteBalloons _constructionSiteBalloons;
        protected ResourceProgressBar _resourceProgressBar;
        protected TraderShop _traderShop;
        protected ParticleSystem _readyToBuildParticles;
        protected Collider2DButton _button;
        protected Collider2DButton _upgradeButton;

        /// <summary>
        /// Objects activated since the last ResetBuildingElements; only these, plus
        /// buildingRenderer, are hidden by the next reset.
        /// </summary>
        readonly List<GameObject> _currentActiveBuildingElements = new List<GameObject>();

        BuildingInfoLabel _infoLabel;

        /// <summary>
        /// The button's box collider, resized to the prebuilt sprite or set back to the offset and
        /// size saved in Setup.
        /// </summary>
        BoxCollider2D _buttonBoxCollider;
        Vector3 _buildingColliderOffset;
        Vector3 _buildingColliderSize;

        public ButtonSignal<NodePath> buttonPressed = new ButtonSignal<NodePath>();
        public ButtonSignal<NodePath> upgradeButtonPressed = new ButtonSignal<NodePath>();

        /// <summary>
        /// Each call adds another click listener, so a second call would dispatch every press
        /// twice; AfterSetup runs last so subclasses see all fields assigned.
        /// </summary>
        public void Setup(SetupData data, CityMapElementPrefabs prefabs, ResourceDescriptionConfig resourceDescriptionConfig, FactoryDescriptionConfig factoryDescriptionConfig, IDateTimeService dateTimeService) {
            _prefabs = prefabs;
            _resourceDescriptionConfig = resourceDescriptionConfig;
            _factoryDescriptionConfig = factoryDescriptionConfig;
            _dateTimeService = dateTimeService;
            buildingRenderer = data.buildingRenderer;
            _button = data.button;
            _button.onClick.AddListener(HandleButtonPressed);
            _buttonBoxCollider = _button.GetComponent<BoxCollider2D>();
            // Captured before any UpdateVisualState changes the collider;
            // AdjustButtonColliderToVisual restores these values.
            _buildingColliderOffset = _buttonBoxCollider.offset;
            _buildingColliderSize = _buttonBoxCollider.size;

            path = data.path;
            type = data.type;

            CreateInfoLabel(data.buildingInfoLabelPrefab);
            
            AfterSetup();
        }

        /// <summary>
        /// Empty hook for subclasses, called at the end of Setup.
        /// </summary>
        protected virtual void AfterSetup() {}

        /// <summary>
        /// The progress bar and its upgrade button are created together once, so the upgrade
        /// listener is added only once; every call still marks the bar active for this state.
        /// </summary>
        protected void EnsureHasResourceProgressBar() {
            if (_resourceProgressBar == null) {
                _resourceProgressBar = Instantiate(_prefabs.resourceProgressBar, transform);
                var upgradeButtonRenderer = _resourceProgressBar.upgradeButtonRenderer;
                _upgradeButton = BuildingNodeButtonBuilder.AddCollider2DButton(upgradeButtonRenderer.gameObject, upgradeButtonRenderer);
                _upgradeButton.onClick.AddListener(HandleUpgradeButtonPressed);
            }
            SetBuildingElementActive(_resourceProgressBar);
        }

        protected void EnsureHasCrimeScene() {
            if (_crimeScene == null) {
                _crimeScene = Instantiate(_prefabs.crimeScene, transform);
            }
            SetBuildingElementActive(_crimeScene);
        }

        protected void EnsureHasConstructionSite() {
            if (_constructionSite == null) {
                _constructionSite = Instantiate(_prefabs.constructionSite, transform);
            }
            SetBuildingElementActive(_constructionSite);
        }

        protected void EnsureHasConstructionSiteBalloons() {
            if (_constructionSiteBalloons == null) {
                _constructionSiteBalloons = Instantiate(_prefabs.constructionSiteBalloons, transform);
            }

            SetBuildingElementActive(_constructionSiteBalloons);
        }

        protected void EnsureHasTraderShop() {
            if (_traderShop == null) {
                _traderShop = Instantiate(_prefabs.traderShop, transform);
            }
            
            SetBuildingElementActive(_traderShop);
        }

        protected void EnsureHasReadyToBuildParticles() {
            if (_readyToBuildParticles == null) {
                _readyToBuildParticles = Instantiate(_prefabs.readyToBuildParticles, transform);
            }
            
            SetBuildingElementActive(_readyToBuildParticles);
        }

        /// <summary>
        /// Not tracked in the active-elements list; ResetBuildingElements hides buildingRenderer
        /// directly instead.
        /// </summary>
        protected void SetBuildingRendererActive() {
            buildingRenderer.gameObject.SetActive(true);
        }

        public Bounds GetBounds() {
            return _button.attachedCollider.bounds;
        }

        /// <summary>
        /// Priority is construction site, then crime scene, then trader shop, judged by existence
        /// rather than activity; Unity's boolean test treats destroyed objects as absent. Returns
        /// null when none has been created.
        /// </summary>
        public SpriteRenderer GetPrebuiltSpriteRenderer() {
            SpriteRenderer prebuiltRenderer = null;
            if (_constructionSite) {
                prebuiltRenderer = _constructionSite.constructionSiteRenderer;
            }
            else if (_crimeScene) {
                prebuiltRenderer = _crimeScene.crimeSceneRenderer;
            } 
            else if (_traderShop) {
                prebuiltRenderer = _traderShop.openRenderer;
            }
            return prebuiltRenderer;
        }

        public ResourceProgressBar GetResourceProgressBar() {
            return _resourceProgressBar;
        }

        /// <summary>
        /// Nulling the balloons reference makes the next EnsureHasConstructionSiteBalloons
        /// instantiate a fresh set; the particles are only stopped, children included, and kept for
        /// reuse.
        /// </summary>
        public void BeforeDeactivatingConstructionSite() {
            if (_constructionSiteBalloons != null) {
                _constructionSiteBalloons.ReleaseBalloons();
                _constructionSiteBalloons = null;
            }

            if (_readyToBuildParticles != null) {
                _readyToBuildParticles.Stop(true);
            }

            if (_traderShop) {
                _traderShop.HideOnBuilt();
            }
        }

        void CreateInfoLabel(BuildingInfoLabel buildingInfoLabelPrefab) {
            // Instantiated unparented, then attached with worldPositionStays false so its local
            // values apply under this node; it starts hidden until ShowInfoLabel.
            _infoLabel = Instantiate(buildingInfoLabelPrefab);
            _infoLabel.gameObject.SetActive(false);
            _infoLabel.transform.SetParent(transform, false);
            _infoLabel.transform.localPosition = Vector3.zero;
        }
        
        public void ShowInfoLabel(string text, float duration) {
            // Half a world unit above the node's pivot; the label itself handles the duration.
            var worldPosition = transform.position + 0.5f * Vector3.up;

            _infoLabel.Show(text, duration, worldPosition);
        }

        public void UpdateVisualState(UpdateData data) {
            // Order matters: hiding first clears the previous state's elements, and the collider
            // is fitted last because it checks whether the prebuilt renderer ended up active.
            ResetBuildingElements();
            ShowNecessaryVisuals(data);
            AdjustButtonColliderToVisual();
        }

        void AdjustButtonColliderToVisual() {
            var prebuiltSpriteRenderer = GetPrebuiltSpriteRenderer();
            if (prebuiltSpriteRenderer && prebuiltSpriteRenderer.gameObject.activeInHierarchy) {
                // BoxCollider2D.offset is local to the button, so the renderer's world-space
                // center is converted into the button's space.
                _buttonBoxCollider.offset = _button.transform.InverseTransformPoint(prebuiltSpriteRenderer.bounds.center);
                _buttonBoxCollider.size = prebuiltSpriteRenderer.bounds.size;
            }
            else {
                // With no active prebuilt sprite, the collider returns to the geometry saved in
                // Setup.
                _buttonBoxCollider.offset = _buildingColliderOffset;
                _buttonBoxCollider.size = _buildingColliderSize;
            }
        }

        /// <summary>
        /// Visuals activated other than through the EnsureHas helpers or SetBuildingRendererActive
        /// are not hidden by the next reset.
        /// </summary>
        protected abstract void ShowNecessaryVisuals(UpdateData data);

        public void SetVisualsActive(bool active) {
            transform.gameObject.SetActive(active);
        }

        public void PrepareNodeForRevealAnimation() {
            SetVisualsActive(true);
            // Scale zero keeps the node active but invisible, so the reveal tween grows it from
            // nothing.
            transform.localScale = new Vector3(0, 0, 0);
        }

        public Coroutine PlayRevealAnimation() {
            SetVisualsActive(true);
            // Returning the Coroutine lets callers yield until the 0.4 s scale-up ends.
            return StartCoroutine(PlayRevealAnimationRoutine());
        }

        IEnumerator PlayRevealAnimationRoutine() {
            yield return TweenFactory.CityMapSequence()
                                     .Insert(0, transform.DOScale(1, .4f))
                                     .WaitForCompletion();
        }

        public Coroutine TransitionNormalToReadyConstructionRoutine(int buildersCollected, BuildingType builderType) {
            return StartCoroutine(TransitionNormalToReadyConstruction(buildersCollected, builderType));
        }

        IEnumerator TransitionNormalToReadyConstruction(int buildersCollected, BuildingType builderType) {
            // With no construction site created, the coroutine ends at once; the builder
            // transition below behaves the same way.
            if (_constructionSite != null) {
                yield return _constructionSite.TransitionNormalToReadyRoutine(buildersCollected, builderType);
            }
        }

        public Coroutine TransitionPlusOneBuilderConstructionRoutine(int buildersCollected, int buildersNeeded, BuildingType builderType) {
            return StartCoroutine(TransitionPlusOneBuilderConstruction(buildersCollected, buildersNeeded, builderType));
        }

        IEnumerator TransitionPlusOneBuilderConstruction(int buildersCollected, int buildersNeeded, BuildingType builderType) {
            if (_constructionSite != null) {
                yield return _constructionSite.TransitionPlusOneBuilderRoutine(buildersCollected, buildersNeeded, builderType);
            }
        }

        /// <summary>
        /// Scene references and identity handed to Setup; the button needs a BoxCollider2D, since
        /// Setup reads its offset and size.
        /// </summary>
        public struct SetupData {
            public SpriteRenderer buildingRenderer;
            public Collider2DButton button;
            public NodePath path;
            public BuildingType type;
            public Sprite usedBuildingSprite;
            public BuildingInfoLabel buildingInfoLabelPrefab;
        }

        /// <summary>
        /// State snapshot consumed by ShowNecessaryVisuals; Builders and Factory group the
        /// construction and production details.
        /// </summary>
        public struct UpdateData {
            public bool isVisible;
            public bool isUnlocked;
            public bool isBuilt;
            public bool isBuildable;
            public Builders buildable;
            public Factory factory;

            public struct Builders{ 
                public int buildersNeeded;
                public int buildersCollected;
                public BuildingType builderType;
            }

            public struct Factory { 
                public Resource.Type producedResource;
                public List<FactoryUpgradeTier> upgradeTiers;
                public int currentTierIndex;
                public DateTime lastTimeUsed;
            }
        }

        public Sprite GetBuildingBuiltSprite() {
            // For traders the built sprite comes from the trader shop, which this creates if
            // needed and adds to the active elements as a side effect.
            if (type == BuildingType.Trader) {
                EnsureHasTraderShop();
                return _traderShop.completedRenderer.sprite;
            }
            
            return buildingRenderer.sprite;
        }

        void ResetBuildingElements() {
            buildingRenderer.gameObject.SetActive(false);
            for (var i = 0; i < _currentActiveBuildingElements.Count; i++) {
                var buildingElement = _currentActiveBuildingElements[i];
                // Skips entries whose objects have been destroyed since they were shown.
                if (buildingElement) {
                    buildingElement.gameObject.SetActive(false);
                }
            }

            // Clearing here means an element shown before stays hidden unless the next state
            // ensures it again.
            _currentActiveBuildingElements.Clear();
        }

        void SetBuildingElementActive(Component buildingElement) {
            // No duplicate check: ensuring the same element twice adds it twice, which the next
            // reset simply deactivates twice.
            _currentActiveBuildingElements.Add(buildingElement.gameObject);
            buildingElement.gameObject.SetActive(true);
        }

        void HandleButtonPressed() {
            // Listeners receive this node's path rather than the node itself.
            buttonPressed.Dispatch(path);
        }

        void HandleUpgradeButtonPressed() {
            upgradeButtonPressed.Dispatch(path);
        }
    }
}
