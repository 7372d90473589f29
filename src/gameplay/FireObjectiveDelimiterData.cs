/*
 * Holds one fire-objective delimiter's state: whether it is open and its y position.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FireObjectiveDelimiterData : BehaviourData<FireObjectiveDelimiterBehaviour>
	{
		public bool isOpen;
		public float yPosition;
	}
}
