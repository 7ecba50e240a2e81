namespace GUI
{
    /// <summary>
    /// A typed date or time cannot be read.
    /// </summary>
    public class InvalidStringException : GUIException
    {
        public InvalidStringException(string strMessage)
            : base(strMessage)
        {
        }
    }
}
