/*
 * Holds a set of search choices and moves them between Windows Forms controls and an XML string.
 * The choices are keyword text, a personal agencies item, a branch, and lists of location, benefit
 * and business relation items. Set methods copy the current selection of a list box or combo box
 * into the fields. Get methods apply the stored items back to a control by matching IDs.
 * GetXMLSettings and SetXMLSettings write and read the same element layout, so the string from one
 * restores state through the other. GetSynonym separately reads a synonym name from the database.
 */
using System;
using System.Xml;
using System.Diagnostics;

namespace calvoDor.ProFi.Storage
{
	public class clsQuerySettings
	{
		public string Keywords
		{
			set { m_sKeywords = value; }
			get { return m_sKeywords; }
		}
		public clsStorageItem PersonalAgencies
		{
			set { m_oPersonalAgencies = value; }
			get { return m_oPersonalAgencies; }
		}
		public clsStorageItem Branch
		{
			get { return m_oBranch; }
		}
		public System.Collections.ArrayList Location
		{
			get { return m_oLocation; }
		}
		public System.Collections.ArrayList Benefit
		{
			get { return m_oBenefit; }
		}
		public System.Collections.ArrayList BusinessRelation
		{
			get { return m_oBusinessRelation; }
		}

		/// <summary>
		/// Every field starts non-null, with empty clsStorageItem values and empty lists, so
		/// GetXMLSettings can read IDs and names straight away.
		/// </summary>
		private string m_sKeywords = "";
		private clsStorageItem m_oPersonalAgencies = new clsStorageItem("", "");
		private System.Collections.ArrayList m_oLocation = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_oBenefit = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_oBusinessRelation = new System.Collections.ArrayList();
		private clsStorageItem m_oBranch = new clsStorageItem("", "");

		public clsQuerySettings()
		{}

		/// <summary>
		/// Replaces the whole stored list with the control's currently selected items. Each
		/// selected item must be a clsStorageItem, or the foreach cast throws InvalidCastException.
		/// </summary>
		public void SetLocation(System.Windows.Forms.ListBox oControl)
		{
			m_oLocation.Clear();

			foreach (clsStorageItem oItem in oControl.SelectedItems)
			{
				m_oLocation.Add(oItem);
			}
		}
		public void SetBenefit(System.Windows.Forms.ListBox oControl)
		{
			m_oBenefit.Clear();

			foreach (clsStorageItem oItem in oControl.SelectedItems)
			{
				m_oBenefit.Add(oItem);
			}
		}
		public void SetBusinessRelation(System.Windows.Forms.ListBox oControl)
		{
			m_oBusinessRelation.Clear();

			foreach (clsStorageItem oItem in oControl.SelectedItems)
			{
				m_oBusinessRelation.Add(oItem);
			}
		}
		/// <summary>
		/// When nothing is selected, the previous branch is kept rather than cleared.
		/// </summary>
		public void SetBranch(System.Windows.Forms.ComboBox oControl)
		{
			clsStorageItem oItem = (clsStorageItem)oControl.SelectedItem;
			if (oItem != null)
			{
				m_oBranch = oItem;
			}
		}

		/// <summary>
		/// Clears the selection, then selects each stored item whose ID matches a list entry and
		/// skips stored items with no match. For example, stored IDs A and C against entries A, B,
		/// C select indexes 0 and 2.
		/// </summary>
		public void GetLocation(System.Windows.Forms.ListBox oControl)
		{
			oControl.ClearSelected();
			int iIndex;
			foreach (clsStorageItem oItem in m_oLocation)
			{
				iIndex = FindListItem(oControl, oItem.ID);
				if (iIndex > -1)
				{
					oControl.SetSelected(iIndex, true);
				}
			}
		}
		public void GetBenefit(System.Windows.Forms.ListBox oControl)
		{
			oControl.ClearSelected();
			int iIndex;
			foreach (clsStorageItem oItem in m_oBenefit)
			{
				iIndex = FindListItem(oControl, oItem.ID);
				if (iIndex > -1)
				{
					oControl.SetSelected(iIndex, true);
				}
			}
		}
		public void GetBusinessRelation(System.Windows.Forms.ListBox oControl)
		{
			oControl.ClearSelected();
			int iIndex;
			foreach (clsStorageItem oItem in m_oBusinessRelation)
			{
				iIndex = FindListItem(oControl, oItem.ID);
				if (iIndex > -1)
				{
					oControl.SetSelected(iIndex, true);
				}
			}
		}
		/// <summary>
		/// Unlike the list box methods, this assigns the stored ID to SelectedValue instead of
		/// searching the items.
		/// </summary>
		public void GetBranch(System.Windows.Forms.ComboBox oControl)
		{
			oControl.SelectedValue = m_oBranch.ID;
		}

		/// <summary>
		/// Linear search comparing each entry's ID; returns the first matching index, or -1 when
		/// none match or the list is empty.
		/// </summary>
		private int FindListItem(System.Windows.Forms.ListBox oControl, string sID)
		{
			for (int iIndex = 0; iIndex < oControl.Items.Count; iIndex++)
			{
				clsStorageItem oItem = (clsStorageItem)oControl.Items[iIndex];
				if (oItem.ID == sID) 
				{
					return iIndex;
				}
			}
			return -1;
		}
		private int FindListItem(System.Windows.Forms.ComboBox oControl, string sID)
		{
			for (int iIndex = 0; iIndex < oControl.Items.Count; iIndex++)
			{
				clsStorageItem oItem = (clsStorageItem)oControl.Items[iIndex];
				if (oItem.ID == sID)
				{
					return iIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Produces a string shaped like
		/// &lt;Settings&gt;&lt;Keyword&gt;text&lt;/Keyword&gt;&lt;PersonalAgencies ID=""
		/// Name=""/&gt;&lt;Branch ID="" Name=""/&gt;, followed by one Location element per stored
		/// location, then BusinessRel elements, then Benefits elements. If building fails, it
		/// returns "" and writes the exception text to Trace.
		/// </summary>
		public string GetXMLSettings()
		{
			string sResult = "";

			try
			{
				XmlDocument oDoc = new XmlDocument();

				XmlNode xmlRootNode = oDoc.CreateElement("Settings");
				oDoc.AppendChild(xmlRootNode);

				XmlNode xmlNodeKeyword = xmlRootNode.AppendChild(oDoc.CreateElement("Keyword"));
				xmlNodeKeyword.InnerText = m_sKeywords;

				XmlNode xmlNodePerAgencies = xmlRootNode.AppendChild(oDoc.CreateElement("PersonalAgencies"));
				XmlAttribute oAttr = oDoc.CreateAttribute("ID");
				oAttr.Value = m_oPersonalAgencies.ID;
				xmlNodePerAgencies.Attributes.Append(oAttr);
				oAttr = oDoc.CreateAttribute("Name");
				oAttr.Value = m_oPersonalAgencies.Name;
				xmlNodePerAgencies.Attributes.Append(oAttr);

				XmlNode xmlNodeBranch = xmlRootNode.AppendChild(oDoc.CreateElement("Branch"));
				oAttr = oDoc.CreateAttribute("ID");
				oAttr.Value = m_oBranch.ID;
				xmlNodeBranch.Attributes.Append(oAttr);
				oAttr = oDoc.CreateAttribute("Name");
				oAttr.Value = m_oBranch.Name;
				xmlNodeBranch.Attributes.Append(oAttr);

				// Repeated elements are appended in list order, so SetXMLSettings reads them back
				// in the same order.
				foreach (clsStorageItem oItem in this.m_oLocation)
				{
					XmlNode xmlNodeLocation = xmlRootNode.AppendChild(oDoc.CreateElement("Location"));
					oAttr = oDoc.CreateAttribute("ID");
					oAttr.Value = oItem.ID;
					xmlNodeLocation.Attributes.Append(oAttr);
					oAttr = oDoc.CreateAttribute("Name");
					oAttr.Value = oItem.Name;
					xmlNodeLocation.Attributes.Append(oAttr);
				}
				foreach (clsStorageItem oItem in this.m_oBusinessRelation)
				{
					XmlNode xmlNodeBusinessRel = xmlRootNode.AppendChild(oDoc.CreateElement("BusinessRel"));
					oAttr = oDoc.CreateAttribute("ID");
					oAttr.Value = oItem.ID;
					xmlNodeBusinessRel.Attributes.Append(oAttr);
					oAttr = oDoc.CreateAttribute("Name");
					oAttr.Value = oItem.Name;
					xmlNodeBusinessRel.Attributes.Append(oAttr);
				}
				foreach (clsStorageItem oItem in this.m_oBenefit)
				{
					XmlNode xmlNodeBenefits = xmlRootNode.AppendChild(oDoc.CreateElement("Benefits"));
					oAttr = oDoc.CreateAttribute("ID");
					oAttr.Value = oItem.ID;
					xmlNodeBenefits.Attributes.Append(oAttr);
					oAttr = oDoc.CreateAttribute("Name");
					oAttr.Value = oItem.Name;
					xmlNodeBenefits.Attributes.Append(oAttr);
				}

				sResult = oDoc.OuterXml;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(String.Format("clsQuerySettings.GetXMLSettings:{0}", ex.Message));
			}

			return sResult;
		}
		public void SetXMLSettings(string sXMLSettings)
		{
			// Resets keyword, branch and the three lists so values from an earlier call do not
			// survive. PersonalAgencies is not reset and keeps its old value if reading stops
			// before it is replaced.
			m_sKeywords = "";
			m_oLocation.Clear();
			m_oBenefit.Clear();
			m_oBusinessRelation.Clear();
			m_oBranch = new clsStorageItem("", "");

			try
			{
				XmlDocument oDoc = new XmlDocument();
				// A null XmlResolver keeps LoadXml from resolving external resources such as a
				// referenced DTD.
				oDoc.XmlResolver = null;
				oDoc.LoadXml(sXMLSettings);

				// If Keyword or PersonalAgencies is missing, the null node throws, the empty catch
				// swallows the exception, and every later field keeps its reset value. Empty or
				// malformed input fails already in LoadXml, with the same result.
				XmlNode oNode = oDoc.SelectSingleNode("Settings/Keyword");
				m_sKeywords = oNode.InnerText;

				oNode = oDoc.SelectSingleNode("Settings/PersonalAgencies");
				m_oPersonalAgencies = new clsStorageItem(oNode.Attributes["ID"].Value.ToString(), 
					oNode.Attributes["Name"].Value.ToString());

				oNode = oDoc.SelectSingleNode("Settings/Branch");
				// Branch is optional; when it is absent, the empty item set above stays in place.
				if (oNode != null)
				{
					m_oBranch = new clsStorageItem(oNode.Attributes["ID"].Value.ToString(),
						oNode.Attributes["Name"].Value.ToString());
				}

				// A Location, BusinessRel or Benefits element lacking an ID or Name attribute
				// throws and ends reading, keeping only the items added before it.
				XmlNodeList oNodes = oDoc.SelectNodes("Settings/Location");
				if (oNodes != null)
				{
					foreach (XmlNode oSubNode in oNodes)
					{
						m_oLocation.Add(new clsStorageItem(oSubNode.Attributes["ID"].Value.ToString(),
							oSubNode.Attributes["Name"].Value.ToString()));
					}
				}

				oNodes = oDoc.SelectNodes("Settings/BusinessRel");
				if (oNodes != null)
				{
					foreach (XmlNode oSubNode in oNodes)
					{
						m_oBusinessRelation.Add(new clsStorageItem(oSubNode.Attributes["ID"].Value.ToString(),
							oSubNode.Attributes["Name"].Value.ToString()));
					}
				}

				oNodes = oDoc.SelectNodes("Settings/Benefits");
				if (oNodes != null)
				{
					foreach (XmlNode oSubNode in oNodes)
					{
						m_oBenefit.Add(new clsStorageItem(oSubNode.Attributes["ID"].Value.ToString(),
							oSubNode.Attributes["Name"].Value.ToString()));
					}
				}
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Looks up CSN_NAME in Catalog_Synonyms for one site ID and catalog ID pair, returning ""
		/// when the query yields null. Null IDs become empty strings, and single quotes are doubled
		/// so each ID stays inside its quoted SQL literal.
		/// </summary>
		public string GetSynonym(clsDatabase oDatabase, string sSiteID, string sCatalogID)
		{
			string sResult = "";
			object oSynonym = oDatabase.GetOneResult(String.Format("select CSN_NAME from [Catalog_Synonyms] where SIT_ID = '{0}' and CPR_ID = '{1}'",
				(sSiteID ?? "").Replace("'", "''"), (sCatalogID ?? "").Replace("'", "''")));
			if (oSynonym != null)
			{
				sResult = oSynonym.ToString();
			}
			return sResult;
		}
	}
}
