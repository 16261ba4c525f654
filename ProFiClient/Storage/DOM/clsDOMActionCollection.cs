/*
 * Holds the Action records that belong to one site, keyed by the collection's FKID, and returns
 * them typed as clsDOMAction. It sets the base collection's table name and key prefixes, and its
 * lookups wrap the base versions with casts. Adding an action first links it to a clsDOMSite built
 * from the same FKID, then hands it to the base collection.
 */
using System;
using System.Collections;

namespace calvoDor.ProFi.Storage.DOM
{
    /// <summary>
    /// Summary description for clsDOMActionCollection.
    /// </summary>
    public class clsDOMActionCollection : clsDOMObjectCollection
    {
        public clsDOMActionCollection(clsDatabase oDatabase, string sFKID) : base(oDatabase, sFKID)
        {

        }

        public clsDOMActionCollection(clsDatabase oDatabase, string sFKID, bool bLoad) : base(oDatabase, sFKID, bLoad)
        {

        }

        protected override void InitInternal()
        {
            // Foreign-key prefix used by the base collection to filter rows by FKID; the
            // primary-key prefix and table follow.
            m_sFKPrefix = "SIT";
            m_sPKPrefix = "ACT";
            m_sTableName = "Action";
        }

        protected override clsDOMObject GetObject(string sID)
        {
            // Each call builds a fresh clsDOMAction from the ID, so two lookups of the same ID
            // give separate instances.
            return new clsDOMAction(m_oDatabase, sID);
        }

        public new clsDOMAction this[string sID]
        {
            get { return (clsDOMAction)GetObject(sID); }
        }

        public new clsDOMAction GetObjectByName(string sObjectName)
        {
            return (clsDOMAction)base.GetObjectByName(sObjectName);
        }

        public new ArrayList GetAllObjects()
        {
            return base.GetAllObjects();
        }

        public new ArrayList GetAllObjects(string sNameStartsWith)
        {
            return base.GetAllObjects(sNameStartsWith);
        }

        /// <summary>
        /// The cast means any object that is not a clsDOMAction throws InvalidCastException before
        /// anything is added.
        /// </summary>
        public override bool Add(clsDOMObject oObject)
        {
            ((clsDOMAction)oObject).Site = new clsDOMSite(m_oDatabase, this.FKID);
            return base.Add(oObject);
        }
    }
}
