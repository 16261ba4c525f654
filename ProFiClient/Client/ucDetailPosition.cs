/*
 * Shows one stored result record in a split view: a read-only rich-text pane on the left and an
 * editable notes box on the right. Setting PositionID first saves the notes of the record being
 * left, then loads the new record and calls RefreshControl, which fills the designer labels and
 * builds a styled, keyword-highlighted text block in rtbDetail. Database and KeywordsToHighlight
 * are only read when a record is loaded or refreshed, so they must be set before PositionID.
 * Clicking the name or double-clicking the text counts a hit, saves the record and opens its
 * address in the system's default handler.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using calvoDor.ProFi.Storage.DOM;
using System.Diagnostics;


namespace calvoDor.ProFi.Client
{
    public partial class ucDetailPosition : UserControl
    {
        /// <summary>
        /// The record currently shown; null means nothing is loaded, and the control is then
        /// hidden.
        /// </summary>
        clsDOMResult m_oData;
        calvoDor.ProFi.Storage.clsDatabase m_oDatabase;
        /// <summary>
        /// Substrings marked with an orange background by HighlightKeywords; null means no
        /// highlighting.
        /// </summary>
        string[] m_aKeywordsToHighlight;

        /// <summary>
        /// nastavuje a vrací pole, se spanými podřetězci, které budou obarveny oranžově
        /// </summary>
        public string[] KeywordsToHighlight
        {
            // The array is neither copied nor checked here. Changes take effect only at the next
            // RefreshControl, which runs when PositionID is set.
            get { return m_aKeywordsToHighlight; }
            set { m_aKeywordsToHighlight = value; }
        }

        /// <summary>
        /// Nastavuje/vrací ID záznamu, takže se zobrazí buď prázdný nebo data z DB.
        /// </summary>
        public string PositionID
        {
            get
            {
                // Returns an empty string rather than null when no record is loaded.
                string sID = "";
                if (m_oData != null)
                {
                    sID = m_oData.ID;
                }
                return sID;

            }
            
            set
            {
                if (m_oData != null)
                {
                    // Notes of the outgoing record are written back only if there is something to
                    // keep (new text, or an existing note that may have been cleared) and the
                    // record still loads. Because the || comes first, Load() is never called when
                    // both are empty.
                    if ((tbNotes.Text.Length > 0 || !String.IsNullOrEmpty(m_oData.Note)) && m_oData.Load())
                    {
                        m_oData.Note = tbNotes.Text;
                        m_oData.Save();
                    }
                }

                // An empty ID clears the record and hides the control. A non-empty ID always
                // creates a new record object, even when the same ID is set again.
                if (value.Length >0) 
                {
                    if (m_oDatabase != null)
                    {
                        // The database passed here is whatever Database held at this moment;
                        // setting Database later does not affect this record.
                        m_oData = new clsDOMResult(m_oDatabase , value);
                    }
                    else
                    {
                        m_oData = new clsDOMResult(null, value);
                    }
                }
                else
                {
                    m_oData = null;
                    Visible = false;
                }

                RefreshControl();
            }
        }

        /// <summary>
        /// nastavi DB
        /// </summary>
        public calvoDor.ProFi.Storage.clsDatabase Database
        {
            set
            {
                m_oDatabase = value;
            }
        }

        public ucDetailPosition()
        {
            InitializeComponent();
            // Clears the placeholder date text that InitializeComponent assigns.
            lDate.Text = "";
        }


        /// <summary>
        /// Event při změně velikosti
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void this_Resize(object sender, EventArgs e)
        {
            // Stretches the tab control to the control's width minus an equal margin on both
            // sides. For example, with Width 679 and Left 0 the tabs become 679 wide.
            tabDetails.Width = this.Width - 2 * tabDetails.Left;
            tabDetails.Height = this.Height - tabDetails.Top;

            // Label heights or widths may change with a resize, so the stack is laid out again.
            LabelPositioning();
        }

        /// <summary>
        /// Obnoví zobrazená data.
        /// </summary>
        private void RefreshControl()
        {
            if (m_oData != null)
            {
                
                // A record that failed to initialize hides the control instead of showing stale or
                // empty fields.
                if (m_oData.IsInitialized)
                {
    
                    lName.Text = m_oData.Name;
                    // The designer labels are hidden inside pnlHiddenControls, but they are still
                    // filled and positioned. lblCena's TextChanged handler uses them to show or
                    // hide the price caption.
                    lDate.Text = m_oData.Date.ToShortDateString();
                    lLocation.Text = m_oData.Location;
                    lCompany.Text = m_oData.Company;
                    lblDetail.Text = m_oData.Detail;

                    //cenu pouze pokud je známa
                    lblCena.Text = m_oData.Cena <= new decimal(0) ? "" : m_oData.Cena.ToString();

                    tbBonus.Text = m_oData.Bonus;
                    tbRequirement.Text = m_oData.Requirements;

                    tbNotes.Text = m_oData.Note;

                    LabelPositioning();

                    //pomocí nastavení splitterbaru na 25 bude překreslen rtfTextBox s formátovviným textem
                    this.Visible = false;
                    // DoEvents lets the pending layout and paint messages run between the two
                    // splitter changes, and the original distance is then restored.
                    int Distance = splitContainer1.SplitterDistance;
                    splitContainer1.SplitterDistance = 25;
                    Application.DoEvents();
                    splitContainer1.SplitterDistance = Distance;
                    Application.DoEvents();

                    //--- formátování textu
                    StringBuilder sText = new StringBuilder();
                    
                    // Each value is followed by "\n", so line i of rtbDetail matches the i-th
                    // append. The SelectLine calls below depend on this order: name, site, date,
                    // company, location, detail, bonus, requirements and an optional price. A
                    // value that itself contains a newline moves the styles of every later line
                    // down.
                    sText.Append(m_oData.Name + "\n");
                    sText.Append(m_oData.Site.Name + "\n");
                    // The date line stays but is empty when the formatted date equals "1.1.1900",
                    // so the line count, and with it the styling, does not shift.
                    sText.Append((((m_oData.Date.ToShortDateString()) == "1.1.1900") ? "" : m_oData.Date.ToShortDateString()) + "\n");
                    sText.Append(m_oData.Company + "\n");
                    sText.Append(m_oData.Location + "\n");
                    sText.Append(m_oData.Detail + "\n");
                    sText.Append(m_oData.Bonus + "\n");
                    sText.Append(m_oData.Requirements + "\n");

                    // The price line is added only for a positive price. Otherwise only eight
                    // break positions exist and SelectLine(…, 8) returns false, so no style is
                    // applied to it.
                    if (m_oData.Cena > new decimal(0))
                    {
                        sText.Append("Cena: " + m_oData.Cena.ToString() + "\n");
                    }

                    
                    rtbDetail.Text = sText.ToString();
                    
                    // Computed once, after the whole text is set; every later Select call uses
                    // these offsets.
                    int[] aLineBreakPositions = GetLineBreakPositions();


                    if (SelectLine(aLineBreakPositions, 0))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Arial", (float)(12), System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline), System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 1))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Arial", (float)(10.5), System.Drawing.FontStyle.Bold), System.Drawing.FontStyle.Bold);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 2))
                    {
                        rtbDetail.SelectionColor = Color.Green;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Arial", (float)(9.75), System.Drawing.FontStyle.Bold), System.Drawing.FontStyle.Bold);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 3))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Arial", (float)(9.75), System.Drawing.FontStyle.Bold), System.Drawing.FontStyle.Bold);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 4))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Arial", (float)(8.25), System.Drawing.FontStyle.Bold), System.Drawing.FontStyle.Bold);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 5))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Microsoft Sans Serif", (float)(8.25), System.Drawing.FontStyle.Regular), System.Drawing.FontStyle.Regular);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 6))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Microsoft Sans Serif", (float)(9), System.Drawing.FontStyle.Regular), System.Drawing.FontStyle.Regular);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 7))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Microsoft Sans Serif", (float)(8.25), System.Drawing.FontStyle.Regular), System.Drawing.FontStyle.Regular);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    if (SelectLine(aLineBreakPositions, 8))
                    {
                        rtbDetail.SelectionColor = Color.Black;
                        rtbDetail.SelectionFont = new System.Drawing.Font(new System.Drawing.Font("Microsoft Sans Serif", (float)(10), System.Drawing.FontStyle.Regular), System.Drawing.FontStyle.Regular);
                        rtbDetail.SelectionBackColor = rtbDetail.BackColor;
                    }

                    // Runs after the per-line styling, so the orange background overrides the
                    // background that each line reset to BackColor.
                    HighlightKeywords();
                    // Removes the selection left by styling, so no highlighted range stays
                    // visible.
                    rtbDetail.DeselectAll();

                    Visible = true;
                    
                    
                }
                else
                {
                    Visible = false;
                }
            }
        }

        /// <summary>
        /// vybere čárku na zadané pozici
        /// </summary>
        /// <param name="iLineNumber">číslo označované čárky</param>
        private void SelectLine(int iLineNumber)
        {
            // Selects a whole line including its line break. The last line is selected up to the
            // end of the text. An index past the last line selects nothing.
            if (iLineNumber < rtbDetail.Lines.Length - 1)
            {
                rtbDetail.Select(rtbDetail.GetFirstCharIndexFromLine(iLineNumber), rtbDetail.GetFirstCharIndexFromLine(iLineNumber + 1) - rtbDetail.GetFirstCharIndexFromLine(iLineNumber));
                return;
            }
            else if (iLineNumber == rtbDetail.Lines.Length - 1)
            {
                rtbDetail.Select(rtbDetail.GetFirstCharIndexFromLine(iLineNumber), rtbDetail.TextLength - rtbDetail.GetFirstCharIndexFromLine(iLineNumber));
                return;
            }
        }


        /// <summary>
        /// Vybere čárku na zása+daný pozici
        /// </summary>
        /// <param name="aLineBreakPositions">zásobník s pozicemi konců čárek</param>
        /// <param name="iLineNumber">číslo požadované čárek</param>
        /// <returns>true pokud existuje daná čárka</returns>
        private bool SelectLine(int[] aLineBreakPositions, int iLineNumber)
        {
            if (iLineNumber >= aLineBreakPositions.Length) return false;

            if (iLineNumber == 0)
            {
                rtbDetail.Select(0, aLineBreakPositions[0]);
                
            }
            else
            {
                rtbDetail.Select(aLineBreakPositions[iLineNumber - 1] + 1, aLineBreakPositions[iLineNumber] - aLineBreakPositions[iLineNumber - 1] - 1);
            }
            return true;
        }


        /// <summary>
        /// vrací pole pozic všech konců čářek v controlu
        /// </summary>
        /// <returns></returns>
        private int[] GetLineBreakPositions()
        {
            // Collects the offset of every "\n" in ascending order. Text after the last break gets
            // no entry, so SelectLine cannot reach it.
            System.Collections.ArrayList oLineBreakPositionStack = new System.Collections.ArrayList();
            int iLastFindPosition = 0;

            while (true)
            {
                int iLinePosition = rtbDetail.Text.IndexOf("\n", iLastFindPosition);
                if (iLinePosition < 0) break;

                // The next search starts one past the found break, so every break is found once
                // and the loop ends when IndexOf returns -1.
                iLastFindPosition = iLinePosition + 1;
                oLineBreakPositionStack.Add(iLinePosition);
            }

            return (int[])oLineBreakPositionStack.ToArray(typeof(int));
        }

        /// <summary>
        /// zvýrazní všechny výskyty slov m_aKeywordsToHighlight v rtbDetail oběktu pozadím oranžové barvy
        /// </summary>
        private void HighlightKeywords()
        {
            if (m_aKeywordsToHighlight != null)
            {
                foreach (string sKeyword in m_aKeywordsToHighlight)
                {
                    int iLastFindPosition = 0;

                    while (true)
                    {
                        // Both strings are lowercased, so matching ignores case. The text is
                        // lowercased again on each pass.
                        int iKeywordPosition = rtbDetail.Text.ToLower().IndexOf(sKeyword.ToLower(), iLastFindPosition);
                        if (iKeywordPosition < 0) break;

                        // The next search starts one character after the match, so overlapping
                        // matches are also found. For example, "aa" in "aaa" is found at 0 and at
                        // 1.
                        iLastFindPosition = iKeywordPosition + 1;
                        // iLastFindPosition - 1 is the match start. The selection uses the
                        // keyword's own length.
                        rtbDetail.Select(iLastFindPosition - 1, sKeyword.Length);
                        rtbDetail.SelectionBackColor = Color.Orange;
                    }
                }
            }
        }

        private void LabelPositioning()
        {            
            // Stacks the labels from lName downwards with a 6-pixel gap. For example, lName at Y 8
            // with height 18 puts lDate at Y 32. X positions are kept. The price caption and the
            // price value share one row below lblDetail.
            int iPixelsDistance = 6;

            lDate.Location = new System.Drawing.Point(lDate.Location.X, lName.Location.Y + lName.Height + iPixelsDistance);

            lCompany.Location = new System.Drawing.Point(lCompany.Location.X, lDate.Location.Y + lDate.Height + iPixelsDistance);

            lLocation.Location = new System.Drawing.Point(lLocation.Location.X, lCompany.Location.Y + lCompany.Height + iPixelsDistance);

            lblDetail.Location = new System.Drawing.Point(lblDetail.Location.X, lLocation.Location.Y + lLocation.Height + iPixelsDistance);

            lblNadpisCena.Location = new System.Drawing.Point(lblNadpisCena.Location.X, lblDetail.Location.Y + lblDetail.Height + iPixelsDistance);

            lblCena.Location = new System.Drawing.Point(lblCena.Location.X, lblDetail.Location.Y + lblDetail.Height + iPixelsDistance);
        }

        private void lName_Click(object sender, EventArgs e)
        {
            OpenWebPageInExternalBrowser();
        }

        private void OpenWebPageInExternalBrowser()
        {
            try
            {
                // The hit is counted and saved before the browser starts, so it is counted even if
                // Process.Start fails. Any exception, including one from having no record loaded,
                // is caught and only written to Trace.
                m_oData.Hit = m_oData.Hit + 1;
                m_oData.Save();
                System.Diagnostics.Process.Start((m_oData.URL.StartsWith("http"))?m_oData.URL:string.Format("http://{0}/{1}", m_oData.Site.URL, m_oData.URL));
            }
            catch (Exception E)
            {
                Trace.WriteLine(E.Message);
            }
        }

        private void lblCena_Click(object sender, EventArgs e)
        {

        }

        private void lblCena_TextChanged(object sender, EventArgs e)
        {
            // Shows the "Cena:" caption only when the price text has non-whitespace content.
            // RefreshControl sets it to "" when the price is unknown or not positive.
            lblNadpisCena.Visible = lblCena.Text.Trim().Length > 0;
        }

        private void btnSaveNote_Click(object sender, EventArgs e)
        {
            SaveNote();
        }

        /// <summary>
        /// Uloží informace o poznámkám k DB
        /// </summary>
        public void SaveNote()
        {
            // Unlike the PositionID setter, this writes the notes unconditionally, even when the
            // box is empty, and does not call Load() first.
            if (m_oData != null)
            {
                m_oData.Note = tbNotes.Text;
                m_oData.Save();
            }
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The right panel's width changes with the splitter, so the label stack is laid out
            // again.
            LabelPositioning();
        }

        /// <summary>
        /// Pokud člověk dvojklikne na textové pole tak se otevře URL (kromě odkazů).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rtbDetail_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Same hit counting and address rule as OpenWebPageInExternalBrowser.
                m_oData.Hit = m_oData.Hit + 1;
                m_oData.Save();
                System.Diagnostics.Process.Start((m_oData.URL.StartsWith("http")) ? m_oData.URL : string.Format("http://{0}/{1}", m_oData.Site.URL, m_oData.URL));
            }
            catch (Exception E)
            {
                Trace.WriteLine(E.Message);
            }
            finally
            {
                // Runs even after a failure, clearing the word selection that a double-click makes
                // in the text.
                rtbDetail.DeselectAll();
            }
        }

        /// <summary>
        /// Kliknutí na odkaz otevře odkaz v prohlížeči.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rtbDetail_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // Opens the clicked link text directly. It does not change the hit count and does
                // not save the record.
                System.Diagnostics.Process.Start(e.LinkText);
            }
            catch (Exception E)
            {
                Trace.WriteLine(E.Message);
            }        
        }
    }



}
