using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.Setup;
using Ixlavik.TouchPanel2V20.ExternalTools;
using System.Diagnostics;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Seite des Designs, die ausschließlich NavigationButtons enthält.
	/// </summary>
	[Serializable]
	[UIImage(UIElementImageIndex.NavigationPage)]
	[LocalizedText("ElementClass_NavigationPage")]
	public class NavigationPage : Page
	{
		/// <summary>
		/// Referenz auf die übergeordnete Seite.
		/// </summary>
		public PageRef m_clParentPageID;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public NavigationPage()
			: base(null)
		{
		}

		/// <summary>
		/// Liefert einen Flag, der angibt, ob von dieser Seite aus über Navigationstasten (diese Seite fängt nicht mit ein) eine bestimmte Seite erreichbar ist.
		/// </summary>
		/// <param name="clPageID">Referenz auf die gesuchte Seite.</param>
		public bool IsPageReachableFromHere(PageRef clPageID)
		{
			// A fresh visited list on each call keeps cyclic links from recursing without end.
			return IsPageReachableFromHereImpl(clPageID, Root, new ArrayList());
		}

		/// <summary>
		/// Anzuzeigender Bild-Index.
		/// </summary>
		[Browsable(false)]
		public override int ImageIndex
		{
			get
			{
				// Unsere Root-Page?
				if (PageID == PageRef.MainNavigationPage)
				{
					return (int) UIElementImageIndex.MainNavigationPage;
				}

				// ansonsten Standard
				return base.ImageIndex;
			}
		}

		/// <summary>
		/// Liefert die Typen der möglichen Kind-Elemente.
		/// </summary>
		public override Type[] PossibleChildTypes
		{
			get
			{
				return new Type[] {
					typeof(NavigationButton),
					typeof(NavigationPage)
				};
			}
		}

		/// <summary>
		/// Wird aufgerufen, bevor das Element hinzugefuegt wird.
		/// </summary>
		/// <param name="clParent">das neue Parent-Element</param>
		public override void PreElementAdded(Element clParent)
		{
			// Only a page with no ID yet gets one assigned here.
			if (m_clPageID == null || m_clPageID.IsEmpty)
			{
				// erste Page?
				if (clParent is Root  &&  clParent.Children[typeof(NavigationPage)] == null)
				{
					// dann ist das die Main-NavigationPage!
					m_clPageID = PageRef.MainNavigationPage;
				}
			}

			base.PreElementAdded(clParent);
		}

		/// <summary>
		/// Überprüft, ob ein Kindelement gelöscht werden kann.
		/// </summary>
		/// <param name="clChild">das Kindelement</param>
		/// <returns>true, falls es gelöscht werden kann, sonst false</returns>
		public override bool CanDeleteChild(Element clChild)
		{
			// Basis-Methode aufrufen
			if (!base.CanDeleteChild(clChild))
			{
				return false;
			}

			// A button may only be deleted when another navigation button still links to its page;
			// otherwise the page would become unreachable. Redoing a page's deletion removes its button first.
			if (clChild is NavigationButton  &&  ((NavigationButton) clChild).SubFunction == ButtonFunction.Navigation
				&&  (UndoManager == null  ||  !UndoManager.InUndoRedo))
			{
				PageRef clChildPageRef = ((NavigationButton) clChild).PageID;

				// Empty links, the main page and links to missing pages never block deletion.
				if (clChildPageRef != null  &&  !clChildPageRef.IsEmpty  
					&&  clChildPageRef != PageRef.MainNavigationPage
					&&  Root.GetPage(clChildPageRef) != null)
				{
					// wird die (Sub-)Page von diesem Kind-Element referenziert?
					ResourceUsage[] astReferencingElements =
						Root.GetResourceUsage(clChildPageRef, true);
					bool boOtherRef = false;
					foreach (ResourceUsage stUsage in astReferencingElements)
					{
						if (stUsage.Element is NavigationButton  &&  stUsage.Element != clChild)
						{
							boOtherRef = true;
							break;
						}
					}

					if (!boOtherRef)
					{
						return false;
					}
				}

				return true;
			}

			// A subpage may only be deleted when every page linked from inside it is still linked
			// from outside it.
			if (clChild is NavigationPage)
			{
				ArrayList clPageIDs = new ArrayList();
				((NavigationPage)clChild).CollectReferencedPageIDs(clPageIDs);
				
				foreach (PageRef clPageID in clPageIDs)
				{
					// wird die Page von einem anderen NavigationButton referenziert?
					ResourceUsage[] astReferencingElements =
						Root.GetResourceUsage(clPageID, true);
					bool boOtherRef = false;
					foreach (ResourceUsage stUsage in astReferencingElements)
					{
						if (stUsage.Element is NavigationButton)
						{
							// Walk up from the referencing button; reaching null means it lies
							// outside the page being deleted.
							Element clTemp = ((NavigationButton) stUsage.Element).Parent;

							while (clTemp != null && clTemp != clChild)
							{
								clTemp = clTemp.Parent;
							}

							if (clTemp == null)
							{
								boOtherRef = true;
								break;
							}
						}
					}

					if (!boOtherRef)
					{
						return false;
					}
				}
			}

			// das Kindelement kann gelöscht werden
			return true;
		}

		/// <summary>
		/// Sammelt die Ids aller referenzierten Seiten.
		/// </summary>
		/// <param name="clPageIDs">IN/OUT: Sammelplatz für <see cref="PageRef"/>-Objekt.</param>
		private void CollectReferencedPageIDs(ArrayList clPageIDs)
		{
			foreach (Element clElement in Children)
			{
				if (clElement is NavigationButton  &&  ((NavigationButton)clElement).SubFunction == ButtonFunction.Navigation)
				{
					PageRef clPageID = ((NavigationButton)clElement).PageID;
					// Each page ID is collected once, and empty links are skipped.
					if (clPageID != null && !clPageID.IsEmpty && !clPageIDs.Contains(clPageID))
					{
						clPageIDs.Add(clPageID);
					}
				}
				else if (clElement is NavigationPage)
				{
					((NavigationPage)clElement).CollectReferencedPageIDs(clPageIDs);
				}
			}
		}

		/// <summary>
		/// Prüft, ob die vorgegebenen Kindelement verschoben werden kann.
		/// Wird vom Framework aufgerufen, wenn der Benutzer ein Element verschieben will.
		/// </summary>
		/// <param name="clElement">das zu verschiebende Kindelement</param>
		/// <param name="sdwIndex">der neue Index nach Verschiebung, entweder -1 zum Anhängen oder [ 0..Children.Count [</param>
		/// <returns>true, falls das Element an diese Position verschoben werden kann, sonst false</returns>
		public override bool CanMoveElement(Element clElement, int sdwIndex)
		{
			// Basis-Methode aufrufen
			if (!base.CanMoveElement(clElement, sdwIndex))
			{
				return false;
			}

			// prüfen, ob dieses NavigationButton eine Ref auf eine
			// Seite enthält, die er selbst referenziert
			// d.h. es gibt einen Zyklus in der Verlinkung
			// und das wollen wir verhindern
			if (clElement is NavigationButton  &&  ((NavigationButton) clElement).SubFunction == ButtonFunction.Navigation)
			{
				NavigationButton clNavButton = (NavigationButton) clElement;
				PageRef clChildPageRef = clNavButton.PageID;

				if (clChildPageRef != null  &&  !clChildPageRef.IsEmpty 
					&&  clChildPageRef != PageRef.MainNavigationPage
					&&  Root.GetPage(clChildPageRef) != null)
				{
					// enthält dieses Page die Seite des NavigationButtons als Parent?
					bool boPageRefIsParent = false;
					NavigationPage clTemp = this;
					while (clTemp != null)
					{
						if (clChildPageRef == clTemp.PageID)
						{
							boPageRefIsParent = true;
							break;
						}
						// The walk stops at the first parent that is not a NavigationPage, so it
						// covers only the navigation ancestors.
						clTemp = clTemp.Parent as NavigationPage;
					}
					

					if (boPageRefIsParent)
					{
						// wird die (Sub-)Page von diesem Kind-Element referenziert?
						ResourceUsage[] astReferencingElements =
							Root.MainNavigationPage.GetResourceUsage(clChildPageRef, true);
						bool boOtherRef = false;
						foreach (ResourceUsage stUsage in astReferencingElements)
						{
							if (stUsage.Element is NavigationButton
								&&  ((NavigationButton) stUsage.Element).SubFunction == ButtonFunction.Navigation
								&&  stUsage.Element != clElement)
							{
								NavigationButton clOtherNavButton = (NavigationButton) stUsage.Element;
								// clTemp is the ancestor page that matched; a button inside it
								// does not count as an outside link.
								if (!clTemp.IsAncestorOf(clOtherNavButton))
								{
									boOtherRef = true;
									break;
								}
							}
						}
						
						if (!boOtherRef)
						{
							return false;
						}
					}
				}
			}

			// das Element kann so verschoben werden ...
			return true;
		}

		/// <summary>
		/// Führt Verwaltungsaufgaben (ID-Vergabe, ...) nach dem Laden eines Designs durch.
		/// </summary>
		public void FixUpAfterLoadImage()
		{
			// zunächst alle Subseiten nach vorne holen
			Root clRoot = Root;
			// i only advances when nothing was moved, because moving a page out of Root.Children
			// shifts the later entries down.
			for (int i = 0; i < clRoot.Children.Count; )
			{
				Element clElement = clRoot.Children[i];
				// A subpage is matched by the parent ID stored with it, not by its position in the
				// tree.
				if (clElement is NavigationPage  &&  ((NavigationPage) clElement).m_clParentPageID == PageID)
				{
					// gehört der Seite dieser Seite?
					NavigationPage clSubNavigationPage = (NavigationPage) clElement;

					// hinter den NavButton platzieren, der diese Seite referenziert
					int dwIndexAfter = -1;
					for (int j = 0; j < Children.Count; j++)
					{
						Element clTempElement = Children[j];
						if (clTempElement is NavigationButton  &&  ((NavigationButton) clTempElement).SubFunction == ButtonFunction.Navigation
							&&  (PageRef) ((NavigationButton) clTempElement).PageID == clSubNavigationPage.PageID)
						{
							// The subpage goes right after the first button that links to it; if
							// there is none, -1 appends it at the end.
							dwIndexAfter = j+1;
							break;
						}
					}
					Trace.WriteLine(String.Format("I#FixUpAfterLoadImage({0}): moving SubNavigationPage {1} to here",
						m_clPageID.ToUInt16(), clSubNavigationPage.PageID.ToUInt16()));
					InternalMoveElement(clSubNavigationPage, dwIndexAfter);
				}
				else
				{
					i++;
				}
			}

			// alle Subseiten ebenfalls bearbeiten
			for (int i = 0; i < Children.Count; i++)
			{
				Element clElement = Children[i];
				if (clElement is NavigationPage)
				{
					((NavigationPage)clElement).FixUpAfterLoadImage();
				}
			}
		}

		/// <summary>
		/// Liefert den <see cref="ParamDesc"/> mit den Eigenschaften der Seite.
		/// </summary>
		public override ParamDesc ParamDesc
		{
			get
			{
				return BusinessLogic.ParamDesc.PageNavigation;
			}
		}

		/// <summary>
		/// Der privat Impl. für <see cref="IsPageReachableFromHere"/>.
		/// </summary>
		/// <param name="clPageID">Referenz auf die gesuchte Seite.</param>
		/// <param name="clRoot">der aktuelle Root</param>
		/// <param name="clPagesAlreadyVisited">Alle bereits abgegrasten Seiten.</param>
		private bool IsPageReachableFromHereImpl(PageRef clPageID, Root clRoot, ArrayList clPagesAlreadyVisited)
		{
			// Mark this page visited before the scan, so links that point back to it are not
			// followed again.
			clPagesAlreadyVisited.Add(PageID);

			foreach (Element clElement in Children)
			{
				if (clElement is NavigationButton)
				{
					NavigationButton clNavButton = (NavigationButton) clElement;
					// Hidden buttons and buttons with other functions do not make a page
					// reachable.
					if (clNavButton.Visible  &&  clNavButton.SubFunction == ButtonFunction.Navigation)
					{
						PageRef clChildPageRef = clNavButton.PageID;

						if (clChildPageRef == clPageID)
						{
							return true;
						}

						// wurde die Kindsseite bereits geprüft?
						if (!clPagesAlreadyVisited.Contains(clChildPageRef))
						{
							// Kind-Seite abgrasen
							Page clChildPage = clRoot.GetPage(clChildPageRef);
							// Only NavigationPage targets are followed further; any other page
							// type ends the search along that link.
							if (clChildPage is NavigationPage)
							{
								if (((NavigationPage)clChildPage).IsPageReachableFromHereImpl(clPageID, clRoot, clPagesAlreadyVisited))
								{
									return true;
								}
							}
						}
					}
				}
			}

			// Seite nicht gefunden worden
			return false;
		}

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
		protected NavigationPage(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}
		#endregion
	}
}
