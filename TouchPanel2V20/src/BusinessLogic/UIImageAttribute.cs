using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Attribut für Referenzierung der Menügruppen- und Menüelement- Images.
	/// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UIImageAttribute : Attribute
    {
		/// <summary>
		/// Only one of the two indexes is set, depending on the constructor used; the other keeps
		/// its enum default.
		/// </summary>
		UIGroupAddressImageIndex m_enGroupAddressImageIndex;
		UIElementImageIndex m_enElementImageIndex;

		/// <summary>
		/// Attribut-Konstruktor für Menü->Elemente.
		/// </summary>
		/// <param name="enImageIndex">der zu referenzierende Bildindex</param>
        public UIImageAttribute(UIElementImageIndex enImageIndex)
        {
			m_enElementImageIndex = enImageIndex;
        }

		/// <summary>
		/// Attribut-Konstruktor für Menü->Gruppenadressen.
		/// </summary>
		/// <param name="enImageIndex">der zu referenzierende Bildindex</param>
		public UIImageAttribute(UIGroupAddressImageIndex enImageIndex)
		{
			m_enGroupAddressImageIndex = enImageIndex;
		}

		/// <summary>
		/// Gibt den Bild-Index für Elemente-Image zurück.
		/// </summary>
		public UIElementImageIndex UIElementImageIndex
		{
			get { return m_enElementImageIndex; }
		}
		/// <summary>
		/// Gibt den Bild-Index für Gruppenadress-Image zurück.
		/// </summary>
		public UIGroupAddressImageIndex UIGroupAddressImageIndex
		{
			get { return m_enGroupAddressImageIndex; }
		}
}
}
