/*
 * Gives typed access to Query rows. The collection is built over the Query table with an empty
 * foreign-key prefix, and each lookup returns a new clsDOMQuery. Adding goes straight through to
 * the base collection.
 */
namespace calvoDor.ProFi.Storage.DOM
{
    /// <summary>
    /// Summary description for clsDOMQueryCollection.
    /// </summary>
    public class clsDOMQueryCollection : clsDOMObjectCollection
    {
        public clsDOMQueryCollection(clsDatabase oDatabase, string sFKID) : base(oDatabase, sFKID)
        {

        }

        public clsDOMQueryCollection(clsDatabase oDatabase, string sFKID, bool bLoad) : base(oDatabase, sFKID, bLoad)
        {

        }

        protected override void InitInternal()
		{
            // With an empty foreign-key prefix, the FKID does not pick a prefixed foreign-key
            // column the way it does in the other collections.
            m_sFKPrefix = "";
            m_sPKPrefix = "QRY";
			m_sTableName = "Query";
		}

        protected override clsDOMObject GetObject(string sID)
		{
            // The query's ID constructor also parses its settings XML into the category, site and
            // parameter lists.
            return new clsDOMQuery(m_oDatabase, sID);
		}


        public new clsDOMQuery this[string sID]
        {
            get { return (clsDOMQuery)GetObject(sID); }
        }



		/// <summary>
		/// Adds no linking step of its own, unlike the Action collection.
		/// </summary>
		public override bool Add(clsDOMObject oObject)
		{
            return base.Add(oObject);
		}
    }
}
