/*
 * Shows a numbered badge that slides horizontally between two scene markers. The count lives in
 * _number: AddDelta and SetBadgeNumber change it, and the coroutines ShowIfHasNumber and
 * HideIfHasNoNumber choose Show or Hide from it. OnPostConstruct must run first, because Show and
 * Hide tween toward the X positions it caches.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class BadgeBehaviour : MonoBehaviour
    {
        [SerializeField] public GameObject hidableRoot;
        [SerializeField] public Image badgeImage;
        [SerializeField] public TextMeshProUGUI badgeLabel;

        [SerializeField] public Transform targetPositionX;
        [SerializeField] public Transform startPositionX;
        
        private float _startPositionX;
        private float _targetPositionX;
        private int _number;

        public void OnPostConstruct()
        {
            _startPositionX = startPositionX.transform.position.x;
            _targetPositionX = targetPositionX.transform.position.x;
        }

        public void AddDelta(int delta)
        {
            _number += delta;
            // StartCoroutine fails on an inactive object, so while hidden only the count changes,
            // and the label keeps its old text until SetBadgeNumber is next called.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(UpdateBadgeCountRoutine());
            }
        }

        public IEnumerator ShowIfHasNumber()
        {
            if (_number > 0)
            {
                yield return Show();
            }
            else
            {
                yield return null;
            }
        }

        public IEnumerator HideIfHasNoNumber()
        {
            // Zero and negative counts both hide; ShowIfHasNumber likewise shows only above zero.
            if (_number <= 0)
            {
                yield return Hide();
            }
            else
            {
                yield return null;
            }
        }
        
        public void SetBadgeNumber(int num)
        {
            _number = num;
            badgeLabel.text = L.FormatNumber(num);
        }
        
        private IEnumerator UpdateBadgeCountRoutine()
        {
            SetBadgeNumber(_number);
            yield return null;
        }
        
        public IEnumerator Hide()
        {
            Sequence sequence = TweenFactory.UISequence();

            // The slide takes 0.5 s and the fade starts at 0.2 s and lasts 0.3 s, so both end
            // together at 0.5 s, before the root is deactivated.
            sequence.Insert(0, hidableRoot.transform.DOMoveX(_startPositionX, 0.5f).SetEase(Ease.InBack));
            sequence.Insert(0.2f, badgeImage.DOFade(0, 0.3f));
            
            sequence.OnComplete(() =>
            {
                hidableRoot.SetActive(false);
            });

            yield return sequence.WaitForCompletion();
        }

        public IEnumerator Show()
        {
            // An already active root is not animated again, so a repeated Show call only yields
            // one frame.
            if (!hidableRoot.activeInHierarchy)
            {
                hidableRoot.SetActive(true);
                Sequence sequence = TweenFactory.UISequence();
            
                sequence.Insert(0, badgeImage.DOFade(1, 0.2f));
                sequence.Insert(0, hidableRoot.transform.DOMoveX(_targetPositionX, 0.5f).SetEase(Ease.OutBack));

                yield return sequence.WaitForCompletion();
            }
            else
            {
                yield return null;
            }
        }
    }
}
