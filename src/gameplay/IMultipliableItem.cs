/*
 * Contract for items holding an integer value that can be set and multiplied by an integer factor.
 */
namespace fenlevio.gameplay
{
	public interface IMultipliableItem
	{
		void SetInitialValue (int value);
		void Multiply (int factor);
	}
}
