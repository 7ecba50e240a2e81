// Namespaces that files import but that hold no types.
namespace Global {}
namespace GUISystemButtonsCollection {}
namespace MU002_StateMachine {}
namespace Touch2.Properties {}
namespace Touch2.Procedures.Accounting {}
namespace FileHandling.Xml {}
namespace AsynchronousSupport {}
namespace Logic.Events {}
namespace Logic.Righting {}
namespace Logic.UserNotification {}
namespace Configuration.Database {}
namespace Configuration.EventLogging {}
