/*
 * Contract for creating and destroying shelled bubbles. StartThrowShell returns an IEnumerator
 * that a caller runs or yields on as a coroutine to throw at the target.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IShelledBubbleEngine : IBaseEngine
	{
        void Create(ShelledBubbleData shelledBubble);
        void Destroy(ShelledBubbleData shelledBubble);
		IEnumerator StartThrowShell (Vector3 position, BubbleData target);
	}
}
