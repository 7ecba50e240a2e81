// Stand-in (with Programmer) for the target types of the MSP430 bootstrap loader.
namespace BslProg
{
    public static class TargetMsp
    {
        /// <summary>
        /// MSP430 of the bus coupler
        /// </summary>
        public enum MspType
        {
            Touch21
        }
    }
}
