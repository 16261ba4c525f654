/*
 * Keeps local search results and their settings in a database reached through one shared
 * clsDatabase connection, and gives the client categories, sites, queries, user filters and
 * transformation scripts. SaveData is the main write path: each Result node of a ProFiData XML
 * document is cleaned by Converse, checked against stored results of the same query by
 * CheckResult, and then either updated or created as a clsDOMResult. Most reads build SQL text and
 * walk an OleDbDataReader, closing it when done. Failures are mostly not thrown but kept in
 * m_sErrorMessage, which ErrorMessage returns once and then clears, so callers should read it
 * right after the call they are checking.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Xml;
using System.Xml.Xsl;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

using calvoDor.ProFi.Storage.DOM;

namespace calvoDor.ProFi.Storage
{
	/// <summary>
	/// solution clsStorage incorporates all other classes (clsDatabase, DOM).
	/// Some functionality is implemented direct here, some is exposed for wrapper classes.
	/// </summary>
	public class clsStorage
	{
		//private members		
		private clsDatabase m_oDatabase;

		/// <summary>
		/// Holds the most recent failure text from this class or the database; a later failure
		/// overwrites an earlier one that was never read.
		/// </summary>
		private string m_sErrorMessage = "";
		public string ErrorMessage
		{
			get
			{
				// The message is cleared on read, so a second read returns "" until a new failure
				// is recorded.
				string sReturn = m_sErrorMessage;
				m_sErrorMessage = "";
				return sReturn; 
			}
		}


		
		/// <summary>
		/// Initializes and Opens a new database
		/// </summary>
		public clsStorage()
		{
			m_oDatabase = new clsDatabase();
			// Opening failures are not thrown; the database's message is copied here so the caller
			// can check ErrorMessage after constructing.
			m_sErrorMessage = m_oDatabase.ErrorMessage;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~clsStorage()
		{
			m_oDatabase.Close();			
		}

		/// <summary>
		/// Property for accessing DDOM database 
		/// </summary>
		public clsDatabase Database
		{
			get
			{
				return m_oDatabase;
			}
		}

		#region PREREQUISITES
		//vytahne kategorie serazene podle abecedy
		public clsCategoryStorageItem[] GetCategories()
		{
			clsDOMCategoryCollection oColl = new clsDOMCategoryCollection(m_oDatabase);

			ArrayList arlCategories = oColl.GetCategoryStorageCollection();

			clsCategoryStorageItem[] aReturnedArray = (clsCategoryStorageItem[])arlCategories.ToArray(typeof(clsCategoryStorageItem));
			// The returned array is sorted in place by Name.
			SortCollection(aReturnedArray);
			
			return aReturnedArray;
		}		

		//vytahne weby k dane kategorii serazene podle abecedy
		public clsSiteStorageItem[] GetSites(string sCategoryID)
		{
			clsDOMSiteCollection oColl = new clsDOMSiteCollection(m_oDatabase, sCategoryID);

			ArrayList arlSites = oColl.GetSiteStorageCollection();

			clsSiteStorageItem[] aReturnedArray = (clsSiteStorageItem[])arlSites.ToArray(typeof(clsSiteStorageItem));
			// Sites are returned in Name order, like the categories.
			SortCollection(aReturnedArray);

			return aReturnedArray;
		}

		/// <summary>
		/// Builds one row per category and site as object[] {site, category}. Categories and the
		/// sites inside each one come in Name order. A category with no sites still gets one row,
		/// {null, category}, so callers must allow a null site.
		/// </summary>
		public ArrayList GetAllSitesWithCategories()
		{
			ArrayList arlReturned = new ArrayList();
			clsCategoryStorageItem[] aCategories =  GetCategories();
			foreach (clsCategoryStorageItem oCat in aCategories)
			{
				clsSiteStorageItem[] aSites = GetSites(oCat.ID);
				if (aSites.Length>0)
				{
					foreach (clsSiteStorageItem oSite in aSites)
					{
						object[] aRow = {oSite, oCat};
						arlReturned.Add(aRow);
					}
				}
				else
				{
					object[] aRow = {null, oCat};
					arlReturned.Add(aRow);
				}
			}

			return arlReturned;
		}

		/// <summary>
		/// Runs a trivial query to see whether the database answers. OpenReader returning null
		/// means failure, and its message is copied into ErrorMessage.
		/// </summary>
		public bool Test()
		{
			bool bRtn = true;
			OleDbDataReader odr = m_oDatabase.OpenReader("select 1");
			if (odr==null)
			{
				m_sErrorMessage = m_oDatabase.ErrorMessage;
				bRtn = false;
			}
			else
			{
				odr.Close();
			}
			return bRtn;
		}

		#endregion
		
		#region SAVING DATA - PRIVATE METHODS

		/// <summary>
		/// Returns "" rather than null when the attribute is absent, so callers can Trim and
		/// Converse the result without a null check.
		/// </summary>
		private string GetAttributeValue(XmlNode oNode, string sAttrName)
		{
			if (oNode.Attributes[sAttrName]!=null)
				return oNode.Attributes[sAttrName].Value;
			else
				return "";
		}
		
		/// <summary>
		/// Stores each ProFiData/Results/Result node with a non-empty URL attribute as a result of
		/// oQuery at site sSiteID. sDuplicityCheckSettings chooses the duplicate key: the URL if it
		/// contains "tsmiCompareURL", the Name if it contains "tsmiCompareName", or both. A
		/// matching stored result is updated; otherwise a new one is created. An exception in one
		/// node is recorded and that node is skipped, and the method still returns true.
		/// </summary>
		public bool SaveData(clsDOMQuery oQuery, string sSiteID, XmlDocument oDoc, string sQueryID, string sDuplicityCheckSettings)
		{
			bool bRetVal = false;
				
			XmlNodeList aNodes = oDoc.SelectNodes("ProFiData/Results/Result");

			clsDOMSite oCurrentSite = new clsDOMSite(m_oDatabase, sSiteID);
			
			// Fallback date for an empty or unparsable Date attribute.
			DateTime DEFAULT_DATE = new DateTime(1900,01,01);

			// Numbers only the new results, in document order starting at 1; updated results keep
			// their stored number.
			int iResultNumber = 1;

			foreach (XmlNode oNode in aNodes)
			{
				try
				{
					if (GetAttributeValue( oNode, "URL").Trim().Length>0)
					{
					
						XmlAttribute oURLAttr = (XmlAttribute)oNode.Attributes["URL"];
						XmlAttribute oNAMEAttr = (XmlAttribute)oNode.Attributes["Name"];

						clsDOMResult oCurrentResult = null;

						string sURL = "";
						if (sDuplicityCheckSettings.Contains("tsmiCompareURL"))
						{
							sURL = Converse(oURLAttr.Value.Replace("http://" + oCurrentSite.URL + "/", ""));
						}
					
						string sRESName = "";
						if (sDuplicityCheckSettings.Contains("tsmiCompareName"))
						{
							sRESName = Converse(GetAttributeValue(oNode, "Name"));
						}					

						// Empty keys are passed when a check is not selected; with both empty,
						// CheckResult returns "" and every node creates a new result.
						string sResID = CheckResult(oQuery.ID, sURL, sRESName);
						if (sResID.Length>0)
						{
							oCurrentResult = new clsDOMResult(m_oDatabase, sResID);
						}
						else
						{
							oCurrentResult = new clsDOMResult(m_oDatabase); 
						}					

						oCurrentResult.URL = Converse(oURLAttr.Value.Replace("http://" + oCurrentSite.URL + "/", ""));
						
						oCurrentResult.Bonus = Converse(GetAttributeValue(oNode, "Bonus").Trim());

						oCurrentResult.Company = Converse(GetAttributeValue(oNode, "Company").Trim());
						
						oCurrentResult.Detail = Converse(GetAttributeValue(oNode, "Detail").Trim());
						
						if (sResID.Length==0)
						{
							oCurrentResult.ResultNumber = iResultNumber;
							iResultNumber++;
						}
						
						DateTime dPom = System.DateTime.Now;

						// "VČERA" gives one day before now and "DNES" gives now. Because of
						// ToUpper, case does not matter.
						if (Converse(GetAttributeValue(oNode, "Date")).ToUpper()=="VČERA")
						{
							dPom = System.DateTime.Now.AddDays(-1);
						}
						else if(Converse(GetAttributeValue(oNode, "Date")).ToUpper()=="DNES")
						{
							dPom = System.DateTime.Now;
						}
						else if(Converse(GetAttributeValue(oNode, "Date")).StartsWith("Před "))
						{
							string sPom = Converse(GetAttributeValue(oNode, "Date"));
							int i=5;
							while(sPom[i]!=' ') i++;
							int nDnu = Convert.ToInt32(sPom.Substring(5,i-5));
							dPom = System.DateTime.Now.AddDays(-nDnu);
						}
						else
						{
						
							if (Converse(GetAttributeValue(oNode, "Date")).Length>0)
							{
								try
								{
									// Other text is parsed with the current culture; a parse
									// failure falls back to DEFAULT_DATE.
									dPom = DateTime.Parse(Converse(GetAttributeValue(oNode, "Date")));
								}
								catch
								{
									dPom = DEFAULT_DATE;
								}
							}
							else
								dPom = DEFAULT_DATE;
						}
						
						oCurrentResult.Cena = ParsovatCenu(GetAttributeValue(oNode, "Cena"));

						oCurrentResult.Date = dPom;

						// Hit is reset to 0 on updated results as well as new ones.
						oCurrentResult.Hit = 0;

						oCurrentResult.Location = Converse(GetAttributeValue(oNode, "Location"));

						oCurrentResult.Name = Converse(GetAttributeValue(oNode, "Name"));
						
						oCurrentResult.Requirements = Converse(GetAttributeValue(oNode, "Requirements"));

						oCurrentResult.Site = oCurrentSite;

						oCurrentResult.Query = oQuery;
					
						// Update and insert are chosen by whether CheckResult found an ID.
						if (sResID.Length>0)
						{
							oCurrentResult.Save();
						}
						else
						{
							oCurrentResult.Create();
						}
					}
				}
				catch (Exception err)
				{
					m_sErrorMessage = err.Message;
					Trace.WriteLine("clsStorage.SaveData:" + err.Message);
				}
			}

			bRetVal = true;

			return bRetVal;
		}

		/// <summary>
		/// Turns price text into a decimal, giving 0 for null, empty or unparsable input. Text
		/// starting with "$" loses "$", spaces and commas, and "." becomes ",": "$1,234.50" becomes
		/// "1234,50". Other text loses spaces and dots: "12 500 Kč" becomes "12500Kč".
		/// </summary>
		private decimal ParsovatCenu(string sCena)
		{
			if (sCena == null || sCena == "")
				return 0;

			if (sCena.StartsWith("$"))
			{
				sCena = sCena.Replace("$","").Replace(" ","").Replace(",","").Replace(".",",");
			}
			else
			{
				sCena = sCena.Replace(" ","").Replace(".","");
			}
		
			// Removes characters in the ranges A–Ž and a–ž and the characters '&', ';' and '-', so
			// "12500Kč" becomes "12500".
			Regex rgxCena = new Regex("[A-Ža-ž&&;&&-]");
			sCena = rgxCena.Replace(sCena,"");

			decimal dCena = 0m;

			try
			{
				// Convert.ToDecimal uses the current culture, so "1234,50" gives 1234.50 only
				// where the decimal separator is a comma.
				dCena = Convert.ToDecimal(sCena);
			}
			catch
			{
			}

			return dCena;

		}
		
		/// <summary>
		/// Removes "&amp;nbsp;", newlines, NUL and tabs, trims, and then decodes the remaining HTML
		/// entities, so "&amp;amp; Co&amp;nbsp;" becomes "&amp; Co". A null value throws.
		/// </summary>
		private string Converse(string sValue)
		{
			return HttpUtility.HtmlDecode(sValue.Replace("&nbsp;","").Replace("\n","").Replace("\0","").Replace("\t","").Trim());
		}

		/// <summary>
		/// Returns the ID of the first stored result of the query whose RES_URL and/or RES_NAME
		/// equal the given non-empty values, or "" when there is no match or both keys are empty.
		/// Single quotes are doubled inside the literals.
		/// </summary>
		private string CheckResult(string sQueryID, string sURL, string sName)
		{
			string sRetVal = "";
			
			if (sURL=="" && sName=="") return sRetVal;
			
			clsDOMResultCollection oCollection = new clsDOMResultCollection(m_oDatabase, sQueryID);

			StringBuilder sbFilter = new StringBuilder("");

			if (sURL!="")
			{
				sbFilter.Append( " RES_URL = '" + sURL.Replace("'", "''") + "'" );
			}

			if (sName!="")
			{
				sbFilter.Append( (sbFilter.ToString() == "" ? "" : " AND ")
							+ " RES_NAME = '" 
							+ sName.Replace("'", "''")
							+ "'");
			}

			ArrayList arlItem = oCollection.GetStorageCollection(sbFilter.ToString());

			if (arlItem.Count>0)
			{
				sRetVal = ((clsStorageItem)arlItem[0]).ID;
			}
			
			return sRetVal;

		}
		#endregion
	
		#region SHARED
		/// <summary>
		/// Counts the actions named sActionName for the site, leaving out null entries the
		/// collection returns.
		/// </summary>
		public int GetNumberOfActions(string sSiteID, string sActionName)
		{
			int iRetVal = 0;
			clsDOMActionCollection arColl = new clsDOMActionCollection(m_oDatabase, sSiteID);

			ArrayList arlActions = arColl.GetAllObjects(sActionName);

			foreach (clsDOMAction oItem in arlActions)
			{
				if (oItem != null)
				{
					iRetVal++;
				}
			}
			return iRetVal;
		}


		/// <summary>
		/// Loads the main XSLT script of each action named sActionName for the site, from a folder
		/// under the user's ApplicationData named by site and action. arlActions is replaced with
		/// the full action list. The returned byte arrays and arlMainXSLTFiles are added together,
		/// so they stay index-aligned, but a file that fails to load is left out of both. They can
		/// therefore be shorter than arlActions.
		/// </summary>
		public ArrayList GetActionTemplates(string sSiteID, string sActionName, ref ArrayList arlActions, out ArrayList arlMainXSLTFiles)
		{
			arlMainXSLTFiles = new ArrayList();
			ArrayList arlRetVal = new ArrayList();
			byte[] oData = new byte[0];
			clsDOMActionCollection arColl = new clsDOMActionCollection(m_oDatabase, sSiteID);

			arlActions = arColl.GetAllObjects(sActionName);
			
			foreach (clsDOMAction oItem in arlActions)
			{
				if (oItem!=null)
				{
					string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
								   "\\Professional Web Orchestra\\TransformationScripts\\" +
								   oItem.Site.Name +
								   "\\" +
								   oItem.Name +
								   "\\" + 
								   oItem.Name + ".xslt";
					try
					{
						FileStream fs = File.OpenRead ( sPath );
						oData = new byte [fs.Length];
						fs.Read (oData, 0, oData.Length);
						fs.Close ();
						arlMainXSLTFiles.Add(sPath);
						arlRetVal.Add (oData);
					}
					catch (Exception err)
					{
						// A load failure shows a modal message box and the loop continues.
						MessageBox.Show("Chyba při načítání transformačního skriptu:\n" + sPath + "\n" + err.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
				else
				{
					// A null entry only records a message, and processing goes on with the
					// remaining actions.
					m_sErrorMessage = String.Format("GetActionTemplate: Cannot find action '{0}' for site {1}", sActionName, sSiteID);
				}
			}
			return arlRetVal;
		}
		
		/// <summary>
		/// Returns a clsInputControl for each input control defined for the category, joined to its
		/// control type. GuidLiteral throws on a category ID that is not a GUID. A reader failure
		/// gives an empty list.
		/// </summary>
		public ArrayList GetParametersForCategory(string sCatID)
		{
			ArrayList arlRetVal = new ArrayList();

			string sSQL = "SELECT Input_Controls.*, Input_Controls_Types.* " +
				"FROM Input_Controls INNER JOIN Input_Controls_Types ON " +
				"Input_Controls.IC_CONTROL = Input_Controls_Types.CO_ID " +
				"WHERE IC_CAT_ID = " + GuidLiteral(sCatID);
			OleDbDataReader odrParams = m_oDatabase.OpenReader(sSQL);
			if (odrParams != null)
			{	
				while (odrParams.Read())
				{
					arlRetVal.Add(
						new clsInputControl(
							odrParams["CO_NAME"].ToString(),
							odrParams["CO_TYPE"].ToString(),
							odrParams["IC_TITLE"].ToString(),
							Convert.ToInt32(odrParams["IC_ORDER"].ToString()),
							Convert.ToInt32(odrParams["IC_TAB"].ToString()),
							false,
							odrParams["IC_CONTROL"].ToString())
						);
				}
				odrParams.Close();
			}
			return arlRetVal;
		}

		/// <summary>
		/// Looks up how the input control sIC_ID is sent to site sSiteID. Only the first matching
		/// row is used, and every out value stays "" when there is none or the reader fails.
		/// </summary>
		public void FindRequestParameterInfo(string sIC_ID, string sSiteID, out string sRP_WORD, out string sRP_METHOD, out string sRP_ENCODING, out string sRP_CONCAT, out string sRP_CONCAT_CODE)
		{
			sRP_WORD = "";
			sRP_METHOD = "";
			sRP_ENCODING = "";
			sRP_CONCAT ="";
			sRP_CONCAT_CODE = "";

			string sSQL= "SELECT RP_IC_ID, RP_SIT_ID, RP_WORD, RP_METHOD, RP_ENCODING, RP_CONCAT, RP_CONCAT_CODE " +
				"FROM Input_Controls INNER JOIN Request_Parameters ON " +
				"Input_Controls.IC_ID = Request_Parameters.RP_IC_ID " +
				"WHERE IC_CONTROL = " + GuidLiteral(sIC_ID) + " AND " +
				"RP_SIT_ID = '" + (sSiteID == null ? null : sSiteID.Replace("'", "''")) + "'";

			OleDbDataReader odrRP = m_oDatabase.OpenReader(sSQL);
			if (odrRP!=null && odrRP.Read())
			{
				sRP_WORD = odrRP["RP_WORD"].ToString();
				sRP_METHOD = odrRP["RP_METHOD"].ToString();
				sRP_ENCODING = odrRP["RP_ENCODING"].ToString();
				sRP_CONCAT = odrRP["RP_CONCAT"].ToString();
				sRP_CONCAT_CODE = odrRP["RP_CONCAT_CODE"].ToString();
			}
			if (odrRP != null)
				odrRP.Close();
		}

		/// <summary>
		/// Returns the catalog properties of an input control as clsStorageItem (ID, name), ordered
		/// by name.
		/// </summary>
		public System.Collections.ArrayList GetFilters(string sIC_ID)
		{
			string sSQL = "select CPR_ID,CPR_NAME from [Catalog_Property] " +
				"where CPR_IC_ID = " + GuidLiteral(sIC_ID) + " ORDER BY CPR_NAME";
			
			ArrayList arlItems = new ArrayList();

			OleDbDataReader odrPom = m_oDatabase.OpenReader(sSQL);
			if (odrPom != null)
			{	
				while (odrPom.Read())
				{
					arlItems.Add(
						new clsStorageItem(odrPom["CPR_ID"].ToString(), odrPom["CPR_NAME"].ToString())
						);
				}
				odrPom.Close();
			}
			return arlItems;

		}

		#endregion
	
		#region APPLICATION
		
		/// <summary>
		/// Gets the user's favourite query for a category, creating it if none exists. aCategory
		/// must hold the category ID at index 0 and its name at index 1; the name becomes the
		/// description of a new query. Of several matches, the first returned is used.
		/// </summary>
		public clsDOMQuery GetFavoriteQueryByCategory(string sUID, string[] aCategory)
		{
			clsDOMQuery retVal = null;
			
			clsDOMQueryCollection oCollection =  new clsDOMQueryCollection(m_oDatabase,"");
			
			ArrayList arlQueriesStorage = 
				oCollection.GetStorageCollection("USR_ID = " + GuidLiteral(sUID) + " AND QRY_FAV = 1 AND QRY_CAT_ID = " + GuidLiteral(aCategory[0]));	
			
			if (arlQueriesStorage.Count>0)
			{
				retVal = new clsDOMQuery(m_oDatabase, ((clsStorageItem)arlQueriesStorage[0]).ID);
			}
			else
			{
				retVal = new clsDOMQuery(m_oDatabase);
				retVal.UserID = sUID;
				retVal.Category = aCategory;
				retVal.QueryType = 1;
				retVal.Description = aCategory[1];
				retVal.Ready = true;
				retVal.Settings = "";
				retVal.CreateXMLParameters();
				retVal.Create();
			}

			return retVal;
		}

		/// <summary>
		/// Lists the user's ready queries with their category name and stored result count. A
		/// reader failure or exception leaves a message and returns the rows read so far.
		/// </summary>
		public ArrayList GetQueries(string sUID)
		{
			ArrayList oRetVal = new ArrayList();
			
			OleDbDataReader oReader = null;
			
			try
			{
				string sSQL = @"SELECT QRY_ID, QRY_NAME, USR_ID, QRY_CREATED, QRY_DESCRIPTION, QRY_CAT_ID, CAT_ID, QRY_FAV, QRY_READY, CAT_NAME, (SELECT COUNT(*) FROM Result WHERE Result.RES_QRY_ID = Query.QRY_ID) AS NUM_RESULTS FROM Query INNER JOIN Category ON Query.QRY_CAT_ID = Category.CAT_ID WHERE USR_ID = " + GuidLiteral(sUID) + " AND QRY_READY = true";	
				oReader = m_oDatabase.OpenReader(sSQL);
				if (oReader!=null)
				{
					while (oReader.Read())
					{
						clsDOMQuery oItem = new clsDOMQuery(m_oDatabase, oReader["QRY_ID"].ToString());
						// QueryType is taken from the QRY_FAV column.
						oItem.QueryType = Convert.ToInt32(oReader["QRY_FAV"]);
						oItem.Name = oReader["QRY_NAME"].ToString();
						oItem.Created = (DateTime)oReader["QRY_CREATED"];
						oItem.Description = oReader["QRY_DESCRIPTION"].ToString();
						oItem.CatID = oReader["QRY_CAT_ID"].ToString();
						oItem.Category[1] = oReader["CAT_NAME"].ToString();
						oItem.NumberOfResults = Convert.ToInt32(oReader["NUM_RESULTS"]);
						oRetVal.Add(oItem);
					}
				}
				else
				{
					m_sErrorMessage = String.Format("Error in GetResults: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch (Exception err)
			{
				m_sErrorMessage = String.Format("Error in GetResults: {0} ", err.Message);
			}
			finally
			{
				if (oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}

			return oRetVal;
		}

		/// <summary>
		/// Loads every filter of the user as a clsDOMUserFilter. Errors are handled as in
		/// GetQueries, so on failure the array may be empty or partial.
		/// </summary>
		public clsDOMUserFilter[] GetUserFilters(string sUID)
		{
			ArrayList oRetVal = new ArrayList();
			
			OleDbDataReader oReader = null;
			
			try
			{
				string sSQL = @"SELECT FLT_ID, FLT_DELETE_RESULTS, FLT_ITEMS_TO_KEEP, FLT_CASE_SENSITIVE, FLT_USR_ID, FLT_NAME FROM [UserFilters] WHERE FLT_USR_ID = " + GuidLiteral(sUID);	
				oReader = m_oDatabase.OpenReader(sSQL);
				if (oReader!=null)
				{
					while (oReader.Read())
					{
						clsDOMUserFilter oItem = new clsDOMUserFilter(m_oDatabase, oReader["FLT_ID"].ToString());
						oItem.DeleteResults = Convert.ToBoolean(oReader["FLT_DELETE_RESULTS"]);
						oItem.ItemsToKeep = oReader["FLT_ITEMS_TO_KEEP"].ToString();
						oItem.CaseSensitive = Convert.ToBoolean(oReader["FLT_CASE_SENSITIVE"]);
						oItem.UserID = oReader["FLT_USR_ID"].ToString();
						oItem.Name = oReader["FLT_NAME"].ToString();
						oRetVal.Add(oItem);
					}
				}
				else
				{
					m_sErrorMessage = String.Format("Error in GetUserFilters: {0} ", m_oDatabase.ErrorMessage);
				}
			}
			catch (Exception err)
			{
				m_sErrorMessage = String.Format("Error in GetUserFilters: {0} ", err.Message);
			}
			finally
			{
				if (oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}
			


			return (clsDOMUserFilter[])oRetVal.ToArray(typeof(clsDOMUserFilter));
		}

		public void DeleteAllFilterWords(string sUserFilterID)
		{
			// Quotes are doubled, but the ID is not checked to be a GUID here.
			m_oDatabase.Execute("DELETE FROM UserFilterWords WHERE UFW_FLT_ID = '" + (sUserFilterID == null ? null : sUserFilterID.Replace("'", "''")) + "'");
		}


		public ArrayList GetResult(string sQueryID)
		{
			clsDOMResultCollection oCollection = new clsDOMResultCollection(m_oDatabase, sQueryID, false);
			ArrayList arlItem = oCollection.GetResults();
			return arlItem;
		}

		
		public clsDOMUserFilterWord[] GetFilterWordArray(string sUserFilterID)
		{
			clsDOMUserFilterWordCollection oCollection = new clsDOMUserFilterWordCollection(m_oDatabase, sUserFilterID, false);
			return oCollection.GetFilterWords();
		}


		public void SetAllResultsVisible(string sQueryID)
		{
			// Builds the braced GUID form by hand rather than through GuidLiteral, so an ID that
			// is not a GUID is not rejected before the update runs.
			m_oDatabase.Execute(String.Format("UPDATE Result SET RES_VISIBLE = true WHERE RES_QRY_ID = '{0}'", "{" + (sQueryID == null ? null : sQueryID.Replace("'", "''")) + "}"));
		}

		public void Close()
		{
			m_oDatabase.Close();
		}
		
		public clsDOMQuery GetQuery(string sQueryID)
		{
			return new clsDOMQuery(m_oDatabase, sQueryID);
		}
		
		#endregion
		
		#region Private methods
		/// <summary>
		/// Sorts aColl in place by Name. Array.Sort(keys, items) reorders the items together with
		/// their names, using the default culture-sensitive string comparison.
		/// </summary>
		private void SortCollection(clsStorageItem[] aColl)
		{
			ArrayList arlHelp = new ArrayList();
			
			foreach (clsStorageItem oItem in aColl)
			{
				arlHelp.Add(oItem.Name);
			}
			string[] aTitles = (string[])arlHelp.ToArray(typeof(string));
			Array.Sort(aTitles, aColl);
		}

		/// <summary>
		/// Formats an ID as a braced GUID such as "{…}" for SQL literals. Input that is not a GUID
		/// throws FormatException, and null throws.
		/// </summary>
		private static string GuidLiteral(string sID)
		{
			return new Guid(sID).ToString("B");
		}

		#endregion
	
		#region Filtry k vysledkum dotazu

		/// <summary>
		/// True when at least one association row links the filter to the query. Errors, including
		/// an ID that is not a GUID, are recorded and give false.
		/// </summary>
		public bool IsFilterSelectedForQuery(string sUserFilterID, string sQueryID)
		{
			bool bResult = false;

			OleDbDataReader oReader = null;

			try
			{
				string sSQL = "SELECT * FROM [AssocQueryFilter] WHERE " +
					"AQF_QRY_ID = " + GuidLiteral(sQueryID) + " AND " +
					"AQF_FLT_ID = " + GuidLiteral(sUserFilterID);
				
				oReader = m_oDatabase.OpenReader(sSQL);

				if (oReader != null)
				{
					bResult = oReader.Read();
				}
			}
			catch (Exception err)
			{
				m_sErrorMessage = String.Format("Error in IsFilterSelectedForQuery: {0} ", err.Message); 
			}
			finally
			{
				if (oReader != null && !oReader.IsClosed)
				{
					oReader.Close();
				}
			}

			return bResult;
		}

		public void ConnectFilterWithQuery(string sUserFilterID, string sQueryID)
		{
			// Checking first keeps a second identical association row from being inserted.
			if (!this.IsFilterSelectedForQuery(sUserFilterID, sQueryID))
			{
				m_oDatabase.Execute(
					"INSERT INTO [AssocQueryFilter] (AQF_QRY_ID,AQF_FLT_ID) " +
						"VALUES (" + GuidLiteral(sQueryID) + ", " + GuidLiteral(sUserFilterID) + ")");
			}
		}

		public void DisconnectFilterFromQuery(string sUserFilterID, string sQueryID)
		{
			m_oDatabase.Execute(
				"DELETE FROM [AssocQueryFilter] " +
					"WHERE AQF_QRY_ID = " + GuidLiteral(sQueryID) + " " +
					"AND AQF_FLT_ID = " + GuidLiteral(sUserFilterID));
		}

		public void DisconnectAllFiltersFromQuery(string sQueryID)
		{
			m_oDatabase.Execute("DELETE FROM [AssocQueryFilter] WHERE AQF_QRY_ID = " + GuidLiteral(sQueryID));
		}

		/// <summary>
		/// Removes the filter's links to every query, for example before the filter itself is
		/// deleted.
		/// </summary>
		public void DisconnectFilterFromAllQueries(string sUserFilterID)
		{
			m_oDatabase.Execute("DELETE FROM [AssocQueryFilter] WHERE AQF_FLT_ID = " + GuidLiteral(sUserFilterID));
		}
		#endregion
	}	
}
