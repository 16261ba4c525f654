using System.Xml;
using System;
using System.IO;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Summary description for clsListOfFilesToUpdate.
	/// </summary>
	public class clsListOfFilesToUpdate
	{
		/// <summary>
		/// Checks the update timestamp file against the local copy. It downloads the repository
		/// listing of files and tables only when they differ. All work runs in the constructor.
		/// </summary>
		protected XmlDocument m_oOldTransformationScriptsUpdateTimestamp;
		protected XmlDocument m_oDownloadedTransformationScriptsUpdateTimestamp;

		protected XmlDocument m_oFilesToUpdate;

		#region properties
		public XmlDocument FilesToUpdate
		{
			get
			{
				return m_oFilesToUpdate;
			}
		}
		
		public XmlNodeList XmlListOfFilesToUpdate
		{
			get
			{
				// Stays null until the repository file has been downloaded and loaded, so callers
				// must allow a null list.
				if (m_oFilesToUpdate==null)
				{
					return null;
				}
				return m_oFilesToUpdate.SelectNodes("UpdateRepository/Files/File");
			}
		}

		public XmlNodeList XmlListOfTablesToUpdate
		{
			get
			{
				if (m_oFilesToUpdate==null)
				{
					return null;
				}
				return m_oFilesToUpdate.SelectNodes("UpdateRepository/Database/DatabaseTable");
			}
		}
		
		protected string m_sBaseUrlForUpdate = "";
		protected string m_sApplicationDataDirectory = "";
		protected string m_sUpdateDirectory = "";
		protected string m_sErrorMessage = "";

		public string ErrorMessage
		{
			get
			{
				return m_sErrorMessage;
			}
		}
		#endregion

		public clsListOfFilesToUpdate(string sBaseUrlForUpdate, string sApplicationDataDirectory)
		{
			m_oFilesToUpdate = null;
			m_sBaseUrlForUpdate = sBaseUrlForUpdate;
			m_sApplicationDataDirectory = sApplicationDataDirectory;
			m_sUpdateDirectory = Path.Combine(m_sApplicationDataDirectory, "Update");
			// The download runs here. An empty ErrorMessage means the last step succeeded.
			m_sErrorMessage = this.DownloadListOfFilesToUpdate();
		}

		protected string DownloadListOfFilesToUpdate()
		{
			string sReturnMsg = "";
			string sXmlFileName = "UpdateTimestamp.xml";
			string sOldXmlPath = Path.Combine(m_sApplicationDataDirectory, sXmlFileName);

			string sTempXmlFileName = "UpdateTimestamp_new.xml";
			string sTempXmlPath = Path.Combine(m_sApplicationDataDirectory, sTempXmlFileName);
			

			string sXmlFileNameUpdate = "UpdateRepository.xml";
			string sFullFileNamePath = Path.Combine(m_sUpdateDirectory, sXmlFileNameUpdate);

			bool bUpdateNotNeeded = false;

			//first check if there is an update for TransformationScripts
			//so download new TransformationScripts xml from the current 
			//update repository to the whereabouts of the old version for mannipulation
			//there	and when finished delete the old version by the new version
			//so new/old situation will not be saved in the APPLICATION-DATADIRECTORY root
			//to avoid filechanges when in the process of checking/downloading
			//no EXE-server updatefiles will be changed till that check has been done.
			//we want to be able not only to update the EXE files, but the
			//TransformationScripts, as well and we don't yet know if bEXEUpdateNeeded
			//will be triggered by changes in datafiles or in EXE files....
			try
			{
				// The remote name is the temp name without "_new". It is saved under the temp
				// name, so the local copy stays intact until the comparison. A '/' is added only
				// when the base URL lacks one.
				sReturnMsg = clsDownloadUtility.DownloadFile(m_sBaseUrlForUpdate + (m_sBaseUrlForUpdate.EndsWith("/") ? "" : "/") + sTempXmlFileName.Replace("_new", ""),sTempXmlPath);
				if(""==sReturnMsg)
				{
					m_oOldTransformationScriptsUpdateTimestamp = new XmlDocument();
					// With a null XmlResolver, Load does not fetch external DTDs or entities
					// referenced by downloaded files.
					m_oOldTransformationScriptsUpdateTimestamp.XmlResolver = null;
					// This throws when no local timestamp exists yet. The catch leaves
					// bUpdateNotNeeded false, so the full repository is fetched.
					m_oOldTransformationScriptsUpdateTimestamp.Load(sOldXmlPath);

					m_oDownloadedTransformationScriptsUpdateTimestamp = new XmlDocument();
					m_oDownloadedTransformationScriptsUpdateTimestamp.XmlResolver = null;
					m_oDownloadedTransformationScriptsUpdateTimestamp.Load(sTempXmlPath);

					// The Value attributes are compared as plain strings. Any difference forces an
					// update, and a missing node throws, which also counts as an update.
					bUpdateNotNeeded = m_oDownloadedTransformationScriptsUpdateTimestamp.SelectSingleNode("TransformationScriptsUpdateTimestamp/Timestamp").Attributes["Value"].Value ==	m_oOldTransformationScriptsUpdateTimestamp.SelectSingleNode("TransformationScriptsUpdateTimestamp/Timestamp").Attributes["Value"].Value;
				}
			}
			catch(Exception err)
			{
				sReturnMsg = err.Message;
			}
			finally
			{
				//delete old situation and move new (possibly updated) situation to normal path
				if (bUpdateNotNeeded)
				{
					File.Delete(sTempXmlPath);
				}
				else
				{
						// The downloaded file replaces the local one. File.Move fails on an
						// existing target, hence the delete first. If the download failed, no temp
						// file exists and the local copy is kept.
						if (File.Exists(sOldXmlPath) && File.Exists(sTempXmlPath))
						{
							File.Delete(sOldXmlPath);
						}
						if (File.Exists(sTempXmlPath))
						{
							File.Move(sTempXmlPath, sOldXmlPath);
						}
				}
			}
			
			
			//if it is not yet triggerd if downloaded TransformationScripts xml-file is
			//identical to local counterpart, download whole EXE UpdateRespository anyway
			//so check against files in error file's 'needs updating' attribute
			//reset that attribute, however, at first to 'false'
			if (!bUpdateNotNeeded)
			{
				try
				{
					// The repository is fetched whenever the timestamps differ or the check itself
					// failed.
					sReturnMsg = clsDownloadUtility.DownloadFile(m_sBaseUrlForUpdate + (m_sBaseUrlForUpdate.EndsWith("/") ? "" : "/") + sXmlFileNameUpdate,sFullFileNamePath);
					if (""==sReturnMsg)
					{
						m_oFilesToUpdate = new XmlDocument();
						m_oFilesToUpdate.XmlResolver = null;
						m_oFilesToUpdate.Load(sFullFileNamePath);

						XmlAttribute attrib;	//used to reset individual attribute values
						foreach(XmlNodeList xnl in new XmlNodeList[]{XmlListOfFilesToUpdate, XmlListOfTablesToUpdate})
						{
							foreach(XmlNode xn in xnl)
							{
								// Append replaces any NeedsUpdating attribute already present in
								// the downloaded file, so every File and DatabaseTable node starts
								// as "False".
								attrib = m_oFilesToUpdate.CreateAttribute("NeedsUpdating");
								attrib.Value = "False";
								xn.Attributes.Append(attrib);
							}
						}
					}
				}
				catch(Exception err)
				{
					sReturnMsg = err.Message;
				}
			}
			// Only the last step's message is returned. A failed timestamp download followed by a
			// successful repository download gives an empty string.
			return sReturnMsg;
		}
	}
}
