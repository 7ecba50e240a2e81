/*
 * Shows the parameter dialog for one device handed over by the host through COM. SetObjects must
 * run first to store the device. ShowModal then loads the device data through EtsPersistence, lets
 * MainWindow.PromptPrimaryLanguage decide whether to go on, and shows MainWindow modally over the
 * host window. For the length of ShowModal, Trace output goes to an EtsLogTraceListener. In its
 * finally block ShowModal releases the COM device, forces garbage collection and unhooks the
 * assembly resolve handler that the constructor attached.
 */
using EIBA.Interop.EtecDOM;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.MainUI;
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
	/// <summary>
	/// Summary description for UiPlugInAdapter.
	/// </summary>
	[Guid("330C2207-EDB8-4D17-9CF0-C7CE358368C7"),
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)]    
	public class UiPlugInAdapter : IDeviceParameterDialogCorrected
	{
		#region Attributes

		/// <summary>
		/// Set by SetObjects and cleared at the end of every ShowModal, so each dialog needs a
		/// fresh SetObjects call.
		/// </summary>
		IDevice m_clEtsDevice;
		#endregion

		#region Construction

		public UiPlugInAdapter()
		{
			m_clEtsDevice = null;
			// While attached, this handler is asked whenever the domain fails to resolve an
			// assembly; ShowModal detaches it on exit.
			AppDomain.CurrentDomain.AssemblyResolve += OnResolveEventHandler;
		}
		#endregion

		/// <summary>
		/// Answers with this plugin assembly whatever name args asks for.
		/// </summary>
		private Assembly OnResolveEventHandler(Object sender, ResolveEventArgs args)
		{
			return Assembly.GetExecutingAssembly();
		}

		#region IDeviceParameterDialog Members

		public void SetObjects(uint cObjects, object[] ppUnk)
		{
			try
			{
				// Exactly one object is accepted; zero or several raise ArgumentException with
				// localized texts.
				if (cObjects != 1)
				{
					throw new ArgumentException(ResFactory.ResourceManager.GetString("Message_OnlyOneDeviceIsSupported"), ResFactory.ResourceManager.GetString("Message_UIPlugInAdapterSetObjects"));
				} //if

				// The single object must implement IDevice, otherwise the call fails before the
				// field changes.
				if (!(ppUnk[0] is IDevice))
				{
					throw new ArgumentException(ResFactory.ResourceManager.GetString("Message_MustBeADevice"), ResFactory.ResourceManager.GetString("Message_UIPlugInAdapterSetObjects"));
				} //if

				m_clEtsDevice = (IDevice)ppUnk[0];
			}
			catch (Exception)
			{
				throw;
			}
		} //SetObjects()

		public void ShowModal(IntPtr hWndOwner)
		{
			EtsLogTraceListener clEtsLogTraceListener = new EtsLogTraceListener();
			Trace.Listeners.Add(clEtsLogTraceListener);

			try
			{
				// Thrown when SetObjects was not called, or when a previous ShowModal already
				// released the device.
				if (m_clEtsDevice == null)
				{
					throw new InvalidOperationException();
				}

				CultureInfo clUICulture = Util.GetUICulture();
				if (clUICulture != null)
				{
					try
					{
						// Set before the device data and windows are created so their resources
						// load in this language; a failure is only traced.
						Thread.CurrentThread.CurrentUICulture = clUICulture;
						Trace.WriteLine( "I#Setting CurrentThread.CurrentUICulture = " + clUICulture);
					}
					catch (Exception clE)
					{
						Trace.WriteLine( "W#Problem setting CurrentThread.CurrentUICulture = " + clUICulture + ": " + clE);
					}			
				} //if



				IDevicePersistence clDevicePersistence = new EtsPersistence(m_clEtsDevice);
				Device clDevice = clDevicePersistence.LoadDeviceData();

				// With no owner handle the dialog is shown unowned and keeps its taskbar entry.
				IWin32Window clWin32Window = null;
				if(hWndOwner != IntPtr.Zero)
				{
					clWin32Window = new WindowWrapper(hWndOwner);
				} //if

				// The main window opens only when this returns true; otherwise ShowModal returns
				// without showing it.
				if (MainWindow.PromptPrimaryLanguage(clDevice, clWin32Window))
				{
					using (MainWindow clMainWindow = new MainWindow(clDevice))
					{
						if(clWin32Window != null)
						{
							clMainWindow.ShowInTaskbar = false;
						}

						clMainWindow.ShowDialog(clWin32Window);
					}
				} //if PromptPrimaryLanguage
			}
			catch (Exception clE)
			{
				Trace.WriteLine("E#Exception in UiPlugInAdapter.ShowModal\n" + clE.ToString());
				throw;
			}
			finally
			{
				Trace.Listeners.Remove(clEtsLogTraceListener);
				clEtsLogTraceListener.Dispose();

				// The host's device reference is released even when loading or the dialog threw.
				if (m_clEtsDevice != null)
				{
					if (Marshal.IsComObject(m_clEtsDevice))
					{
						Marshal.ReleaseComObject(m_clEtsDevice);
					}

					m_clEtsDevice = null;
				}

				// Collect, wait for finalizers, then collect again, so objects freed by finalizers
				// are reclaimed before control goes back to the host.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
					
				// Detached after the first ShowModal whatever its outcome, so later resolve
				// failures no longer reach this handler.
				AppDomain.CurrentDomain.AssemblyResolve -= OnResolveEventHandler;
			}
		} //ShowModal()

		#endregion

		#region Helper Classes

		/// <summary>
		/// Wraps the raw host window handle so WinForms can use it as a dialog owner.
		/// </summary>
		private class WindowWrapper : IWin32Window
		{
			private System.IntPtr m_hWnd;

			public WindowWrapper(System.IntPtr hWnd)
			{
				m_hWnd = hWnd;
			}

			public System.IntPtr Handle
			{
				get
				{
					return m_hWnd;
				}
			}
		}

		#endregion

	} //class UiPlugInAdapter
} //namespace
