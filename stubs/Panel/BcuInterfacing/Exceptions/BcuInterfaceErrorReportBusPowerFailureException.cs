// Stand-in (with BcuInterface) for an error report of the bus coupler; the stand-in raises none.
namespace BcuInterfacing.Exceptions
{
    public class BcuInterfaceErrorReportBusPowerFailureException : UserExceptions.UserException
    {
    }
}
