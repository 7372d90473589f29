/*
 * Holds a pigeon house's state: five bubble slots indexed by PigeonHouseBubblePosition and exposed
 * through a read-only view, plus a scroll offset, ammo, a penalty counter and culling info.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class PigeonHouseData : BehaviourData<PigeonHouseBehaviour>, ICullableData
	{
		/// <summary>
		/// Wraps the private list, so changes made by SetBubble show through this view.
		/// </summary>
		public readonly ReadOnlyCollection<BubbleData> connectedBubbles;

		private List<BubbleData> _connectedBubbles = new List<BubbleData>()
		{
			null,
			null,
			null,
			null,
			null
		};

		public float cameraScrollOffset;
		public PigeonHouseAmmo ammo;
		public int penaltyCounter;

		public PigeonHouseData()
		{
			connectedBubbles = _connectedBubbles.AsReadOnly();
		}

		public bool HasValidBubble
		{
			get
			{
				// True when at least one of the five slots holds a bubble.
				return _connectedBubbles.Exists(b => b != null);
			}
		}

		/// <summary>
		/// The enum is cast to a slot index; any value outside 0 to 4 throws.
		/// </summary>
		public void SetBubble(PigeonHouseBubblePosition index, BubbleData data)
		{
			_connectedBubbles[(int)index] = data;
		}

		#region ICullableData implementation

		public PhysicsCullingInfo PhysicsCullingInfo
		{
			get;
			set;
		}

		#endregion
	}
} // namespace fenlevio.gameplay
