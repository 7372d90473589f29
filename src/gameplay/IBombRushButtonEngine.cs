/*
 * Bomb rush button: show and hide, highlight a list of spawn-candidate bubbles, play an activation
 * animation as a coroutine, and expose the ButtonSignal for activation requests.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IBombRushButtonEngine : IBaseEngine, IInjectable 
    {
        void Show();

        void Hide();

        void HighlightSpawnCandidates(List<BubbleData> spawnCandidateList);

        Coroutine PlayActivationAnimation();

        ButtonSignal RequestActivationSignal { get;}
    }
}
