namespace Alsanor.Pushy
{
    /// <summary>
    /// Outcome of a push registration: success, or the reason it failed.
    /// </summary>
    public class PushyRegisterResult
    {
        public PushyRegisterResult(bool success, string message)
        {
            IsSuccess = success;
            ErrorMessage = message;
        }

        public bool IsSuccess { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
