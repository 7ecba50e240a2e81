using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.MainUI
{
	/// <summary>
	/// Runs the panel runtime Touch2.exe (beside this assembly) as the preview of the device:
	/// "Touch2.exe -preview &lt;image folder&gt;". The configurator writes "&lt;page id&gt; &lt;element&gt;"
	/// lines to the runtime's standard input to show a page; the runtime writes the same lines to
	/// its standard output when the user moves to another page there. Each new image restarts the
	/// runtime on it.
	/// </summary>
	public class PreviewProxy : IDisposable
	{
		public delegate void SelectionChangedHandler(object sender, SelectionChangedEventArgs e);

		public class SelectionChangedEventArgs : EventArgs
		{
			private PageRef m_clPageRef;
			private int m_sdwElement;

			public SelectionChangedEventArgs(PageRef clPageRef, int sdwElement)
			{
				m_clPageRef = clPageRef;
				m_sdwElement = sdwElement;
			}

			public PageRef PageRef	{ get { return m_clPageRef; } }
			public int Element		{ get { return m_sdwElement; } }
		}

		/// <summary>
		/// Raised on the thread that created the proxy.
		/// </summary>
		public event SelectionChangedHandler SelectionChanged;

		private SynchronizationContext m_clContext;
		private string m_strProgram;
		private Process m_clProcess;
		private string m_strImageDirectory;
		private string m_strNewImageDirectory;
		private PageRef m_clPage = new PageRef();
		private short m_swElement = -1;

		public PreviewProxy()
		{
			m_clContext = SynchronizationContext.Current;
			m_strProgram = Path.Combine(Path.GetDirectoryName(typeof(PreviewProxy).Assembly.Location), "Touch2.exe");
		}

		public bool Visible
		{
			get { return m_clProcess != null && !m_clProcess.HasExited; }
		}

		/// <summary>
		/// Throws InvalidOperationException, whose message the command shows, if the runtime is
		/// missing. It runs once the first image is complete.
		/// </summary>
		public void Start()
		{
			if (!File.Exists(m_strProgram))
			{
				// 2 = ERROR_FILE_NOT_FOUND
				throw new InvalidOperationException(m_strProgram + ": " + new Win32Exception(2).Message);
			}
		}

		/// <summary>
		/// Returns a new empty folder for the next image.
		/// </summary>
		public string BeginCreateNewImage()
		{
			m_strNewImageDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_strNewImageDirectory);
			return m_strNewImageDirectory;
		}

		/// <summary>
		/// boOK: the new image is complete and replaces the previous one, else it is dropped.
		/// boShow: the runtime is (re)started on the image with the page shown last.
		/// </summary>
		public void EndCreateNewImage(bool boOK, bool boShow)
		{
			if (!boOK)
			{
				Device.RecursiveDeleteDirectory(m_strNewImageDirectory);
				return;
			}
			Hide();
			m_strImageDirectory = m_strNewImageDirectory;
			if (boShow)
			{
				ProcessStartInfo clInfo = new ProcessStartInfo(m_strProgram, "-preview \"" + m_strImageDirectory + "\"");
				clInfo.UseShellExecute = false;
				clInfo.RedirectStandardInput = true;
				clInfo.RedirectStandardOutput = true;
				try
				{
					m_clProcess = Process.Start(clInfo);
				}
				catch (Win32Exception e)
				{
					throw new InvalidOperationException(e.Message, e);
				}
				m_clProcess.OutputDataReceived += new DataReceivedEventHandler(OnOutputDataReceived);
				m_clProcess.BeginOutputReadLine();
				Show(m_clPage, m_swElement, Interop.ImageOwner.izLoadPageRequest);
			}
		}

		/// <summary>
		/// Shows the page (an empty PageRef: none) with the element at that index selected (-1: none).
		/// </summary>
		public void Show(PageRef clPage, short swElement, Interop.ImageOwner enOwner)
		{
			m_clPage = clPage;
			m_swElement = swElement;
			if (Visible && !clPage.IsEmpty)
			{
				m_clProcess.StandardInput.WriteLine(clPage.ToUInt16() + " " + swElement);
			}
		}

		/// <summary>
		/// Ends the runtime and deletes its image.
		/// </summary>
		public void Hide()
		{
			if (m_clProcess != null)
			{
				if (!m_clProcess.HasExited)
				{
					m_clProcess.Kill();
					m_clProcess.WaitForExit();
				}
				m_clProcess.Close();
				m_clProcess = null;
			}
			if (m_strImageDirectory != null && Directory.Exists(m_strImageDirectory))
			{
				Device.RecursiveDeleteDirectory(m_strImageDirectory);
			}
			m_strImageDirectory = null;
		}

		/// <summary>
		/// The preview window belongs to the runtime, which keeps its own place; there is nothing to
		/// save here.
		/// </summary>
		public void SaveAppearance()
		{
		}

		public void Dispose()
		{
			Hide();
		}

		private void OnOutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			string[] astrParts = (e.Data != null) ? e.Data.Split(' ') : new string[0];
			ushort wPage;
			int sdwElement;
			if (astrParts.Length == 2 && ushort.TryParse(astrParts[0], out wPage) && int.TryParse(astrParts[1], out sdwElement))
			{
				m_clContext.Post(new SendOrPostCallback(RaiseSelectionChanged),
					new SelectionChangedEventArgs(new PageRef(wPage), sdwElement));
			}
		}

		private void RaiseSelectionChanged(object clArgs)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, (SelectionChangedEventArgs)clArgs);
			}
		}
	}
}
