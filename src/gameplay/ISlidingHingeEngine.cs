/*
 * Contract for sliding hinges: create and destroy them, read positions, build the anchor structure
 * from a list of creation data, connect a hinge to an anchor and toggle its appearance.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using Alsanor.Coroutines;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface ISlidingHingeEngine {
		void Create (HingeData hinge);
		void Destroy (HingeData hinge);
		Vector2 GetHingePosition (HingeData hingeData);
		void BuildAnchorStructure (List<SlidingHingeAnchorCreationData> anchorStructure);
		void ConnectSlidingHingeToAnchor (HingeData slidingHingeData, SlidingHingeAnchorData slidingHingeAnchorData);
		void SetSlidingHingeAppearanceActive (HingeData slidingHingeData, bool active);
	}
}
