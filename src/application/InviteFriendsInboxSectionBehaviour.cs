/*
 * Exposes the invite button's clicks as a signal, bound to the button when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class InviteFriendsInboxSectionBehaviour : MonoBehaviour
    {
        public readonly ButtonSignal inviteButtonSignal = new ButtonSignal();
        public Button inviteButton;

        void Start()
        {
            inviteButtonSignal.BindToButton(inviteButton);
        }
    }
}
