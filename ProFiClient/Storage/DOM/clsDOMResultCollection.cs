/*
 * Represents the results of one query, whose ID is held in m_sFKID. The indexer builds one result
 * entity per call through GetObject. GetResults reads all visible results of the query in a single
 * select joined with Site, filling each entity and its site name straight from the reader instead
 * of loading them one by one.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.IO;
using System.Drawing;
namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMResultCollection.
	/// </summary>
	public class clsDOMResultCollection : clsDOMObjectCollection
	{
		#region Indexers
		public clsDOMResult this[string sID] 
		{
			get { return (clsDOMResult)this.GetObject(sID); }
		}
		#endregion

		#region Constructors
		public clsDOMResultCollection(clsDatabase oDatabase, string sFKID) : base(oDatabase, sFKID)
		{
		}
		public clsDOMResultCollection(clsDatabase oDatabase, string sFKID, bool bLoad) : base(oDatabase, sFKID, bLoad)
		{
		}

		#endregion

		protected override void InitInternal()
		{
			// The "RES_QRY" prefix is the start of the RES_QRY_ID column that GetResults filters
			// on.
			m_sFKPrefix = "RES_QRY";
			m_sPKPrefix = "RES";
			m_sTableName = "Result";
		}

		protected override clsDOMObject GetObject(string sID)
		{
			return new clsDOMResult(m_oDatabase, sID);
		}

		//***************************************
		//***************************************
		//	Base Calss Override
		//***************************************
		//***************************************
		public override bool Add(clsDOMObject oObject)
		{			
			return base.Add (oObject);
		}

		public ArrayList GetResults()
		{
			ArrayList aSRC = new ArrayList();
			OleDbDataReader rdr = null;

			try
			{
				string sSQLSelectQuery = "SELECT RES_ID, RES_NAME, RES_COMPANY, RES_LOCATION, RES_DATE, RES_BONUS, RES_DETAIL, RES_REQUIREMENTS, RES_URL, RES_REVISION, RES_NUMBER, RES_QRY_ID, RES_SIT_ID, RES_HIT, RES_VISIBLE, RES_CENA, RES_NOTE,[Site].SIT_NAME, RES_THUMBNAIL FROM [Result] inner join [Site] on [Result].RES_SIT_ID = [Site].SIT_ID where RES_QRY_ID = {0} AND RES_VISIBLE ORDER BY RES_NUMBER";
				// The query ID is parsed as a Guid and wrapped in braces inside the argument, so
				// string.Format leaves them as literal text. A value that is not a Guid throws
				// FormatException, which the catch turns into an error message.
				rdr = m_oDatabase.OpenReader(string.Format(sSQLSelectQuery, "{" + new Guid(m_sFKID).ToString() + "}"));
				if(rdr != null)
				{
					while(rdr.Read())
					{
						// Entities are filled through their setters, so each comes back flagged as
						// changed. Query is not set, so Save or Create on these objects returns
						// false until it is assigned.
						clsDOMResult oSRI = new clsDOMResult(m_oDatabase);
						oSRI.SetID(rdr["RES_ID"].ToString());
						oSRI.Bonus = rdr["RES_BONUS"].ToString();
						oSRI.Detail = rdr["RES_DETAIL"].ToString();
						oSRI.Company = rdr["RES_COMPANY"].ToString();
						oSRI.Date = (DateTime)rdr["RES_DATE"];
						// The direct casts need the hit and revision columns to be integers and
						// not DBNull. A failed cast ends the loop through the catch, which returns
						// the rows read so far.
						oSRI.Hit = (int)rdr["RES_HIT"];
						oSRI.Visible = (bool)rdr["RES_VISIBLE"];
						oSRI.Cena = Convert.ToDecimal(rdr["RES_CENA"]);
						oSRI.ResultNumber = Convert.ToInt32(rdr["RES_NUMBER"].ToString());
						oSRI.Location = rdr["RES_LOCATION"].ToString();
						oSRI.Name = rdr["RES_NAME"].ToString();
						oSRI.Note = rdr["RES_NOTE"].ToString();
						oSRI.Requirements = rdr["RES_REQUIREMENTS"].ToString();
						oSRI.Revision = (int)rdr["RES_REVISION"];
						oSRI.URL = rdr["RES_URL"].ToString();
						
						// Only the thumbnail is decoded here; RES_PICTURE is not selected, so
						// Picture stays null on these objects.
						if (!(rdr["RES_THUMBNAIL"] is DBNull))
						{
							MemoryStream stream = new MemoryStream(Convert.FromBase64String(rdr["RES_THUMBNAIL"] as string));
							oSRI.Thumbnail = (Bitmap)Image.FromStream(stream);
						}
						
						clsDOMSite oSite = new clsDOMSite(m_oDatabase, rdr["RES_SIT_ID"].ToString());
						oSite.Name = rdr["SIT_NAME"].ToString();
						oSRI.Site = oSite;
						aSRC.Add(oSRI);
					} 
				}
				else
				{
					m_sErrorMessage = string.Format("Error in {0}: {1} ", "GetResults", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception ex)
			{
                m_sErrorMessage = string.Format("Error in {0}: {1} ", "GetResults", ex.Message);
			}
			finally
			{
				// Always call Close when done reading.
				if(rdr!=null && !rdr.IsClosed)
				  rdr.Close();
			}
			return aSRC;
		}
	}
}
