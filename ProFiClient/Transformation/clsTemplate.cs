/*
 * Converts HTML input bytes into XML with HtmlAgilityPack, strips comment spans and some malformed
 * fragments from that XML, then runs the stored XSLT template over it and keeps the resulting
 * bytes. Extension objects and parameters added beforehand collect in one argument list that every
 * ApplyTemplate call reuses. Exceptions are caught and recorded as an error message, which is
 * cleared once read. The XML source and the XSLT are written to temporary files for each call and
 * deleted afterwards, except in debug mode, where the XML file is kept, its path is returned, and
 * no transform runs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using HtmlAgilityPack;

namespace calvoDor.ProFi.Transformation
{
	public class clsTemplate
	{
		#region Members
		private string m_sErrorMessage = "";
		private byte[] m_aTemplate;
		private byte[] m_aOutputData;
		private string m_sXMLTemporary = "";
		private XsltArgumentList m_oXsltArgs = new XsltArgumentList();
		#endregion

		#region Public Properties
		public byte[] Template
		{
			get{ return this.m_aTemplate; }
		}
		public byte[] OutputData
		{
			get{ return this.m_aOutputData; }
		}
		/// <summary>
		/// Returns the last recorded error and resets it, so a second read gives "" until another
		/// failure occurs.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				string sTemp = this.m_sErrorMessage;
				this.m_sErrorMessage = "";
				return sTemp;
			}
		}
		/// <summary>
		/// When this path is non-empty, ApplyTemplate copies the generated XML to it, overwriting
		/// any existing file.
		/// </summary>
		public string XMLTemporary
		{
			get{ return this.m_sXMLTemporary; }
			set{ this.m_sXMLTemporary = value; }
		}
		#endregion
		
		#region Constructors
		public clsTemplate(byte[] aTemplate)
		{
			this.m_aTemplate = aTemplate;
		}
		#endregion

		#region Methods
		public void RepairCommentsInXMLFile(string sFilePath, System.Text.Encoding oEnc)
		{
			StreamReader oReader = new StreamReader(sFilePath, oEnc);
			System.Text.StringBuilder oSb = new System.Text.StringBuilder(oReader.ReadToEnd());
			oReader.Close();
			oSb.Replace("<->", "&lt;-&gt;");
			oSb.Replace("</->", "");
			oSb.Replace("-=\"\"", "");

			// The first split piece comes before any "<!--", and each later piece begins inside a
			// comment, so the text up to and including its first "-->" is dropped. For example,
			// "a<!--x-->b" splits into "a" and "x-->b", giving "ab".
			int nIndex = 0;
			string sNextText = null;
			string [] sCommentIfClosingTags = oSb.ToString().Split(new string[] { "<!--" }, StringSplitOptions.None);
			foreach (string sTemp in sCommentIfClosingTags)
			{
				nIndex = sTemp.IndexOf("-->");
				if (nIndex >= 0)
					sNextText += sTemp.Substring(nIndex + 3);
				else
					sNextText += sTemp;
			}

			using (FileStream oFileStream = new FileStream(sFilePath, FileMode.Create, FileAccess.Write))
			{
				byte[] data = oEnc.GetBytes(sNextText);
				oFileStream.Write(data, 0, data.Length);
				oFileStream.Close();
			}
		}

		/// <summary>
		/// Returns true only when the transform ran and OutputData was filled. In debug mode it
		/// returns false, with sXMLSource set to the kept XML file.
		/// </summary>
		public bool ApplyTemplate(byte[] aInputData, System.Text.Encoding oEncoding, string sMainXSLTFile, bool bDebugXSLT, out string sXMLSource)
		{
			sXMLSource = "";
			bool bRetVal = false;
			clsDump.Dump("ApplyTemplate aInputData", aInputData, oEncoding);
			HtmlDocument oDoc = new HtmlDocument();

			oDoc.OptionWriteEmptyNodes = true;

			MemoryStream oInputStream = new MemoryStream(aInputData);
			string sTempXSLT = "";
			string sTempXMLSource = "";
			XslCompiledTransform oXslt = new XslCompiledTransform();
			MemoryStream oOutputStream = new MemoryStream();

			try
			{
				//--- Create the XmlDocument to be transformed from the html source
				sTempXMLSource = Path.GetTempFileName();
				oDoc.Load(oInputStream, oEncoding, true);
				oInputStream.Close();
				oDoc.OptionOutputAsXml = true;
				oDoc.Save(sTempXMLSource, oEncoding);
				//--- As two of the comments are not on a new lines - the first close comment <-> isn't formatted as XML so
				//--- only know way round problem is to remove comments from the generated body data !
				RepairCommentsInXMLFile(sTempXMLSource, oEncoding);
				//--- Set the XML source parameter that is return if the debug flag is set high.
				if (bDebugXSLT)
				{
					// The finally block skips deleting this file in debug mode, so the caller
					// receives a file that still exists.
					sXMLSource = sTempXMLSource;
				}
				else
				{
					clsDump.Dump(string.Format("ApplyTemplate sTempXMLSource {0}",sTempXMLSource), sTempXMLSource);
					//--- Save a temporary copy of the generated XML source to calculate all XPath references.
					if (m_sXMLTemporary.Length > 0) File.Copy(sTempXMLSource, m_sXMLTemporary, true);
					//--- Set up the XSLT transform for this report
					sTempXSLT = SaveTemporaryFile(m_aTemplate);
					// SaveTemporaryFile returns "" on failure after setting the error message, so
					// the method returns false without transforming.
					if (sTempXSLT.Length > 0)
					{
						oXslt.Load(sTempXSLT);
						oXslt.Transform(sTempXMLSource, this.m_oXsltArgs, oOutputStream);
						// The output is copied from the stream into a new array sized to the
						// stream's length.
						m_aOutputData = new byte[oOutputStream.Length];
						oOutputStream.Position = 0;
						oOutputStream.Read(m_aOutputData,0,m_aOutputData.Length);
						oOutputStream.Close();
						bRetVal = true;
					}
				}
			}
			catch(Exception ex)
			{
				m_sErrorMessage = string.Format("ApplyTemplate: {0}", ex.Message);
			}
			finally
			{
				// File.Exists is false for an empty path, so a file that was never created is
				// skipped, and delete errors are ignored.
				if (File.Exists(sTempXSLT))
				{ try { File.Delete(sTempXSLT); } catch {} }
				if ((File.Exists(sTempXMLSource)) && (!bDebugXSLT))
				{ try { File.Delete(sTempXMLSource); } catch {} }
				oOutputStream.Close();
				oInputStream.Close();
			}
			return bRetVal;
		}

		/// <summary>
		/// Registering a second object for the same namespace makes XsltArgumentList throw.
		/// </summary>
		public void AddExtensionObjectToXsltArgs(string sNamespaceUri, object oExtensionObject)
		{
			this.m_oXsltArgs.AddExtensionObject(sNamespaceUri, oExtensionObject);
		}

		public void AddParameterToXsltArgs(string sParamName, string sParamValue)
		{
			// Parameters use the empty namespace URI; adding the same name twice throws.
			this.m_oXsltArgs.AddParam(sParamName, "", sParamValue);
		}

		/// <summary>
		/// The caller must delete the returned file. On failure, any partly written file is removed
		/// and "" is returned.
		/// </summary>
		private string SaveTemporaryFile(byte[] aRaw)
		{
			string sRetVal = "";
			try
			{
				sRetVal = Path.GetTempFileName();
				using (FileStream oStream = File.Create(sRetVal))
				{
					oStream.Write(aRaw,0,aRaw.Length);
					oStream.Flush();
					oStream.Close();
				}
			}
			catch (Exception ex)
			{
				m_sErrorMessage = string.Format("SaveTemporaryFile: {0}", ex.Message);
				if ((sRetVal.Length > 0) && (File.Exists(sRetVal)))
					File.Delete(sRetVal);
				sRetVal = "";
			}
			return sRetVal;
		}
		#endregion
	}
}
