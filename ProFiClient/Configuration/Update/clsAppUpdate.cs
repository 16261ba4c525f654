using System;
using System.IO;
using System.Xml;

namespace calvoDor.ProFi.Configuration.Update
{
    /// <summary>
    /// A file of an application update script.
    /// </summary>
    public class clsAppUpdateFileItem
    {
        public enum eFileCategory { Code, Installers }
    }

    /// <summary>
    /// An application update script, as the PWO web service hands it over:
    /// &lt;Update&gt;&lt;File Name="..." Category="Code|Installers"&gt;base64 content&lt;/File&gt;...&lt;/Update&gt;
    /// </summary>
    public class clsAppUpdate
    {
        private readonly string m_sScriptPath;
        private readonly XmlDocument m_oScript = new XmlDocument();

        public clsAppUpdate(string sScriptPath)
        {
            m_sScriptPath = sScriptPath;
        }

        public bool Load()
        {
            try
            {
                m_oScript.Load(m_sScriptPath);
                return true;
            }
            catch (Exception)
            {
                // Any read or parse failure gives false, and the script stays empty.
                return false;
            }
        }

        /// <summary>Writes the script's files of one category into a folder.</summary>
        public bool ExtractFiles(string sFolder, clsAppUpdateFileItem.eFileCategory eCategory)
        {
            try
            {
                // The category is matched by its enum name, e.g. Category='Code'. Path.GetFileName
                // drops any folder part of Name, so every file lands directly in sFolder and
                // overwrites a file of the same name.
                foreach (XmlElement oFile in m_oScript.SelectNodes("Update/File[@Category='" + eCategory + "']"))
                    File.WriteAllBytes(Path.Combine(sFolder, Path.GetFileName(oFile.GetAttribute("Name"))), Convert.FromBase64String(oFile.InnerText));
                return true;
            }
            catch (Exception)
            {
                // Files written before a failure such as bad base64 stay in the folder.
                return false;
            }
        }
    }
}
