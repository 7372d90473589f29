/*
 * Drives a full-screen collections dialog: it loads shared resources, fills the set scroll view,
 * picks a set to show and then plays a loop of startup reveals until no unclaimed collectables
 * remain. Configure must supply the progress and config before the base class starts the loading
 * routine, because every routine here reads them. Each pass claims any finished collections and
 * sets, reveals unclaimed pieces into their sets, then either grants the consolation prize or
 * converts leftovers into duplicates. Switching the shown set goes through ShowSetRoutine, which
 * tracks the loaded puzzle texture in _currentLoadedSetId and shows a loading overlay only when
 * the set changes. Animations take input lock tokens from _blockInputEngine and release them when
 * they finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using fenlevio.application;
using fenlevio.foundation;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace fenlevio.city
{
	public class CollectionsDialogRoot : SoftLoadingModalSceneRoot
	{
		/// <summary>
		/// Duration of every overlay fade, both for the loading overlay and for the suspend and
		/// resume overlay.
		/// </summary>
		const float LOADING_FADE_TIME = .2f;
		/// <summary>
		/// Start offset of the loading overlay's fade-out within its sequence, so the overlay stays
		/// opaque briefly after the new set data is applied.
		/// </summary>
		const float LOADING_DELAY_FADE_OUT_TIME = .3f;
		
		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ICollectionsQueries _collectionsQueries;

		[Inject]
		protected ICollectionsResourceCache _resourceCache;

		[Inject]
		protected FeatureFlags _featureFlags;

		public Button dismissButton;

		public Button showInfoButton;
		
		public Image suspendedOverlayImage;

		public CollectionsScrollView collectionsScrollView;
		
		public CollectionDuplicatePanel collectionDuplicatePanel;
		
		[Header("Reward Settings")] 
		public RewardListBehaviour setRewards;
		public TooltipBehaviour setRewardsTooltip;
		public Button setRewardsTooltipButton;
		
		public BadgeBehaviour badge;

		public override ModalSceneType ModalSceneType
		{
			get { return ModalSceneType.FullScreen; }
		}

		public Transform screenMiddleForReveal;
		
		[Header("Collection Settings")] 
		public CollectionSetPanel setPanel;

		public Texture puzzleTexture;

		ICollectionsProgressReadonly _progress;
		CollectionsConfig _config;
		
		/// <summary>
		/// Id of the set whose puzzle texture is loaded; null until the first ShowSetRoutine.
		/// Comparing a requested set against it decides whether the loading overlay appears and
		/// which texture may be unloaded.
		/// </summary>
		string _currentLoadedSetId;
		public PieceDoobers pieceDoobers;

		[Header("Animated Loading")] 
		public AnimatedLoadingLabel loadingLabel;
		public CanvasGroup loadingOverlay;
		public Image loadingImage;
		public Material loadingIconMaterial;
		public Color loadingIconColor;
		
		public override void OnPostConstruct() {
			dismissButton.AddClickListener(HandleDismissButtonPressed);
			showInfoButton.AddClickListener(HandleShowInfoButtonPressed);
			// The suspended overlay starts hidden and only SuspendAnimationRoutine turns it on.
			suspendedOverlayImage.gameObject.SetActive(false);

			setRewardsTooltipButton.AddClickListener(setRewardsTooltip.ToggleTooltip);
			
			badge.OnPostConstruct();
		}

		void HandleShowInfoButtonPressed() {
			StartCoroutine(ShowInfoRoutine());
		}
        
		/// <summary>
		/// Stores progress and config for all later routines, then hands the same pieceDoobers
		/// instance to the duplicate panel after setting it up with the set panel.
		/// </summary>
		public void Configure(ICollectionsProgressReadonly progress, CollectionsConfig config) {
			_progress = progress;
			_config = config;
			pieceDoobers.Setup(setPanel, setPanel.collectableUIConfig);
			setPanel.Configure(_commandFactory, _blockInputEngine);
			collectionDuplicatePanel.Setup(pieceDoobers, _config);
		}

		/// <summary>
		/// Walks the active sets in order, selecting each in the scroll view, and shows the first
		/// one that has progress, then stops. For example, with active sets A (no progress) and B
		/// (with progress), A is selected, then B is selected and shown. If none has progress, it
		/// falls back to the first entry of setsOrder, which must then exist.
		/// </summary>
		IEnumerator AutoSelectOnOpen()
		{
			foreach (var setId in _progress.GetActiveSets())
			{
				collectionsScrollView.SelectItem(setId);
				
				var setProgress = _progress.GetProgressForCollectionSetId(setId);
                
				if (setProgress != null)
				{
					yield return StartCoroutine(ShowSetRoutine(setProgress));
				
					yield break;
				}
			}

			HandleSelectSet(_config.setsOrder[0]);
		}

		/// <summary>
		/// Each pass runs the first-time info, pending claims, badge, reveal, then consolation or
		/// duplicates. It repeats while the unclaimed count is still above zero after the pass; the
		/// badge is hidden at the end only if its number is zero.
		/// </summary>
		IEnumerator ResolveStartupAnimationsRoutine()
		{
			bool hasUnclaimed = true;

			while (hasUnclaimed == true)
			{
				yield return StartCoroutine(ShowFirstInfoRoutine());
				yield return StartCoroutine(ResumeClaimCompletedCollectionsAndSets());
				badge.SetBadgeNumber(_progress.CountAmountOfUnclaimedCollectables());
				var badgeToken = _blockInputEngine.LockInput("Show Badge");
				yield return badge.ShowIfHasNumber();
				_blockInputEngine.UnlockInput(badgeToken);
                
				yield return StartCoroutine(RevealUnclaimedIntoSetsRoutine());

				if(_progress.IsComplete())
				{
					// Runs only when all progress is complete; the callback dismisses the dialog
					// when it resumes after the reward flow.
					yield return _commandFactory.Get<ShowConsolationPrizeRewardsCommand>().ExecuteAsync(root =>
					{
						DismissOnResume();
					});
				}
				else
				{
					yield return StartCoroutine(ResolveDuplicatesRoutine());
				}
				
				hasUnclaimed = _progress.CountAmountOfUnclaimedCollectables() > 0;
			}

			yield return badge.HideIfHasNoNumber();
		}

		/// <summary>
		/// Duplicates are counted before the commands change progress, so each rarity's animation
		/// starts from its old count. Unclaimed items are converted to duplicates, the duplicates
		/// are resolved into rewards per rarity, and each rarity is animated in enum order while
		/// input stays locked.
		/// </summary>
		IEnumerator ResolveDuplicatesRoutine()
		{
			// Block input until the animation is over
			var token = _blockInputEngine.LockInput("Resolve Duplicates Animation");
			badge.SetBadgeNumber(_progress.CountAmountOfUnclaimedCollectables());
			yield return badge.ShowIfHasNumber();
			// Copied because the two commands below modify the duplicates held in progress; its
			// keys are rarity names as strings.
			var previousDuplicates = new Dictionary<string, int>(_progress.GetDuplicates());
			var duplicateList = _commandFactory.Get<ConvertUnclaimedCollectiblesToDuplicatesCommand>().Execute();
			var resolvedDuplicates = _commandFactory.Get<ResolveDuplicatesCommand>().Execute();
			var collectionsRarities = EnumUtils.GetValues<CollectionsRarity>();

			foreach (var rarity in collectionsRarities)
			{
				var duplicatesOfRarity = duplicateList.FindAll(d => d.rarity == rarity);
				var conversionRewards = new List<RewardItemConfig>();
				// For a rarity with no resolved rewards, TryGetValue overwrites the new list with
				// null, so the panel receives null.
				resolvedDuplicates.TryGetValue(rarity, out conversionRewards);

				//We need to keep track of the values here so we don't refer to the object in _progress
				var previousAmountOfDuplicates = 0;
				// A rarity with no earlier duplicates leaves the count at 0.
				previousDuplicates.TryGetValue(rarity.ToString(), out previousAmountOfDuplicates);

				yield return StartCoroutine(collectionDuplicatePanel.ShowDuplicateAnimationForRarity(rarity, duplicatesOfRarity, conversionRewards, previousAmountOfDuplicates, badge.transform.position));
			}
			
			_blockInputEngine.UnlockInput(token);
		}

		/// <summary>
		/// For each rarity present, in enum order, the badge drops by the piece count before the
		/// pieces fly from the screen middle to the badge. The scroll view item then updates and
		/// completed collections are claimed. Claiming the whole set is tried once after all
		/// rarities.
		/// </summary>
		IEnumerator ResolveSetCollectAnimations(string setId, Dictionary<CollectionsRarity, List<ConvertUnclaimedResult>> claimResults)
		{
			foreach (var rarity in EnumUtils.GetValues<CollectionsRarity>())
			{
				if (claimResults.ContainsKey(rarity))
				{
					var token = _blockInputEngine.LockInput("Collections Reveal Animation");
					var listForRarity = claimResults[rarity];
					// With 3 common pieces, the badge decreases by 3 before their reveal animation
					// plays.
					badge.AddDelta(-listForRarity.Count);
					var revealDoober = pieceDoobers.DooberRevealPieceList(listForRarity, screenMiddleForReveal, badge.transform.position);
					yield return revealDoober.WaitForCompletion();
					collectionsScrollView.AnimateRevealCollectablesForSet(setId, listForRarity.Count);
					_blockInputEngine.UnlockInput(token);
					yield return StartCoroutine(setPanel.TryClaimCollectionsRoutine(setId));
				}
			}

			yield return StartCoroutine(TryClaimSetRoutine(setId));
		}

		IEnumerator TryClaimSetRoutine(string setId)
		{
			// The badge hides only when the set can be claimed. The claim callback hides the
			// rewards tooltip button and starts the scroll view's claim animation without waiting
			// for it.
			if (setPanel.CanClaim())
			{
				yield return badge.Hide();
			}
			
			yield return setPanel.TryClaimSet(() =>
			{
				setRewardsTooltipButton.gameObject.SetActive(false);
				StartCoroutine(collectionsScrollView.ClaimSetRoutine(setId));
			});
		}

		IEnumerator UnlockNextCollectionSetsRoutine()
		{
			var unlockNextSets = _commandFactory.Get<UnlockNextCollectionSetsCommand>();
			var nextUnlocks = unlockNextSets.Execute();
			yield return StartCoroutine(collectionsScrollView.UnlockSetsRoutine(nextUnlocks));
		}

		/// <summary>
		/// Sets with claimable actions are processed in setsOrder. Each one is shown first so the
		/// panel holds that set's data and texture before claiming. The next sets are unlocked
		/// once, after the loop.
		/// </summary>
		IEnumerator ResumeClaimCompletedCollectionsAndSets()
		{
			foreach (string setId in _config.setsOrder)
			{
				if (_collectionsQueries.HasClaimableActionsInSet(setId))
				{
					//We may not have been ale to switch the loaded set yet so we need to do that first
					var setProgress = _progress.GetProgressForCollectionSetId(setId);
					yield return StartCoroutine(ShowSetRoutine(setProgress));
					yield return StartCoroutine(setPanel.TryClaimCollectionsRoutine(setId));
					yield return StartCoroutine(TryClaimSetRoutine(setId));
				}
			}

			yield return StartCoroutine(UnlockNextCollectionSetsRoutine());
		}
		
		/// <summary>
		/// Repeats until the conversion command returns an empty list, so the last pass converts
		/// nothing. Each pass animates reveals set by set, records the last-seen amount and unlocks
		/// newly available sets, which may let the next pass place more pieces.
		/// </summary>
		IEnumerator RevealUnclaimedIntoSetsRoutine()
		{
			List<ConvertUnclaimedResult> claimedList = null;
			do
			{
				badge.SetBadgeNumber(_progress.CountAmountOfUnclaimedCollectables());
				// Deep cloned before the command changes _progress. Each set is shown from this
				// snapshot, so newly placed pieces appear only through the reveal animation.
				var progressSnapshot = SerializableDataHelper.DeepClone(_progress);
				claimedList = _commandFactory.Get<ConvertUnclaimedCollectablesToActiveSetsCommand>().Execute();
				var sortedBySetAndRarity = SortCollectResults(claimedList);

				// Iterating setsOrder rather than the grouped results makes sets animate in
				// configured order and skips any set not listed there.
				foreach (var setId in _config.setsOrder)
				{
					if (sortedBySetAndRarity.ContainsKey(setId))
					{
						var setReveals = sortedBySetAndRarity[setId];
						var setProgressSnapshot = progressSnapshot.GetProgressForCollectionSetId(setId);
						yield return StartCoroutine(ShowSetRoutine(setProgressSnapshot));
						collectionsScrollView.SelectItem(setId);
						yield return StartCoroutine(ResolveSetCollectAnimations(setId, setReveals));
					}
				}
				
				_userDataModel.ModifyProgress(new SetLastSeenAmountOfCollectionsTransaction());
				yield return StartCoroutine(UnlockNextCollectionSetsRoutine());
			} while (claimedList.Count > 0);
		}

		IEnumerator ShowFirstInfoRoutine()
		{
			if (_progress.HasSeenFirstInfoAutoOpen() == false)
			{
				yield return StartCoroutine(ShowInfoRoutine());
			}
		}

		IEnumerator ShowInfoRoutine()
		{
			yield return _commandFactory.Get<ShowCollectionsInfoDialogCommand>().ExecuteAsync();
			yield return _commandFactory.Get<ClaimCollectionIntroRewards>().ExecuteAsync();
		}
		
		/// <summary>
		/// Groups results by set id, then by rarity. For example, (A, common), (A, rare) and (B,
		/// common) give A: {common: 1, rare: 1} and B: {common: 1}. The lists from GetWithDefault
		/// are filled in place, so the grouping relies on it storing the created default.
		/// </summary>
		Dictionary<string, Dictionary<CollectionsRarity, List<ConvertUnclaimedResult>>> SortCollectResults(List<ConvertUnclaimedResult> revealResults)
		{
			var sortedResults = new Dictionary<string, Dictionary<CollectionsRarity, List<ConvertUnclaimedResult>>>();
			
			foreach (var result in revealResults)
			{
				var setId = result.slotPath.setId;
				var rarity = result.rarity;
				var setsDictionary = sortedResults.GetWithDefault(setId, () => new Dictionary<CollectionsRarity, List<ConvertUnclaimedResult>>());
				var rarityList = setsDictionary.GetWithDefault(rarity, () => new List<ConvertUnclaimedResult>());
				rarityList.Add(result);
			}

			return sortedResults;
		}

		IEnumerator ShowSetRoutine(ICollectionSetProgressReadonly setProgress)
		{
			// The lock is released only at the end, after the texture load and any overlay fades.
			var token = _blockInputEngine.LockInput("Switch Set");

			//Cannot rely on normal closeObserver since it will close when clicking on other elements.
			setRewardsTooltip.CloseTooltipAnimation();
			
			var setId = setProgress.GetConfig().id;
			var shouldShowLoading = _currentLoadedSetId != setId;
			
			// Only a change of set hides the badge and fades in the overlay showing the target
			// set's icon, from alpha 0 to 1.
			if (shouldShowLoading)
			{
				yield return badge.Hide();
				ShowLoadingImage(setProgress);
				loadingOverlay.gameObject.SetActive(true);
				loadingOverlay.alpha = 0f;
				loadingLabel.StartAnimating(LocaKeys.LOADING_loading);
				var fadeInSequence = TweenFactory.UISequence();
				fadeInSequence.Insert(0f, loadingOverlay.DOFade(1f, LOADING_FADE_TIME).SetEase(Ease.OutBack));
				yield return fadeInSequence.WaitForCompletion();
			}

			var loadOp = _resourceCache.LoadCachedCollectionTextureOperation(setId);
			yield return loadOp.Await();
			// Runs after the new texture has loaded. When the same set is shown again, the id
			// passed is the one just loaded.
			if (_currentLoadedSetId != null)
			{
				_resourceCache.UnloadLastLoadedTextureIfNotActive(_currentLoadedSetId);
			}

			_currentLoadedSetId = setProgress.GetConfig().id;

			puzzleTexture = loadOp.GetResult();

			var setConfig = setProgress.GetConfig();

			setRewards.Setup(setConfig.rewards);
			setPanel.ShowData(setConfig, setProgress, puzzleTexture);
			// The rewards tooltip button is offered only for sets not yet claimed.
			setRewardsTooltipButton.gameObject.SetActive(setProgress.IsClaimed() == false);
			
			if (shouldShowLoading)
			{
				loadingLabel.StopAnimating();
				var fadeOutSequence = TweenFactory.UISequence();
				fadeOutSequence.Insert(LOADING_DELAY_FADE_OUT_TIME, loadingOverlay.DOFade(0f, LOADING_FADE_TIME).SetEase(Ease.InBack));
				fadeOutSequence.OnComplete(() =>
				{
					loadingOverlay.gameObject.SetActive(false);
					// Alpha is reset to 1 after the overlay is hidden; the next fade-in sets it to
					// 0 before fading.
					loadingOverlay.alpha = 1f;	
				});

				yield return fadeOutSequence.WaitForCompletion();
			}

			yield return badge.ShowIfHasNumber();
			_blockInputEngine.UnlockInput(token);
		}

		void ShowLoadingImage(ICollectionSetProgressReadonly setProgress)
		{
			var setId = setProgress.GetConfig().id;
			loadingImage.sprite = _resourceCache.GetIcon(setId);

			// Claimed sets show the plain icon; unclaimed ones use the configured material and
			// tint.
			if (setProgress.IsClaimed()) {
				loadingImage.material = null;
				loadingImage.color = Color.white;
			} else {
				loadingImage.material = loadingIconMaterial;
				loadingImage.color = loadingIconColor;
			}
		}

		void HandleSelectSet(string setId)
		{
			var setProgress = _progress.GetProgressForCollectionSetId(setId);
			// Ids with no progress are ignored, and the set switch runs without being awaited.
			if (setProgress != null)
			{
				StartCoroutine(ShowSetRoutine(setProgress));
			}
		}

		void HandleDismissButtonPressed() {
			Dismiss();
		}
		
		/// <summary>
		/// Dialog resources load before the scroll view is set up. The selection listener is
		/// registered before the automatic selection.
		/// </summary>
		IEnumerator LoadingRoutine()
		{
			yield return StartCoroutine(_resourceCache.LoadDialogResourcesRoutine());
			collectionsScrollView.Setup(_progress, _config, _resourceCache, _featureFlags);
			collectionsScrollView.onItemIdSelectedSignal.AddListener(HandleSelectSet);
			yield return StartCoroutine(AutoSelectOnOpen());
			yield return StartCoroutine(StartOpenAnimation());
		}

		/// <summary>
		/// Starts the startup loop without waiting for it, so loading finishes after one frame
		/// while the animations continue.
		/// </summary>
		IEnumerator StartOpenAnimation()
		{
			StartCoroutine(ResolveStartupAnimationsRoutine());
			yield return null;
		}
		
		protected override Coroutine StartLoadingRoutine() {
			return StartCoroutine(LoadingRoutine());
		}
		
		protected override Coroutine StartSuspendAnimationRoutine() {
			return StartCoroutine(SuspendAnimationRoutine());
		}
		
		protected override Coroutine StartResumeAnimationRoutine() {
			return StartCoroutine(ResumeAnimationRoutine());
		}

		protected override void BeforeFadeOutLoadingScreenOnClose() {
			_resourceCache.UnloadDialogResources();
		}
        
		/// <summary>
		/// Interaction is disabled first, then the overlay fades from alpha 0 up to its current
		/// color.
		/// </summary>
		IEnumerator SuspendAnimationRoutine() {
			suspendedOverlayImage.gameObject.SetActive(true);
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;

			yield return TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, suspendedOverlayImage.DOFade(0f, LOADING_FADE_TIME).From())
				.WaitForCompletion();
		}
        
		IEnumerator ResumeAnimationRoutine() {
			// The color is kept so that, after fading to 0, the overlay is restored to full color
			// for the next suspend fade-in. Interaction is re-enabled only once the fade
			// completes.
			var suspenderImageColor = suspendedOverlayImage.color;
			yield return TweenFactory.UISequence()
				.SetRecyclable()
				.SetAutoKill()
				.Insert(0f, suspendedOverlayImage.DOFade(0f, LOADING_FADE_TIME))
				.OnComplete(() => {
					suspendedOverlayImage.gameObject.SetActive(false);
					suspendedOverlayImage.color = suspenderImageColor;
					canvasGroup.interactable = true;
					canvasGroup.blocksRaycasts = true;
				}).WaitForCompletion();
		}

	}
}
