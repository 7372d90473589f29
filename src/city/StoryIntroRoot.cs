/*
 * Plays a one-shot Spine comic intro and mirrors its timeline onto scene objects. RunStoryIntro
 * starts a coroutine that tracks funnel steps, starts the intro sound, subscribes HandleSpineEvent
 * to the wrapper's event signal, then polls each frame until the animation is no longer active or
 * _hasSkipped is set. Each Spine event name is switched into a panel show or hide, an overlay
 * fade, a text fade or a one-off effect activation. The skip button stays hidden until the first
 * tap on tapButton; pressing skip sets _hasSkipped, which makes the coroutine stop the sound
 * instead of tracking intro_end.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// View class for the story intro root
    /// </summary>
    public class StoryIntroRoot : SceneRoot
    {
        // cache valid spine event names
        private const string ANIMATION_NAME = "animation";
        /// <summary>
        /// Panel-in event names; each must match an event name in the Spine animation character for
        /// character, since HandleSpineEvent compares them as strings.
        /// </summary>
        private const string EVENT_PANEL_01_IN = "panel_01_in";
        private const string EVENT_PANEL_02_IN = "panel_02_in";
        private const string EVENT_PANEL_03_IN = "panel_03_in";
        private const string EVENT_PANEL_04_IN = "panel_04_in";
        private const string EVENT_PANEL_05_IN = "panel_05_in";
        private const string EVENT_PANEL_06_IN = "panel_06_in";
        private const string EVENT_PANEL_07_IN = "panel_07_in";
        private const string EVENT_PANEL_08_IN = "panel_08_in";
        private const string EVENT_PANEL_09_IN = "panel_09_in";
        /// <summary>
        /// Out events disable the matching entry of panelEffectList without touching funnel
        /// tracking or the overlay.
        /// </summary>
        private const string EVENT_PANEL_01_OUT = "panel_01_out";
        private const string EVENT_PANEL_02_OUT = "panel_02_out";
        private const string EVENT_PANEL_03_OUT = "panel_03_out";
        private const string EVENT_PANEL_04_OUT = "panel_04_out";
        private const string EVENT_PANEL_05_OUT = "panel_05_out";
        private const string EVENT_PANEL_06_OUT = "panel_06_out";
        private const string EVENT_PANEL_07_OUT = "panel_07_out";
        private const string EVENT_PANEL_08_OUT = "panel_08_out";
        private const string EVENT_PANEL_09_OUT = "panel_09_out";
        /// <summary>
        /// Fade-out names exist for panels 1 to 6, but HandlePanelFadeOut reacts only to 2, 4 and
        /// 6.
        /// </summary>
        private const string EVENT_PANEL_01_FADE_OUT = "panel_01_fade_out";
        private const string EVENT_PANEL_02_FADE_OUT = "panel_02_fade_out";
        private const string EVENT_PANEL_03_FADE_OUT = "panel_03_fade_out";
        private const string EVENT_PANEL_04_FADE_OUT = "panel_04_fade_out";
        private const string EVENT_PANEL_05_FADE_OUT = "panel_05_fade_out";
        private const string EVENT_PANEL_06_FADE_OUT = "panel_06_fade_out";
        /// <summary>
        /// Text events drive the four panel TextMeshPro fields; only panel 3 has a matching
        /// text-out event.
        /// </summary>
        private const string EVENT_PANEL_01_TEXT_IN = "panel_01_text_in";
        private const string EVENT_PANEL_02_TEXT_IN = "panel_02_text_in";
        private const string EVENT_PANEL_03_TEXT_IN = "panel_03_text_in";
        private const string EVENT_PANEL_09_TEXT_IN = "panel_09_text_in";
        private const string EVENT_PANEL_03_TEXT_OUT = "panel_03_text_out";
        /// <summary>
        /// Panel 5 beats that each switch one effect object on.
        /// </summary>
        private const string EVENT_PANEL_05_EVENT_GRAB_ISLAND = "panel_05_event_grab_island";
        private const string EVENT_PANEL_05_EVENT_PIGEON_LEFT = "panel_05_event_pigeon_left";
        private const string EVENT_PANEL_05_EVENT_PIGEON_RIGHT = "panel_05_event_pigeon_right";

        // inspector-assigned references
        public Button skipButton;
        /// <summary>
        /// Its first click reveals the skip button; its listener then removes itself, so later taps
        /// do nothing.
        /// </summary>
        public Button tapButton;
        /// <summary>
        /// Full-screen overlay faded to opaque by panel 2, 4 and 6 fade-out events and hidden again
        /// by the next panel-in event.
        /// </summary>
        public Image fadeOverlayImage;
        /// <summary>
        /// Plays the intro animation and raises the Spine events routed by HandleSpineEvent.
        /// </summary>
        public SpineCharacterWrapper spineWrapper;
        /// <summary>
        /// Indexed by panel id minus one, so element 0 belongs to panel 1; ids outside the list
        /// only log a warning.
        /// </summary>
        public List<GameObject> panelEffectList;

        [Header("Additional controlled elements")]
        public TextMeshPro panel01Text;
        public TextMeshPro panel02Text;
        public TextMeshPro panel03Text;
        public TextMeshPro panel09Text;
        public GameObject grabbedIslandEffects;
        public GameObject leftGrabbingPigeonShipEffects;
        public GameObject rightGrabbingPigeonShipEffects;
        /// <summary>
        /// Stopped when panel 8 comes in.
        /// </summary>
        public List<ParticleSystem> panel07IslandParticles;

        // dependencies
        [Inject]
        protected CommandFactory _commandFactory;

        // local members
        private bool _hasSkipped;

        //  - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region Public Methods

        public Coroutine RunStoryIntro()
        {
            // Callers can yield on the returned Coroutine to wait until the intro ends or is
            // skipped.
            return StartCoroutine(StartComic());
        }

        #endregion Public Methods

        #region Unity Methods

        /// <summary>
        /// Puts every controlled element in its off state: effects inactive, texts fully
        /// transparent, skip button disabled and shrunk to nothing.
        /// </summary>
        protected void Start()
        {
            // Start in off state
            foreach(GameObject effects in panelEffectList)
            {
                // Every list entry must be assigned, since each one is deactivated here.
                effects.SetActive(false);
            }
            panel01Text.alpha = 0;
            panel02Text.alpha = 0;
            panel03Text.alpha = 0;
            panel09Text.alpha = 0;
            grabbedIslandEffects.gameObject.SetActive(false);
            leftGrabbingPigeonShipEffects.gameObject.SetActive(false);
            rightGrabbingPigeonShipEffects.gameObject.SetActive(false);
            skipButton.interactable = false;
            // Zero scale keeps the skip button invisible until HandleTapButtonClick tweens it back
            // to 1.
            skipButton.transform.localScale = Vector3.zero;

            // Only the tap button is wired at first; the skip listener is added after the first
            // tap.
            tapButton.onClick.AddListener(HandleTapButtonClick);
        }

        #endregion Unity Methods

        //  - - - - - - - - - - - - - - - - - - - - - - - - - - -

        #region Private Methods

        private IEnumerator StartComic()
        {
            // Tracks intro_start, then waits one frame before the sound and animation start.
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.intro_start);
            yield return null;
            // The same sound id is stopped through StopSoundCommand only on the skip path.
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.Intro.VIDEO, true);

            // register animation completion signal
            spineWrapper.characterAnimationEventSignal.AddListener(HandleSpineEvent);

            // play animation
            spineWrapper.InterruptWithOneShotAnimation(ANIMATION_NAME);

            // wait until the animation has ended or we got interrupted
            while (spineWrapper.IsAnimationActive(ANIMATION_NAME) && !_hasSkipped)
            {
                // Polls once per frame, so a skip is picked up on the next frame.
                yield return null;
            }

            // unregister animation completion signal
            spineWrapper.characterAnimationEventSignal.RemoveListener(HandleSpineEvent);

            // Exactly one branch runs: a natural end tracks intro_end, while a skip, already
            // tracked as intro_skip in SkipAnimation, stops the intro sound.
            if(!_hasSkipped)
            {
                _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.intro_end);
            }
            else
            {
                _commandFactory.Get<StopSoundCommand>().Execute(Sounds.Intro.VIDEO);
            }
        }

        /// <summary>
        /// Removing the listener first makes the reveal happen once, even if the tap button is
        /// pressed again.
        /// </summary>
        private void HandleTapButtonClick()
        {
            tapButton.onClick.RemoveListener(HandleTapButtonClick);

            skipButton.interactable = true;
            skipButton.onClick.AddListener(SkipAnimation);
            // Grows the button from 0 to 1 over 0.3 seconds with an overshooting OutBack ease.
            skipButton.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }

        // called when Skip button is pressed
        private void SkipAnimation()
        {
            // StartComic reads this flag on its next frame to leave its wait loop.
            _hasSkipped = true;

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.intro_skip);
        }

        /// <summary>
        /// Routes each Spine event by its data name; names not listed fall through the switch and
        /// are ignored. Example: panel_05_in calls HandlePanelIn(5), which tracks intro_frame_5 and
        /// enables panelEffectList[4].
        /// </summary>
        private void HandleSpineEvent(Spine.Event spineEvent)
        {
            switch(spineEvent.Data.Name)
            {
                case EVENT_PANEL_01_IN:
                    HandlePanelIn(1);
                    break;
                case EVENT_PANEL_02_IN:
                    HandlePanelIn(2);
                    break;
                case EVENT_PANEL_03_IN:
                    HandlePanelIn(3);
                    break;
                case EVENT_PANEL_04_IN:
                    HandlePanelIn(4);
                    break;
                case EVENT_PANEL_05_IN:
                    HandlePanelIn(5);
                    break;
                case EVENT_PANEL_06_IN:
                    HandlePanelIn(6);
                    break;
                case EVENT_PANEL_07_IN:
                    HandlePanelIn(7);
                    break;
                case EVENT_PANEL_08_IN:
                    HandlePanelIn(8);
                    break;
                case EVENT_PANEL_09_IN:
                    HandlePanelIn(9);
                    break;

                // Out events reuse the same 1-based ids as the in events.
                case EVENT_PANEL_01_OUT:
                    HandlePanelOut(1);
                    break;
                case EVENT_PANEL_02_OUT:
                    HandlePanelOut(2);
                    break;
                case EVENT_PANEL_03_OUT:
                    HandlePanelOut(3);
                    break;
                case EVENT_PANEL_04_OUT:
                    HandlePanelOut(4);
                    break;
                case EVENT_PANEL_05_OUT:
                    HandlePanelOut(5);
                    break;
                case EVENT_PANEL_06_OUT:
                    HandlePanelOut(6);
                    break;
                case EVENT_PANEL_07_OUT:
                    HandlePanelOut(7);
                    break;
                case EVENT_PANEL_08_OUT:
                    HandlePanelOut(8);
                    break;
                case EVENT_PANEL_09_OUT:
                    HandlePanelOut(9);
                    break;

                // All six fade-out ids are forwarded, and HandlePanelFadeOut filters them.
                case EVENT_PANEL_01_FADE_OUT:
                    HandlePanelFadeOut(1);
                    break;
                case EVENT_PANEL_02_FADE_OUT:
                    HandlePanelFadeOut(2);
                    break;
                case EVENT_PANEL_03_FADE_OUT:
                    HandlePanelFadeOut(3);
                    break;
                case EVENT_PANEL_04_FADE_OUT:
                    HandlePanelFadeOut(4);
                    break;
                case EVENT_PANEL_05_FADE_OUT:
                    HandlePanelFadeOut(5);
                    break;
                case EVENT_PANEL_06_FADE_OUT:
                    HandlePanelFadeOut(6);
                    break;

                // Text events pass the TextMeshPro field itself rather than a panel id.
                case EVENT_PANEL_01_TEXT_IN:
                    HandleTextFadeIn(panel01Text);
                    break;
                case EVENT_PANEL_02_TEXT_IN:
                    HandleTextFadeIn(panel02Text);
                    break;
                case EVENT_PANEL_03_TEXT_IN:
                    HandleTextFadeIn(panel03Text);
                    break;
                case EVENT_PANEL_09_TEXT_IN:
                    HandleTextFadeIn(panel09Text);
                    break;

                case EVENT_PANEL_03_TEXT_OUT:
                    HandleTextFadeOut(panel03Text);
                    break;

                // Panel 5 beats switch on single effect objects that nothing in this class
                // switches off again.
                case EVENT_PANEL_05_EVENT_GRAB_ISLAND:
                    HandlePanel05EventGrabIsland();
                    break;
                case EVENT_PANEL_05_EVENT_PIGEON_LEFT:
                    HandlePanel05EventLeftShipGrab();
                    break;
                case EVENT_PANEL_05_EVENT_PIGEON_RIGHT:
                    HandlePanel05EventRightShipGrab();
                    break;
            }
        }

        /// <summary>
        /// Any panel coming in hides the fade overlay, tracks that panel's funnel frame, then
        /// enables its effect object.
        /// </summary>
        private void HandlePanelIn(int panelId)
        {
            fadeOverlayImage.gameObject.SetActive(false);

            _commandFactory.Get<TrackFunnelCommand>().Execute(GetFunnelStepForPanelId(panelId));

            // Panel ids are 1-based: panel 1 is index 0, while id 0 or an id above the list count
            // gives an index outside the list and only logs.
            int arrayIndex = panelId-1;

            if (arrayIndex >= 0 && arrayIndex < panelEffectList.Count)
            {
                panelEffectList[arrayIndex].SetActive(true);
            }
            else
            {
                SBDebug.LogWarning("StoryIntroRoot::HandlePanelIn: Invalid panel id", panelId.ToString());
            }

            // Panel 8 coming in stops the panel 7 island particles, including child systems,
            // instead of relying on panel 7's out event.
            if(panelId == 8)
            {
                foreach(ParticleSystem particles in panel07IslandParticles)
                {
                    particles.Stop(true);
                }
            }
        }

        /// <summary>
        /// Uses the same 1-based index check as HandlePanelIn, but has no funnel tracking and no
        /// overlay change.
        /// </summary>
        private void HandlePanelOut(int panelId)
        {
            int arrayIndex = panelId-1;

            if (arrayIndex >= 0 && arrayIndex < panelEffectList.Count)
            {
                panelEffectList[arrayIndex].SetActive(false);
            }
            else
            {
                SBDebug.LogWarning("StoryIntroRoot::HandlePanelOut: Invalid panel id", panelId.ToString());
            }
        }

        private void HandlePanelFadeOut(int panelId)
        {
            // Only panels 2, 4 and 6 fade out; the events for 1, 3 and 5 reach this method and do
            // nothing.
            if(panelId == 2 || panelId == 4 || panelId == 6)
            {
                fadeOverlayImage.gameObject.SetActive(true);
                // Color.clear is (0,0,0,0) and DOFade tweens only alpha, so the overlay goes from
                // transparent to opaque black over 1 second, starting from transparent even if an
                // earlier fade left it opaque.
                fadeOverlayImage.color = Color.clear;
                fadeOverlayImage.DOFade(1, 1f);
            }
        }

        /// <summary>
        /// The getter lets DOTween start from the current alpha, so a fade begun mid-tween
        /// continues from that value toward 1 over 0.3 seconds.
        /// </summary>
        private static void HandleTextFadeIn(TextMeshPro textMesh)
        {
            DOTween.To(()=> textMesh.alpha, (a)=>textMesh.alpha = a, 1, 0.3f);
        }

        private static void HandleTextFadeOut(TextMeshPro textMesh)
        {
            // Same tween toward alpha 0; only panel 3's text is ever faded out.
            DOTween.To(()=> textMesh.alpha, (a)=>textMesh.alpha = a, 0, 0.3f);
        }

        /// <summary>
        /// Start is the only place in this class that hides this effect; this event turns it on.
        /// </summary>
        private void HandlePanel05EventGrabIsland()
        {
            grabbedIslandEffects.gameObject.SetActive(true);
        }

        private void HandlePanel05EventLeftShipGrab()
        {
            leftGrabbingPigeonShipEffects.gameObject.SetActive(true);
        }

        private void HandlePanel05EventRightShipGrab()
        {
            rightGrabbingPigeonShipEffects.gameObject.SetActive(true);
        }

        /// <summary>
        /// Maps ids 1 to 9 onto intro_frame_1 to intro_frame_9; any other id logs a warning and
        /// returns intro_end, so HandlePanelIn would track intro_end for an unknown panel.
        /// </summary>
        private static FunnelStep GetFunnelStepForPanelId(int panelId)
        {
            switch(panelId)
            {
                case 1:
                    return FunnelStep.intro_frame_1;
                case 2:
                    return FunnelStep.intro_frame_2;
                case 3:
                    return FunnelStep.intro_frame_3;
                case 4:
                    return FunnelStep.intro_frame_4;
                case 5:
                    return FunnelStep.intro_frame_5;
                case 6:
                    return FunnelStep.intro_frame_6;
                case 7:
                    return FunnelStep.intro_frame_7;
                case 8:
                    return FunnelStep.intro_frame_8;
                case 9:
                    return FunnelStep.intro_frame_9;
                default:
                    SBDebug.LogWarning("No funnel step defined for panel id", "panel id = " + panelId);
                    return FunnelStep.intro_end;
            }
        }

        #endregion Private Methods
    }
}
