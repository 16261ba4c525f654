/*
 * Collects the attributes needed to save a web page into the results of a query and passes them on
 * through the PageSavingRequested event. The caller sets the properties and then calls GetReady,
 * which fills the controls, covers price and date with panels when ColumnDescription does not name
 * them, and maps extra columns onto up to five variant text boxes whose Tag holds the database
 * column name. On Save the form hides itself and walks its Controls, turning each tagged control
 * into a name/value pair. The form is only hidden, never closed, so the same instance can be
 * prepared again with GetReady.
 */
namespace calvoDor.ProFi
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Windows.Forms;

    #endregion // Using directives

    /// <summary>
    /// arlFormInfo holds one object[] per saved field: the column name from the control's Tag, then
    /// the control's value.
    /// </summary>
    public delegate void PageSavingRequestedEventHandler(string sQueryID, ArrayList arlFormInfo);

    public partial class frmSavePageInQueryResults : Form
    {
        #region Members

        protected string m_sQueryID = "";

        protected string m_sQueryDescription = "";

        protected string m_sURL = "";

        protected string m_sPageName = "";

        protected string m_sColumnDescription = "";

        /// <summary>
        /// Each element is enumerated as a string[]: index 0 becomes the site node's text and index
        /// 1 its Name.
        /// </summary>
        protected ArrayList m_aSitesInCategory;

        /// <summary>
        /// Indexed in step with m_aAllVariantFields, so slot i's label captions slot i's text box.
        /// </summary>
        protected Label[] m_aAllVariantFieldLabels;

        /// <summary>
        /// Five slots cap the number of extra columns that can be shown and saved.
        /// </summary>
        protected TextBox[] m_aAllVariantFields;

        /// <summary>
        /// Internal names already bound to fixed controls through their Tag; a ColumnDescription
        /// entry using one of them never gets a variant field.
        /// </summary>
        protected string m_sFixedFieldColumnNames = "RES_URL;RES_NAME;RES_NUMBER;RES_CENA;RES_DATE;RES_SIT_ID";

        /// <summary>
        /// Number of variant slots filled by the last GetReady, which is also the index of the next
        /// free slot.
        /// </summary>
        protected int m_iVariantFieldsUsed = 0;

        protected int m_iResultNumberToSuggest = 0;

        /// <summary>
        /// Backing delegate for PageSavingRequested; the accessors lock on the form while combining
        /// handlers.
        /// </summary>
        private PageSavingRequestedEventHandler m_oPageSavingRequested;

        #endregion // Members

        #region Events

        public event PageSavingRequestedEventHandler PageSavingRequested
        {
            add
            {
                lock (this)
                {
                    m_oPageSavingRequested += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_oPageSavingRequested -= value;
                }
            }
        }

        #endregion // Events

        #region Properties

        public string QueryID
        {
            get
            {
                return m_sQueryID;
            }
            set
            {
                m_sQueryID = value;
            }
        }

        public string QueryDescription
        {
            get
            {
                return m_sQueryDescription;
            }
            set
            {
                m_sQueryDescription = value;
            }
        }

        public string URL
        {
            get
            {
                return m_sURL;
            }
            set
            {
                m_sURL = value;
            }
        }

        public string PageName
        {
            get
            {
                return m_sPageName;
            }
            set
            {
                m_sPageName = value;
            }
        }

        /// <summary>
        /// Název dodatečných sloupců.
        /// <para>Přesný formát {nazev1}:{nazev2};{nazev3}:{nazev4} atd.</para>
        /// <para>nazev1, nazev3 atd. je prezentační název (popisek v okně atd.)</para>
        /// <para>nazev2, nazev4 atd. je interní název v databázi</para>
        /// </summary>
        public string ColumnDescription
        {
            get
            {
                return m_sColumnDescription;
            }
            set
            {
                m_sColumnDescription = value;
            }
        }

        public ArrayList SitesInCategory
        {
            get
            {
                return m_aSitesInCategory;
            }
            set
            {
                m_aSitesInCategory = value;
            }
        }

        public int ResultNumberToSuggest
        {
            get
            {
                return m_iResultNumberToSuggest;
            }
            set
            {
                m_iResultNumberToSuggest = value;
            }
        }

        #endregion // Properties

        #region Constructors

        public frmSavePageInQueryResults()
        {
            InitializeComponent();

            // Built after InitializeComponent because the controls do not exist before it runs.
            this.m_aAllVariantFieldLabels = new Label[] { lblVariantField0, lblVariantField1, lblVariantField2, lblVariantField3, lblVariantField4 };
            this.m_aAllVariantFields = new TextBox[] { txtVariantField0, txtVariantField1, txtVariantField2, txtVariantField3, txtVariantField4 };
        } // frmSavePageInQueryResults

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// SitesInCategory must be set first, since foreach over a null ArrayList throws.
        /// </summary>
        public void GetReady()
        {
            txtPageAddress.Text = m_sURL;
            txtName.Text = m_sPageName;

            lblCurrentQuery.Text = m_sQueryDescription;
            cboSite.Items.Clear();
            cboSite.DisplayMember = "Name";
            cboSite.ValueMember = "ID";

            TreeNode oSite;
            // Each entry must have at least two elements, or the index [1] throws.
            foreach (string[] aSite in m_aSitesInCategory)
            {
                oSite = new TreeNode(aSite[0]);
                oSite.Name = aSite[1];
                cboSite.Items.Add(oSite);
            }

            // With an empty list nothing is selected, and the save skips RES_SIT_ID.
            if (cboSite.Items.Count > 0)
                cboSite.SelectedIndex = 0;

            nudResultNumber.Value = m_iResultNumberToSuggest;
            nudPrice.Value = 0;
            // A substring test: "Cena:RES_CENA" anywhere in the description shows the price. The
            // panel is added to Controls before nudPrice, so it sits above the price control and
            // covers it.
            pnlHidePrice.Visible = !m_sColumnDescription.Contains("RES_CENA");

            dtpDate.Value = DateTime.Now;
            pnlHideDate.Visible = !m_sColumnDescription.Contains("RES_DATE");

            // Resets every slot so a repeated GetReady leaves no stale fields; clearing Tag also
            // keeps hidden boxes out of the save.
            m_iVariantFieldsUsed = 0;
            foreach (Label oLbl in m_aAllVariantFieldLabels)
            {
                oLbl.Visible = false;
            }
            foreach (TextBox oTxt in m_aAllVariantFields)
            {
                oTxt.Visible = false;
                oTxt.Tag = null;
            }

            // Example: "Barva:COLOR;Cena:RES_CENA;x" gives slot 0 the label "Barva" and Tag
            // "COLOR". "Cena:RES_CENA" is skipped as a fixed column, and "x" is skipped because it
            // has no colon.
            string[] aColumnDescriptions = m_sColumnDescription.Split(';');
            string[] aColumnDescription;
            foreach (string sColumnDescription in aColumnDescriptions)
            {
                aColumnDescription = sColumnDescription.Split(':');
                if (aColumnDescription.Length < 2)
                {
                    continue;
                }

                // A display name of "#" also skips the column, and entries beyond the fifth free
                // slot are dropped.
                if (Array.IndexOf(m_sFixedFieldColumnNames.Split(';'), aColumnDescription[1]) < 0 && aColumnDescription[0] != "#" && m_iVariantFieldsUsed < m_aAllVariantFields.Length)
                {
                    m_aAllVariantFieldLabels[m_iVariantFieldsUsed].Visible = true;
                    m_aAllVariantFieldLabels[m_iVariantFieldsUsed].Text = aColumnDescription[0];

                    m_aAllVariantFields[m_iVariantFieldsUsed].Text = "";
                    m_aAllVariantFields[m_iVariantFieldsUsed].Visible = true;
                    m_aAllVariantFields[m_iVariantFieldsUsed].Tag = aColumnDescription[1];

                    m_iVariantFieldsUsed++;
                }
            }

            txtName.Select();
        } // GetReady

        #endregion // Methods

        #region Events distributing

        private void nudPrice_VisibleChanged(object sender, EventArgs e)
        {

        }

        private void dtpDate_VisibleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hides before collecting, so a handler that shows another window does not find this
        /// TopMost form in front of it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.Hide();

            ArrayList aAttributes = new ArrayList();
            object oItem;
            foreach (Control oControl in this.Controls)
            {
                // Only controls with a non-empty string Tag take part; price and date are left out
                // while their covering panel is visible.
                if ( !string.IsNullOrEmpty(oControl.Tag as string) &&
                    !( oControl.Name == "nudPrice" && pnlHidePrice.Visible ) &&
                    !( oControl.Name == "dtpDate" && pnlHideDate.Visible ) )
                {
                    if (oControl is TextBox)
                    {
                        // This also picks up the read-only address box under RES_URL.
                        aAttributes.Add(new object[] { oControl.Tag.ToString(), oControl.Text });
                    }
                    if (oControl is ComboBox && (oControl as ComboBox).SelectedItem != null)
                    {
                        oItem = (oControl as ComboBox).SelectedItem;
                        // The site is stored by the node's Text, the entry's index 0, not by its
                        // Name.
                        aAttributes.Add(new object[] { oControl.Tag.ToString(), (oItem as TreeNode).Text });
                    }
                    if (oControl is NumericUpDown)
                    {
                        aAttributes.Add(new object[] { oControl.Tag.ToString(), (oControl as NumericUpDown).Value });
                    }
                    if (oControl is DateTimePicker)
                    {
                        aAttributes.Add(new object[] { oControl.Tag.ToString(), (oControl as DateTimePicker).Value });
                    }
                }
            }

            // With no subscribers, the collected values are simply discarded.
            if (m_oPageSavingRequested != null)
            {
                m_oPageSavingRequested(m_sQueryID, aAttributes);
            }
        }

        /// <summary>
        /// Hides without raising the event, so nothing is saved.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// When price is covered, focus passes on in the direction of travel: Shift held means
        /// Shift+Tab, so it goes back to the result number, otherwise forward to the date.
        /// </summary>
        private void nudPrice_Enter(object sender, EventArgs e)
        {
            if (pnlHidePrice.Visible)
            {
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    nudResultNumber.Select();
                }
                else
                {
                    dtpDate.Select();
                }
            }
        }

        /// <summary>
        /// Same for the date. If both are covered, Shift+Tab from the site list lands here, moves
        /// to price, and price forwards it to the result number.
        /// </summary>
        private void dtpDate_Enter(object sender, EventArgs e)
        {
            if (pnlHideDate.Visible)
            {
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    nudPrice.Select();
                }
                else
                {
                    cboSite.Select();
                }
            }
        }
        #endregion // Events distributing
    } // frmSavePageInQueryResults
} // calvoDor.ProFi
