/*
 * Collects values chosen in WinForms controls as (control name, ID, name) items, and turns them
 * into a Settings XML string along with a category tree node and its checked child nodes.
 * ImportXML rebuilds only the parameter items from such a string; the category and sources it
 * wrote are ignored on the way back. CategNode must be set before exporting.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;


namespace calvoDor.ProFi.Storage
{
    public class clsFormValueStorageItem
    {
        private string m_sControlName = "";
        public string ControlName { get { return m_sControlName; } }

        private string m_sID = "";
        public string ID { get { return m_sID; } }

        private string m_sName = "";
        public string Name { get { return m_sName; } }

        private string m_sIC_ID = "";
        /// <summary>
        /// Settable after construction, but not written by ExportXML or restored by ImportXML.
        /// </summary>
        public string IC_ID { get { return m_sIC_ID; } set { m_sIC_ID = value; } }

        public clsFormValueStorageItem(string sControlName, string sID, string sName)
        {
            m_sControlName = sControlName;
            m_sID = sID;
            m_sName = sName;
        }
    }

    public class clsFormQuerySettings
    {
        private ArrayList m_aFormValues;
        private TreeNode m_oCategNode;

        public ArrayList FormValues { get { return m_aFormValues; } }
        public TreeNode CategNode { get { return m_oCategNode; } set { m_oCategNode = value; } }

        public clsFormQuerySettings()
        {
            InitInternal();
        }

        /// <summary>
        /// Public, so calling it again throws away every value collected so far.
        /// </summary>
        public void InitInternal()
        {
            m_aFormValues = new ArrayList();
        }

        public void AddManually(string sControlName, string sID, string sName)
        {
            m_aFormValues.Add(new clsFormValueStorageItem(sControlName, sID, sName));
        }

        /// <summary>
        /// Appends to the existing values, so calling it twice for the same control records its
        /// values twice. Control types other than ListBox, ComboBox and TextBox add nothing.
        /// </summary>
        public void FillFromControl(Control ctrl)
        {
            string sControlName = ctrl.Name;

            if (ctrl is ListBox)
            {
                // Every selected item must be a clsStorageItem, or the foreach throws
                // InvalidCastException.
                foreach (clsStorageItem oItem in (ctrl as ListBox).SelectedItems)
                {
                    m_aFormValues.Add(new clsFormValueStorageItem(sControlName, oItem.ID, oItem.Name));
                }
            }
            else if (ctrl is ComboBox && (ctrl as ComboBox).SelectedIndex > 0)
            {
                clsStorageItem oItem = (ctrl as ComboBox).SelectedItem as clsStorageItem;
                // If the selected item is not a clsStorageItem, the as cast gives null and this
                // line throws NullReferenceException.
                m_aFormValues.Add(new clsFormValueStorageItem(sControlName, oItem.ID, oItem.Name));
            }
            else if (ctrl is TextBox && (ctrl as TextBox).Text != "")
            {
                // Free text has no ID, so the fixed marker "(text)" goes in the ID slot and the
                // text goes in the name slot.
                m_aFormValues.Add(new clsFormValueStorageItem(sControlName, "(text)", (ctrl as TextBox).Text));
            }
        }

        public string ExportXML()
        {
            string sCatID = "";
            // Same as the other overload, with the category ID thrown away.
            return ExportXML(out sCatID);
        }

        /// <summary>
        /// Writes Parameters, then Category (ID from the node's Name, Columns from its Tag), then
        /// Sources. Any exception inside the try is traced and an empty string is returned, but the
        /// sCatID line after the try still throws if CategNode is null.
        /// </summary>
        public string ExportXML(out string sCatID)
        {
            string sXML = "";

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode oRoot = xmlDoc.CreateElement("Settings");
                XmlAttribute oAttr = null;
                xmlDoc.AppendChild(oRoot);

                XmlNode oParamsNode = oRoot.AppendChild(xmlDoc.CreateElement("Parameters"));

                foreach (clsFormValueStorageItem oItem in m_aFormValues)
                {
                    XmlNode oParamNode = oParamsNode.AppendChild(xmlDoc.CreateElement("Parameter"));
                    oAttr = xmlDoc.CreateAttribute("ControlName");
                    oAttr.Value = oItem.ControlName;
                    oParamNode.Attributes.Append(oAttr);

                    oAttr = xmlDoc.CreateAttribute("ValueID");
                    oAttr.Value = oItem.ID;
                    oParamNode.Attributes.Append(oAttr);

                    oAttr = xmlDoc.CreateAttribute("ValueName");
                    oAttr.Value = oItem.Name;
                    oParamNode.Attributes.Append(oAttr);
                }

                XmlNode oCategNode = oRoot.AppendChild(xmlDoc.CreateElement("Category"));
                oAttr = xmlDoc.CreateAttribute("ID");
                oAttr.Value = m_oCategNode.Name;
                oCategNode.Attributes.Append(oAttr);

                oAttr = xmlDoc.CreateAttribute("Columns");
                oAttr.Value = m_oCategNode.Tag.ToString();
                oCategNode.Attributes.Append(oAttr);


                XmlNode oSourcesNode = oRoot.AppendChild(xmlDoc.CreateElement("Sources"));

                // Only direct children are looked at; if two of three child nodes are checked, two
                // Source elements are written.
                foreach (TreeNode oNode in m_oCategNode.Nodes)
                {
                    if (oNode.Checked)
                    {
                        XmlNode oSourceNode = oSourcesNode.AppendChild(xmlDoc.CreateElement("Source"));
                        oAttr = xmlDoc.CreateAttribute("ID");
                        oAttr.Value = oNode.Name;
                        oSourceNode.Attributes.Append(oAttr);
                    }
                }

                sXML = xmlDoc.OuterXml;
            }
            catch (Exception oException)
            {
                Trace.WriteLine(string.Format("clsFormQuerySettings.ExportXML: {0}", oException.Message));
            }

            sCatID = m_oCategNode.Name;

            return sXML;
        }

        public void ImportXML(string sXML)
        {
            // Clearing comes first, so a parse failure leaves the list empty, or partly filled if
            // a later element fails.
            m_aFormValues.Clear();

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Keeps parsing from fetching any external entities or DTD the string refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sXML);

                XmlNode oParamsNode = xmlDoc.SelectSingleNode("Settings/Parameters");
                foreach (XmlNode oParamNode in oParamsNode.ChildNodes)
                {
                    AddManually(oParamNode.Attributes["ControlName"].Value.ToString(), oParamNode.Attributes["ValueID"].Value.ToString(),  oParamNode.Attributes["ValueName"].Value.ToString());
                }
            }
            catch (Exception oException)
            {
                Trace.WriteLine(string.Format("clsFormQuerySettings.ImportXML: {0}", oException.Message));
            }
        }

    }
}
