/*
 * Holds the state of one bubble: its color, gameplay flags, and optional attachments that are null
 * when absent. It also links to a grid node created for it and tracks falling through the timeout
 * helper.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BubbleData : BehaviourData<BubbleBehaviour>, IGridNodeData, ICompanionCollectible, ITimeoutable
	{
		public GridNodeData GridNodeData { get; private set; }

		public BubbleColor color;
		public BubbleState state;
		public int shotHealth;
		public int predictedBouncesCounter;
		public bool isFireworkBubble;
		public bool isCompletelyOnScreen;
		public bool isLastShotBubble;
		public bool isThrowTarget;
		
		public HingeData hinge;
		public PixieData pixie;
		public PowerUpData powerUp;
		public PigeonHouseData pigeonHouse;
		public FireBombBurningEffectData fireBombBurningEffect;
		public SwitchingHingeData switchingHinge;
		public RotatingHingeData rotatingHinge;
		
		public BubbleData()
		{
			// The node gets this bubble as its owner at construction, so the link exists for the
			// object's whole life.
			GridNodeData = new GridNodeData(this);
		}

		/// <summary>
		/// Starts the falling timeout, as a dropped bubble gets.
		/// </summary>
		public void MarkAsFalling()
		{
			TimeoutableHelper.MarkAsFalling(this);
		}

		public float FallingTimeLeft { get; set; }
		public bool IsFalling { get; set; }
		public bool IsSometimesFixed
		{
			get { return hinge != null || pigeonHouse != null || switchingHinge != null || rotatingHinge != null; }
		}
		public bool IsFixed
		{
			// Unlike IsSometimesFixed, a switching hinge makes the bubble fixed only while that
			// hinge is active.
			get { return hinge != null || pigeonHouse != null || rotatingHinge != null || (switchingHinge != null && switchingHinge.isActive); }
		}

		public override string ToString()
		{
			string result = "[BubbleData] color=" + color;
			return result;
		}
	}
}
