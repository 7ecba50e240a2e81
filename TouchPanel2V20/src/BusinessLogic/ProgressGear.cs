/*
 * Maps the progress of a sub-task onto the range from m_sdwFrom to m_sdwTo of an outer progress
 * reporter. Text updates and cancellation checks are passed straight to that reporter.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for ProgressGear.
	/// </summary>
	class ProgressGear : IProgressNotify
	{
		public ProgressGear(IProgressNotify clOuter, int sdwFrom, int sdwTo, int sdwTotal)
		{
			m_clOuter = clOuter;
			m_sdwFrom = sdwFrom;
			m_sdwTo = sdwTo;
			m_sdwTotal = sdwTotal;
		}

		#region IProgressNotify Members

		public void SetProgress(int sdwCurrent, int sdwTotal)
		{
			// Integer arithmetic multiplies before dividing. For example, with from 20, to 60 and
			// total 100, step 5 of 10 reports 20 + 40*5/10 = 40 of 100. A sdwTotal of zero throws
			// DivideByZeroException.
			m_clOuter.SetProgress(m_sdwFrom + (m_sdwTo - m_sdwFrom) * sdwCurrent / sdwTotal, m_sdwTotal);
		}

		public void SetText(string strText)
		{
			m_clOuter.SetText(strText);
		}

		public bool HasUserCancelled
		{
			get 
			{
				return m_clOuter.HasUserCancelled;
			}
		}

		#endregion

		private IProgressNotify  m_clOuter;
		private int m_sdwFrom;
		private int m_sdwTo;
		private int m_sdwTotal;
	}
}
