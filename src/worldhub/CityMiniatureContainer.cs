/*
 * Animates a city miniature folding away, driven by data, and fills its glow and cloud images from
 * shared sprites. Init records each target's starting anchored y and must run before SampleAtTime.
 * SampleAtTime poses every element for a time t by shrinking it and lowering it by up to its
 * maxAnchorYDisplacement.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
    [Serializable]
    public class CityMiniatureSpriteAnimationElement
    {
        public RectTransform target;
        public float duration = 0.6f;
        public float delay;
        public float maxAnchorYDisplacement;
    }

    [Serializable]
    public class CityMiniatureSpriteAnimation
    {
        public CityMiniatureSpriteAnimationElement[] elements = new CityMiniatureSpriteAnimationElement[0];

        /// <summary>
        /// Baseline y for each element, indexed like elements; the element is back at this y before
        /// its delay starts.
        /// </summary>
        private float[] initialAnchorYs;

        public void Init()
        {
            initialAnchorYs = new float[elements.Length];
            for(int i = 0; i < elements.Length; ++i)
            {
                initialAnchorYs[i] = elements[i].target.anchoredPosition.y;
            }
        }

        public void SampleAtTime(float t)
        {
            for(int i = 0; i < elements.Length; ++i)
            {
                CityMiniatureSpriteAnimationElement element = elements[i];

                float duration = element.duration;
                // Guards the division below; a zero duration makes the element jump almost at once
                // to its end pose.
                if(duration <= 0f) duration = 0.01f;

                // Example: delay 0.2, duration 0.6 and t = 0.5 give elementT 0.5 and easeT 0.5, so
                // scale is 0.825 and y drops by half the displacement; at easeT 1 the scale
                // reaches 0.65.
                float elementT = Mathf.Clamp01((t - element.delay) / duration);
                float easeT = Mathf.SmoothStep(0, 1f, elementT);

                RectTransform target = element.target;
                // scale
                target.transform.localScale = Vector3.one * (1f - easeT * 0.35f);
                // closing
                Vector2 targetAnchoredPosition = element.target.anchoredPosition;
                targetAnchoredPosition.y = initialAnchorYs[i] - easeT * element.maxAnchorYDisplacement;
                element.target.anchoredPosition = targetAnchoredPosition;
            }
        }
    }

    public class CityMiniatureContainer : MonoBehaviour
    {
        public CityMiniatureSpriteAnimation foldingAnimation;
        public Image glowImage;
        public Image cloudCenterImage;
        public Image cloudLeftImage;
        public Image cloudRightImage;
        public Image cloudBottomLeftImage;
        public Image cloudBottomRightImage;

        public void PopulateSharedImages(CityMiniatureSharedImages sharedImagesHolder)
        {
            // Unassigned images fail Unity's object truth test and are skipped, so a container may
            // use any subset of the shared sprites.
            if(glowImage)
                glowImage.sprite = sharedImagesHolder.glow;
            if(cloudCenterImage)
                cloudCenterImage.sprite = sharedImagesHolder.cloudCenter;
            if(cloudLeftImage)
                cloudLeftImage.sprite = sharedImagesHolder.cloudLeft;
            if(cloudRightImage)
                cloudRightImage.sprite = sharedImagesHolder.cloudRight;
            if(cloudBottomLeftImage)
                cloudBottomLeftImage.sprite = sharedImagesHolder.cloudBottomLeft;
            if(cloudBottomRightImage)
                cloudBottomRightImage.sprite = sharedImagesHolder.cloudBottomRight;
        }
    }
}
