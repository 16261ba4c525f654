/*
 * Holds one row of the Result table: scalar fields, references to the site and the query it
 * belongs to, and two bitmaps. Property setters flag the entity as changed. InitInternal declares
 * a column for each field. Save and Create copy every field into those columns and hand off to the
 * base only when both Site and Query are set. Load reads the columns back after the base has
 * filled them, decoding stored images from base64 text, and GetFieldValueByName lets callers fetch
 * a field by its column name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Data.OleDb;


namespace calvoDor.ProFi.Storage.DOM
{
	/// <summary>
	/// Summary description for clsDOMResult.
	/// </summary>
	public class clsDOMResult : clsDOMObject
	{
		private string m_sCompany = "";
		private string m_sLocation = "";
		/// <summary>
		/// Both dates default to the moment the object is constructed, so a new result saved
		/// without setting them records that time.
		/// </summary>
		private DateTime m_dDate = DateTime.Now;
		private string m_sDetail = "";
		private string m_sBonus = "";
		private string m_sRequirements = "";
		private string m_sURL = "";
		private int m_nHit = 0;
		private string m_sNote = "";
		private DateTime m_dCreated = DateTime.Now;
		private clsDOMQuery m_oQuery;
		private clsDOMSite m_oSite;
		private int m_iResultNumber = 0;
		private bool m_bVisible = true;
		/// <summary>
		/// Decimal amount stored in RES_CENA; zero until set or loaded.
		/// </summary>
		private decimal m_dCena = 0;
		/// <summary>
		/// Images start as null, and Load fills them only when the stored column is not DBNull.
		/// </summary>
		Bitmap m_bmThumbnail= null;
		Bitmap m_bmPicture= null;

		#region Properties
		public string Company
		{
			get{ return m_sCompany ; }
			set{ m_bIsChanged = true; m_sCompany = value; }
		}

		public string Location
		{
			get{ return m_sLocation ; }
			set{ m_bIsChanged = true; m_sLocation = value; }
		}

		public DateTime Date
		{
			get{ return m_dDate; }
			set{ m_bIsChanged = true; m_dDate = value; }
		}

		public string Detail
		{
			get{ return m_sDetail ; }
			set{ m_bIsChanged = true; m_sDetail = value; }
		}

		public string Bonus
		{
			get{ return m_sBonus ; }
			set{ m_bIsChanged = true; m_sBonus = value; }
		}

		public string URL
		{
			get{ return m_sURL ; }
			set{ m_bIsChanged = true; m_sURL = value; }
		}

		public string Requirements
		{
			get{ return m_sRequirements ; }
			set{ m_bIsChanged = true; m_sRequirements = value; }
		}

		public clsDOMQuery Query
		{
			get{ return m_oQuery ; }
			set{ m_bIsChanged = true; m_oQuery = value; }
		}

		public clsDOMSite Site
		{
			get{ return m_oSite ; }
			set{ m_bIsChanged = true; m_oSite = value; }
		}

		public int Hit
		{
			get{ return m_nHit ; }
			set{ m_bIsChanged = true; m_nHit = value; }
		}

		public string Note
		{
			get{ return m_sNote ; }
			set{ m_bIsChanged = true; m_sNote = value; }
		}

		public DateTime Created
		{
			get{ return m_dCreated ; }
			set{ m_bIsChanged = true; m_dCreated = value; }
		}

		public int ResultNumber
		{
			get{ return m_iResultNumber ; }
			set{ m_bIsChanged = true; m_iResultNumber = value; }
		}

		public bool Visible
		{
			get{ return m_bVisible ; }
			set{ m_bIsChanged = true; m_bVisible = value; }
		}

		public decimal Cena
		{
			get{ return m_dCena ; }
			set{ m_bIsChanged = true; m_dCena = value; }
		}

		/// <summary>
		/// Assigning a bitmap marks the result changed; the object is held by reference, not
		/// copied.
		/// </summary>
		public Bitmap Thumbnail
		{
			get{ return m_bmThumbnail; }
			set{ m_bIsChanged = true; m_bmThumbnail = value; }
		}

		public Bitmap Picture
		{
			get{ return m_bmPicture; }
			set{ m_bIsChanged = true; m_bmPicture = value; }
		}

		#endregion

		#region Constructors
		public clsDOMResult(clsDatabase oDatabase) : base(oDatabase) 
		{
		}

		public clsDOMResult(clsDatabase oDatabase, string sID) : base(oDatabase, sID) 
		{
		}
		#endregion

		protected override void InitInternal()
		{
			m_sPKPrefix = "RES";
			m_sTableName = "Result";
			// The prefix is set before the base call. The columns below derive from it, e.g. "RES"
			// + "_NUMBER" gives RES_NUMBER, while the site, query and image columns are named in
			// full.
			base.InitInternal();
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_NUMBER", Type.GetType("System.Int32")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_COMPANY", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_LOCATION", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DATE", Type.GetType("System.DateTime")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_BONUS", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_DETAIL", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_URL", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_REQUIREMENTS", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_NOTE", Type.GetType("System.String")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_HIT", Type.GetType("System.Int32")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CREATED", Type.GetType("System.DateTime")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_VISIBLE", Type.GetType("System.Boolean")));
			m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_CENA", Type.GetType("System.Decimal")));					
			m_oColumns.Add(new clsDOMObjectColumn("RES_SIT_ID", Type.GetType("System.Guid")));
			m_oColumns.Add(new clsDOMObjectColumn("RES_QRY_ID", Type.GetType("System.Guid")));
			// The image columns are typed as System.Object; the true argument makes Type.GetType
			// throw rather than return null if the name does not resolve.
			m_oColumns.Add(new clsDOMObjectColumn("RES_THUMBNAIL", Type.GetType("System.Object", true)));
			m_oColumns.Add(new clsDOMObjectColumn("RES_PICTURE", Type.GetType("System.Object", true)));

		}
		
		public override bool Save(string sID)
		{
			// Site is checked before Query, so when both are missing the message names Site. If
			// either is missing, no column is touched and false is returned.
			if(m_oSite != null) 
			{
				if(m_oQuery != null)
				{
					// Each field goes into the column of the same name, so a new field needs a
					// matching column in InitInternal, an assignment here and in Create, and a
					// read in Load.
					m_oColumns[m_sPKPrefix + "_NUMBER"].Value = m_iResultNumber;
					m_oColumns[m_sPKPrefix + "_COMPANY"].Value = m_sCompany;
					m_oColumns[m_sPKPrefix + "_LOCATION"].Value = m_sLocation;
					m_oColumns[m_sPKPrefix + "_DATE"].Value = m_dDate;
					m_oColumns[m_sPKPrefix + "_BONUS"].Value = m_sBonus;
					m_oColumns[m_sPKPrefix + "_DETAIL"].Value = m_sDetail;
					m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
					m_oColumns[m_sPKPrefix + "_REQUIREMENTS"].Value = m_sRequirements;
					m_oColumns[m_sPKPrefix + "_HIT"].Value = m_nHit;
					m_oColumns[m_sPKPrefix + "_NOTE"].Value = m_sNote;
					m_oColumns[m_sPKPrefix + "_CREATED"].Value = m_dCreated;
					m_oColumns[m_sPKPrefix + "_VISIBLE"].Value = m_bVisible;
					m_oColumns[m_sPKPrefix + "_CENA"].Value = m_dCena;
					// Only the IDs of the referenced site and query are stored, as the RES_SIT_ID
					// and RES_QRY_ID foreign keys.
					m_oColumns["RES_SIT_ID"].Value = m_oSite.ID;
					m_oColumns["RES_QRY_ID"].Value = m_oQuery.ID;
					m_oColumns["RES_THUMBNAIL"].Value = m_bmThumbnail;
					m_oColumns["RES_PICTURE"].Value = m_bmPicture;
					return base.Save(sID);
				}
				else
				{
					m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Query property not set!", m_sTableName, sID);
					return false;
				}
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot save entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}

		/// <summary>
		/// Same checks and column copying as Save, ending in base.Create instead of base.Save.
		/// </summary>
		public override bool Create(string sID)
		{
			if(m_oSite != null) 
			{
				if(m_oQuery != null)
				{
					m_oColumns[m_sPKPrefix + "_NUMBER"].Value = m_iResultNumber;
					m_oColumns[m_sPKPrefix + "_COMPANY"].Value = m_sCompany;
					m_oColumns[m_sPKPrefix + "_LOCATION"].Value = m_sLocation;
					m_oColumns[m_sPKPrefix + "_DATE"].Value = m_dDate;
					m_oColumns[m_sPKPrefix + "_BONUS"].Value = m_sBonus;
					m_oColumns[m_sPKPrefix + "_DETAIL"].Value = m_sDetail;
					m_oColumns[m_sPKPrefix + "_URL"].Value = m_sURL;
					m_oColumns[m_sPKPrefix + "_REQUIREMENTS"].Value = m_sRequirements;
					m_oColumns[m_sPKPrefix + "_HIT"].Value = m_nHit;
					m_oColumns[m_sPKPrefix + "_NOTE"].Value = m_sNote;
					m_oColumns[m_sPKPrefix + "_CREATED"].Value = m_dCreated;
					m_oColumns[m_sPKPrefix + "_VISIBLE"].Value = m_bVisible;
					m_oColumns[m_sPKPrefix + "_CENA"].Value = m_dCena;
					m_oColumns["RES_SIT_ID"].Value = m_oSite.ID;
					m_oColumns["RES_QRY_ID"].Value = m_oQuery.ID;
					m_oColumns["RES_THUMBNAIL"].Value = m_bmThumbnail;
					m_oColumns["RES_PICTURE"].Value = m_bmPicture;
					return base.Create(sID);
				}
				else
				{
					m_sErrorMessage = string.Format("Error Save : Cannot create entity {0} with id {1}. Query property not set!", m_sTableName, sID);
					return false;
				}
			}
			else
			{
				m_sErrorMessage = string.Format("Error Save : Cannot create entity {0} with id {1}. Site property not set!", m_sTableName, sID);
				return false;
			}
		}

		public override bool Load(string sID)
		{			
			bool bRes = base.Load (sID);
			if(bRes) 
			{
				// Convert handles the numeric and boolean columns. The DateTime casts throw
				// InvalidCastException if the stored value is DBNull.
				m_iResultNumber = Convert.ToInt32(m_oColumns[m_sPKPrefix + "_NUMBER"].Value);
				m_sCompany = m_oColumns[m_sPKPrefix + "_COMPANY"].Value.ToString();
				m_sLocation = m_oColumns[m_sPKPrefix + "_LOCATION"].Value.ToString();
				m_dDate = (DateTime)m_oColumns[m_sPKPrefix + "_DATE"].Value;
				m_sBonus = m_oColumns[m_sPKPrefix + "_BONUS"].Value.ToString();
				m_sDetail = m_oColumns[m_sPKPrefix + "_DETAIL"].Value.ToString();
				m_sURL = m_oColumns[m_sPKPrefix + "_URL"].Value.ToString();
				m_sRequirements = m_oColumns[m_sPKPrefix + "_REQUIREMENTS"].Value.ToString();
				// Site and query come back as new objects built from the stored IDs, not as the
				// instances that were saved.
				m_oSite = new clsDOMSite(m_oDatabase, m_oColumns["RES_SIT_ID"].Value.ToString());
				m_oQuery = new clsDOMQuery(m_oDatabase, m_oColumns["RES_QRY_ID"].Value.ToString());
				m_nHit = Convert.ToInt32(m_oColumns[m_sPKPrefix + "_HIT"].Value);
				m_sNote = m_oColumns[m_sPKPrefix + "_NOTE"].Value.ToString();
				m_dCreated = (DateTime)m_oColumns[m_sPKPrefix + "_CREATED"].Value;
				m_bVisible = Convert.ToBoolean(m_oColumns[m_sPKPrefix + "_VISIBLE"].Value);
				m_dCena = Convert.ToDecimal(m_oColumns[m_sPKPrefix + "_CENA"].Value);
				// A non-null image column must hold base64 text: as string gives null for any
				// other type, and Convert.FromBase64String then throws.
				if (!(m_oColumns["RES_THUMBNAIL"].Value is DBNull))
				{
					// The stream is left open because an image made by Image.FromStream needs its
					// stream for as long as the image is used.
					MemoryStream stream = new MemoryStream(Convert.FromBase64String(m_oColumns["RES_THUMBNAIL"].Value as string));
					m_bmThumbnail = (Bitmap)Image.FromStream(stream);
				}
				if (!(m_oColumns["RES_PICTURE"].Value is DBNull))
				{
					MemoryStream stream = new MemoryStream(Convert.FromBase64String(m_oColumns["RES_PICTURE"].Value as string));
					m_bmPicture = (Bitmap)Image.FromStream(stream);
				}			
			}
			return bRes;
		}
		
		/// <summary>
		/// Returns the in-memory value for a Result column name, or null for any name not listed.
		/// Names are matched exactly, case included.
		/// </summary>
		public object GetFieldValueByName(string sName)
		{
			switch(sName)
			{
				case "RES_ID" :
					return ID;
				case "RES_NAME" :
					return Name;
				// This case gives the site's name rather than its ID, and throws
				// NullReferenceException if Site is not set.
				case "RES_SIT_ID" :
					return m_oSite.Name;
				case "RES_COMPANY" :
					return m_sCompany;
				case "RES_LOCATION" :
					return m_sLocation;
				case "RES_DATE" :
					return m_dDate;
				case "RES_BONUS" :
					return m_sBonus;
				case "RES_DETAIL" :
					return m_sDetail;
				case "RES_URL" :
					return m_sURL;
				case "RES_REQUIREMENTS" :
					return m_sRequirements;
				case "RES_HIT" :
					return m_nHit;
				case "RES_NOTE" :
					return m_sNote;
				case "RES_CREATED" :
					return m_dCreated;
				// Unlike RES_SIT_ID, this returns the query's ID, and it also needs Query to be
				// set.
				case "RES_QRY_ID" :
					return m_oQuery.ID;
				case "RES_NUMBER" :
					return m_iResultNumber;
				case "RES_VISIBLE" :
					return m_bVisible;
				case "RES_CENA" :
					return m_dCena;
				case "RES_THUMBNAIL" :
					return m_bmThumbnail;
				case "RES_PICTURE" :
					return m_bmPicture;
				default : 
					return null;
			}
		}

	}
}
