namespace BackendClient
{
    /// <summary>
    /// The client session; the game only reads its user.
    /// </summary>
    public class Client
    {
        public Client(User user)
        {
            TheUser = user;
        }

        public User TheUser
        {
            get;
            private set;
        }
    }
}
