/*
 * Lays out one page of generated-city miniatures into a fixed array of slot images, filling slots
 * in call order. AddMiniature and AddComingSoonMiniature create prefab instances in the next free
 * slot. PopulateMiniatures then sets labels and sprites for the miniatures added so far, so it
 * must run after them. Clicking an unlocked miniature sends its city index through
 * miniatureSelectedSignal, and the lookup and reveal helpers find miniatures by that index.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using Alsanor.Signals;


namespace fenlevio.worldhub
{
    public class GenSrcCitiesPage : MonoBehaviour
    {
        public Signal<int> miniatureSelectedSignal = new Signal<int>();

        public Image[] slots;
        public GenSrcCityMiniature miniaturePrefab;
        public GenSrcCityMiniature comingSoonMiniaturePrefab;
        public WorldHubMiniaturePage parentPage;

        /// <summary>
        /// Index of the next free slot; it only increases, so the page holds at most slots.Length
        /// entries.
        /// </summary>
        private int _currentSlot;
        private readonly List<GenSrcCityMiniature> _miniatures = new List<GenSrcCityMiniature>();

        protected void Start()
        {
            this.miniaturePrefab.gameObject.SetActive(false);
        }

        public void AddMiniature(int cityIndex, bool isLocked, bool isCurrent, int progressPercent)
        {
            GenSrcCityMiniatureState state = GenSrcCityMiniatureState.Available;
            // When the page is full, this logs an error and drops the city without creating
            // anything.
            if (_currentSlot >= slots.Length)
            {
                SBDebug.LogError("GenSrc page full. City: " + cityIndex);
                return;
            }
            Image slot = slots[_currentSlot];
            ++_currentSlot;
            // The slot image is hidden so only the miniature, parented to the slot, is visible.
            slot.enabled = false;
            GenSrcCityMiniature miniature = GameObject.Instantiate(this.miniaturePrefab, slot.transform);
            miniature.gameObject.SetActive(true);
            miniature.cityIndex = cityIndex;

            if (isCurrent)
            {
                state = GenSrcCityMiniatureState.Current;
            }

            // Checked after isCurrent, so a city that is both locked and current shows as Locked.
            if (isLocked)
            {
                state = GenSrcCityMiniatureState.Locked;
            }

            miniature.UpdateState(state);

            // Locked miniatures get no progress text and no click listener; the lambda captures
            // this call's cityIndex.
            if (!isLocked)
            {
                miniature.progressLabel.text = progressPercent + "%";
                miniature.button.AddClickListener(() => miniatureSelectedSignal.Dispatch(cityIndex));
            }

            _miniatures.Add(miniature);
        }

        public void AddComingSoonMiniature()
        {
            if(_currentSlot >= slots.Length)
            {
                SBDebug.LogError("GenSrc page full. Coming Soon mini.");
                return;
            }
            Image slot = this.slots[this._currentSlot];
            ++this._currentSlot;
            slot.enabled = false;
            // Coming-soon entries are not added to _miniatures, so population and lookups skip
            // them.
            GameObject.Instantiate(comingSoonMiniaturePrefab, slot.transform).gameObject.SetActive(true);
        }

        public void PopulateMiniatures(Dictionary<string, Sprite> miniBuildings, Dictionary<string, Sprite> miniBases)
        {
            LocalizationService localizationService = LocalizationService.Instance;
            // The Dictionary indexer throws KeyNotFoundException if "Water", a theme name or a
            // monument name is missing from the given sprite maps.
            Sprite waterSprite = miniBases["Water"];
            foreach(GenSrcCityMiniature miniatureContainer in _miniatures)
            {
                int cityIndex = miniatureContainer.cityIndex;
                GeneratedCityContentListing.GeneratedCityHeaderData genData = GeneratedCityContentListing.GenerateHeaderData(cityIndex);
                miniatureContainer.label.text = localizationService.Localize(genData.cityLocaKey);
                miniatureContainer.miniatureMonument.sprite = miniBuildings[genData.firstMonument];
                Sprite sprite = miniBases[genData.themeName];
                // A first monument listed as a water building gets the water base instead of its
                // theme's base.
                if(GeneratorSourceData.waterBuildings.Contains(genData.firstMonument) == true)
                {
                    sprite = waterSprite;
                }
                miniatureContainer.miniatureBase.sprite = sprite;
            }
        }

        /// <summary>
        /// Returns the first miniature with this index, or null if none was added.
        /// </summary>
        public RectTransform GetTransformOfMiniature(int cityIndex)
        {
            foreach(GenSrcCityMiniature miniatureContainer in _miniatures)
            {
                if(miniatureContainer.cityIndex == cityIndex)
                {
                    return miniatureContainer.transform as RectTransform;
                }
            }

            return null;
        }

        public void HideBeforeReveal(int cityIndex)
        {
            foreach(GenSrcCityMiniature miniatureContainer in _miniatures)
            {
                if(miniatureContainer.cityIndex == cityIndex)
                {
                    // Setting Locked without animation leaves _state as Locked, so AnimateReveal's
                    // switch to Available counts as an unlock and plays.
                    miniatureContainer.UpdateState(GenSrcCityMiniatureState.Locked);
                    break;
                }
            }
        }

        public void AnimateReveal(int cityIndex)
        {
            foreach(GenSrcCityMiniature miniatureContainer in _miniatures)
            {
                if(miniatureContainer.cityIndex == cityIndex)
                {
                    miniatureContainer.AnimateUpdateState(GenSrcCityMiniatureState.Available);
                    break;
                }
            }
        }
    }
}
