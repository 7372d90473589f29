using fenlevio.gameplay.foundation;

namespace fenlevio.gameplay.foundation
{
	/// <summary>
	/// Holds the root of the state tree for whatever injects this model.
	/// </summary>
	public class StateModel : IInjectable
	{
		public IState rootState;
	}
}
