/*
 * Connects the dialog's spin controls to SpinningWheelBehaviour. Setup fills the segments by index
 * and wires the button and the wheel's request signal. A button press or a fast flick leads to
 * requestSpinSignal on this panel, and the owner is then expected to call SpinToIndex with the
 * result. It also builds the opening drop animation and the double-rewards sequence, and gives
 * access to segments by index or reward type.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class WheelDialogSpinPanel : MonoBehaviour
    {
        public Button spinButton;

        public SpinningWheelBehaviour spinningWheel;

        [Header ("Animation")]
        public Transform wheelPanel;
        public Transform leftRope;
        public Transform rightRope;

        public readonly Signal requestSpinSignal = new Signal();

        public void Setup(List<WheelSegmentData> rewardList)
        {
            // Each call adds these listeners again, so Setup should run once per panel.
            spinningWheel.requestSpinSignal.AddListener(HandleRequestSpin);

            spinButton.onClick.AddListener(HandleSpinButton);

            // rewardList must not be longer than the wheel's wheelEntryList, because SetupEntry
            // indexes that list directly.
            for (var i = 0; i < rewardList.Count; i++)
            {
                var rewardData = rewardList[i];
                spinningWheel.SetupEntry(i, rewardData);
            }
        }

        public Sequence CreateOpenSequence()
        {
            // From(true) starts the panel 300 units above its current local Y and drops it into
            // place. The ropes grow from a Y scale of 0.6, and all three tweens share the same
            // elastic ease.
            var seq = TweenFactory.UISequence()
                .Insert(0, wheelPanel.DOLocalMoveY(300f, 0.6f).From(true).SetEase(Ease.OutElastic, 1.7f, 0.3f))
                .Insert(0, leftRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f))
                .Insert(0, rightRope.DOScaleY(0.6f, 0.6f).From().SetEase(Ease.OutElastic, 1.7f, 0.3f));
            
            return seq;
        }

        /// <summary>
        /// The stroke flag is dropped here; listeners of this panel's signal cannot tell a flick
        /// from a button press.
        /// </summary>
        private void HandleRequestSpin(bool startedByStroke)
        {
            RequestSpin();
        }

        public Coroutine SpinToIndex(int rewardIndex)
        {
            return StartCoroutine(SpinRoutine(rewardIndex));
        }
        
        public Coroutine PlayFlashWheelEntryAnimation(int rewardIndex)
        {
            return spinningWheel.PlayFlashEntryAnimation(rewardIndex);
        }

        public SpinningWheelSegmentBehaviour GetSegment(int index)
        {
            return spinningWheel.wheelEntryList[index];
        }

        public bool IsSpinning()
        {
            return spinningWheel.IsSpinning();
        }

        private System.Collections.IEnumerator SpinRoutine(int rewardIndex)
        {
            yield return spinningWheel.SpinToResult(rewardIndex);
        }

        //Trigger the wheel spin manually
        private void HandleSpinButton()
        {
            spinningWheel.StartSpin();
        }

        private void RequestSpin()
        {
            requestSpinSignal.Dispatch();
        }
        
        public void SetWheelUnlocked(bool isUnlocked)
        {
            spinningWheel.SetUnlocked(isUnlocked);
        }

        public void StopWheel()
        {
            spinningWheel.StopWheel();
        }

        /// <summary>
        /// Returns every segment whose reward type matches, in wheel order; the list is empty when
        /// none match.
        /// </summary>
        public List<SpinningWheelSegmentBehaviour> GetSegmentsForRewardType(RewardItemType rewardType)
        {
            var mathcingSegmentList = new List<SpinningWheelSegmentBehaviour>();
            foreach (var segment in spinningWheel.wheelEntryList)
            {
                if (segment.GetRewardType() == rewardType)
                {
                    mathcingSegmentList.Add(segment);
                }
            }

            return mathcingSegmentList;
        }

        /// <summary>
        /// The wheel turn and every segment's double-reward animation are inserted at time 0, so
        /// they all play together.
        /// </summary>
        public Tween CreateShowDoubleRewardsSequence()
        {
            var seq = TweenFactory.UISequence();
            
            seq.Insert(0f, spinningWheel.CreateSimpleSpinAnimation());

            for (int i = 0; i < spinningWheel.wheelEntryList.Count; i++)
            {
                var segment = spinningWheel.wheelEntryList[i];
                seq.Insert(0f, segment.CreateDoubleRewardSequence(i));
            }

            return seq;
        }
    }
}
