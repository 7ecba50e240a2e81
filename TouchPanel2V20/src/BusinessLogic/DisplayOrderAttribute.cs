/*
 * Marks a property with an integer rank. Attributes compare by that rank so properties can be
 * sorted, and comparing one against any other kind of object throws ArgumentException.
 */
using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayOrderAttribute : Attribute, IComparable
	{
		private int m_sdwOrder;

		public DisplayOrderAttribute(int sdwOrder)
		{
			m_sdwOrder = sdwOrder;
		}

		public int Order
		{
			get { return m_sdwOrder; }
		}

		public int CompareTo(object obj) 
		{
			if (obj is DisplayOrderAttribute) 
			{
				return Order.CompareTo(((DisplayOrderAttribute)obj).Order);
			}
			throw new ArgumentException();
		}
	}
}
