using System;
using System.IO;
using System.Reflection;
using System.Xml;

using FileHandling.Logging;

namespace GUI
{
    /// <summary>
    /// The log level of each module. Each level is Error unless the settings file sets it.
    /// </summary>
    public class LogLevelSettings
    {
        /// <summary>
        /// The settings file. Under its root element (&lt;LogLevelSettings version="1.0"&gt;, like the
        /// thermostat settings) each module has an element, named like its field below without
        /// "en", whose text is a <see cref="LogLevel"/> name, e.g. &lt;GUI&gt;Info&lt;/GUI&gt;.
        /// </summary>
        private const string m_cstrFileLogLevelSettings = "\\Application Data\\Eib\\Gui\\LogLevelSettings.xml";

        public static LogLevel enGUI;
        public static LogLevel enCommissioner;
        public static LogLevel enMspProgrammer;
        public static LogLevel enConfiguration;
        public static LogLevel enBcuInterface;
        public static LogLevel enTableManager;
        public static LogLevel enStateMachine;
        public static LogLevel enAlarmHandler;
        public static LogLevel enLogicManager;
        public static LogLevel enTimerHandler;
        public static LogLevel enPresenceSimulator;
        public static LogLevel enLockModuleManager;
        public static LogLevel enThermostat;
        public static LogLevel enDiaShow;

        /// <summary>
        /// Reads the module log levels from the settings file, if it exists.
        /// </summary>
        public LogLevelSettings()
        {
            if (File.Exists(m_cstrFileLogLevelSettings) == false)
            {
                return;
            }
            XmlDocument clXmlDocument = new XmlDocument();
            clXmlDocument.XmlResolver = null;
            clXmlDocument.Load(m_cstrFileLogLevelSettings);
            foreach (XmlNode clNode in clXmlDocument.DocumentElement.ChildNodes)
            {
                FieldInfo clField = typeof(LogLevelSettings).GetField("en" + clNode.Name);
                if (clField != null)
                {
                    clField.SetValue(null, Enum.Parse(typeof(LogLevel), clNode.InnerText, true));
                }
            }
        }
    }
}
