using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Bei Abbruch einer Aktion
	/// </summary>
	public class OperationAbortedException : Exception
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public OperationAbortedException()
		{
		}
	}
}
