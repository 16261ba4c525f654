/*
 * Holds settings as child elements of one XML root. The document is loaded from the file at
 * construction, or started empty under a FormConfig root when the file does not exist. Reads and
 * writes touch only the document in memory, and nothing reaches the disk until SaveConfig, which
 * also creates the file's folder.
 */
using System.IO;
using System.Xml;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Settings kept as key/value pairs in an XML file; a missing file or key reads as null.
    /// </summary>
    public class clsFormConfig
    {
        private readonly string m_sPath;
        private readonly XmlDocument m_oDocument = new XmlDocument();

        public clsFormConfig(string sPath)
        {
            m_sPath = sPath;
            if (File.Exists(sPath))
                m_oDocument.Load(sPath);
            else
                m_oDocument.AppendChild(m_oDocument.CreateElement("FormConfig"));
        }

        public string GetNodeValue(string sKey)
        {
            // The indexer gives the root's first direct child of that name, or null, so a missing
            // key reads as null.
            XmlElement oNode = m_oDocument.DocumentElement[sKey];
            return oNode == null ? null : oNode.InnerText;
        }

        public void SetNodeValue(string sKey, string sValue)
        {
            // A missing key gets a new element appended to the root, and an existing one is
            // reused, so each key stays a single element.
            XmlElement oNode = m_oDocument.DocumentElement[sKey] ??
                (XmlElement)m_oDocument.DocumentElement.AppendChild(m_oDocument.CreateElement(sKey));
            oNode.InnerText = sValue;
        }

        public void SaveConfig()
        {
            // Backslashes in the path become the platform separator first, so the folder part is
            // found on systems that use '/'. CreateDirectory does nothing when the folder already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(m_sPath.Replace('\\', Path.DirectorySeparatorChar)));
            m_oDocument.Save(m_sPath);
        }
    }
}
