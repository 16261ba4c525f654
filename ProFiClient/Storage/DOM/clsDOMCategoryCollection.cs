/*
 * Exposes the Category table as a collection. The indexer and GetObject build a category entity
 * for a given ID, and GetCategoryStorageCollection reads category rows through the shared database
 * into lightweight storage items. InitInternal supplies the empty foreign-key prefix, the CAT key
 * prefix and the table name.
 */
using System;
using System.Data.OleDb;
using System.Collections;

namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMCategoryCollection.
	/// </summary>
	public class clsDOMCategoryCollection : clsDOMObjectCollection
	{
		#region Indexers
		/// <summary>
		/// Each access builds a new clsDOMCategory through GetObject, so two reads of the same ID
		/// give two distinct objects.
		/// </summary>
		public clsDOMCategory this[string sID] 
		{
			get { return (clsDOMCategory)this.GetObject(sID); }
		}
		#endregion

		#region Constructors
		public clsDOMCategoryCollection(clsDatabase oDatabase) : base(oDatabase)
		{
		}

		#endregion

		protected override void InitInternal()
		{
			m_sFKPrefix = "";
			m_sPKPrefix = "CAT";
			m_sTableName = "Category";
		}

		protected override clsDOMObject GetObject(string sID)
		{
			return new clsDOMCategory(m_oDatabase, sID);
		}

		public override bool Add(clsDOMObject oObject)
		{			
			return base.Add (oObject);
		}

		/// <summary>
		/// Retrive a collection of category items
		/// </summary>
		public ArrayList GetCategoryStorageCollection()
		{
			ArrayList aCSC = new ArrayList();
			OleDbDataReader rdr = null;

			try
			{
				// Each row's first four columns are passed by position, so their order in the
				// select decides which item field gets which value.
				rdr = m_oDatabase.OpenReader(this.BuildSelectCategories(m_sFKID, ""));
				if(rdr != null)
				{
					while(rdr.Read())
					{
						aCSC.Add(new clsCategoryStorageItem(rdr[0].ToString(), rdr[1].ToString(), rdr[2].ToString(), rdr[3].ToString()));
					} 
				}
				else
				{
                    // A failure leaves the list empty or partly filled and records the reason in
                    // m_sErrorMessage instead of throwing.
                    m_sErrorMessage = string.Format("Error in {0}: {1} ", "GetStorageCollection", m_oDatabase.ErrorMessage);
				}
			}
			catch(Exception ex)
			{
				m_sErrorMessage = string.Format("Error in {0}: {1} ", "GetStorageCollection", ex.Message);
			}
			finally
			{
				// Always call Close when done reading.
				if(rdr!=null && !rdr.IsClosed)
				  rdr.Close();
			}
			return aCSC;
		}


	}
}
