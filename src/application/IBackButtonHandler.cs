/*
 * Declares OnBackButton, the one callback for objects that handle the back button.
 */
namespace fenlevio.application
{
    public interface IBackButtonHandler
    {
        void OnBackButton();
    }
}
