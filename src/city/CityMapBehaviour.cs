/*
 * Builds and refreshes the clickable overlay of a city map: a button for each level node and each
 * building node, one teasing node for the next time-locked level, and a coffee rush tooltip.
 * CreateNodes instantiates the buttons into two dictionaries keyed by NodePath and then calls
 * UpdateNodes, which can run again later to redraw everything from the current CityModel. Each
 * UpdateNodes pass first caches the last visible main-branch level, and the level and building
 * updates then hide nodes beyond it. Button presses leave through the public signals, and the
 * other public methods drive reveal, construction and transition animations as coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class CityMapBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Dispatched with the pressed level node's path through the listener that
		/// CreateLevelButtons adds to every level button.
		/// </summary>
		public readonly Alsanor.Signals.Signal<NodePath> levelSelectedSignal = new Alsanor.Signals.Signal<NodePath>();
		/// <summary>
		/// The second argument tells whether the building itself or its upgrade button was pressed.
		/// </summary>
		public readonly Alsanor.Signals.Signal<NodePath, BuildingSelectionType> buildingSelectedSignal = new Alsanor.Signals.Signal<NodePath, BuildingSelectionType>();
		public readonly Alsanor.Signals.Signal teasingNodeSelectedSignal = new Alsanor.Signals.Signal();
		public readonly Alsanor.Signals.Signal teasingNodeUnlockButtonPressedSignal = new Alsanor.Signals.Signal();
		public readonly Alsanor.Signals.Signal coffeeRushInfoButtonPressedSignal = new Alsanor.Signals.Signal();

		public LevelNodeButton levelNodeButtonPrefab;
		public TeasingNodeButton teasingNodeButtonPrefab;
		public BuildingInfoLabel buildingInfoLabelPrefab;
		public CoffeeRushTooltip coffeeRushTooltip;
		public Transform nodesContainer;

		public BuilderDescriptionsConfig builderDescriptions;
		public ResourceDescriptionConfig resourceDescription;
		public FactoryDescriptionConfig factoryDescription;
		public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescription;

		public BuildingConstructionAnimation buildingConstructionAnimationPrefab;

		public ParticleSystem currentLevelParticleSystem;
		public ParticleSystem currentBuildingParticleSystem;

		public CityMapElementPrefabs cityMapElementPrefabs;

		private readonly Dictionary<NodePath, LevelNodeButton> _levelNodeButtons = new Dictionary<NodePath, LevelNodeButton>();
		private readonly Dictionary<NodePath, BaseBuildingNodeButton> _buildingButtons = new Dictionary<NodePath, BaseBuildingNodeButton>();
		/// <summary>
		/// The highest main-branch level shown. CacheMainBranchVisibilityBlocker sets it at the
		/// start of every UpdateNodes, and IsBeforeVisibilityBlocker reads it.
		/// </summary>
		private int _lastVisibleLevel;
		private IDateTimeService _dateTimeService;

		private TeasingNodeButton _teasingNodeButton;
		/// <summary>
		/// Set by UpdateTeasingNode once it has placed the teasing node, and never reset in this
		/// class.
		/// </summary>
		private bool _wasTeasingNodeInitialized;
		/// <summary>
		/// Static, so it is shared by every instance for the life of the process. It lets
		/// ThrowIfTeasingNodeNotValid throw at most once.
		/// </summary>
		private static bool _didThrowOnInvalidTeasingNodeThisSession;

		/// <summary>
		/// Must be called before CreateNodes. CreateNodes hands _dateTimeService to the teasing
		/// node and the coffee rush tooltip, and UpdateDailyChallengeNodes reads the local time
		/// from it.
		/// </summary>
		public void SetDateTimeService(IDateTimeService dateTimeService)
		{
			_dateTimeService = dateTimeService;
		}

		/// <summary>
		/// The order matters. Level buttons must exist before UpdateTeasingNode looks up the level
		/// button that follows the monument. Building buttons must exist before
		/// SetupCoffeeRushTooltip places the tooltip over the blocker's button. The method ends
		/// with a full UpdateNodes pass.
		/// </summary>
		public void CreateNodes(CityModel cityModel, IUserInventoryReadonly userInventory, Camera buttonRaycastCamera,
			TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress)
		{
			CreateLevelButtons(cityModel);
			SetupBuildingButtons(cityModel);
			CreateTeasingNode(_dateTimeService, buttonRaycastCamera);
			SetupCoffeeRushTooltip(_dateTimeService, buttonRaycastCamera, coffeeRushProgress, cityModel);
			UpdateNodes(cityModel, userInventory, lowestTimeLockedLevelSegment, coffeeRushProgress);
		}

		/// <summary>
		/// The visibility limit is cached first because both UpdateLevelButtons and
		/// UpdateBuildingButtons read _lastVisibleLevel.
		/// </summary>
		public void UpdateNodes(CityModel cityModel, IUserInventoryReadonly userInventory,
			TimeLockedLevelsSegment lowestTimeLockedLevelSegment, ICoffeeRushProgress coffeeRushProgress)
		{
			// With no time-locked segment this falls back to a default path, which is invalid and so
			// lowers no visibility limit.
			NodePath lowestTimeLockedMonument = lowestTimeLockedLevelSegment?.startingMonument ?? default(NodePath);
			CacheMainBranchVisibilityBlocker(cityModel, lowestTimeLockedMonument);
			UpdateLevelButtons(cityModel);
			UpdateBuildingButtons(cityModel);
			UpdateDailyChallengeNodes(cityModel, userInventory);
			UpdateTeasingNode(cityModel, lowestTimeLockedLevelSegment);
			UpdateCoffeeRushTooltip(coffeeRushProgress, _dateTimeService);
		}

		public void ShowInfoLabel(string text, float duration, NodePath buildingPath)
		{
			// The path must belong to a button created in SetupBuildingButtons, because the
			// dictionary indexer throws for an unknown key.
			BaseBuildingNodeButton button = _buildingButtons[buildingPath];
			if (button != null)
			{
				button.ShowInfoLabel(text, duration);
			}
		}

		/// <summary>
		/// Marks the level nodes still open in the daily challenge with the objective's map icon.
		/// This happens only when the challenge's city equals the city of this model's main-branch
		/// root and the challenge is active at the current local time. SetPartOfDailyChallenge
		/// skips paths that have no level button.
		/// </summary>
		private void UpdateDailyChallengeNodes(CityModel cityModel,
			IUserInventoryReadonly userInventory)
		{
			// The icon is looked up by objective index before the city and activity checks, so the
			// description config is read even when no node gets marked.
			Sprite icon = dailyChallengeItemDescription.GetDescriptionByIndex(userInventory.GetDailyChallengeInventory().GetObjective()).mapIcon;

			IDailyChallengeInventoryReadonly dailyChallenge = userInventory.GetDailyChallengeInventory();

			System.DateTime currentTime = _dateTimeService.Now(DateTimeType.Local);

			if (userInventory.GetDailyChallengeInventory().GetCity() == (int) cityModel.GetBranchRootConfig((int) City.Branch.Main).root.city
				&& userInventory.GetDailyChallengeInventory().IsActive(currentTime))
			{
				foreach (NodePath nodePath in dailyChallenge.GetRemainingNodes())
				{
					SetPartOfDailyChallenge(nodePath, icon);
				}
			}
		}

		/// <summary>
		/// The tooltip starts hidden. It is shown only when the coffeeRush flag is on, the
		/// qualification phase is running and the city has an unbuilt blocker. It is then placed at
		/// that blocker's building button and set up with the qualification end time.
		/// </summary>
		private void SetupCoffeeRushTooltip(IDateTimeService dateTimeService, Camera buttonRaycastCamera, ICoffeeRushProgress coffeeRushProgress, CityModel cityModel)
		{
			coffeeRushTooltip.gameObject.SetActive(false);

			if (FeatureFlagsContainer.Instance.coffeeRush)
			{
				bool isInQualificationPhase = CoffeeRushQueries.IsInQualificationPhase(coffeeRushProgress, dateTimeService);
				if (isInQualificationPhase)
				{
					NodePath firstUnbuiltBlocker = cityModel.FindFirstUnbuiltBlocker();
					if (firstUnbuiltBlocker.IsValid())
					{
						System.DateTime endTime = coffeeRushProgress.GetTimeOfCoffeeRushQualificationEnd();
						coffeeRushTooltip.openInfoButtonPressed.AddListener(HandleOpenCoffeeRushInfoButtonPressed);
						// The blocker path has to be among the building buttons created in
						// SetupBuildingButtons.
						BaseBuildingNodeButton roadblockButton = _buildingButtons[firstUnbuiltBlocker];
						coffeeRushTooltip.transform.localPosition = roadblockButton.transform.localPosition;
						coffeeRushTooltip.gameObject.SetActive(true);
						coffeeRushTooltip.SetUp(dateTimeService, buttonRaycastCamera, endTime);
					}
				}
			}
		}

		/// <summary>
		/// This method can only hide the tooltip. It closes an active tooltip once the flag is off
		/// or the qualification phase is over, and never shows it again, so a tooltip hidden at
		/// setup stays hidden during later updates.
		/// </summary>
		private void UpdateCoffeeRushTooltip(ICoffeeRushProgress coffeeRushProgress, IDateTimeService dateTimeService)
		{
			bool shouldBeActive = false;
			if (FeatureFlagsContainer.Instance.coffeeRush)
			{
				bool isInQualificationPhase = CoffeeRushQueries.IsInQualificationPhase(coffeeRushProgress, dateTimeService);
				if (isInQualificationPhase)
				{
					shouldBeActive = true;
				}
			}

			if (coffeeRushTooltip.gameObject.activeInHierarchy && !shouldBeActive)
			{
				coffeeRushTooltip.CloseTooltip();
			}
		}

		private void HandleOpenCoffeeRushInfoButtonPressed()
		{
			coffeeRushInfoButtonPressedSignal.Dispatch();
		}

		/// <summary>
		/// The teasing button is created hidden. UpdateTeasingNode decides on each update whether
		/// it is shown.
		/// </summary>
		private void CreateTeasingNode(IDateTimeService dateTimeService, Camera buttonRaycastCamera)
		{
			TeasingNodeButton instance = Instantiate(teasingNodeButtonPrefab, nodesContainer);
			instance.gameObject.SetActive(false);

			_teasingNodeButton = instance;
			_teasingNodeButton.buttonPressed.AddListener(HandleTeasingNodeButtonPressed);
			_teasingNodeButton.tooltip.unlockButtonPressed.AddListener(HandleTeasingNodeTooltipUnlockButtonPressed);
			_teasingNodeButton.SetUpToolTip(dateTimeService, buttonRaycastCamera);

			LabelFontsLocalizer.LocalizeChildren(_teasingNodeButton);
		}

		private void HandleTeasingNodeButtonPressed()
		{
			teasingNodeSelectedSignal.Dispatch();
		}

		private void HandleTeasingNodeTooltipUnlockButtonPressed()
		{
			teasingNodeUnlockButtonPressedSignal.Dispatch();
		}

		/// <summary>
		/// Example: the lowest time-locked segment starts at monument level 12 in this city, and
		/// that monument is built and is not the end of the city. The teasing node is then shown at
		/// the position of level button 13 on the same branch, labelled with that path, with a
		/// tooltip for the segment's unlock time. In every other case the node stays hidden.
		/// </summary>
		private void UpdateTeasingNode(CityModel cityModel, TimeLockedLevelsSegment lowestTimeLockedLevelSegment)
		{
			_teasingNodeButton.gameObject.SetActive(false);

			NodePath lowestTimeLockedMonument = lowestTimeLockedLevelSegment?.startingMonument ?? default(NodePath);
			if (cityModel.GetCityIndex() == lowestTimeLockedMonument.city &&
			    cityModel.IsBuildingBuilt(lowestTimeLockedMonument) && !cityModel.IsBuildingEndOfCity(lowestTimeLockedMonument))
			{
				_teasingNodeButton.gameObject.SetActive(true);
				var teasingNodePath = new NodePath(lowestTimeLockedMonument.city, lowestTimeLockedMonument.branch,
					lowestTimeLockedMonument.level + 1);
				// The level after the monument must have a level button, because the indexer
				// throws otherwise.
				LevelNodeButton follower = _levelNodeButtons[teasingNodePath];
				_teasingNodeButton.transform.localPosition = follower.transform.localPosition;
				_teasingNodeButton.SetText(teasingNodePath);

				System.DateTime unlockTime = DateTimeHelper.UnixTimeStampToDateTime(lowestTimeLockedLevelSegment.unlockUnixTimestamp);
				_teasingNodeButton.UpdateToolTip(unlockTime);

				_wasTeasingNodeInitialized = true;
			}
		}

		/// <summary>
		/// Throws once per session if UpdateTeasingNode never initialized the node. Later calls in
		/// the same session skip the check and start the reveal anyway.
		/// </summary>
		public Coroutine PlayRevealTeasingNodeAnimation()
		{
			ThrowIfTeasingNodeNotValid();
			return StartCoroutine(PlayRevealTeasingNodeAnimationRoutine());
		}

		private IEnumerator PlayRevealTeasingNodeAnimationRoutine()
		{
			SetTeasingNodeActive(true);
			yield return _teasingNodeButton.PlayRevealAnimation();
		}

		public void DisableTeasingNode()
		{
			SetTeasingNodeActive(false);
		}

		private void SetTeasingNodeActive(bool active)
		{
			_teasingNodeButton.gameObject.SetActive(active);
		}

		public bool HasTeasingNodeActive()
		{
			return _teasingNodeButton.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Returns null while the teasing node is inactive, so callers must handle a null
		/// Coroutine.
		/// </summary>
		public Coroutine ShowTeasingNodeTooltipAnimation()
		{
			if(_teasingNodeButton.gameObject.activeInHierarchy)
			{
				return _teasingNodeButton.ShowTooltipAnimation();
			}

			return null;
		}

		public Vector3 GetTeasingNodeFocusPosition()
		{
			return _teasingNodeButton.transform.position;
		}

		private void ThrowIfTeasingNodeNotValid()
		{
			if (!_wasTeasingNodeInitialized && !_didThrowOnInvalidTeasingNodeThisSession)
			{
				_didThrowOnInvalidTeasingNodeThisSession = true;
				throw new UnityException("Revealing teasing node without it being initialized.");
			}
		}

		/// <summary>
		/// For each level node in the city config, places a button at the matching gizmo, found by
		/// branch name and level. It then labels the button, wires its press to levelSelectedSignal
		/// and stores it by path; a later entry with the same path overwrites the earlier one. The
		/// gizmo only marks the position, so it is hidden afterwards.
		/// </summary>
		private void CreateLevelButtons(CityModel cityModel)
		{
			config.CityConfig cityConfig = cityModel.GetCityConfig();
			CityBackgroundRoot cityBackgroundRoot = CityBackgroundRoot.GetInstance<CityBackgroundRoot>();

			foreach (LevelNodeConfig levelNode in cityConfig.levelNodes)
			{
				var nodePath = levelNode.path;
				CityBranchRootConfig branchRoot = cityModel.GetBranchRootConfig(nodePath.branch);
				LevelNodeButtonGizmo gizmo = cityBackgroundRoot.GetLevelNodeButtonGizmo(branchRoot.branchName, nodePath.level);

				var button = Instantiate(levelNodeButtonPrefab);
				// Passing false keeps the prefab's local transform, so the localPosition set next
				// is taken within nodesContainer.
				button.transform.SetParent(nodesContainer, false);
				button.transform.localPosition = gizmo.transform.localPosition;
				button.path = nodePath;
				button.SetText(LevelNodeNameHelper.GetNumber(nodePath, cityConfig));
				button.gameObject.name = "Node " + nodePath;
				button.buttonPressed.AddListener(HandleLevelNodeButtonPressed);
				_levelNodeButtons[nodePath] = button;

				bool isLevelUnlocked = cityModel.IsLevelUnlocked(nodePath);

				// This sets only the initial interactability; UpdateLevelButtons later passes the
				// unlock state through Data.
				button.button.interactable = isLevelUnlocked;

				//Hide gizmo after setting up node
				gizmo.gameObject.SetActive(false);
			}
		}

		private void HandleLevelNodeButtonPressed(NodePath nodePath)
		{
			levelSelectedSignal.Dispatch(nodePath);
		}

		/// <summary>
		/// Builds a Data for each button. Nodes beyond the visibility limit get default data.
		/// Visible, unlocked nodes get tier counts, plus a builder icon when an uncollected builder
		/// exists on any tier and the TIERS feature is unlocked. If one of the level buttons
		/// matches the last unlocked main-branch level, the current-level particles are moved onto
		/// it and played; otherwise they stay where they were.
		/// </summary>
		private void UpdateLevelButtons(CityModel cityModel)
		{
			var lastUnlocked = cityModel.GetLastUnlockedMainBranchLevelPath();
			foreach (var kvPair in _levelNodeButtons)
			{
				var path = kvPair.Key;
				var button = kvPair.Value;

				var levelButtonData = new LevelNodeButton.Data();
				levelButtonData.isVisible = IsBeforeVisibilityBlocker(cityModel, path);

				if (levelButtonData.isVisible)
				{
					levelButtonData.isUnlocked = cityModel.IsLevelUnlocked(path);
					if (levelButtonData.isUnlocked)
					{
						levelButtonData.tiersTotal = cityModel.GetCityConfig().GetLevelNodeConfig(path).tiers.Count;
						levelButtonData.tiersBeaten = cityModel.GetTiersBeaten(path);

						if(lastUnlocked == path)
						{
							currentLevelParticleSystem.transform.localPosition = button.transform.localPosition;
							currentLevelParticleSystem.Play();
						}

                        //builder icon on button
                        BuilderTierConfig builder = cityModel.GetUncollectedBuilderOnAnyTier(path);
                        bool isTimeLocksUnlocked = cityModel.IsFeatureUnlocked(UnlockableFeatures.TIERS);
                        if (builder != null && isTimeLocksUnlocked)
                        {
                            levelButtonData.isShowingBuilder = true;
                            levelButtonData.builderSpriteToUse = builderDescriptions.GetDescriptionForType(builder.type).mapIcon;
                        }
					}
				}

				button.UpdateVisuals(levelButtonData);
			}
		}

		/// <summary>
		/// Logs and returns for an unknown path. For the current node it plays or stops the
		/// particles but does not move them.
		/// </summary>
		public void SetButtonLockState(NodePath nodePath, bool isUnlocked, bool isCurrentNode)
		{
			if (!_levelNodeButtons.ContainsKey(nodePath))
			{
				SBDebug.LogError("No level button for node path", nodePath.ToString());
				return;
			}

			if (isCurrentNode)
			{
				if (isUnlocked)
				{
					currentLevelParticleSystem.Play();
				}
				else
				{
					currentLevelParticleSystem.Stop();
				}
			}

			LevelNodeButton levelButton = _levelNodeButtons[nodePath];
			levelButton.ToggleLock(isUnlocked, isCurrentNode);
		}

		/// <summary>
		/// For an unknown path, logs and returns default Bounds, whose center and size are zero.
		/// </summary>
		public Bounds GetLevelNodeBounds(NodePath nodePath)
		{
			if (!_levelNodeButtons.ContainsKey(nodePath))
			{
				SBDebug.LogError("No level button for node path", nodePath.ToString());
				return default(Bounds);
			}

			LevelNodeButton levelButton = _levelNodeButtons[nodePath];
			return levelButton.button.targetGraphic.bounds;
		}

		public void SetPartOfDailyChallenge(NodePath nodePath, Sprite icon)
		{
			if (_levelNodeButtons.TryGetValue(nodePath, out var levelButton))
			{
				levelButton.SetDailyChallenge(icon);
			}
		}

		/// <summary>
		/// For each building path, finds the background setup behaviour by branch name and level,
		/// and replaces its sprite when a generated one exists. BuildingNodeButtonBuilder then
		/// creates the button for the building's type. Both the building press and the upgrade
		/// press feed buildingSelectedSignal.
		/// </summary>
		private void SetupBuildingButtons(CityModel cityModel)
		{
			var cityBackgroundRoot = CityBackgroundRoot.GetInstance<CityBackgroundRoot>();
			List<NodePath> buildingPaths = cityModel.GetBuildingsPaths();
			var buildingNodeButtonBuilder = new BuildingNodeButtonBuilder(
				cityMapElementPrefabs,
				resourceDescription,
				factoryDescription,
				_dateTimeService
			);

			foreach (NodePath nodePath in buildingPaths)
			{
				CityBranchRootConfig branchRoot = cityModel.GetBranchRootConfig(nodePath.branch);
				BuildingNodeSetupBehaviour setupBehaviour = cityBackgroundRoot.GetBuildingSetupBehaviour(branchRoot.branchName, nodePath.level);

				Sprite sprite = cityBackgroundRoot.GetGenSrcBuildingSpriteFor(nodePath);
				if (sprite != null)
				{
					setupBehaviour.buildingRenderer.sprite = sprite;
				}

				var buildingNodeData = new BuildingNodeButtonBuilder.Data();
				buildingNodeData.type = cityModel.GetBuildingType(nodePath);
				buildingNodeData.path = nodePath;
				buildingNodeData.setupBehaviour = setupBehaviour;
				buildingNodeData.buildingInfoLabelPrefab = buildingInfoLabelPrefab;

				BaseBuildingNodeButton buildingNode = buildingNodeButtonBuilder.Build(buildingNodeData);
				buildingNode.buttonPressed.AddListener(HandleBuildingButtonPressed);
				buildingNode.upgradeButtonPressed.AddListener(HandleBuildingUpgradeButtonPressed);
				_buildingButtons[nodePath] = buildingNode;
			}
		}

		private void HandleBuildingButtonPressed(NodePath nodePath)
		{
			buildingSelectedSignal.Dispatch(nodePath, BuildingSelectionType.Building);
		}

		private void HandleBuildingUpgradeButtonPressed(NodePath nodePath)
		{
			buildingSelectedSignal.Dispatch(nodePath, BuildingSelectionType.UpgradeButton);
		}

		/// <summary>
		/// The particles are stopped first, so after the loop they sit on the last matching
		/// building in dictionary order, or stay stopped if none matches. A building matches when
		/// it is visible, unlocked and not built, is a monument or roadblock, and is not buildable.
		/// </summary>
		private void UpdateBuildingButtons(CityModel cityModel)
		{
			currentBuildingParticleSystem.Stop();

			foreach (var kvPair in _buildingButtons)
			{
				var path = kvPair.Key;
				var buildingButton = kvPair.Value;
				var buildingData = CreateUpdateBuildingData(path, buildingButton.type, cityModel);
				UpdateBuildingButtonVisualState(buildingData, buildingButton, path, cityModel);

				// Show particle on MONUMENTS AND ROADBLOCKS
				if (buildingData.isVisible && buildingData.isUnlocked && !buildingData.isBuilt)
				{
					bool isUnbuiltBuildableMonument = buildingButton.type == BuildingType.Monument && !buildingData.isBuildable;
					bool isUnbuiltBuildableRoadblock = buildingButton.type == BuildingType.Roadblock && !buildingData.isBuildable;
					if (isUnbuiltBuildableMonument || isUnbuiltBuildableRoadblock)
					{
						currentBuildingParticleSystem.transform.localPosition = buildingButton.transform.localPosition;
						currentBuildingParticleSystem.Play();
					}
				}
			}
		}

		/// <summary>
		/// When an unlocked, unbuilt monument or roadblock is at the last unlocked main-branch
		/// level path, the current-level particles are stopped before the data is applied.
		/// </summary>
		private void UpdateBuildingButtonVisualState(BaseBuildingNodeButton.UpdateData data, BaseBuildingNodeButton buildingButton, NodePath nodePath, CityModel cityModel)
		{
			if (data.isUnlocked && !data.isBuilt)
			{
				if (buildingButton.type == BuildingType.Monument || buildingButton.type == BuildingType.Roadblock)
				{
					if(nodePath == cityModel.GetLastUnlockedMainBranchLevelPath())
					{
						currentLevelParticleSystem.Stop();
					}
				}
			}

			buildingButton.UpdateVisualState(data);
		}

		/// <summary>
		/// Example: a building needs builders, construction sites are unlocked, and it lies beyond
		/// the visibility limit, with 2 of 3 builders collected. It becomes visible because
		/// collected is above 0, but it is not buildable; with 3 of 3 it becomes buildable. While
		/// the construction sites feature is locked, such a building stays hidden whatever its
		/// count.
		/// </summary>
		private BaseBuildingNodeButton.UpdateData CreateUpdateBuildingData(NodePath nodePath, BuildingType buildingType, CityModel cityModel)
		{
			var data = new BaseBuildingNodeButton.UpdateData();
			data.isVisible = IsBeforeVisibilityBlocker(cityModel, nodePath);
			data.isUnlocked = cityModel.IsBuildingUnlocked(nodePath);
			data.isBuilt = cityModel.IsBuildingBuilt(nodePath);

			// Only buildings with a builder-dependent node reach this block; for the rest,
			// data.buildable keeps its default value.
			if (cityModel.GetBuildersDependentNodeAt(nodePath) != null)
			{
				data.buildable = GetBuildableData(cityModel, nodePath);

				if (!cityModel.IsFeatureUnlocked(UnlockableFeatures.CONSTRUCTION_SITES))
				{
					data.isVisible = false;
				}
				else if (!data.isVisible && data.buildable.buildersCollected > 0)
				{
					data.isVisible = true;
				}

				if (data.isVisible && data.buildable.buildersCollected >= data.buildable.buildersNeeded)
				{
					data.isBuildable = true;
				}
			}

			// Factory data is filled only for built factories. GetFactoryData throws when the
			// factory config or its progress is missing.
			if (data.isBuilt && buildingType == BuildingType.Factory)
			{
				data.factory = GetFactoryData(cityModel, nodePath);
			}

			// Monuments need to know if they are buildable even if they have no builders
			if(!data.isBuilt && buildingType == BuildingType.Monument)
			{
				// For an unbuilt monument, this overwrites any result of the builder check:
				// buildable then means only that the current resources cover the build price.
				MonumentNodeConfig monument = cityModel.GetCityConfig().GetMonumentNodeConfig(nodePath);
				ResourceCollection monumentCost = monument.GetBuildPrice();
				IResourceCollectionReadonly currentResources = cityModel.GetResources();
                data.isBuildable = currentResources.ContainsResourceCollection(monumentCost);
			}

			return data;
		}

		private static BaseBuildingNodeButton.UpdateData.Factory GetFactoryData(CityModel cityModel, NodePath nodePath)
		{
			var data = new BaseBuildingNodeButton.UpdateData.Factory();

			FactoryNodeConfig factoryNode = cityModel.GetCityConfig().GetFactoryNodeConfig(nodePath);
			IBuildingProgressReadonly buildingProgress = cityModel.GetBuildingProgress(nodePath);
			if (factoryNode == null)
			{
				throw new UnityException("No factory found! At " + nodePath);
			}
			if (buildingProgress == null || buildingProgress.GetFactoryProgress() == null)
			{
				throw new UnityException("Factory progress is not set! " + nodePath);
			}

			IFactoryProgressReadonly factory = buildingProgress.GetFactoryProgress();
			data.producedResource = factory.GetResourceType();
			data.upgradeTiers = cityModel.GetFactoryUpgradeTiers(data.producedResource);
			data.currentTierIndex = factory.GetUpgradeTierIndex();
			data.lastTimeUsed = factory.GetLastTimeUsed();

			return data;
		}

		private static BaseBuildingNodeButton.UpdateData.Builders GetBuildableData(CityModel cityModel, NodePath nodePath)
		{
			return new BaseBuildingNodeButton.UpdateData.Builders
			{
				buildersCollected = cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath),
				buildersNeeded = cityModel.GetAmountOfBuildersNeededForBuilding(nodePath),
				builderType = cityModel.GetBuilderDependentConfig(nodePath).GetBuilderType(),
			};
		}

		public Bounds GetBuildingNodeBounds(NodePath nodePath)
		{
			if (!_buildingButtons.ContainsKey(nodePath))
			{
				SBDebug.LogError("No building button for node path", nodePath.ToString());
				return default(Bounds);
			}

			BaseBuildingNodeButton buildingButton = _buildingButtons[nodePath];
			return buildingButton.GetBounds();
		}

		/// <summary>
		/// Redraws one building without animation. The modifier shifts the shown collected count,
		/// clamped at zero: 3 with a modifier of -1 shows 2, and 0 with -1 shows 0. isBuildable was
		/// already computed from the unmodified count.
		/// </summary>
		public void UpdateBuildingNodeInstant(NodePath nodePath, CityModel cityModel, int buildersCollectedModifier = 0)
		{
			if (_buildingButtons.ContainsKey(nodePath))
			{
				BaseBuildingNodeButton buildingButton = _buildingButtons[nodePath];
				BaseBuildingNodeButton.UpdateData buildingData =
					CreateUpdateBuildingData(nodePath, buildingButton.type, cityModel);
				buildingData.buildable.buildersCollected = Mathf.Max(
					buildingData.buildable.buildersCollected + buildersCollectedModifier,
					0
				);
				UpdateBuildingButtonVisualState(buildingData, buildingButton, nodePath, cityModel);
			}
		}

		/// <summary>
		/// For an unknown path, the coroutine ends at once without a transition.
		/// </summary>
		public Coroutine UpdateBuildingNodeWithTransitionRoutine(NodePath nodePath, CityModel cityModel)
		{
			return StartCoroutine(UpdateSelectBuildingNodeWithTransition(nodePath, cityModel));
		}

		/// <summary>
		///  returns renderer of game object that was disabled
		/// </summary>
		public SpriteRenderer DisableBuildingNodeVisuals(NodePath nodePath)
		{
			// Also hides the prebuilt sprite renderer. For an unknown path, logs and returns null.
			if (_buildingButtons.ContainsKey(nodePath))
			{
				BaseBuildingNodeButton buildingButton = _buildingButtons[nodePath];
				buildingButton.buildingRenderer.gameObject.SetActive(false);
				buildingButton.GetPrebuiltSpriteRenderer().gameObject.SetActive(false);

				return buildingButton.buildingRenderer;
			}
			else
			{
				SBDebug.LogError("No button found for nodePath", nodePath.ToString());
				return null;
			}
		}

		/// <summary>
		/// Picks a transition from the builder counts. Example: 5 collected of 5 needed plays the
		/// normal-to-ready transition, while 4 of 5 plays the plus-one transition.
		/// </summary>
		private IEnumerator UpdateSelectBuildingNodeWithTransition(NodePath nodePath, CityModel cityModel)
		{
			if (_buildingButtons.ContainsKey(nodePath))
			{
				BaseBuildingNodeButton buildingButton = _buildingButtons[nodePath];
				BaseBuildingNodeButton.UpdateData.Builders buildableData = GetBuildableData(cityModel, nodePath);

				if (buildableData.buildersCollected >= buildableData.buildersNeeded)
				{
					yield return buildingButton.TransitionNormalToReadyConstructionRoutine(buildableData.buildersCollected, buildableData.builderType);
				}
				else
				{
					yield return buildingButton.TransitionPlusOneBuilderConstructionRoutine(buildableData.buildersCollected, buildableData.buildersNeeded, buildableData.builderType);
				}
			}
		}

		/// <summary>
		/// The limit is the level of the first unbuilt blocker. With no valid blocker path it falls
		/// back to the level of the last built blocker. It is then lowered to a time-locked
		/// monument's level when that monument is valid, in this city and lower. Example: a blocker
		/// at 20 and a monument at 15 give 15, while a monument at 25 leaves 20.
		/// </summary>
		private void CacheMainBranchVisibilityBlocker(CityModel cityModel, NodePath lowestTimeLockedMonument)
		{
			NodePath firstUnbuiltBlockerPath = cityModel.FindFirstUnbuiltBlocker();
			int visibilityBlockerLevel = firstUnbuiltBlockerPath.level;
			if (!firstUnbuiltBlockerPath.IsValid())
			{
				visibilityBlockerLevel = cityModel.FindLastBuiltBlocker().level;
			}
			
			if(lowestTimeLockedMonument.IsValid() && lowestTimeLockedMonument.city == cityModel.GetCityIndex() && lowestTimeLockedMonument.level < visibilityBlockerLevel)
			{
				visibilityBlockerLevel = lowestTimeLockedMonument.level;
			}
			_lastVisibleLevel = visibilityBlockerLevel;
		}

		/// <summary>
		/// A side-branch node is judged by the level of the path GetRootPathOfBranch returns for
		/// its branch, so the whole branch shows or hides together. The comparison is inclusive: a
		/// level equal to the limit is visible.
		/// </summary>
		private bool IsBeforeVisibilityBlocker(CityModel cityModel, NodePath nodePath)
		{
			if (nodePath.branch != (int) City.Branch.Main)
			{
				nodePath = cityModel.GetCityConfig().GetRootPathOfBranch(nodePath.branch);
			}

			return nodePath.level <= _lastVisibleLevel;
		}

		public Coroutine PlayBuildingConstructionAnimation(NodePath nodePath)
		{
			return StartCoroutine(PlayBuildingConstructionAnimationRoutine(nodePath));
		}

		/// <summary>
		/// Each call creates a new animation instance, which this class does not destroy.
		/// </summary>
		private IEnumerator PlayBuildingConstructionAnimationRoutine(NodePath nodePath)
		{
			BaseBuildingNodeButton button = _buildingButtons[nodePath];
			BuildingConstructionAnimation animation = Instantiate(buildingConstructionAnimationPrefab);
			yield return animation.PlayOnBuilding(button);
		}

		/// <summary>
		/// The sprite comes from the factory description for the resource type, at the given
		/// upgrade tier index.
		/// </summary>
		public void UpdateFactorySprite(NodePath nodePath, Resource.Type resourceType, int upgradeTierIndex)
		{
			Sprite spriteToUse = factoryDescription.GetDescriptionForType(resourceType).GetSprite(upgradeTierIndex);
			BaseBuildingNodeButton button = _buildingButtons[nodePath];
			button.buildingRenderer.sprite = spriteToUse;
		}

		/// <summary>
		/// A path can have both a level button and a building button, so both dictionaries are
		/// checked.
		/// </summary>
		public void DisableNodeVisuals(NodePath nodePath)
		{
			if (_levelNodeButtons.TryGetValue(nodePath, out LevelNodeButton levelButton))
			{
				levelButton.SetVisualsActive(false);
			}

			if (_buildingButtons.TryGetValue(nodePath, out BaseBuildingNodeButton buildingButton))
			{
				buildingButton.SetVisualsActive(false);
			}
		}

		public void PrepNodeForReveal(NodePath nodePath)
		{
			if (_levelNodeButtons.TryGetValue(nodePath, out LevelNodeButton levelButton))
			{
				levelButton.PrepareNodeForRevealAnimation();
			}

			if (_buildingButtons.TryGetValue(nodePath, out BaseBuildingNodeButton buildingButton))
			{
				buildingButton.PrepareNodeForRevealAnimation();
			}
		}

		public Coroutine PlayRevealNodeAnimation(NodePath nodePath)
		{
			return StartCoroutine(PlayRevealNodeAnimationRoutine(nodePath));
		}

		/// <summary>
		/// The building reveal starts without being waited on. The coroutine waits only for the
		/// level button's reveal, so for a building-only path it ends at once.
		/// </summary>
		private IEnumerator PlayRevealNodeAnimationRoutine(NodePath nodePath)
		{
			BaseBuildingNodeButton buildingButton = null;
			if (_buildingButtons.TryGetValue(nodePath, out buildingButton))
			{
				buildingButton.PlayRevealAnimation();
			}

			LevelNodeButton levelButton = null;
			if (_levelNodeButtons.TryGetValue(nodePath, out levelButton))
			{
				yield return levelButton.PlayRevealAnimation();
			}
		}
	}
}
