/*
 * Plays the two looping tutorial clips for the survival event, one showing a won run and one
 * showing a lost life. SetupAndReparentAnimation must run first: it places the object under the
 * given parent, sets the background and builds both DOTween sequences paused. Each play method
 * pauses the other sequence, switches the visible level nodes for the stage and restarts the
 * chosen one. OnDisable kills both, so playing again needs a new setup call. Each loop begins with
 * callbacks that reset stars, head, heart and cross, so every pass starts from the same state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventSurvivalTutorialAnimationBehaviour : MonoBehaviour
    {
        //! Fields
        public Image backgroundImage;

        public GameObject easyLevelNodes;

        public GameObject hardLevelNodes;

        public GameObject heartContainer;

        [HeaderAttribute("Animation")]
        public Image ricosHead;

        public Image lastLevelCross;

        public Image brokenHeart;

        public TextMeshProUGUI lifeLostLabel;

        public List<Image> easyNodeStarList;

        public List<Image> hardNodeStarList;

        /// <summary>
        /// The sequences read indices 0 to 2 of this list and of both star lists, so each needs at
        /// least three entries; index 0 is the start position the head returns to.
        /// </summary>
        public List<Transform> headPositionList;

        private Sequence _howToWinAnimation;
        private Sequence _howToLoseAnimation;

        //! Lifecycle
        public void SetupAndReparentAnimation(Transform parent, Sprite backgroundSprite)
        {
            transform.SetParent(parent, false);
            backgroundImage.sprite = backgroundSprite;
            CreateAnimations();
        }

        public void PlayHowToWinAnimation(TimedEventConstants.SurvivalStage stage)
        {
            _howToLoseAnimation.Pause();
            ChangeLevelNodes(stage);
            _howToWinAnimation.Restart(true);
        }

        public void PlayHowToLoseAnimation(TimedEventConstants.SurvivalStage stage)
        {
            _howToWinAnimation.Pause();
            ChangeLevelNodes(stage);
            _howToLoseAnimation.Restart(true);
        }

        //! MonoBehaviour
        protected void OnDisable()
        {
            _howToWinAnimation.Kill();
            _howToLoseAnimation.Kill();
        }

        //! Private
        private void ChangeLevelNodes(TimedEventConstants.SurvivalStage stage)
        {
            // Any stage other than Stage1 or Stage2 hides both node sets.
            easyLevelNodes.SetActive(stage == TimedEventConstants.SurvivalStage.Stage1);
            hardLevelNodes.SetActive(stage == TimedEventConstants.SurvivalStage.Stage2);
        }

        private void CreateAnimations()
        {
            _howToWinAnimation = TweenFactory.UISequence();

            _howToWinAnimation.AppendCallback(ClearStarsOnNodes);
            _howToWinAnimation.AppendCallback(ResetRicosHead);
            _howToWinAnimation.AppendCallback(HideHeartContainer);
            _howToWinAnimation.AppendCallback(HideLastLevelCross);

            // One win loop lasts 4.0 s: a 0.5 s pause, three 0.3 s star pops, two 0.3 s jumps and
            // a 2.0 s hold before repeating.
            _howToWinAnimation.AppendInterval(0.5f);

            _howToWinAnimation.Append(CreateShowStarAnimation(0));
            _howToWinAnimation.Append(CreateJumpHeadAnimation(headPositionList[1]));

            _howToWinAnimation.Append(CreateShowStarAnimation(1));
            _howToWinAnimation.Append(CreateJumpHeadAnimation(headPositionList[2]));

            _howToWinAnimation.Append(CreateShowStarAnimation(2));
            _howToWinAnimation.AppendInterval(2.0f);
            _howToWinAnimation.SetLoops(-1);
            _howToWinAnimation.Pause();

            _howToLoseAnimation = TweenFactory.UISequence();

            _howToLoseAnimation.AppendCallback(ClearStarsOnNodes);
            _howToLoseAnimation.AppendCallback(ResetRicosHead);
            _howToLoseAnimation.AppendCallback(ShowHeartContainer);
            _howToLoseAnimation.AppendCallback(HideLastLevelCross);

            _howToLoseAnimation.AppendInterval(0.5f);

            _howToLoseAnimation.Append(CreateShowStarAnimation(0));
            _howToLoseAnimation.Append(CreateJumpHeadAnimation(headPositionList[1]));

            _howToLoseAnimation.Append(CreateShowStarAnimation(1));
            _howToLoseAnimation.Append(CreateJumpHeadAnimation(headPositionList[2]));
            
            // The lose clip stops after the second jump; the cross on the last node takes the
            // place of the third star, then a life is lost and the head falls back.
            _howToLoseAnimation.Append(CreateLastLevelCrossAnimation());            
            _howToLoseAnimation.Append(CreateLoseLifeAnimation());
            _howToLoseAnimation.Append(CreateFallbackAnimation());

            _howToLoseAnimation.AppendInterval(2.0f);
            _howToLoseAnimation.SetLoops(-1);
            _howToLoseAnimation.Pause();
        }

        private Tween CreateJumpHeadAnimation(Transform target)
        {
            // Moves the head in an arc over 0.3 s: x travels straight to the target while y rises
            // to 100 above it in 0.15 s and drops back onto it. For a target at y 50 the head
            // peaks at 150 and lands at 50.
            return TweenFactory.UISequence()
                .Insert(0, ricosHead.transform.DOLocalMoveX(target.localPosition.x, 0.3f))
                .Insert(0, ricosHead.transform.DOLocalMoveY(target.localPosition.y + 100, 0.15f))
                .Insert(0.15f, ricosHead.transform.DOLocalMoveY(target.localPosition.y, 0.15f));
        }

        private Tween CreateShowStarAnimation(int levelNodeIndex)
        {
            // Pops the star at the same index on both easy and hard nodes, since only the node set
            // picked by ChangeLevelNodes is visible.
            return TweenFactory.UISequence()
                .Insert(0, easyNodeStarList[levelNodeIndex].transform.DOScale(1, 0.3f).SetEase(Ease.OutBack))
                .Insert(0, hardNodeStarList[levelNodeIndex].transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
        }

        private Tween CreateFallbackAnimation()
        {
            // The head jumps back to the start while star 1 shrinks over the first 0.1 s and star
            // 0 over the next 0.1 s, undoing the earned stars.
            return TweenFactory.UISequence()
                .Insert(0, CreateJumpHeadAnimation(headPositionList[0]))
                .Insert(0, easyNodeStarList[1].transform.DOScale(0, 0.1f))
                .Insert(0, hardNodeStarList[1].transform.DOScale(0, 0.1f))
                .Insert(0.1f, easyNodeStarList[0].transform.DOScale(0,0.1f))
                .Insert(0.1f, hardNodeStarList[0].transform.DOScale(0, 0.1f));
        }

        private void ClearStarsOnNodes()
        {
            for (int listIndex = 0; listIndex < easyNodeStarList.Count; ++listIndex)
            {
                easyNodeStarList[listIndex].transform.localScale = Vector3.zero;
            }

            for (int listIndex = 0; listIndex < hardNodeStarList.Count; ++listIndex)
            {
                hardNodeStarList[listIndex].transform.localScale = Vector3.zero;
            }
        }

        private void ResetRicosHead()
        {            
            ricosHead.transform.position = headPositionList[0].position;    
        }

        private void HideHeartContainer()
        {
            heartContainer.SetActive(false);
        }

        private void HideLastLevelCross()
        {
            // Starts transparent at double scale so CreateLastLevelCrossAnimation can fade it in
            // while it shrinks back to 1.
            lastLevelCross.color = new Color(1,1,1,0);
            lastLevelCross.transform.localScale = Vector3.one * 2;
        }

        private Sequence CreateLastLevelCrossAnimation()
        {
            return TweenFactory.UISequence()
                .Insert(0, lastLevelCross.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack))
                .Insert(0, lastLevelCross.DOFade(1f,0.1f));
        }

        private Sequence CreateLoseLifeAnimation()
        {
            // From() makes the heart fade in from transparent and the label grow from zero height
            // and drop from 100 units above its resting place, while the heart gets a punch.
            return TweenFactory.UISequence()
                .Insert(0, brokenHeart.DOFade(0f, 0.3f).From())
                .Insert(0, brokenHeart.transform.DOPunchScale(Vector3.one * 1.1f, 0.3f, 25))
                .Insert(0, lifeLostLabel.transform.DOScaleY(0f, 0.3f).From())
                .Insert(0, lifeLostLabel.transform.DOLocalMoveY(100f, 0.3f).From(true));
        }

        private void ShowHeartContainer()
        {
            heartContainer.SetActive(true);
        }
    }
}
