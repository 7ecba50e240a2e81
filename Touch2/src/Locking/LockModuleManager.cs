/*
 * Forwards lock telegrams from the bus to internal objects. The constructor opens the log and
 * subscribes to the bus interface's object updates, and Init maps each lock module's external
 * object to the module. For each update whose object is in the map, the handler works out locked
 * or unlocked from bit 0 and the module's trigger, logs it, and writes 1 or 0 to the module's
 * internal object through the table manager. Failures are logged and raised on OnExceptionOccured.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BcuInterfacing;
using Configuration;
using FileHandling.Logging;
using TableManagement;

namespace Locking
{
    /// <summary>
    /// Runs the lock modules of the configuration: a telegram on the external lock object of a
    /// module is forwarded as 1 (locked) or 0 (unlocked) on its internal object, which reaches
    /// the lock objects of the buttons, timers and gates linked to it.
    /// </summary>
    public class LockModuleManager
    {
        public delegate void ExceptionOccuredEventHandler(Exception clException);
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "LockModuleManager.log";

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private TableManager m_clTableManager;
        private FileLoggerTxt m_clLogFile;
        /// <summary>
        /// Lock modules by their external object; filled by Init.
        /// </summary>
        private Dictionary<ushort, LockModule> m_clLockModules = new Dictionary<ushort, LockModule>();

        public LockModuleManager(Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            m_clTableManager = clTableManager;
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            // Updates may arrive before Init is called; they find the map empty and are dropped.
            m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the lock modules from the configuration.
        /// </summary>
        public void Init()
        {
            try
            {
                // The map is built aside and assigned at the end, so an Init that fails leaves the
                // previous map in place.
                Dictionary<ushort, LockModule> clLockModules = new Dictionary<ushort, LockModule>();
                foreach (Page clPage in m_clConfiguration.clPages)
                {
                    foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                    {
                        // Only units placed directly on a page are searched. 0xFFFF marks a module
                        // with no external object.
                        if (clUnit is LockModule && clUnit.wObjectReferenceExternal != 0xFFFF)
                        {
                            // If two modules share the same external object, the later one wins.
                            clLockModules[clUnit.wObjectReferenceExternal] = (LockModule)clUnit;
                        }
                    }
                }
                m_clLockModules = clLockModules;
                m_clLogFile.WriteLine("Lock modules: " + clLockModules.Count, LogCategory.Info);
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Initializing lock module manager failed.", clException));
            }
        }

        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
        {
            try
            {
                LockModule clLockModule;
                if (m_clLockModules.TryGetValue(bObjectNumber, out clLockModule))
                {
                    // Only bit 0 of the first byte counts. An empty value throws and ends in the
                    // catch below.
                    bool boValue = (abObjectValue[0] & 0x01) != 0;
                    // With LockOperation, 1 locks and 0 unlocks. Any other trigger inverts this,
                    // so 1 unlocks.
                    bool boLocked = (clLockModule.enLockTrigger == LockTrigger.LockOperation) ? boValue : !boValue;
                    m_clLogFile.WriteLine("Lock module " + clLockModule.strCaption + ": " + (boLocked ? LockingState.Locked : LockingState.Unlocked), LogCategory.Interactive);
                    if (clLockModule.wObjectReferenceInternal != 0xFFFF)
                    {
                        // Written as 1 or 0, the values of LockingState. Without an internal
                        // object the change is only logged.
                        m_clTableManager.WriteObjectValue(clLockModule.wObjectReferenceInternal, new byte[] { (byte)(boLocked ? 1 : 0) });
                    }
                }
            }
            catch (Exception clException)
            {
                // Caught so that no exception goes back into the bus interface's event.
                ExceptionOccured(new UserExceptions.UserException("Forwarding lock object " + bObjectNumber + " failed.", clException));
            }
        }

        private void ExceptionOccured(Exception clException)
        {
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }
    }
}
