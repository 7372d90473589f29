/*
 * Holds one flammable's state: whether it is lit and whether it has been destroyed.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FireObjectiveFlammableData : BehaviourData<FireObjectiveFlammableBehaviour>
	{
		public bool isLit;
		public bool isDestroyed;
	}
}
