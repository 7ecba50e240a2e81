using System.Collections.Generic;

namespace AlarmHandling
{
    /// <summary>
    /// The history of the alarms: their events, the newest first.
    /// </summary>
    public class AlarmHistory
    {
        public List<AlarmMessage> clEntries;

        public AlarmHistory()
        {
            clEntries = new List<AlarmMessage>();
        }
    }
}
