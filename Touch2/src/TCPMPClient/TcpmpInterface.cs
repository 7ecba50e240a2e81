/*
 * Wraps a native media player library through P/Invoke, keeping one player handle in a static
 * field shared by every instance. The constructor counts instances and creates the player only
 * while no handle exists, throwing TcpmpInterfaceException with the native error text if creation
 * fails. Properties and the Do methods pass the shared handle straight to the native functions and
 * ignore their boolean results, so getters return their zero, false or empty start value when the
 * call writes nothing. The player is torn down either by Close, which ignores the instance count,
 * or by the finalizer of the last counted instance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

using UserExceptions;


namespace TCPMPClient
{
	/// <summary>
	/// Wrapper around the native TCPMP player used for the camera stream.
	/// </summary>
	public class TcpmpInterface
	{
		#region P/Invoke declarations
        [DllImport("coredll.dll", SetLastError = true)]
        static extern UInt32 GetTickCount();

		[DllImport("tcpmpinterface.dll", SetLastError = true)]
		static extern UInt32 CreatePlayer(string name);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool ClosePlayer(UInt32 handle);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool set_visible(UInt32 handle, bool bVisible);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool set_windowrect(UInt32 handle, int left, int top, int right, int bottom);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool get_Duration(UInt32 handle, ref int duration);

        [DllImport("tcpmpinterface.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool get_FileName(UInt32 handle, StringBuilder filename);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool put_FileName(UInt32 handle, string filename);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool get_CurrentPosition(UInt32 handle, ref int position);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool put_CurrentPosition(UInt32 handle, int position);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool get_Volume(UInt32 handle, ref int volume);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool put_Volume(UInt32 handle, int volume);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool get_CurrentState(UInt32 handle, ref int state);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool get_AutoStart(UInt32 handle, ref bool flag);

        [DllImport("tcpmpinterface.dll", SetLastError = true)]
        static extern bool put_AutoStart(UInt32 handle, bool flag);

		/// <summary>
		/// Public and declared without SetLastError, unlike the other imports; it writes the
		/// player's error text into a buffer supplied by the caller.
		/// </summary>
		[DllImport("tcpmpinterface.dll", CharSet=CharSet.Unicode)]
		public static extern bool get_LastError(UInt32 handle, StringBuilder error);
		#endregion

		#region P/Invoke declarations with state
		[DllImport("tcpmpinterface.dll", SetLastError = true)]
		static extern bool Run(UInt32 handle);
		[DllImport("tcpmpinterface.dll", SetLastError = true)]
		static extern bool Pause(UInt32 handle);
		[DllImport("tcpmpinterface.dll", SetLastError = true)]
		static extern bool Stop(UInt32 handle);
		#endregion

        #region privat Members
        /// <summary>
        /// The handle is static, so every instance shares one native player; a new instance reuses
        /// it rather than creating a second one.
        /// </summary>
        static UInt32 m_dwPlayerHandle=0;
        /// <summary>
        /// Count of instances that have not yet been finalized. It is changed through Interlocked
        /// because the finalizer runs on the finalizer thread, not on the thread that constructs
        /// instances.
        /// </summary>
        static int m_nInstanceCount = 0;
        #endregion
		public TcpmpInterface()
		{
            // The count rises even if CreatePlayer fails below. The object is still finalized
            // after its constructor throws, and the finalizer's decrement balances this increment.
            Interlocked.Increment(ref m_nInstanceCount);
            // Only the instance that finds no handle creates a player. Later instances reuse the
            // existing handle and only raise the count.
            if (m_dwPlayerHandle == 0)
            {
                StringBuilder strLastError = new StringBuilder(1024);
                // Zero is the failure value of CreatePlayer and also the marker for no player,
                // which the constructor and Close test for.
                m_dwPlayerHandle = CreatePlayer("CameraStream");

                if (m_dwPlayerHandle == 0)
                {
                    // The error text is read with the zero handle, since no valid handle exists at
                    // this point.
                    get_LastError(m_dwPlayerHandle, strLastError);
                    throw new TcpmpInterfaceException(strLastError.ToString());
                }
            }
		}
        /// <summary>
        /// When the last instance is finalized, the finalizer stops, hides and closes the shared player
        /// and resets the static handle, so the next instance creates a new player.
        /// </summary>
        ~TcpmpInterface()
        {
            // The player is released only when the count reaches zero. With two instances, the
            // first finalizer drops the count to 1 and does nothing; the second drops it to 0 and
            // closes the player. If Close has already reset the handle, the finalizer only
            // decrements.
            if (Interlocked.Decrement(ref m_nInstanceCount) == 0 && m_dwPlayerHandle != 0)
            {
                // Playback is stopped and the window hidden before the handle is closed;
                // afterwards the handle is no longer valid for these calls.
                Stop(m_dwPlayerHandle);
                set_visible(m_dwPlayerHandle, false);
                ClosePlayer(m_dwPlayerHandle);
                m_dwPlayerHandle = 0;
            }
        }
        #region public Properties

        /// <summary>
        /// Assigning a value passes it to the player as its file name; reading asks the player for
        /// its current one.
        /// </summary>
        public string URL
        {
            get
            {
                // Buffers for strings returned by the native library hold 1024 characters.
                StringBuilder FileName = new StringBuilder(1024);
                get_FileName(m_dwPlayerHandle, FileName);
                return FileName.ToString();
            }

            set 
            {
                put_FileName(m_dwPlayerHandle, value);
            }
        }

        /// <summary>
        /// Reads the length from the player; 0 is returned if the native call leaves the value
        /// untouched.
        /// </summary>
        public int Duration
        {
            get
            {
                int duration = 0;
                get_Duration(m_dwPlayerHandle, ref duration);
                return duration;
            }
        }

        public int CurrentPosition
        {
            get
            {
                int position = 0;
                get_CurrentPosition(m_dwPlayerHandle, ref position);
                return position;
            }
            set
            {
                put_CurrentPosition(m_dwPlayerHandle, value);
            }
        }

        public int Volume
        {
            get
            {
                int volume = 0;
                get_Volume(m_dwPlayerHandle, ref volume);
               return volume;
            }
            set
            {
                put_Volume(m_dwPlayerHandle, value);
            }
        }
     

        /// <summary>
        /// The raw state number reported by the player, passed through without interpretation.
        /// </summary>
        public int CurrentState
        {
            get
            {
                int state = 0;
                get_CurrentState(m_dwPlayerHandle, ref state);
                return state;
            }
        }

        public bool AutoStart
        {
            get
            {
                bool flag = false;
                get_AutoStart(m_dwPlayerHandle, ref flag);
                return flag;
            }
            set
            {
                put_AutoStart(m_dwPlayerHandle, value);
            }
        }
        /// <summary>
        /// Reads the error text for the shared handle; it is the text to inspect when one of the
        /// wrappers that ignore native results appears to do nothing.
        /// </summary>
        public string LastError
        {
            get
            {
                StringBuilder strLastError =new StringBuilder(1024);
                get_LastError(m_dwPlayerHandle, strLastError);
                return strLastError.ToString();
            }
        }
        #endregion

        #region Close

        /// <summary>
        /// Instance counts are not changed here, so other live instances keep calling with a zero
        /// handle. A new instance created afterwards finds the handle zero and creates a fresh
        /// player.
        /// </summary>
        public void Close()
        {
            // Close releases the native player and resets the static handle.
            if (m_dwPlayerHandle != 0)
            {
                ClosePlayer(m_dwPlayerHandle);
                m_dwPlayerHandle = 0;
            }
        }

        #endregion

        /// <summary>
        /// Play, pause and stop discard the native result, so a failure shows only through
        /// LastError or CurrentState.
        /// </summary>
        public void DoPlay()
        {
            Run(m_dwPlayerHandle);
        }
        public void DoPause()
        {
            Pause(m_dwPlayerHandle);
        }
        public void DoStop()
        {
            Stop(m_dwPlayerHandle);
        }
        /// <summary>
        /// The coordinates are passed unchanged as left, top, right and bottom edges, not as a
        /// width and height.
        /// </summary>
        public void SetWindowRect(int left, int top, int right, int bottom)
        {
            try
            {
                set_windowrect(m_dwPlayerHandle, left, top, right, bottom);
            }
            catch (MissingMethodException clException)
            {
                throw new TcpmpInterfaceException("Exception in TcpmpInterface.SetWindowRect:", clException);
            }
            catch (Exception clException)
            {
                // For any other failure the player's own error text is appended to the message.
                StringBuilder strLastError = new StringBuilder(1024);
                get_LastError(m_dwPlayerHandle, strLastError);
                throw new TcpmpInterfaceException("Exception in the TcpmpInterface.SetWindowRect: " + strLastError.ToString(), clException);            
            }
        }

        /// <summary>
        /// The show or hide request is passed through and its native result is discarded.
        /// </summary>
        public void SetVisible(bool boVisible)
        {
            set_visible(m_dwPlayerHandle, boVisible);
        }
    }

    #region TcpmpInterface exception

    /// <summary>
    /// Exception class for the class TcpmpInterface
    /// </summary>
    public class TcpmpInterfaceException : UserExceptions.UserException
    {
        /// <summary>
        /// The three constructors forward to UserException, so callers can catch player failures
        /// through that base type.
        /// </summary>
        public TcpmpInterfaceException() : base()
        {
        }
        public TcpmpInterfaceException(string strMessage) : base(strMessage)
        {
        }
        public TcpmpInterfaceException(string strMessage, System.Exception clInnerException) : base(strMessage, clInnerException)
        {
        }
    }
    #endregion

}
