/*
 * Abstract base for boost shop panel views. Subclasses fill themselves from the inventory, the
 * timed rewards and the per-boost unlock data, and they supply an entry tween. A tap on a boost is
 * reported through the shared signal.
 */
using DG.Tweening;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.EventSystems;
using fenlevio.application;
using fenlevio.gameplay;
using UnityEngine.UI;
using System.Collections.Generic;
using fenlevio.foundation;
using TMPro;

namespace fenlevio.city
{
    public abstract class BaseBoostShopPanel : MonoBehaviour
    {
        public readonly Signal<BoostType> boostClickedSignal = new Signal<BoostType>();

        /// <summary>
        /// Both dictionaries are keyed by boost type, and subclasses decide how each entry is used.
        /// </summary>
        public abstract void Setup(IUserInventoryReadonly userInventory,
                                   ITimedRewardService timedRewardService,
                                   BoostType recommendedBoostType,
                                   Dictionary<BoostType, bool> unlockedBoosts,
                                   Dictionary<BoostType, int> unlockLevels);

        public abstract Tween CreateAnimation();
    }
}
