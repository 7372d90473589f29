/*
 * Scene root of the consent popup. It fades a canvas group in and out, and it sets IsDismissed
 * when its button is pressed, which the caller polls to know when to close the popup. Configure
 * must be called before the button does anything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using Button = UnityEngine.UI.Button;

namespace fenlevio.application
{
   public class GDPRPopupRoot : SceneRoot
   {
      [SerializeField] private CanvasGroup _canvasGroup;
      [SerializeField] private Button      _button;

      public bool IsDismissed { get; private set; }

      public void Configure()
      {
         _button.onClick.AddListener(OnButtonPressed);
      }

      private void OnButtonPressed()
      {
         // Interaction is turned off at once, so later presses are ignored while the popup fades
         // out.
         _canvasGroup.interactable = false;
         Dismiss();
      }

      private void Dismiss()
      {
         IsDismissed = true;
      }
      
      public       IEnumerator FadeIn()
      {
         _canvasGroup.alpha = 0f;
         yield return null;
         yield return null;

         float t        = 0f;
         float DURATION = 0.3f;

         // Unscaled time keeps the 0.3 second fade running even when the time scale is zero. For
         // example, after 0.15 s the alpha is 0.5. The loop stops short of 1, so alpha is set
         // exactly afterwards.
         while (t < DURATION)
         {
            float delta = t / DURATION;
            _canvasGroup.alpha = delta;

            t += Time.unscaledDeltaTime;
            yield return null;
         }

         _canvasGroup.alpha = 1f;
      }

      public IEnumerator FadeOut()
      {
         _canvasGroup.alpha = 1f;
         float t        = 0f;
         float DURATION = 0.3f;

         while (t < DURATION)
         {
            float delta = t / DURATION;
            _canvasGroup.alpha = 1f - delta;

            t += Time.unscaledDeltaTime;
            yield return null;
         }

         _canvasGroup.alpha = 0f;
      }
   }
}
