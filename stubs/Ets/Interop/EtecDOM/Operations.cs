// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the DOM operation that adds several
// entries at once. It is not registered in this stand-in, so callers add the entries one by one.
using System.Runtime.InteropServices;

namespace EIBA.Interop.EtecDOM
{
	public class OpAddNewClass
	{
		public OpAddNewClass()
		{
			throw new COMException("Class not registered", unchecked((int)0x80040154));
		}
	}

	public class StdDomOperationEnvironmentClass
	{
	}
}
