/*
 * Declares an injectable gift link service with a test call that takes a code and a settable flag
 * for checking app links.
 */
namespace fenlevio.application
{
    public interface IGiftLinksService : IInjectable
    {
        void CI_TestGiftLink(string code);
        bool IsCheckingForAppLinks { get; set; }
    }
}
