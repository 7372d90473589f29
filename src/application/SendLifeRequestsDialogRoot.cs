/*
 * A modal dialog with two friend tabs: the left asks the selected friends for lives and the right
 * sends lives to them. Both tabs are filled once at construction from the friend list. Users that
 * the life-requests inventory marks as blocked for a tab's request type at the current UTC time
 * are left out. A confirm press sends the selected ids to the life-requests service and sets a
 * waiting flag for that type. The service's result signal clears the flag and removes the
 * recipients from that tab. Confirm buttons are recomputed after each selection change, send and
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SendLifeRequestsDialogRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public FriendSelectorTabBehaviour leftTab;
        public FriendSelectorTabBehaviour rightTab;
        public Button askForLivesButton;
        public Button sendLivesButton;
        public CanvasGroup leftTabConfirmButtonContainer;
        public CanvasGroup rightTabConfirmButtonContainer;

        [Inject] protected FacebookModel _facebookModel;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected IImageCacheService _imageCacheService;
        [Inject] protected ILifeRequestsService _lifeRequestsService;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        /// <summary>
        /// One flag per request type; while it is set, that tab's confirm button stays
        /// non-interactable until a result for the same type arrives.
        /// </summary>
        private bool _isWaitingForAskLiveRequestResult;
        private bool _isWaitingForSendLiveRequestResult;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // Paired with the RemoveListener in OnDestroy; the other listeners are attached to
            // this dialog's own buttons and tab contents.
            _lifeRequestsService.SendLifeRequestsResultSignal.AddListener(HandleSendLifeRequestsResultSignal);
            leftTab.tabButton.AddClickListener(HandleLeftTabClick);
            rightTab.tabButton.AddClickListener(HandleRightTabClick);
            leftTab.contentBehaviour.selectionChangedSignal.AddListener(HandleTabSelectionChanged);
            rightTab.contentBehaviour.selectionChangedSignal.AddListener(HandleTabSelectionChanged);
            askForLivesButton.AddClickListener(HandleAskForLivesButton);
            sendLivesButton.AddClickListener(HandleSendLivesButton);
            closeButton.AddClickListener(HandleCloseButton);

            PopulateTabs();
        }

        /// <summary>
        /// Both branches start the animated switch coroutine, so the starting tab settles over time
        /// with input locked.
        /// </summary>
        public void Configure(bool preselectRightTab)
        {
            if (preselectRightTab)
            {
                SwitchToRightTab();
            }
            else
            {
                SwitchToLeftTab();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _lifeRequestsService.SendLifeRequestsResultSignal.RemoveListener(HandleSendLifeRequestsResultSignal);
        }

        private void PopulateTabs()
        {
            ILifeRequestsInventoryReadonly lifeRequestsInventory = _userDataModel.GetInventory().GetLifeRequestsInventory();
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);

            foreach (FacebookUserData user in _facebookModel.friendDataList)
            {
                // Each request type is checked on its own, so one friend can appear in both tabs,
                // in one, or in neither.
                if (!lifeRequestsInventory.IsUserBlocked(LifeRequestType.AskForLife, user.UserId, now))
                {
                    leftTab.contentBehaviour.AddItem(user, _imageCacheService);
                }
                if (!lifeRequestsInventory.IsUserBlocked(LifeRequestType.SendLife, user.UserId, now))
                {
                    rightTab.contentBehaviour.AddItem(user, _imageCacheService);
                }
            }

            // Run once after filling, so both buttons start in the state given by the tabs'
            // initial selection.
            UpdateConfirmButtons();
        }

        private void UpdateConfirmButtons()
        {
            UpdateConfirmButtonForTab(leftTab, askForLivesButton, _isWaitingForAskLiveRequestResult);
            UpdateConfirmButtonForTab(rightTab, sendLivesButton, _isWaitingForSendLiveRequestResult);
        }

        private static void UpdateConfirmButtonForTab(FriendSelectorTabBehaviour tab, Button button, bool isWaiting)
        {
            // For example, no pending send with two friends selected gives interactable, while a
            // pending send disables the button whatever is selected.
            bool buttonEnabled = !isWaiting && tab.contentBehaviour.HasSelectedItems();
            button.interactable = buttonEnabled;
        }

        private void HandleLeftTabClick()
        {
            SwitchToLeftTab();
        }

        private void HandleRightTabClick()
        {
            SwitchToRightTab();
        }

        private void SwitchToLeftTab()
        {
            StartCoroutine(SwitchTabRoutine(leftTab, rightTab));
        }

        private void SwitchToRightTab()
        {
            StartCoroutine(SwitchTabRoutine(rightTab, leftTab));
        }

        private IEnumerator SwitchTabRoutine(FriendSelectorTabBehaviour frontTab, FriendSelectorTabBehaviour backTab)
        {
            // The token is released only after the tween completes, so the whole switch runs under
            // this lock.
            BlockInputToken blockInputToken = _blockInputEngine.LockInput("SwitchFriendSelectorTabs");

            // Containers are matched by tab side. The hidden one slides outward by -150 for the
            // left container or +150 for the right, relative to its current position. The shown
            // one returns to local x 0.
            CanvasGroup buttonToShow = frontTab == leftTab ? leftTabConfirmButtonContainer : rightTabConfirmButtonContainer;
            CanvasGroup buttonToHide = backTab == leftTab ? leftTabConfirmButtonContainer : rightTabConfirmButtonContainer;
            int hideButtonOffset = backTab == leftTab ? -150 : 150;

            // Both contents are shown and both tab buttons disabled while animating, so the
            // outgoing tab stays drawn as the incoming one moves in front.
            buttonToShow.gameObject.SetActive(true);
            frontTab.SetButtonEnabled(false);
            backTab.SetButtonEnabled(false);
            frontTab.SetContentVisible(true);
            backTab.SetContentVisible(true);

            // The tabs spread 100 units apart over 0.15 s, the front tab becomes last sibling and
            // so draws on top at 0.1 s, and both tabs return to local x 0 between 0.15 s and 0.3
            // s. Over the same 0.3 s the front background turns white and the back one takes a
            // warm tint.
            yield return TweenFactory.UISequence()
                .Insert(0.0f, frontTab.backgroundImage.DOColor(new Color(1f, 1f, 1f), 0.3f))
                .Insert(0.0f, backTab.backgroundImage.DOColor(new Color(0.96f, 0.93f, 0.87f), 0.3f))
                .Insert(0.0f, buttonToHide.DOFade(0.0f,0.2f))
                .Insert(0.0f, buttonToHide.transform.DOLocalMoveX(hideButtonOffset,0.2f).SetRelative())
                .Insert(0.0f, leftTab.transform.DOLocalMoveX(-100,0.15f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0.0f, rightTab.transform.DOLocalMoveX(100,0.15f).SetRelative().SetEase(Ease.OutSine))
                .InsertCallback(0.1f, () => frontTab.transform.SetAsLastSibling())
                .Insert(0.1f, buttonToShow.DOFade(1.0f,0.2f))
                .Insert(0.0f, buttonToShow.transform.DOLocalMoveX(0,0.2f))
                .Insert(0.15f, leftTab.transform.DOLocalMoveX(0,0.15f).SetEase(Ease.InSine))
                .Insert(0.15f, rightTab.transform.DOLocalMoveX(0,0.15f).SetEase(Ease.InSine))
                .WaitForCompletion();

            // Cleanup waits for completion; the back tab's button is re-enabled, while the front
            // tab's button is left disabled.
            backTab.SetContentVisible(false);
            backTab.SetButtonEnabled(true);
            buttonToHide.gameObject.SetActive(false);

            _blockInputEngine.UnlockInput(blockInputToken);
        }

        private void HandleAskForLivesButton()
        {
            // The selection is read at press time and remains listed; entries are removed only
            // when the result signal names them as recipients.
            FriendSelectorContentBehaviour contentBehaviour = leftTab.contentBehaviour;
            IEnumerable<FacebookUserData> selectedFriends = contentBehaviour.GetAllSelectedFriends();
            _isWaitingForAskLiveRequestResult = true;
            _lifeRequestsService.SendLifeRequests(LifeRequestType.AskForLife, GetUserIdsFromFacebookFriends(selectedFriends));

            UpdateConfirmButtons();
        }

        private void HandleSendLivesButton()
        {
            FriendSelectorContentBehaviour contentBehaviour = rightTab.contentBehaviour;
            IEnumerable<FacebookUserData> selectedFriends = contentBehaviour.GetAllSelectedFriends();
            _isWaitingForSendLiveRequestResult = true;
            _lifeRequestsService.SendLifeRequests(LifeRequestType.SendLife, GetUserIdsFromFacebookFriends(selectedFriends));

            UpdateConfirmButtons();
        }

        private void HandleCloseButton()
        {
            Dismiss();
        }

        private void HandleTabSelectionChanged()
        {
            UpdateConfirmButtons();
        }

        private void HandleSendLifeRequestsResultSignal(LifeRequestsService.SendRequestResult result)
        {
            // The flag for the result's type is cleared even when recipients is null, so the
            // button can become interactable again.
            if (result.lifeRequestType == LifeRequestType.AskForLife)
            {
                _isWaitingForAskLiveRequestResult = false;
            }

            if (result.lifeRequestType == LifeRequestType.SendLife)
            {
                _isWaitingForSendLiveRequestResult = false;
            }

            if (result.recipients != null)
            {
                // Copying into a HashSet makes each membership test a lookup instead of a scan
                // over the recipient list.
                HashSet<string> recipients = new HashSet<string>(result.recipients);

                if (result.lifeRequestType == LifeRequestType.AskForLife)
                {
                    // Matching uses the tab's selection at the time the result arrives, not the
                    // one that was sent; a recipient selected after sending is removed too.
                    foreach (FacebookUserData user in leftTab.contentBehaviour.GetAllSelectedFriends())
                    {
                        if (recipients.Contains(user.UserId))
                        {
                            leftTab.contentBehaviour.RemoveItem(user);
                        }
                    }
                }

                if (result.lifeRequestType == LifeRequestType.SendLife)
                {
                    foreach (FacebookUserData user in rightTab.contentBehaviour.GetAllSelectedFriends())
                    {
                        if (recipients.Contains(user.UserId))
                        {
                            rightTab.contentBehaviour.RemoveItem(user);
                        }
                    }
                }
            }

            UpdateConfirmButtons();
        }

        private static IEnumerable<string> GetUserIdsFromFacebookFriends(IEnumerable<FacebookUserData> friends)
        {
            // Builds a concrete list, so the service gets a materialized sequence rather than a
            // lazy view over the tab's selection.
            List<string> userIds = new List<string>();
            foreach (FacebookUserData friend in friends)
            {
                userIds.Add(friend.UserId);
            }
            return userIds;
        }
    }
}
