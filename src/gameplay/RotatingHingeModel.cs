/*
 * Injectable holder for the list of rotating hinge data.
 */
namespace fenlevio.gameplay {
	using System.Collections.Generic;

	public class RotatingHingeModel : IInjectable {
		public List<RotatingHingeData> rotatingHinges = new List<RotatingHingeData>();
	}
}
