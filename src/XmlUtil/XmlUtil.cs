/*
 * Reads typed values from XML element attributes and from the application's appSettings
 * configuration, falling back to a caller-supplied or fixed value when one is absent. Both classes
 * are static and hold no state, so calls need no particular order.
 */
#region Using Directives

using System;
using System.Configuration;
using System.Xml;
using System.Xml.Xsl;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml.XPath;

#endregion // Using Directives

namespace XmlUtil {
    #region Xml

    public static class Xml {
        /// <summary>
        /// Only a missing attribute yields defaultValue; a present but empty or non-numeric value
        /// makes XmlConvert.ToInt32 throw.
        /// </summary>
        public static int GetInt32Attribute(XmlElement xmlNode, string attributeName, int defaultValue) {
            if(!xmlNode.HasAttribute(attributeName)) {
                return defaultValue;
            }
            return XmlConvert.ToInt32(xmlNode.GetAttribute(attributeName));
        }
        /// <summary>
        /// Absent and present-but-empty attributes both come back as "", so callers cannot tell
        /// them apart.
        /// </summary>
        public static string GetStringAttribute(XmlElement xmlNode, string attributeName) {
            if(!xmlNode.HasAttribute(attributeName)) {
                return "";
            }
            return xmlNode.GetAttribute(attributeName);
        }
        public static bool GetBooleanAttribute(XmlElement xmlNode, string attributeName) {
            if(xmlNode.HasAttribute(attributeName)) {
                // Only "true" or "false" (any case) are read, so "1", "0" and other text read as
                // false instead of throwing.
                if(string.Compare(xmlNode.GetAttribute(attributeName), "true", true) != 0 && string.Compare(xmlNode.GetAttribute(attributeName), "false", true) != 0) {
                    return false;
                }
                return string.Compare(xmlNode.GetAttribute(attributeName), "true", true) == 0;
            }
            // A missing attribute also reads as false.
            return false;
        }
    }

    #endregion // Xml

    #region ConfigurationSettings

    public static class ConfigurationSettings {
        public static string AppSettings(string key, string default_value) {
            string ret_val = ConfigurationManager.AppSettings[key];
            // A whitespace-only setting is not empty here, so "  " returns "" after trimming,
            // while " abc " returns "abc".
            if (string.IsNullOrEmpty(ret_val))
                return default_value;
            return ret_val.Trim();
        }
    }

    #endregion // ConfigurationSettings
}
