namespace Configuration
{
    /// <summary>
    /// A user of the password protected pages; user 0 is the administrator.
    /// </summary>
    public class PasswordUser : InteractionUnit
    {
        public ushort wUserID;
        public uint dwUserPassword;
    }
}
