/*
 * Reads and writes a flat settings file: a root element named ThermostatSettings with version
 * "1.0" holds one child element per key, with the value as its text. clRead checks the file, the
 * root name and the version, then turns each child into a dictionary entry. Write builds the same
 * shape from a dictionary and saves it indented as UTF-8. Both rethrow every failure as a
 * ThermostatSettingsException whose inner exception holds the specific cause. An empty value
 * written by Write is read back as an error, because its element then has no child node.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;

using FileHandling;
using FileHandling.Xml;
using FileHandling.Logging;

namespace TemperatureControl
{
    /// <summary>
    /// Loading and saving thermostat settings from and to an XML-file.
    /// </summary>
    public static class ThermostatSettings
    {
        #region Constants

        /// <summary>
        /// The XML declaration version.
        /// </summary>
        private const string m_cstrXmlXmlDeclarationVersion = "1.0";
        /// <summary>
        /// The attribute name for the XML format version.
        /// </summary>
        private const string m_cstrXmlFormatVersionAttributeName = "version";
        /// <summary>
        /// The value of the XML format version attribute for log level settings.
        /// </summary>
        private const string m_cstrXmlFormatVersionLogLevelSettings = "1.0";
        #endregion


        #region Read

        /// <summary>
        /// Reads a list of modules including their log levels from the settings XML-file.
        /// </summary>
        /// <param name="strFileThermostatSettings">
        /// Name of the thermostat settings XML-file.
        /// </param>
        /// <returns>
        /// List of modules with log levels.
        /// </returns>
        public static Dictionary<string, string> clRead(string strFileThermostatSettings)
        {
            // Every exception raised below, including the specific ThermostatSettingsExceptions,
            // is caught by the outer handler and wrapped once more, so the caller sees the generic
            // message with the real cause as InnerException.
            try
            {
                #region Preconditions
                // A missing file is reported before any parsing; File.Exists also returns false
                // for a null path, which therefore takes the same branch.
                if (System.IO.File.Exists(strFileThermostatSettings) == false)
                {
                    ThermostatSettingsException ex =
                        new ThermostatSettingsException(
                        "Thermostat settings file does not exist: " + strFileThermostatSettings);
                    throw ex;
                } 
                #endregion


                Dictionary<string, string> clReadThermostatSettings = new Dictionary<string, string>();
                XmlDocument clXmlDocument = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched during Load.
                clXmlDocument.XmlResolver = null;

                #region Load the XML document
                try
                {
                    clXmlDocument.Load(strFileThermostatSettings);
                }
                catch (XmlException clXMLException)
                {
                    string strMessage = "XML is not well formed.";
                    ThermostatSettingsException ex = new ThermostatSettingsException(
                        strMessage, clXMLException);
                    throw ex;
                } 
                #endregion

                XmlElement clRootElement = clXmlDocument.DocumentElement;

                #region Check if root element exists
                if (clRootElement == null)
                {
                    ThermostatSettingsException ex = new ThermostatSettingsException(
                        "Root element does not exist.");
                    throw ex;
                }
                #endregion

                #region Evaluate the root element
                // Only the qualified name is compared, so the default namespace that Write adds is
                // accepted and any other namespace would pass as well.
                if (clRootElement.Name != typeof (ThermostatSettings).Name)
                {
                    ThermostatSettingsException ex = new ThermostatSettingsException(
                        "Element not found: " + typeof (LogLevelManager).Name);
                    throw ex;
                }

                // The version attribute is required and must equal "1.0" exactly; "1.00" and a
                // missing attribute both stop the read.
                if (clRootElement.HasAttribute(m_cstrXmlFormatVersionAttributeName) == true)
                {
                    string strVersion = clRootElement.GetAttribute(m_cstrXmlFormatVersionAttributeName);
                    if (strVersion != m_cstrXmlFormatVersionLogLevelSettings)
                    {
                        ThermostatSettingsException ex = new ThermostatSettingsException(
                            "Incompatible data format version: " + strVersion);
                        throw ex;
                    }
                }
                else
                {
                    ThermostatSettingsException ex = new ThermostatSettingsException(
                        "Attribute not found: " + m_cstrXmlFormatVersionAttributeName);
                    throw ex;
                } 
                #endregion

                // Every child node becomes an entry. A comment or processing instruction inside
                // the root has no children, so it stops the read with the empty-value error.
                foreach (XmlNode clNode in clRootElement.ChildNodes)
                {
                    string strModuleName = clNode.Name;
                    string strModuleLogLevel = null;

                    #region Get module log level
                    if (clNode.HasChildNodes == true)
                    {
                        // Only the first child's Value is taken: for an element a containing the
                        // text 21, the entry is ("a", "21"). If the first child is itself an
                        // element, its Value is null and null is stored.
                        strModuleLogLevel = clNode.FirstChild.Value;
                    }
                    else
                    {
                        ThermostatSettingsException ex = new ThermostatSettingsException(
                            "Log level is empty for module: " + strModuleName);
                        throw ex;
                    } 
                    #endregion

                    #region Add module to dictionary
                    try
                    {
                        // A repeated element name makes Dictionary.Add throw ArgumentException,
                        // which is reported as a duplicate module.
                        clReadThermostatSettings.Add(strModuleName, strModuleLogLevel);
                    }
                    catch (ArgumentException clArgumentException)
                    {
                        string strMessage =
                            "Module: " + strModuleName +
                            " already exists in the dictionary: clLogLevelSettings.";
                        ThermostatSettingsException ex =
                            new ThermostatSettingsException(strMessage, clArgumentException);
                        throw ex;
                    } 
                    #endregion
                }


				// Return list of modules and log levels
                #region Return list of modules and log levels
                if (clReadThermostatSettings.Count > 0)
                {
                    // A root with no children returns null instead of an empty dictionary, so
                    // callers must check for null.
                    return clReadThermostatSettings;
                }
                else
                {
                    return null;
                } 
                #endregion
            }
            catch (Exception ex)
            {
                // The specific exception from above becomes the inner exception here.
                string strMessage = "Reading log level settings failed.";
                ThermostatSettingsException clLogLevelSettingsException =
                    new ThermostatSettingsException(strMessage, ex);
                throw clLogLevelSettingsException;
            }
        } 
        #endregion


        #region Write

        /// <summary>
        /// Saves modules with log levels to the settings XML-file.
        /// </summary>
        /// <param name="strFileThermostatSettings">
        /// Name thermostat settings XML-file.
        /// </param>
        /// <param name="clThermostatSettings">
        /// Dictionary (key = module, value = log level) which is saved to the XML-file.
        /// </param>
        public static void Write(string strFileThermostatSettings, Dictionary<string, string> clThermostatSettings)
        {
            // As in clRead, every failure, including the precondition exceptions, is wrapped once
            // more in a ThermostatSettingsException with a generic message.
            try
            {
                #region Preconditions
                // Null or empty path and null or empty dictionary are rejected before anything is
                // built, so in those cases an existing file is left untouched.
                if (strFileThermostatSettings == null)
                {
                    ThermostatSettingsException ex =
                        new ThermostatSettingsException(
                        "Thermostat settings file is a null reference.");
                    throw ex;
                }

                if (strFileThermostatSettings == "")
                {
                    ThermostatSettingsException ex =
                        new ThermostatSettingsException(
                        "Thermostat settings file name is empty.");
                    throw ex;
                }

                if (clThermostatSettings == null)
                {
                    ThermostatSettingsException ex =
                        new ThermostatSettingsException(
                        "Thermostat settings dictionary is a null reference.");
                    throw ex;
                }

                if (clThermostatSettings.Count == 0)
                {
                    ThermostatSettingsException ex = new ThermostatSettingsException(
                        "Thermostat settings dictionary is empty.");
                    throw ex;
                } 
                #endregion


                // The document is built before the file is opened and truncated. If saving fails,
                // the old settings are already lost and a partial file may remain.
                // new UTF8Encoding() writes no byte order mark.
                XmlDocument clSettingsDocument = new XmlDocument();
                {


                    #region Create root element
                    // Elements are created in the namespace of LogLevelManager, written as a
                    // default xmlns on the root; clRead does not check it.
                    string strNameSpace = typeof (LogLevelManager).Namespace;
                    XmlElement clRootElement = 
                        clSettingsDocument.CreateElement(typeof (ThermostatSettings).Name, strNameSpace);
                    clSettingsDocument.AppendChild(clRootElement);
                    #endregion
                    

                    #region Add root element attribute
                    // The version written here is the one clRead requires, so files produced by
                    // Write pass its version check.
                    clRootElement.SetAttribute(
                        m_cstrXmlFormatVersionAttributeName, m_cstrXmlFormatVersionLogLevelSettings);
                    #endregion


                    #region Insert XML declaration and comments before root element
                    XmlDeclaration clXmlDeclaration = 
                        clSettingsDocument.CreateXmlDeclaration(m_cstrXmlXmlDeclarationVersion, null, null);
                    clSettingsDocument.InsertBefore(clXmlDeclaration, clRootElement);

                    XmlComment clComment = clSettingsDocument.CreateComment("Thermostat settings.");
                    clSettingsDocument.InsertBefore(clComment, clRootElement);

                    clComment = 
                        clSettingsDocument.CreateComment("File generated: " + DateTime.Now.ToString());
                    clSettingsDocument.InsertBefore(clComment, clRootElement);
                    #endregion


                    #region Serialize modules and log levels
                    // Elements are written in the dictionary's enumeration order.
                    foreach (string strModuleName in clThermostatSettings.Keys)
                    {
                        string strName = strModuleName;
                        // Keys become element names, so each key must be a valid XML name. A key
                        // such as "1abc" or one with a space makes CreateElement throw
                        // XmlException. That is caught by the outer catch, not the inner one,
                        // before the file is opened.
                        string strValue = (clThermostatSettings[strModuleName]).ToString();


                        // A null value makes the ToString call above throw NullReferenceException,
                        // which reaches the outer catch before the file is opened.
                        XmlElement clElement = clSettingsDocument.CreateElement(strName, strNameSpace);
                        XmlText clText = clSettingsDocument.CreateTextNode(strValue);
                        clElement.AppendChild(clText);
                        clRootElement.AppendChild(clElement);
                    } 
                    #endregion


                    #region Save XML-settings file
                    try
                    {
                        // Given a path, XmlTextWriter creates the file or overwrites an existing
                        // one; the using block closes it even when Save throws.
                        using (XmlTextWriter clXMLWriter = new XmlTextWriter(strFileThermostatSettings, new UTF8Encoding()))
                        {
                            clXMLWriter.Formatting = Formatting.Indented;
                            clSettingsDocument.Save(clXMLWriter);
                        }
                    }
                    catch (XmlException clXMLException)
                    {
                        // Only XmlException from saving is translated here; I/O errors such as a
                        // missing directory reach the outer catch directly.
                        string strMessage = "XML is not well formed.";
                        ThermostatSettingsException ex =
                            new ThermostatSettingsException(strMessage, clXMLException);
                        throw ex;
                    } 
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string strMessage = "Writing log level settings failed.";
                ThermostatSettingsException clLogLevelSettingsException =
                    new ThermostatSettingsException(strMessage, ex);
                throw clLogLevelSettingsException;
            }
        } 
        #endregion
    }
}
