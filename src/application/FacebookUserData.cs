/*
 * Facebook user id and display name, set only through the constructor; the parameterless
 * constructor leaves both null.
 */
namespace fenlevio.application
{
    public class FacebookUserData
    {
        public FacebookUserData()
        {
        }

        public FacebookUserData(string userId, string name)
        {
            UserId = userId;
            Name = name;
        }

        public string UserId { get; private set; }
        public string Name { get; private set; }
    }
}
