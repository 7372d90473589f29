/*
 * City engine contract for the city view's setup, camera and node visuals. Setup takes the city
 * model, the user inventory, the date-time service, the lowest time-locked segment and the coffee
 * rush progress, and UpdateCity takes the same set without the date-time service. The zoom, focus,
 * construction and reveal calls return Unity Coroutines, so callers can yield on them to run
 * camera moves and animations in sequence. Selections go out to listeners through Signals that
 * carry a NodePath and, for buildings, a BuildingSelectionType.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using Alsanor.Signals;
using UnityEngine;
using DG.Tweening;
using System;
using fenlevio.application;
using fenlevio.gameplay;

namespace fenlevio.city
{
	public interface ICityEngine : IBaseEngine, IInjectable
	{	
		Signal<NodePath> LevelSelectedSignal { get; }
		Signal TeasingNodeSelectedSignal { get; }
		Signal TeasingNodeTooltipUnlockButtonSignal { get; }
		Signal CoffeeRushInfoButtonSignal { get; }
		Signal<NodePath, BuildingSelectionType> BuildingSelectedSignal { get; }

		void Setup (CityModel cityModel, IUserInventoryReadonly userInventory, IDateTimeService dateTimeService, application.TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress);
		void UpdateCity (CityModel cityModel, IUserInventoryReadonly userInventory, application.TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress);

		void SetupBackground (CityBackgroundRoot backgroundRoot);
		void SetPinchZoomEnabled(bool isEnabled);
		void UpdatePinchZoom(float aspectRatio);
		Coroutine Zoom (float normalizedZoomIn, float duration);
		/// <summary>
		/// The duration defaults to 0.4 and the offset defaults to (0, 0, 0), because
		/// default(Vector3) is the zero vector; FocusOnBuildingNode uses the same defaults.
		/// </summary>
		Coroutine FocusOnLevelNode(NodePath nodePath, float duration = 0.4f, Vector3 offset = default(Vector3));
		Coroutine FocusOnTeasingNode(float duration);
		Coroutine FocusOnBuildingNode(NodePath nodePath, float duration = 0.4f, Vector3 offset = default(Vector3));
		Coroutine FocusOnPosition (Vector3 position, float duration);
		/// <summary>
		/// timePer defaults to 0.5.
		/// </summary>
		Coroutine FocusOnSeriesOfLevelNodes (List<NodePath> nodePaths, float timePer = 0.5f);
		Coroutine FocusAndZoomOnPosition (Vector3 position, float normalizedZoomIn, float duration);
		Rect ScreenRectOfLevelNode (NodePath nodePath);
		Bounds GetLevelNodeBounds(NodePath nodePath);
		Rect ScreenRectOfBuildingNode (NodePath nodePath);
		void SetLevelLock (NodePath nodePath, bool locked, bool isCurrent);
		void ShowInfoLabel (string text, float duration, NodePath buildingPath);
		void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType, int upgradeTierIndex);
		Coroutine PlayBuildingConstructionAnimation(NodePath nodePath);
		void DisableNodeVisuals(NodePath nodePath);
		void DisableTeasingNode();
		void PrepNodeForReveal (NodePath nodePath);
		Coroutine PlayRevealNodeAnimation (NodePath nodePath);
		Coroutine PlayRevealTeasingNodeAnimation ();
		bool HasTeasingNodeActive ();
        Coroutine ShowTeasingNodeTooltipAnimation();
        Coroutine UpdateBuildingNodeWithTransition(NodePath nodePath, CityModel cityModel);
        void UpdateBuildingNodeSubOneBuilderInstant(NodePath nodePath, CityModel cityModel);
        /// <summary>
        /// The argument is a main-branch level count, the same kind that SetCloudsVisible and
        /// PlayRevealCloudsAnimation take.
        /// </summary>
        bool HasCloudsToReveal(int untilMainBranchLevel);
		void SetCloudsVisible(int numberOfMainBranchLevels);
		Coroutine PlayRevealCloudsAnimation(int untilMainBranchLevel);
        /// <summary>
        /// Unlike DisableNodeVisuals, this returns a SpriteRenderer.
        /// </summary>
        SpriteRenderer DisableBuildingNodeVisuals(NodePath nodePath);
        /// <summary>
        /// Takes the camera that will take over the render job and returns a CameraJobToken.
        /// </summary>
        CameraJobToken HandOverCameraRenderJobTo(Camera jobTakerCamera);
    }
}
