using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Transfers an image folder to and from the panel's remote commissioning, which polls its
	/// FTP drop folder (the FTP user's home directory, GUI.cstrFTPExchangeDirectory on the panel):
	/// - write: the folder goes as Download/Config.zip, then the request file Download/Download.req;
	/// - read: the request file Upload/Upload.req, then the panel's Upload/Config.zip comes back.
	/// The panel deletes the request file (after old progress files and Error.log) when it takes
	/// the request, writes its progress into the root as "&lt;n&gt;%.prg" until "100%.prg", and
	/// Error.log there on a failure.
	/// </summary>
	public class FtpAccess : IDisposable
	{
		private const string cstrZipFile = "Config.zip";
		private const string cstrDownloadDirectory = "Download";
		private const string cstrUploadDirectory = "Upload";
		private const string cstrDownloadRequestFile = "Download.req";
		private const string cstrUploadRequestFile = "Upload.req";
		private const string cstrErrorLogFile = "Error.log";
		private const string cstrProgressFileEnd = "%.prg";
		private const int csdwPollInterval = 1000;
		/// <summary>
		/// Seconds the panel may take to take a request or to report further progress. It polls
		/// every 5 s and acts on a request seen twice.
		/// </summary>
		private const int csdwPanelTimeout = 60;

		private FtpServer m_clServer;
		private FtpServer m_clProxy;
		private string m_strZipFile;

		/// <param name="clProxy">FTP proxy that takes "user@host:port" as user name, or null</param>
		public FtpAccess(FtpServer clServer, FtpServer clProxy)
		{
			m_clServer = clServer;
			m_clProxy = clProxy;
			m_strZipFile = Path.GetTempFileName();
		}

		/// <summary>
		/// Deletes the local copy of Config.zip.
		/// </summary>
		public void Dispose()
		{
			if (File.Exists(m_strZipFile))
				File.Delete(m_strZipFile);
		}

		/// <summary>
		/// Sends the image folder to the panel and waits until the panel has read it.
		/// </summary>
		public void WriteConfiguration(string strLocalDirectory, IProgressNotify clProgress)
		{
			Device.ZipDirectory(strLocalDirectory, m_strZipFile);
			Upload(m_strZipFile, cstrDownloadDirectory + "/" + cstrZipFile, clProgress);
			Upload(null, cstrDownloadDirectory + "/" + cstrDownloadRequestFile, clProgress);
			WaitForPanel(cstrDownloadDirectory, cstrDownloadRequestFile, clProgress);
		}

		/// <summary>
		/// Asks the panel for its configuration and unpacks it into the (empty) local folder.
		/// </summary>
		public void ReadConfiguration(string strLocalDirectory, IProgressNotify clProgress)
		{
			Upload(null, cstrUploadDirectory + "/" + cstrUploadRequestFile, clProgress);
			WaitForPanel(cstrUploadDirectory, cstrUploadRequestFile, clProgress);
			Download(cstrUploadDirectory + "/" + cstrZipFile, m_strZipFile, clProgress);
			Device.UnzipToDirectory(m_strZipFile, strLocalDirectory);
		}

		private FtpWebRequest CreateRequest(string strRemotePath, string strMethod)
		{
			FtpServer clHost = (m_clProxy != null) ? m_clProxy : m_clServer;
			string strUser = (m_clProxy != null) ? m_clServer.User + "@" + m_clServer.Host + ":" + m_clServer.Port : m_clServer.User;
			FtpWebRequest clRequest = (FtpWebRequest)WebRequest.Create(new UriBuilder("ftp", clHost.Host, clHost.Port, strRemotePath).Uri);
			clRequest.Method = strMethod;
			clRequest.Credentials = new NetworkCredential(strUser, m_clServer.Password);
			clRequest.UsePassive = m_clServer.Passive;
			clRequest.UseBinary = true;
			clRequest.KeepAlive = false;
			clRequest.Proxy = null;
			return clRequest;
		}

		private static void CheckCancel(IProgressNotify clProgress)
		{
			if (clProgress.HasUserCancelled)
				throw new OperationAbortedException();
		}

		/// <summary>
		/// Stores the local file, or an empty file if strLocalFile is null.
		/// </summary>
		private void Upload(string strLocalFile, string strRemotePath, IProgressNotify clProgress)
		{
			clProgress.SetText(strRemotePath);
			byte[] abBuffer = (strLocalFile != null) ? File.ReadAllBytes(strLocalFile) : new byte[0];
			FtpWebRequest clRequest = CreateRequest(strRemotePath, WebRequestMethods.Ftp.UploadFile);
			clRequest.ContentLength = abBuffer.Length;
			using (Stream clStream = clRequest.GetRequestStream())
			{
				int sdwDone = 0;
				while (sdwDone < abBuffer.Length)
				{
					CheckCancel(clProgress);
					int sdwSize = Math.Min(4096, abBuffer.Length - sdwDone);
					clStream.Write(abBuffer, sdwDone, sdwSize);
					sdwDone += sdwSize;
					clProgress.SetProgress(sdwDone, abBuffer.Length);
				}
			}
			clRequest.GetResponse().Close();
		}

		private void Download(string strRemotePath, string strLocalFile, IProgressNotify clProgress)
		{
			clProgress.SetText(strRemotePath);
			using (WebResponse clResponse = CreateRequest(strRemotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
			{
				// The length is -1 if the server does not tell it.
				long lLength = clResponse.ContentLength;
				using (Stream clIn = clResponse.GetResponseStream())
				{
					using (FileStream clOut = new FileStream(strLocalFile, FileMode.Create, FileAccess.Write))
					{
						byte[] abBuffer = new byte[4096];
						int sdwSize;
						int sdwDone = 0;
						while ((sdwSize = clIn.Read(abBuffer, 0, abBuffer.Length)) > 0)
						{
							CheckCancel(clProgress);
							clOut.Write(abBuffer, 0, sdwSize);
							sdwDone += sdwSize;
							if (lLength > 0)
								clProgress.SetProgress(sdwDone, (int)lLength);
						}
					}
				}
			}
		}

		/// <param name="strRemoteDirectory">"" for the root, else "name/"</param>
		private ArrayList ListDirectory(string strRemoteDirectory)
		{
			ArrayList aclNames = new ArrayList();
			using (WebResponse clResponse = CreateRequest(strRemoteDirectory, WebRequestMethods.Ftp.ListDirectory).GetResponse())
			{
				using (StreamReader clReader = new StreamReader(clResponse.GetResponseStream()))
				{
					string strLine;
					while ((strLine = clReader.ReadLine()) != null)
					{
						aclNames.Add(Path.GetFileName(strLine.Trim()));
					}
				}
			}
			return aclNames;
		}

		/// <summary>
		/// Follows the panel's work on a request until it reports 100 %. Throws FtpTimeoutException
		/// if the panel does not take the request or stops reporting progress, and an exception with
		/// the text of Error.log if the panel failed.
		/// </summary>
		private void WaitForPanel(string strRequestDirectory, string strRequestFile, IProgressNotify clProgress)
		{
			clProgress.SetText(strRequestFile);
			clProgress.SetProgress(0, 100);
			bool boTaken = false;
			int sdwProgress = 0;
			DateTime stLastChange = DateTime.Now;
			while (sdwProgress < 100)
			{
				Thread.Sleep(csdwPollInterval);
				CheckCancel(clProgress);
				if (!boTaken && !ListDirectory(strRequestDirectory + "/").Contains(strRequestFile))
				{
					boTaken = true;
					stLastChange = DateTime.Now;
				}
				if (boTaken)
				{
					ArrayList aclNames = ListDirectory("");
					if (aclNames.Contains(cstrErrorLogFile))
					{
						string strTempFile = Path.GetTempFileName();
						Download(cstrErrorLogFile, strTempFile, clProgress);
						string strError = File.ReadAllText(strTempFile);
						File.Delete(strTempFile);
						throw new Exception(strError);
					}
					foreach (string strName in aclNames)
					{
						int sdwValue;
						if (strName.EndsWith(cstrProgressFileEnd) &&
							int.TryParse(strName.Substring(0, strName.Length - cstrProgressFileEnd.Length), out sdwValue) &&
							sdwValue > sdwProgress)
						{
							sdwProgress = sdwValue;
							stLastChange = DateTime.Now;
							clProgress.SetProgress(sdwProgress, 100);
						}
					}
				}
				if ((DateTime.Now - stLastChange).TotalSeconds > csdwPanelTimeout)
				{
					throw new FtpTimeoutException(boTaken ? FtpTimeoutException.ProcessingPhase.ProcessProgress
						: FtpTimeoutException.ProcessingPhase.ProcessInit);
				}
			}
		}
	}
}
