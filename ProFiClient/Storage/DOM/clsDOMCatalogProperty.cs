/*
 * Maps one Catalog_Property row to an object with an integer type and an optional parent of the
 * same class. InitInternal adds the two extra columns after the base columns. Save and Create copy
 * the fields into those columns before the base writes them, and Load copies them back only when
 * the base load succeeds.
 */
using System;

namespace calvoDor.ProFi.Storage.DOM
{
    /// <summary>
    /// Summary description for clsDOMCatalogProperty.
    /// </summary>
    public class clsDOMCatalogProperty : clsDOMObject
    {
        private int m_nType;
        /// <summary>
        /// Null means no parent; it is stored as a null CPR_PARENT_ID.
        /// </summary>
        private clsDOMCatalogProperty m_oParent;

        #region PROPERTIES
        public int Type
        {
            get { return m_nType; }
            set { m_bIsChanged = true; m_nType = value; }
        }

        public clsDOMCatalogProperty Parent
        {
            get { return m_oParent; }
            set { m_bIsChanged = true; m_oParent = value; }
        }
        #endregion

        #region INIT
        public clsDOMCatalogProperty(clsDatabase oDatabase) : base(oDatabase)
        {

        }

        public clsDOMCatalogProperty(clsDatabase oDatabase, string sID) : base(oDatabase, sID)
        {

        }

        protected override void InitInternal()
        {
            m_sPKPrefix = "CPR";
            m_sTableName = "Catalog_Property";

            // The base call must run before the two extra columns are added, since it sets up the
            // shared column list using the prefix and table name set just above.
            base.InitInternal();

            m_oColumns.Add(new clsDOMObjectColumn(m_sPKPrefix + "_TYPE", System.Type.GetType("System.Int32")));
            // The column name is written out literally; with the "CPR" prefix it matches
            // m_sPKPrefix + "_PARENT_ID", but it will not follow a change of prefix.
            m_oColumns.Add(new clsDOMObjectColumn("CPR_PARENT_ID", System.Type.GetType("System.Guid")));
        }
        #endregion

        #region IO
        /// <summary>
        /// The field values must be copied into the columns here, because the setters only set
        /// m_bIsChanged and do not touch the columns.
        /// </summary>
        public override bool Save(string sID)
        {
            m_oColumns[m_sPKPrefix + "_TYPE"].Value = m_nType;

            // Only the parent's ID is written, so saving a child does not save its parent.
            if (m_oParent != null)
                m_oColumns["CPR_PARENT_ID"].Value = m_oParent.ID;
            else
                m_oColumns["CPR_PARENT_ID"].Value = null;

            return base.Save(sID);
        }

        public override bool Create(string sID)
        {
            m_oColumns[m_sPKPrefix + "_TYPE"].Value = m_nType;

            if (m_oParent != null)
                m_oColumns["CPR_PARENT_ID"].Value = m_oParent.ID;
            else
                m_oColumns["CPR_PARENT_ID"].Value = null;

            return base.Create(sID);
        }


        /// <summary>
        /// The fields change only when the base load returns true; on failure they keep their
        /// previous values.
        /// </summary>
        public override bool Load(string sID)
        {
            bool b = base.Load(sID);

            if (b)
            {
                // Convert.ToInt32 turns a null value into 0.
                m_nType = Convert.ToInt32(m_oColumns[m_sPKPrefix + "_TYPE"].Value);

                if (m_oColumns["CPR_PARENT_ID"].Value == null)
                    m_oParent = null;
                else
                    m_oParent = new clsDOMCatalogProperty(m_oDatabase, m_oColumns["CPR_PARENT_ID"].Value.ToString());
            }

            return b;
        }

        #endregion
    }
}
