/*
 * Result of a default modal, Ok or Cancel; Ok is the zero value, so an unassigned value of this
 * type reads as Ok.
 */
namespace fenlevio.foundation
{
    public enum DefaultModalUserAction
    {
        Ok,
        Cancel
    }
}
