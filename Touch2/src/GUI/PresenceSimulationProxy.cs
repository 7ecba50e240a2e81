/*
 * Gives the GUI a thin wrapper around the single presence simulator held by Program. Statistics
 * are fetched asynchronously through the simulator's BeginInvoke. The result comes back through
 * GetStatisticsDone, and failures come back through AsynchronousException; both turn into this
 * proxy's own events. The simulator's runtime-mode indication is re-raised as
 * RuntimeModeIndication. The remaining calls pass straight through, synchronously.
 */
using System;

using AsynchronousSupporting;
using Configuration;
using Timing;

namespace GUI
{
    class PresenceSimulationProxy
    {
        public event PresenceSimulator.RuntimeModeIndicationEventHandler RuntimeModeIndication;
        private delegate void GetStatisticsCompletedDelegate();
        public event CompleteDelegate StatisticsCompleted;
        public event AsynchronousExceptionDelegate AsynchronousExceptionOccured;
        
        private PresenceSimulator m_clPresenceSimulator;

        /// <summary>
        /// Completion callback for aclGetStatistics. The cast only succeeds if the runtime array
        /// really is a Statistic[]. An InvalidCastException, or any exception thrown by a
        /// StatisticsCompleted handler, is passed to AsynchronousExceptionOccured instead of
        /// propagating to the caller.
        /// </summary>
        private void GetStatisticsDone( object[] aclStatistics )
        {
            try
            {
                if( StatisticsCompleted != null )
                {
                    StatisticsCompleted( (PresenceSimulator.Statistic[])aclStatistics );
                }
            }
            catch( Exception clException )
            {
                if( AsynchronousExceptionOccured != null )
                {
                    AsynchronousExceptionOccured( clException );
                }
            }
        }

        private void AsynchronousException( Exception clException )
        {
            if( AsynchronousExceptionOccured != null )
            {
                AsynchronousExceptionOccured( clException );
            }
        }

        /// <summary>
        /// Program.clPresenceSimulator must already be set when this runs. The subscription is
        /// never removed here, so the simulator's event keeps this proxy reachable for as long as
        /// the simulator lives.
        /// </summary>
        public PresenceSimulationProxy()
        {
            m_clPresenceSimulator = Program.clPresenceSimulator;
            m_clPresenceSimulator.OnRuntimeModeIndication += new PresenceSimulator.RuntimeModeIndicationEventHandler( m_clPresenceSimulator_OnRuntimeModeIndication );
        }

        /// <summary>
        /// Returns at once. No progress callback is passed. The result arrives later through
        /// StatisticsCompleted, or an error through AsynchronousExceptionOccured.
        /// </summary>
        public void aclGetStatistics()
        {
            BeginInvokeDelegate clDelegate                  = new BeginInvokeDelegate( m_clPresenceSimulator.aclGetStatistics );
            CompleteDelegate clCompletedDelegate            = new CompleteDelegate( GetStatisticsDone );
            ProgressDelegate clProgressDelegate             = null;
            AsynchronousExceptionDelegate clExceptionDelegate = new AsynchronousExceptionDelegate(AsynchronousException);
            
            m_clPresenceSimulator.BeginInvoke( clDelegate, clProgressDelegate, clCompletedDelegate, clExceptionDelegate, null );
        }

        /// <summary>
        /// This and the following methods call the shared simulator directly on the caller's thread
        /// and add no logic of their own.
        /// </summary>
        public RecordingMode enGetRecordingMode()
        {
            return m_clPresenceSimulator.enGetRecordingMode();
        }
        public void RecordingFilesClear()
        {
            m_clPresenceSimulator.RecordingFilesClear();
        }
        public void RuntimeModeChange( PresenceSimulator.Mode enMode )
        {
            m_clPresenceSimulator.RuntimeModeChange( enMode );
        }
        public void SetRecordingMode( RecordingMode enRecordingMode )
        {
            m_clPresenceSimulator.SetRecordingMode( enRecordingMode );
        }
        private void m_clPresenceSimulator_OnRuntimeModeIndication( PresenceSimulator.Mode enMode )
        {
            if( RuntimeModeIndication != null )
            {
                RuntimeModeIndication( enMode );   
            }
        }
    }
}
