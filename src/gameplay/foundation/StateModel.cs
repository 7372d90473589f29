
/*
 * Holds the root state as a shared injectable model.
 */
namespace fenlevio.gameplay
{
	public class StateModel : IInjectable
	{
		public IState rootState;
	}
}
