/*
 * Contract for animated items that can switch to a doubled form.
 */
namespace fenlevio.gameplay
{
	public interface IDoublableAnimatedItem
	{
		void BecomeDouble();
	}
}
