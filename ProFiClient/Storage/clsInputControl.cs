/*
 * Holds the description of one input field and turns it into a Windows Forms control on demand.
 * The description covers name, type code, title, order, tab number, multi-select flag and IC_ID.
 * All values are fixed in the constructor and read back through getters. CreateInputControl
 * chooses the control class from the type code.
 */
using System.Windows.Forms;

namespace calvoDor.ProFi.Storage
{
	/// <summary>
	/// Input control definition.
	/// </summary>
	public class clsInputControl
	{
		private string m_sName = "";
		private string m_sType = "";
		private string m_sTitle = "";
		private int m_iOrder;
		private int m_iTabNumber;
		private bool m_bMulti;
		private string m_sIC_ID = "";

		public string GetName()
		{
			return m_sName;
		}
		public string GetTitle()
		{
			return m_sTitle;
		}
		public int GetControlOrder()
		{
			return m_iOrder;
		}
		public int GetTabNumber()
		{
			return m_iTabNumber;
		}
		public string GetTypeCode()
		{
			return m_sType;
		}
		public string IC_ID
		{
			get { return m_sIC_ID; }
		}

		public clsInputControl(string sName, string sType, string sTitle, int iOrder, int iTabNumber, bool bMulti, string sIC_ID)
		{
			m_sName = sName;
			m_sType = sType;
			m_sTitle = sTitle;
			m_iOrder = iOrder;
			m_iTabNumber = iTabNumber;
			m_bMulti = bMulti;
			m_sIC_ID = sIC_ID;
		}

		/// <summary>
		/// Type codes txt, chk, cbo and lbo give a TextBox, CheckBox, ComboBox and ListBox. Any
		/// other code returns null, and because the return type is object, callers must cast.
		/// </summary>
		public object CreateInputControl()
		{
			object oControl = null;
			if (m_sType == "txt")
			{
				TextBox textBox = new TextBox();
				textBox.Name = m_sName;
				oControl = textBox;
			}
			if (m_sType == "chk")
			{
				CheckBox checkBox = new CheckBox();
				checkBox.Name = m_sName;
				checkBox.Text = m_sTitle;
				checkBox.Checked = false;
				oControl = checkBox;
			}
			if (m_sType == "cbo")
			{
				ComboBox comboBox = new ComboBox();
				comboBox.Name = m_sName;
				comboBox.Text = m_sTitle;
				// DropDownList limits the combo box to choosing among its list items instead of
				// typing free text.
				comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
				comboBox.AutoCompleteMode = AutoCompleteMode.Append;
				oControl = comboBox;
			}
			if (m_sType == "lbo")
			{
				ListBox listBox = new ListBox();
				listBox.Name = m_sName;
				// m_bMulti affects only list boxes: true gives MultiExtended selection, false
				// allows a single item.
				listBox.SelectionMode = m_bMulti ? SelectionMode.MultiExtended : SelectionMode.One;
				listBox.Height = 60;
				oControl = listBox;
			}
			if (oControl is CheckBox)
			{
				((Control)oControl).Text = m_sTitle;
			}
			// Each created control carries IC_ID in its Tag and is anchored to stretch with its
			// container's left and right edges.
			if (oControl is Control)
			{
				((Control)oControl).Tag = m_sIC_ID;
				((Control)oControl).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			}
			return oControl;
		}
	}
}
