/*
 * Sits between callers and the city map and its pinch-zoom camera. Setup builds the map's nodes
 * and subscribes to the map's selection signals, re-dispatching each one through the engine's own
 * public signals, so listeners attach to the engine instead. The camera methods turn node bounds
 * into world positions, hand them to pinchZoom and return its coroutines; most other members pass
 * straight through to cityMap. UpdateCity has no effect until Setup has run, and the cloud methods
 * work on the list that SetupBackground installs.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{

    public class CityEngine : BaseEngine, ICityEngine
    {
        public PinchZoomBehaviour pinchZoom;
        public Transform backgroundContainer;
        public CityMapBehaviour cityMap;

        /// <summary>
        /// Set only at the end of Setup; UpdateCity checks it so nodes are updated only after
        /// CreateNodes has built them.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Starts empty, so before SetupBackground the cloud queries return false or null and
        /// SetCloudsVisible does nothing.
        /// </summary>
        private List<CityCloudsBehaviour> _clouds = new List<CityCloudsBehaviour>();

        /// <summary>
        /// The public signals are created here rather than in Setup, so callers can subscribe
        /// before the map exists; the private handlers below later dispatch into them.
        /// </summary>
        public CityEngine()
        {
            LevelSelectedSignal = new Signal<NodePath>();
            TeasingNodeSelectedSignal = new Signal();
            TeasingNodeTooltipUnlockButtonSignal = new Signal();
            CoffeeRushInfoButtonSignal = new Signal();
            BuildingSelectedSignal = new Signal<NodePath, BuildingSelectionType>();
        }

        public Signal<NodePath> LevelSelectedSignal { get; private set; }
        public Signal TeasingNodeSelectedSignal { get; private set; }
        public Signal TeasingNodeTooltipUnlockButtonSignal { get; private set; }
        public Signal CoffeeRushInfoButtonSignal { get; private set; }
        public Signal<NodePath, BuildingSelectionType> BuildingSelectedSignal { get; private set; }
        /// <summary>
        /// The date-time service is given to the map before its nodes are created, and the map's
        /// signals are subscribed to only after creation, just before UpdateCity is allowed to run.
        /// </summary>
        public void Setup(CityModel cityModel, IUserInventoryReadonly userInventory, IDateTimeService dateTimeService, TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress)
        {
            cityMap.SetDateTimeService(dateTimeService);
            cityMap.CreateNodes(cityModel, userInventory, pinchZoom.targetCamera, lowestTimeLockedLevelSegment, coffeeRushProgress);

            // Each map signal feeds a private handler that re-dispatches the same arguments on the
            // matching public signal of the engine.
            cityMap.levelSelectedSignal.AddListener(HandleLevelSelected);
            cityMap.teasingNodeSelectedSignal.AddListener(HandleTeasingNodeSelected);
            cityMap.teasingNodeUnlockButtonPressedSignal.AddListener(HandleTeasingNodeTooltipUnlockButtonPressed);
            cityMap.coffeeRushInfoButtonPressedSignal.AddListener(HandleCoffeeRushInfoButtonPressed);
            cityMap.buildingSelectedSignal.AddListener(HandleBuildingSelected);

            _initialized = true;
        }

        /// <summary>
        /// Calls made before Setup are dropped without error.
        /// </summary>
        public void UpdateCity(CityModel cityModel, IUserInventoryReadonly userInventory, TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress)
        {
            if (_initialized)
            {
                cityMap.UpdateNodes(cityModel, userInventory, lowestTimeLockedLevelSegment, coffeeRushProgress);
            }
        }

        /// <summary>
        /// The background root is prepared, placed under backgroundContainer at zero local
        /// position, and its plane collider is disabled; only the collider's size is used, as input
        /// to pinchZoom.Setup.
        /// </summary>
        public void SetupBackground(CityBackgroundRoot backgroundRoot)
        {
            backgroundRoot.PrepareLevelNodeSetupBehaviours();
            backgroundRoot.PrepareBuildingSetupBehaviours();
            backgroundRoot.transform.SetParent(backgroundContainer);
            backgroundRoot.transform.localPosition = Vector3.zero;
            BoxCollider2D planeCollider = backgroundRoot.GetPlaneCollider();
            planeCollider.enabled = false;
            pinchZoom.Setup(planeCollider.size);

            // The field now refers to the background's own cloud list rather than a copy, and
            // every cloud in it is activated.
            _clouds = backgroundRoot.cityClouds;
            foreach (CityCloudsBehaviour cloud in _clouds)
            {
                cloud.gameObject.SetActive(true);
            }
        }

        public void SetPinchZoomEnabled(bool isEnabled)
        {
            pinchZoom.enabled = isEnabled;
        }

        public void UpdatePinchZoom(float aspectRatio)
        {
            pinchZoom.UpdateCameraForScreenOrientation(aspectRatio);
        }

        public Coroutine Zoom(float normalizedZoomIn, float duration)
        {
            return pinchZoom.Zoom(normalizedZoomIn, duration);
        }

        /// <summary>
        /// The target is the node's bounds center plus the offset; for example, a center of (2,3,0)
        /// with an offset of (0,1,0) moves the camera toward (2,4,0).
        /// </summary>
        public Coroutine FocusOnLevelNode(NodePath nodePath, float duration, Vector3 offset)
        {
            Vector3 destination = (cityMap.GetLevelNodeBounds(nodePath).center + offset);
            return pinchZoom.FocusOnPosition(destination, duration);
        }

        public Coroutine FocusOnTeasingNode(float duration)
        {
            return pinchZoom.FocusOnPosition(cityMap.GetTeasingNodeFocusPosition(), duration);
        }

        public Coroutine FocusOnBuildingNode(NodePath nodePath, float duration, Vector3 offset)
        {
            Vector3 destination = (cityMap.GetBuildingNodeBounds(nodePath).center + offset);
            return pinchZoom.FocusOnPosition(destination, duration);
        }

        public Coroutine FocusOnPosition(Vector3 position, float duration)
        {
            return pinchZoom.FocusOnPosition(position, duration);
        }

        /// <summary>
        /// Each path becomes the center of its level node's bounds, in list order, and pinchZoom
        /// moves the camera through those points.
        /// </summary>
        public Coroutine FocusOnSeriesOfLevelNodes(List<NodePath> nodePaths, float timePer)
        {
            List<Vector3> focusPositions = nodePaths.ConvertAll(x => cityMap.GetLevelNodeBounds(x).center);
            return pinchZoom.MoveCameraAlongPath(focusPositions, timePer, true);
        }

        public Coroutine FocusAndZoomOnPosition(Vector3 position, float normalizedZoomIn, float duration)
        {
            return pinchZoom.FocusAndZoomOnPosition(position, normalizedZoomIn, duration);
        }

        public Rect ScreenRectOfLevelNode(NodePath nodePath)
        {
            return WorldBoundsToScreen(GetLevelNodeBounds(nodePath));
        }

        public Bounds GetLevelNodeBounds(NodePath nodePath)
        {
            return cityMap.GetLevelNodeBounds(nodePath);
        }

        public Rect ScreenRectOfBuildingNode(NodePath nodePath)
        {
            var buildingNodeBounds = cityMap.GetBuildingNodeBounds(nodePath);
            return WorldBoundsToScreen(buildingNodeBounds);
        }

        /// <summary>
        /// Both world corners are projected through the pinch-zoom camera. The rect starts at the
        /// projected min and its size is max minus min, with z dropped by the Vector2 conversion.
        /// For example, min (100,200) and max (160,260) give a 60 by 60 rect at (100,200).
        /// </summary>
        private Rect WorldBoundsToScreen(Bounds bounds)
        {
            var min = pinchZoom.targetCamera.WorldToScreenPoint(bounds.min);
            var max = pinchZoom.targetCamera.WorldToScreenPoint(bounds.max);
            return new Rect(min, max - min);
        }

        /// <summary>
        /// The map takes an unlocked flag, so the locked argument is inverted here.
        /// </summary>
        public void SetLevelLock(NodePath nodePath, bool locked, bool isCurrent)
        {
            cityMap.SetButtonLockState(nodePath, !locked, isCurrent);
        }

        public void ShowInfoLabel(string text, float duration, NodePath buildingPath)
        {
            cityMap.ShowInfoLabel(text, duration, buildingPath);
        }

        private void HandleLevelSelected(NodePath nodePath)
        {
            LevelSelectedSignal.Dispatch(nodePath);
        }

        private void HandleTeasingNodeSelected()
        {
            TeasingNodeSelectedSignal.Dispatch();
        }

        private void HandleTeasingNodeTooltipUnlockButtonPressed()
        {
            TeasingNodeTooltipUnlockButtonSignal.Dispatch();
        }

        private void HandleCoffeeRushInfoButtonPressed()
        {
            CoffeeRushInfoButtonSignal.Dispatch();
        }

        private void HandleBuildingSelected(NodePath nodePath, BuildingSelectionType selectionType)
        {
            BuildingSelectedSignal.Dispatch(nodePath, selectionType);
        }

        public Coroutine PlayBuildingConstructionAnimation(NodePath nodePath)
        {
            return cityMap.PlayBuildingConstructionAnimation(nodePath);
        }

        public void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType, int upgradeTierIndex)
        {
            cityMap.UpdateFactorySprite(nodePath, resourceType, upgradeTierIndex);
        }

        public void DisableNodeVisuals(NodePath nodePath)
        {
            cityMap.DisableNodeVisuals(nodePath);
        }

        public void DisableTeasingNode()
        {
            cityMap.DisableTeasingNode();
        }

        public void PrepNodeForReveal(NodePath nodePath)
        {
            cityMap.PrepNodeForReveal(nodePath);
        }

        public Coroutine PlayRevealNodeAnimation(NodePath nodePath)
        {
            return cityMap.PlayRevealNodeAnimation(nodePath);
        }

        public Coroutine PlayRevealTeasingNodeAnimation()
        {
            return cityMap.PlayRevealTeasingNodeAnimation();
        }

        public bool HasTeasingNodeActive()
        {
            return cityMap.HasTeasingNodeActive();
        }

        public Coroutine ShowTeasingNodeTooltipAnimation()
        {
            return cityMap.ShowTeasingNodeTooltipAnimation();
        }

        public Coroutine UpdateBuildingNodeWithTransition(NodePath nodePath, CityModel cityModel)
        {
            return cityMap.UpdateBuildingNodeWithTransitionRoutine(nodePath, cityModel);
        }

        /// <summary>
        /// Forwards to the map's instant update with -1 as the third argument.
        /// </summary>
        public void UpdateBuildingNodeSubOneBuilderInstant(NodePath nodePath, CityModel cityModel)
        {
            cityMap.UpdateBuildingNodeInstant(nodePath, cityModel, -1);
        }

        /// <summary>
        /// Uses the same test as PlayRevealCloudsAnimation: a cloud counts when it is visible and
        /// its hideAfterLevel is below untilMainBranchLevel. For example, hideAfterLevel 5 with
        /// untilMainBranchLevel 6 counts, but 6 with 6 does not.
        /// </summary>
        public bool HasCloudsToReveal(int untilMainBranchLevel)
        {
            return _clouds.Exists(c => c.IsVisible() && c.hideAfterLevel < untilMainBranchLevel);
        }

        /// <summary>
        /// A cloud stays visible while the level count is at or below its hideAfterLevel; with
        /// hideAfterLevel 5, a count of 5 shows it and 6 hides it.
        /// </summary>
        public void SetCloudsVisible(int numberOfMainBranchLevels)
        {
            foreach (var cloud in _clouds)
            {
                cloud.SetVisible(numberOfMainBranchLevels <= cloud.hideAfterLevel);
            }
        }

        /// <summary>
        /// Starts the reveal on every matching cloud but returns only the last coroutine started,
        /// or null when none match, so a caller that yields on it waits only for that last cloud.
        /// </summary>
        public Coroutine PlayRevealCloudsAnimation(int untilMainBranchLevel)
        {
            Coroutine lastCloudRevealRoutine = null;
            foreach (var cloud in _clouds)
            {
                if (cloud.IsVisible() && cloud.hideAfterLevel < untilMainBranchLevel)
                {
                    lastCloudRevealRoutine = cloud.PlayRevealAnimation();
                }
            }
            return lastCloudRevealRoutine;
        }

        public SpriteRenderer DisableBuildingNodeVisuals(NodePath nodePath)
        {
            return cityMap.DisableBuildingNodeVisuals(nodePath);
        }

        /// <summary>
        /// The taker camera gets a copy of the pinch-zoom camera's settings, the pinch-zoom
        /// camera's object is deactivated, and the returned token wraps that deactivated camera.
        /// </summary>
        public CameraJobToken HandOverCameraRenderJobTo(Camera jobTakerCamera)
        {
            jobTakerCamera.CopyFrom(pinchZoom.targetCamera);
            pinchZoom.targetCamera.gameObject.SetActive(false);
            return new CameraJobToken(pinchZoom.targetCamera);
        }

    }

}
