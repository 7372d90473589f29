/*
 * Shows a gameplay tutorial popup for a given TutorialPopupType. SetupForPopupType sets the
 * localized label and starts a coroutine that additively loads an animation scene named after the
 * type. The coroutine moves that scene's animator under animationRootAnchor, destroys the rest of
 * the loaded root and starts the animation. The close button and back button can dismiss the popup
 * only after that point, and the close sequence stops the animation at its end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayTutorialPopupRoot : AnimatedModalSceneRoot
    {
        #region Injects

        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected FeatureFlags _featureFlags;

        #endregion

        #region Visual Components

        public TextMeshProUGUI label;
        public CanvasGroup animationFrame;

        public CanvasGroup closeButtonCanvasGroup;
        public Button closeButton;

        public Transform animationRootAnchor;

        #endregion

        #region PrivateProperties

        private TutorialSceneAnimator _sceneAnimator;

        #endregion

        #region Constant

        /// <summary>
        /// Maps each supported popup type to its label text key; the three unlimited boost types
        /// reuse shop boost description keys. A type missing here makes SetupForPopupType throw.
        /// </summary>
        static readonly Dictionary<TutorialPopupType,string> locaKeysForTutorials = new Dictionary<TutorialPopupType, string>
        {
            { TutorialPopupType.MatchThree, LocaKeys.TUTORIAL_popup_match_three },
            { TutorialPopupType.BubbleBounce, LocaKeys.TUTORIAL_popup_bubble_bounce },
            { TutorialPopupType.ChainReaction, LocaKeys.TUTORIAL_popup_chain_reaction },
            { TutorialPopupType.GoldenHinge, LocaKeys.TUTORIAL_popup_golden_hinge },
            { TutorialPopupType.Collectible, LocaKeys.TUTORIAL_popup_collectible },
            { TutorialPopupType.Companion, LocaKeys.TUTORIAL_popup_companion },
            { TutorialPopupType.ObjectiveBalloonBlock, LocaKeys.TUTORIAL_popup_objective_balloon_block },
            { TutorialPopupType.ObjectiveBalloonBounce, LocaKeys.TUTORIAL_popup_objective_balloon_bounce },
            { TutorialPopupType.ObjectiveFire, LocaKeys.TUTORIAL_popup_objective_fire },
            { TutorialPopupType.Hinge, LocaKeys.TUTORIAL_popup_hinge },
            { TutorialPopupType.PigeonHouseDestruction, LocaKeys.TUTORIAL_popup_objective_pigeon_house },
            { TutorialPopupType.PigeonHouseHinge, LocaKeys.TUTORIAL_popup_objective_pigeon_screw },
            { TutorialPopupType.PigeonHouseShell, LocaKeys.TUTORIAL_popup_objective_pigeon_shell },
            { TutorialPopupType.Pixies, LocaKeys.TUTORIAL_popup_pixies },
            { TutorialPopupType.RemoveHingeBoostUnlimited, LocaKeys.SHOP_boost_dialog_magnet_description },
            { TutorialPopupType.FireballBoostUnlimited, LocaKeys.SHOP_boost_dialog_fireball_description },
            { TutorialPopupType.BombRushBoostUnlimited, LocaKeys.SHOP_boost_dialog_bomb_rush_description },
        };
        #endregion
    

        #region Lifecycle 
        public override void OnPostConstruct() 
        {
            // The button is wired to Dismiss here but stays disabled until the animation scene has
            // loaded and started.
            closeButton.AddClickListener(Dismiss);
            closeButton.interactable = false;
        }

        public void SetupForPopupType(TutorialPopupType popupType)
        {
            if (locaKeysForTutorials.ContainsKey(popupType))
            {
                label.text = L.Format(locaKeysForTutorials[popupType]);
                // The scene name is the enum name plus a fixed suffix: TutorialPopupType.Hinge
                // loads "HingeGameplayTutorialPopupAnimation".
                var sceneName = popupType.ToString() + "GameplayTutorialPopupAnimation";
                _coroutineRunner.StartRoutine(LoadAnimationSceneAndStartAnimationRoutine(sceneName));
            }
            else {
                throw new UnityException($"No loca key found for popup type: {popupType}");
            }
        }

        #endregion

        #region Load Animation

        IEnumerator LoadAnimationSceneAndStartAnimationRoutine(string sceneName)
        {
            var command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayTutorialPopupAnimationSceneRoot>>();

            yield return command.ExecuteAsync(sceneName);

            // Unity's implicit bool conversion treats both null and a destroyed root as missing,
            // which leads to the exception below.
            var animationSceneRoot = command.LoadedSceneRoot;
            
            if (animationSceneRoot)
            {
                _sceneAnimator = animationSceneRoot.sceneAnimator;
                // Passing false keeps the animator's local position, rotation and scale, so it is
                // placed relative to the anchor. Reparenting first detaches it, so destroying the
                // loaded root's GameObject does not take the animator with it.
                _sceneAnimator.transform.SetParent(animationRootAnchor, false);
                Destroy(animationSceneRoot.gameObject);

                _sceneAnimator.StartAnimation();
                closeButton.interactable = true;
            }
            else {
                throw new UnityException("Loaded tutorial animation scene does not contain a valid AnimationSceneRoot.");
            }
        }

        #endregion


        #region OpenClose Animation Builders

        protected override Sequence CreateOpenSequence()
        {
            // Extends the base open sequence: the label scales up from 0.1 and fades in at 0.3s,
            // and the animation frame follows at 0.4s.
            return base.CreateOpenSequence()
                       .Insert(0.3f, label.transform.DOScale(0.1f, 0.3f).From().SetEase(Ease.OutBack))
                       .Insert(0.3f, DOTween.To(() => label.alpha, (float a) => label.alpha = a, 0.0f, 0.1f).From())
                       .Insert(0.4f, animationFrame.transform.DOScale(0.1f, 0.3f).From().SetEase(Ease.OutBack))
                       .Insert(0.4f, animationFrame.DOFade(0.0f, 0.1f).From());
        }

        protected override Sequence CreateCloseSequence()
        {
            // The animation is stopped only after the base close sequence has finished playing.
            return base.CreateCloseSequence()
                       .AppendCallback(StopTutorialAnimation);
        }

        #endregion

        #region BackButton Handlers

        protected override bool HandleBackButton()
        {
            // Before the animation has loaded, the button is not interactable, so the back press
            // is left unhandled and the popup stays open.
            if (closeButton.interactable)
            {
                Dismiss();
                return true;
            }
            else 
            {
                return false;
            }
        }

        #endregion

        #region Stop Animation

        void StopTutorialAnimation () {
            _sceneAnimator.StopAnimation();
        }

        #endregion
    }
}
