/*
 * A Button that dispatches `isDownSignal` repeatedly while it is held, at most once every 0.1 s of
 * scaled time.
 */
using System.Collections;
using Alsanor.Signals;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
    public class GameplayBottomSkipButton : Button
    {
        private bool isBlocked = false;
        public Signal isDownSignal = new Signal();

        // Update is called once per frame
        void Update ()
        {
            // IsPressed stays true for every frame the pointer is held down, so holding the button
            // repeats the signal each time the short block expires.
            if (this.IsPressed() && !this.isBlocked)
            {
                this.isDownSignal.Dispatch();
                StartCoroutine(this.BlockButtonAShortTime());
            }
        }

        IEnumerator BlockButtonAShortTime ()
        {
            this.isBlocked = true;
            yield return new WaitForSeconds(0.1f);
            this.isBlocked = false;
        }
    }
}
