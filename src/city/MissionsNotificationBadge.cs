/*
 * Shows a missions badge while any mission is ready. After Setup stores the models, a coroutine
 * polls the ready-missions helper and toggles the badge image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class MissionsNotificationBadge : MonoBehaviour
    {
        public Image image;

        private MissionsModel _missionsModel;
        private UserDataModel _userDataModel;

        public void Setup(MissionsModel missionsModel, UserDataModel userDataModel)
        {
            _missionsModel = missionsModel;
            _userDataModel = userDataModel;
            image.enabled = false;
            StartCoroutine(UpdateNotificationBadge());
        }

        /// <summary>
        /// Polls every half second instead of reacting to events. The loop ends only when Unity
        /// stops the coroutine, for example when this object is disabled or destroyed.
        /// </summary>
        private IEnumerator UpdateNotificationBadge()
        {
            while (true)
            {
                var hasReadyMissions = ReadyMissionsHelper.HasReadyMissions(FeatureFlagsContainer.Instance, _userDataModel, _missionsModel);
                image.enabled = hasReadyMissions;
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
