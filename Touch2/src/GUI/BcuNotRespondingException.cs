namespace GUI
{
    /// <summary>
    /// The BCU sent no reset indication at start-up; its firmware must be programmed again.
    /// </summary>
    public class BcuNotRespondingException : GUIException
    {
        public BcuNotRespondingException()
            : base("The Bcu is not responding!")
        {
        }
    }
}
