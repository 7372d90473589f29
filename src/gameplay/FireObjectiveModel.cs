/*
 * Shared fire-objective state: the queued rooms, one lit flammable and the set of bubbles on fire.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class FireObjectiveModel : IInjectable
	{
		public Queue<FireObjectiveRoom> roomsQueue = new Queue<FireObjectiveRoom>();
		public FireObjectiveFlammableData scrollBlockingLitFire;
		public HashSet<BubbleData> bubblesOnFire = new HashSet<BubbleData>();
	}
}
