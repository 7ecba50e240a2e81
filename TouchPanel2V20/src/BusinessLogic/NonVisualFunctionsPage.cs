using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.ExternalTools;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Seite des Designs, die alle nicht-visuellen Funktionen enthält.
	/// </summary>
	[Serializable]
	[LocalizedText("ElementClass_NonVisualFunctionsPage")]
	[UIImage(UIElementImageIndex.NonVisualFunctionsPage)]
	public class NonVisualFunctionsPage : Page
	{
		/// <summary>
		/// Construktor.
		/// </summary>
		public NonVisualFunctionsPage()
			: base(PageRef.NonVisualFunctionsPage)
		{
		}

		/// <summary>
		/// Liefert die Typen der möglichen Kind-Elemente.
		/// </summary>
		public override Type[] PossibleChildTypes
		{
			get
			{
				// The order of this list sets the default insert order in GetChildDefaultPosition.
				return new Type[] {
					typeof(GeneralSettings),
					typeof(SceneModule),
					typeof(LogicGate),
					typeof(LockModule),
					typeof(User),
				};
			}
		}

		/// <summary>
		/// Ermittelt den Index, wo ein bestimmter Kind-Typ eingefuegt
		/// werden kann, bzw. sollte.
		/// </summary>
		/// <param name="clChild">das einzufügende Element</param>
		/// <returns>
		/// <para>[ 0 .. Children.Count [: der dabei zu verwendende Index</para>
		/// <para>-1: das Element kann an die Liste angehängt werden</para>
		/// </returns>
		protected override int GetChildDefaultPosition(Element clChild)
		{
			Type[] aclPossibleTypes = PossibleChildTypes;
			int i = Array.IndexOf(aclPossibleTypes, clChild.GetType());
			// The last type in the list is always appended at the end.
			if (i == aclPossibleTypes.Length-1)
			{
				// unser Index ist der letzte
				return -1;
			}

			// sonst bei allen Elementen einfügen, die laut Liste der
			// möglichen Typen "nachher" kommen
			Type[] aclRelevantTypes = new Type[aclPossibleTypes.Length - 1 - i];
			// Example: with 5 types and LogicGate at index 2, the relevant types are LockModule
			// and User, and the child is inserted before the first of them.
			Array.Copy(aclPossibleTypes, i + 1, aclRelevantTypes, 0, aclPossibleTypes.Length - 1 - i);
			int dwIndex = Children.IndexOf(aclRelevantTypes);
			return dwIndex;
		}

		/// <summary>
		/// Ermittelt, ob dieses Element ein oder mehrere Elemente vom angegebenen Typ als Kinder aufnehmen kann.
		/// </summary>
		/// <param name="clType">der Typ zu prüfenden Elements</param>
		/// <returns>Flags aus CanAddChildResult-Konstanten</returns>
		public override int CanAddChildren(Type clType)
		{
			int nFlags = base.CanAddChildren(clType);
			// If the base class already refuses, nothing can change that.
			if (nFlags != 0)	// CanAddChildResult.NONE
			{
				//special checks
				if ((clType == typeof(GeneralSettings)) || (clType == typeof(Thermostat)) || (clType == typeof(PresenceSimulation)) || (clType == typeof(SceneModule)) || (clType == typeof(Timer)))
				{
					if (Children[clType] != null)
					{
						// maximale Anzahl erreicht
						nFlags = 0; // CanAddChildResult.NONE
					}
					else
					{
						if (clType == typeof(SceneModule))
						{
							// SceneModule is only allowed under the old scene concept; without a
							// Root it is allowed.
							if ((this.Root != null) && (Root.GeneralSettings.ScenePhilosophy != ScenePhilosophy.OldConcept))
							{
								nFlags = 0;	// CanAddChildResult.NONE
							}
							else
							{
								nFlags = 1;	// CanAddChildResult.ONE_OTHER
							}
						}
						else
						{
							// ein weiteres hinzufügbar
							nFlags = 1;	// CanAddChildResult.ONE_OTHER
						}
					}
				}
			}
			return nFlags;
		}

		/// <summary>
		/// Fügt ein Kindelement hinzu.
		/// </summary>
		/// <param name="clChild">hinzuzufügendes Kindelement</param>
		/// <param name="sdwIndex">
		/// der neue Index nach Verschiebung, entweder -1 zum Anhängen oder
		/// [ 0..Children.Count [
		/// </param>
		public override void AddChild(Element clChild, int sdwIndex)
		{
			if (!CanAddChild(clChild))
			{
				throw new ArgumentException();
			}
			// An element that is still attached to another parent must be removed from it first.
			if (clChild.Parent != null)
			{
				throw new ArgumentException();
			}

			// The insert and the UI notification form one undo step; on an exception the step is
			// ended as failed and the exception is passed on.
			ParentUndoUnit clUndoUnit = StartUndoTransaction(true, "");

			try
			{
				// hinzufügen
				InternalAddChild(clChild, sdwIndex);

				// UI aktualisieren
				ChildAdded(clChild);

				EndUndoTransaction(clUndoUnit, true);
			}

			catch (Exception)
			{
				EndUndoTransaction(clUndoUnit, false);
				throw;
			}
		}

		/// <summary>
		/// Überprüft, ob ein Kindelement gelöscht werden kann.
		/// </summary>
		/// <param name="child">das Kindelement</param>
		/// <returns>true, falls es gelöscht werden kann, sonst false</returns>
		public override bool CanDeleteChild(Element child)
		{
			// Basis-Methode aufrufen
			if (!base.CanDeleteChild(child))
			{
				return false;
			}

			// die sind immer Pflicht:
			if (child is GeneralSettings)
			{
				return false;
			}

			// der Superuser 0 kann nicht gelöscht werden
			if (child is User  &&  ((User)child).UserID.ToUInt16() == 0)
			{
				return false;
			}

			// das Kindelement kann gelöscht werden
			return true;
		}

		/// <summary>
		/// Löscht ein Kindelement.
		/// </summary>
		/// <param name="clChild">das Kindelement</param>
		public override void DeleteChild(Element clChild)
		{
			if (!CanDeleteChild(clChild))
			{
				throw new ArgumentException();
			}

			// Die User-Referenzen in den PresenceSimulationen ebenfalls löschen
			ResourceUsage[] astRefs = null;
			// Before a User is deleted, every other element that references its ID has that
			// property set to null through reflection.
			if (clChild is User)
			{
				astRefs = Root.GetResourceUsage(((User) clChild).UserID);
			}

			if (astRefs != null)
			{
				foreach (ResourceUsage stRef in astRefs)
				{
					if (stRef.Element != clChild)
					{
						// dieses Element referenziert uns: die Referenz löschen!
						PropertyInfo clProp = stRef.Element.GetType().GetProperty(stRef.Property);
						clProp.SetValue(stRef.Element, null, null);
					}
				}
			}

			// löschen
			int dwPosition = Children.IndexOf(clChild);
			InternalDeleteChild(clChild);

			// UI benachrichtigen
			ChildDeleted(clChild, dwPosition);
		}

		/// <summary>
		/// Ob das Element mit Hilfe der Kopie-Aktion verdoppelt werden kann.
		/// </summary>
		[Browsable(false)]
		public override bool CanCopy
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Ob das Element mit Hilfe der Schneide-Aktion entfernt werden kann.
		/// </summary>
		[Browsable(false)]
		public override bool CanCut
		{
			get
			{
				return false;
			}
		}

		#region image handling
		/// <summary>
		/// Wird von Element.CreateImage() aufgerufen
		/// </summary>
		/// <param name="ctxt">der <see cref="CreateImageContext"/></param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// A new list collects fix-up entries during image creation;
			// CreateImageFixUpCommunicationObjects works through them and then resets it to null.
			ctxt.m_astRegisterFixUpCommunicationObjectsData = new ArrayList();
			base.CreateImage(ctxt);
		}

		/// <summary>
		/// Wird von <see cref="NonVisualFunctionsPage.CreateImage"/> aufgerufen.
		/// </summary>
		/// <param name="ctxt">der <see cref="CreateImageContext"/></param>
		public void CreateImageFixUpCommunicationObjects(CreateImageContext ctxt)
		{
			if (ctxt.m_astRegisterFixUpCommunicationObjectsData != null)
			{
				// die gesammelten Informationen abarbeiten
				foreach (CreateImageContext.RegisterFixUpCommunicationObjectsData stData
					in ctxt.m_astRegisterFixUpCommunicationObjectsData)
				{
					// m_wOffsObjIndex is passed to each element exactly as it was registered.
					stData.m_clElement.FixUpCommunicationObjects(ctxt, stData.m_wOffsObjIndex);
				}

				// Clearing the list means a second call does nothing.
				ctxt.m_astRegisterFixUpCommunicationObjectsData = null;
			}
		}
		#endregion

		#region serialization

		/// <summary>
		/// De-Serialisierungskonstruktor.
		/// </summary>
		/// <remarks>
		/// This constructor is protected because we don't want derived classes to implement it,
		/// ie. override it. The reason we need it at all is that its the serializeable constructor
		/// so .NET CF will call it when de-serializing a class.
		/// This constructor will just call the base constructor.
		/// </remarks>
		/// <param name="clInfo">Das zu verwendenden <see cref="SerializationInfo"/>-Objekt.</param>
		/// <param name="clContext">Der zu verwendende <see cref="StreamingContext"/>.</param>
		protected NonVisualFunctionsPage(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}
		#endregion
	}
}
