using System;
using System.Collections;
using System.Diagnostics;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Verwaltet eine Aufsummierung von Operationen, die "rückgängig gemacht"
	/// ("Undo") werden können. Dazu gehört das Sammeln der Operationen, die Möglichkeit,
	/// diese Operationen Rückgängig zu machen (Undo) und sie optional zu wiederholen (Redo).
	/// </summary>
	public class UndoManager
	{
		/// <summary>
		/// Where Add puts a new unit: Base pushes onto undo and clears redo, Undo pushes onto redo,
		/// and Redo pushes onto undo.
		/// </summary>
		enum State
		{
			Base,
			Undo,
			Redo,
		}

		public enum ParentState
		{
			Normal,
			Blocked,
			NoParentEnable
		}

		/// <summary>
		/// List-backed stack. Once it holds more than its capacity, the oldest entries at index 0
		/// are dropped; a capacity of zero or less means no limit.
		/// </summary>
		class UndoUnitStack
		{
			int m_sdwCapacity;
			System.Collections.ArrayList m_aclStack;

			public UndoUnitStack( int sdwCapacity )
			{
				m_sdwCapacity = sdwCapacity;
				m_aclStack = new System.Collections.ArrayList();
			}

			public void Push( IUndoUnit clUnit )
			{
				m_aclStack.Add( clUnit );
				if ( m_sdwCapacity > 0 && m_aclStack.Count > m_sdwCapacity )
				{
					m_aclStack.RemoveRange( 0, m_aclStack.Count - m_sdwCapacity );
				}
			}

			/// <summary>
			/// Pop and Peek expect a non-empty stack; callers check IsEmpty first.
			/// </summary>
			public IUndoUnit Pop()
			{
				IUndoUnit clTop = (IUndoUnit)m_aclStack[ m_aclStack.Count -1 ];
				m_aclStack.RemoveAt( m_aclStack.Count - 1 );
				return clTop;
			}

			public IUndoUnit Peek()
			{
				IUndoUnit clTop = (IUndoUnit)m_aclStack[ m_aclStack.Count -1 ];
				return clTop;
			}

			public void Clear()
			{
				m_aclStack.Clear();
			}

			/// <summary>
			/// Removes the given unit and everything older than it. Returns false, removing
			/// nothing, when the unit is not in the stack.
			/// </summary>
			public bool ClearFrom( IUndoUnit clUnit )
			{
				int sdwStart = m_aclStack.IndexOf( clUnit );
				if ( sdwStart < 0 )
				{
					return false;
				}
				m_aclStack.RemoveRange( 0, sdwStart + 1 );
				return true;
			}

			public bool IsEmpty
			{
				get { return m_aclStack.Count == 0; }
			}

			public int Count
			{
				get { return m_aclStack.Count; }
			}
		}

		State m_enState;
		bool m_boEnabled;
        ParentUndoUnit m_clOpenParentUndoUnit;
		UndoUnitStack m_clUndoStack;
		UndoUnitStack m_clRedoStack;

		public UndoManager ( int sdwCapacity )
		{
			m_boEnabled = true;
			m_enState = State.Base;
			m_clOpenParentUndoUnit = null;
			m_clUndoStack = new UndoUnitStack( sdwCapacity );
			m_clRedoStack = new UndoUnitStack( sdwCapacity );
		}

		public UndoManager() : this( -1 ) {}					// no limit

		/// <summary>
		/// Öffnet einen UndoParent. Falls der Manager enabled ist und falls es
		/// bereits einen offenen Parent gibt, wird der Parent nur der Liste der Kinder des
		/// bereits offenen Parent hinzugefügt. Die in den Kindern gesammelte Funktionalität 
		/// muss mit @ref Close() geschlossen werden.
		/// </summary>
		/// <param name="clParent">ParentUndoUnit-Instanz zum Sammeln der Funktionalität</param>
		public void Open( ParentUndoUnit clParent )
		{
			// Nested opens are passed to the outermost parent, so only one parent is tracked here
			// at a time.
			if ( m_boEnabled )
			{
				if ( m_clOpenParentUndoUnit != null )
				{
					m_clOpenParentUndoUnit.Open( clParent );
				}
				else
				{
					m_clOpenParentUndoUnit =  clParent;
				}
			}
		}

		/// <summary>
		/// Schließt den letzten Parent ab. Das Schließen verschachtelter Parents wird an den
		/// offenen Parent weitergegeben. Wird der äußerste Parent geschlossen, wird er bei
		/// boCommit dem Undo-Manager hinzugefügt, andernfalls sofort rückgängig gemacht.
		/// Falls der Undo-Manager disabled ist, trägt @c Close() keinerlei Auswirkungen.
		/// </summary>
		/// <param name="clParent">zu schließende Instanz (wird geprüft)</param>
		/// <param name="boCommit">bool, der angibt, ob der Parent zugelassen werden soll</param>
		public bool Close( ParentUndoUnit clParent, bool boCommit )
		{
			bool boAdded = false;
			if ( m_boEnabled && m_clOpenParentUndoUnit != null )
			{
				// A false result means the outermost parent itself was closed, rather than a
				// nested one.
				bool boFound = m_clOpenParentUndoUnit.Close( clParent, boCommit);
				if (!boFound)
				{
					m_clOpenParentUndoUnit = null;
					if ( boCommit )
					{
						boAdded = Add( clParent );
					}
					else
					{
						// Verhindert, dass der undo eintrag hinzugefügt wird
						// und damit die undo liste früher als nötig abgeschnitten wird
						bool boEnabled = m_boEnabled;
						// The undo manager is disabled while the cancelled parent is rolled back,
						// so that its reversal adds no entry and does not clear the redo list.
						m_boEnabled = false;
						try
						{
							clParent.Do( null );
						}
						finally
						{
							m_boEnabled = boEnabled;
						}
					}
				}
			}

			return boAdded;
		}

		/// <summary>
		/// Fügt einen Operation (in Form einer UndoUnit) der Undo-Liste hinzu.
		/// Wenn @c Add() außerhalb eines Undo/Redo-Kontexts verwendet wird,
		/// wird die Redo-Liste gelöscht.
		/// Wenn der Undo Manager temporar disabled ist, hat das Aufrufen
		/// von Add keinen Effekt. Ist ein Parent offen, wird die Unit diesem angehängt.
		/// Ein leerer ParentUndoUnit wird nicht hinzugefügt.
		/// </summary>
		/// <param name="clUnit">IUndoUnit-Element, das hinzugefügt werden soll.</param>
		public bool Add( IUndoUnit clUnit )
		{
			bool boAdded = false;
			if ( m_boEnabled )
			{
				if ( clUnit is ParentUndoUnit )
				{	// fügt parent nur hinzu falls dieser nicht <empty> ist
					// Empty parents are rejected; any other parent is first reduced with
					// GetSingleUnit.
					if ( ( (ParentUndoUnit)clUnit ).IsEmpty )
						return false;
					((ParentUndoUnit)clUnit).GetSingleUnit();
				}

				boAdded = true;
				if ( m_clOpenParentUndoUnit != null )
				{
					m_clOpenParentUndoUnit.Add( clUnit );
				}
				else
				{
					switch ( m_enState )
					{
						case State.Base:
							m_clUndoStack.Push( clUnit );
							m_clRedoStack.Clear();
							break;

						case State.Undo:
							m_clRedoStack.Push( clUnit );
							break;

						case State.Redo:
							m_clUndoStack.Push( clUnit );
							break;
					}
				}
			}

			return boAdded;
		}


		/// <summary>
		/// Gibt den Zustand des letzlichen offenen ParentElementes an:
		/// Normal -> letztes Element, dass geöffnet wurde, kann das Undo Element
		///	          des ParentElements angefügt werden
		/// Blocked -> letztes Element, dass geöffnet wurde, kann nicht
		///	          das Undo objekt angefügt werden
		/// NoParentEnabled -> Es ist kein Parentelement eingeschaltet. Daher kann auch
		///					   kein Zustand ermittelt werden
		/// </summary>
		/// <returns>Zustand des letzten open Parentelements</returns>
		private ParentState GetOpenParentState()
		{
			if (m_boEnabled)
			{
				if (m_clOpenParentUndoUnit != null)
				{
					return m_clOpenParentUndoUnit.GetParentState();
				}
				else
				{
					return ParentState.NoParentEnable;
				}
			}
			else
			{
				return ParentState.Blocked;
			}
		}

		/// <summary>
		/// Entfernt alles von einer bestimmten Stelle in den Undo/Redo Stacks bis einschließlich
		/// einem bestimmten angegebenen IUndoUnit. Falls keine Unit angegeben wird, wird der komplette
		/// Undo/Redo-Stack geleert.
		/// </summary>
		/// <param name="clUnit">IUndoUnit, bis zu der gelöscht werden soll</param>
		/// <exception cref="System.InvalidOperationException">wenn der UndoManager disabled ist</exception>
		public void DiscardFrom( IUndoUnit clUnit )
		{
			// Throws when the undo manager is disabled; Clear checks this first and does nothing
			// in that case.
			if ( ! m_boEnabled )
				throw new InvalidOperationException();

			if ( clUnit == null )
			{
				m_clOpenParentUndoUnit = null;
				m_clUndoStack.Clear();
				m_clRedoStack.Clear();
			}
			else
			{
				// The unit is looked for on the undo stack first, and on the redo stack only if it
				// is not found there.
				if ( ! m_clUndoStack.ClearFrom( clUnit ) )
				{
					m_clRedoStack.ClearFrom( clUnit );
				}
			}
		}

		/// <summary>
		/// Entfernt alles von der Undo und Redo Liste. Nach @ref Clear() können keine
		/// Aktionen rückgängig gemacht werden oder durch Redo wiederherstellt werden.
		/// </summary>
		public void Clear()
		{
			if ( m_boEnabled )
			{
				DiscardFrom( null );
			}
		}

		/// <summary>
		/// Macht die durch den Undo-Manager gesammelten Aktionen rückgängig bis zum
		/// Erreichen der angegebenen IUndoUnit. Alle rückgängig gemachten Aktionen
		/// werden in die Redo-Liste verschoben.
		/// </summary>
		/// <param name="clUnit">IUndoUnit, bis zu der rückgängig gemacht werden soll.</param>
		/// <exception cref="System.Exception">Die Ausnahme falls eines der UndoUnit.Do Aufrufe failed</exception>
		public void UndoTo( IUndoUnit clUnit )
		{
			if ( m_boEnabled )
			{
				m_enState = State.Undo;
				try
				{
					// The state must be set before UndoRedoTo runs, because it picks the source
					// stack by state, and the Do calls it makes route their units to the opposite
					// stack through Add. The finally block resets the state even if UndoRedoTo
					// throws.
					UndoRedoTo( clUnit );
				}
				finally
				{
					m_enState = State.Base;
				}
			}
		}


		/// <summary>
		/// Stellt alle rückgängig gemachten Operationen bis zur angegebenen Operation
		/// wieder her.
		/// </summary>
		/// <param name="clUnit">IUndoUnit-Operation, bis zu der wiederhergestellt werden soll</param>
		/// <exception cref="System.Exception">Die Ausnahme falls eines der UndoUnit.Do Aufrufe failed</exception>
		public void RedoTo( IUndoUnit clUnit )
		{
			if ( m_boEnabled )
			{
				m_enState = State.Redo;
				try
				{
					UndoRedoTo( clUnit );
				}
				finally
				{
					m_enState = State.Base;
				}
			}
		}


		/// <summary>
		/// Macht die letzte Operation rückgängig
		/// </summary>
		/// <exception cref="System.Exception">Die Ausnahme falls eines der UndoUnit.Undo Aufrufe failed</exception>
		public void Undo()
		{
			UndoTo( null );
		}

		/// <summary>
		/// Stellt die zuletzt rückgängig gemachte Operation wieder her
		/// </summary>
		/// <exception cref="System.Exception">Die Ausnahme falls eines der UndoUnit.Do Aufrufe failed</exception>
		public void Redo()
		{
			RedoTo( null );
		}

		/// <summary>
		/// gibt an, ob undo-unit-Operationen rückgängig gemacht werden kann.
		/// </summary>
		public bool CanUndo
		{
			get { return m_boEnabled && !m_clUndoStack.IsEmpty; }
		}

		/// <summary>
		/// gibt an, ob undo-unit-operationen wiederhergestellt werden kann.
		/// </summary>
		public bool CanRedo
		{
			get { return m_boEnabled && !m_clRedoStack.IsEmpty; }
		}

		/// <summary>
		/// die letzte rückgängig zu machende Operation
		/// </summary>
		public IUndoUnit LastUndoUnit
		{
			get 
			{	return m_boEnabled && !m_clUndoStack.IsEmpty ? m_clUndoStack.Peek() : null; }
		}

		/// <summary>
		/// die zu wiederherstellende Operation
		/// </summary>
		public IUndoUnit LastRedoUnit
		{
			get 
			{	return m_boEnabled && !m_clRedoStack.IsEmpty ? m_clRedoStack.Peek() : null; }
		}

		/// <summary>
		/// Anzahl der rückgängig zu machenden Operationen im Undo-Stack
		/// </summary>
		public int UndoStackSize
		{
			get { return m_clUndoStack.Count; }
		}

		/// <summary>
		/// Anzahl der wiederherzustellenden Operationen im Redo-Stack
		/// </summary>
		public int RedoStackSize
		{
			get{ return m_clRedoStack.Count; }
		}

		/// <summary>
		/// gibt an wann der Managr Operationen sammelt
		/// </summary>
		public bool Enabled
		{
			get	{ return m_boEnabled; }

			set
			{
				if ( value != m_boEnabled )
				{
					if ( value )
					{
						// Gets reenable
						m_boEnabled = true;
					}
					else 
					{
						// Resets and disables.
						if ( m_enState != State.Base )
							throw new InvalidOperationException();
						if ( m_clOpenParentUndoUnit != null )
							throw new InvalidOperationException();

						m_clUndoStack.Clear();
						m_clRedoStack.Clear();
						m_boEnabled = false;
					}
				}

			}
		}

		   /// <summary>
        /// <c>true</c> wenn Undo-Manager sich in undo/redo-Kontext befindet.
        /// </summary>
        public bool InUndoRedo { get { return m_enState != State.Base; } }

        /// <summary>
        /// Führt eine undo- oder redo-Operation aus. Die Operationen des Stacks werden
        /// in der richtigen Reihenfolge ausgeführt, bis <c>clUnit</c> erreicht ist.
        /// Ist <c>clUnit</c> null, wird nur die oberste Operation ausgeführt.
        /// </summary>
        /// <param name="clUnit">Operation, die wiederhergestellt werden soll</param>
        /// <exception cref="System.Exception">Die Ausnahme falls eine andere IUndoUnit.Undo Operation auftritt</exception>
        private void UndoRedoTo(IUndoUnit clUnit) {
            UndoUnitStack clSourceStack, clTargetStack;
            if (m_enState == State.Undo) {
                clSourceStack = m_clUndoStack;
                clTargetStack = m_clRedoStack;
            }
            else {
                clSourceStack = m_clRedoStack;
                clTargetStack = m_clUndoStack;
            }
            if (clSourceStack.IsEmpty)
                return;

            Trace.WriteLine("1#Performing " + m_enState);

            Trace.Indent();
            while ( !clSourceStack.IsEmpty )
            {
                // Each unit's Do re-adds its inverse to the target stack through Add. Growth by
                // exactly one is how a failure below detects that the inverse was already
                // recorded.
                IUndoUnit Unit = clSourceStack.Pop();
                int Count = clTargetStack.Count;
                try
                {
                    Unit.Do(this);
                }
                catch ( System.Exception e ) 
                {
                    Trace.WriteLine( String.Format( "W#UndoUnit({0}).Do failed; trying to roll back: {1}",
                        Unit.InternalDescription,  e ));

                    // Falls es einen anderen geöffneten Undo Parent gibt, muss dieser geschlossen werden.
                    // Es ist auf keinen Fall mehr erlaubt neue Elemente zu adden oder diese zu schließen.
                    // Falls ein Undo Parent nur teilweise zurückgerollt wird, wird der Undo stack nicht mehr
                    // stimmen.
                    clUnit = null;
                    if ( m_clOpenParentUndoUnit != null )
                    {
                        this.Close( m_clOpenParentUndoUnit, true );
                        m_clOpenParentUndoUnit = null;
                    }
                    
                    // The state is flipped so that undoing the recorded inverse routes its entries
                    // back the other way; both stacks are cleared afterwards regardless.
                    if ( clTargetStack.Count == Count + 1 )
                    {
                        m_enState = m_enState == State.Undo ? State.Redo : State.Undo;
                        clUnit = clTargetStack.Pop();
                        try
                        {
                            clUnit.Do(null);
                        }
                        catch ( System.Exception e1 )
                        {
                            Trace.WriteLine( String.Format( "1#UndoUnit({0}).Do failed during rollback: {1}",
                                Unit.InternalDescription,  e1 ));
                        }
                    }

                    // Beide Stacks löschen, um instabilität zu verhindern.
                    m_clRedoStack.Clear();
                    m_clUndoStack.Clear();

                    throw;
                }
                // A null target performs only the top unit; otherwise the loop stops once the
                // target unit has been performed.
                if ( clUnit == null || Unit == clUnit ) 
                    break;
            }
            Trace.Unindent();
        }
    }
}
