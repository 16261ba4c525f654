/*
 * Debugging window for an XSL transformation: it shows the node tree of an XML file, lets the user
 * edit and save the XSLT file, and shows the transformation output decoded with a chosen code
 * page. The constructor fills the encoding and prefix combo boxes, loads the XSLT text into the
 * editor and builds the tree. It runs the transformation only when BuildTree left m_sError empty.
 * Both the tree and the transformation read their files from disk rather than from the editor, so
 * edits in the script tab affect a transformation only after they are saved. The combo box
 * handlers do nothing while their box is hidden, which lets the constructor fill the boxes without
 * triggering rebuilds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace calvoDor.ProFi
{
  /// <summary>
  /// Formulář pro ladění XSL transformací nad dokumentem.
  /// </summary>
  /// <remarks>
  /// <para>Umožňuje zobrazit strom uzlů daného XML dokumentu, editovat XSLT transformační předpis (na disk) a provádět transformace.</para>
  /// </remarks>
  public class frmDebugXSLT : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TabControl tbcDebugXSLT;
    private System.Windows.Forms.TabPage tbpgDocumentTree;
    private System.Windows.Forms.TabPage tbpgTransformationScript;
    private System.Windows.Forms.TreeView tvwDocumentTree;
    private System.Windows.Forms.TabPage tbpgTransformationResult;
    private System.Windows.Forms.TextBox txtXSLTFilePath;
    private System.Windows.Forms.Label lblXSLTFilePath;
    private System.Windows.Forms.Button btnReloadXSLT;
    private System.Windows.Forms.TextBox txtTransformationScript;
    private System.Windows.Forms.Button btnSaveXSLT;
    private System.Windows.Forms.TextBox txtTransformationResult;
    private System.Windows.Forms.Label lblEncoding;
    private System.Windows.Forms.ComboBox cboEncoding;
    private System.Windows.Forms.TextBox txtNodePath;
    private System.Windows.Forms.Label lblNodePath;
    private System.Windows.Forms.ComboBox cboPrefix;
    private System.Windows.Forms.Label lblPrefix;
    private System.Windows.Forms.TextBox txtSourceFile;
    private System.Windows.Forms.Label lblSourceFile;
    private System.Windows.Forms.Button btnTransform;
    private System.Windows.Forms.Label lblTreeSearchResults;
    private System.Windows.Forms.Button btnSearchInTree;
    private System.Windows.Forms.TextBox txtSearchInTree;
    private System.Windows.Forms.Label lblSearchInTree;
    private System.Windows.Forms.ComboBox cboTreeSearchResults;

    /// <summary>
    /// Read-only access to the two paths passed to the constructor.
    /// </summary>
    public string XMLSource { get { return m_sXMLSource; } }
    public string MainXSLTFile { get { return m_sMainXSLTFile; } }

    /// <summary>
    /// Cesta k XML dokumentu pro transformaci.
    /// </summary>
    protected string m_sXMLSource = "";
    /// <summary>
    /// Cesta k XSLT dokumentu s transformačním předpisem.
    /// </summary>
    protected string m_sMainXSLTFile = "";
    /// <summary>
    /// Máli hodnotu, problém při načtení XML dokumentu.
    /// </summary>
    protected string m_sError = "";

    /// <summary>
    /// Konstruktor inicializuje uživatelské rozhraní a naplní ho daty.
    /// </summary>
    /// <param name="sXMLSource">Cesta k XML dokumentu pro transformaci.</param>
    /// <param name="sMainXSLTFile">Cesta k XSLT dokumentu s transformačním předpisem.</param>
    public frmDebugXSLT(string sXMLSource, string sMainXSLTFile)
    {
      InitializeComponent ();
      
      // Every later load of the XML or XSLT file goes through these two paths.
      m_sXMLSource = sXMLSource;
      m_sMainXSLTFile = sMainXSLTFile;
      txtXSLTFilePath.Text = m_sMainXSLTFile;
      txtSourceFile.Text = m_sXMLSource;
      // A transparent background means the editor matches the file, and a red one means it holds
      // unsaved edits.
      btnSaveXSLT.BackColor = System.Drawing.Color.Transparent;

      // Vyčistím komboboxu s kódováními
      cboEncoding.Visible = false;
      // The box is hidden while it is filled, so setting SelectedIndex below does not fire
      // PerformTransformation before the XSLT and tree are loaded. Each entry is "codepage:name",
      // and PerformTransformation uses only the number before the colon.
      cboEncoding.Items.Clear ();
      // Přidám kódování
      foreach (string sEncoding in new string[] {
        "1250:windows-1250", "28592:iso-8859-2", "65001:UTF-8"
      })
        cboEncoding.Items.Add (sEncoding);
      cboEncoding.SelectedIndex = 0;
      cboEncoding.Visible = true;
      
      // Vyčistím komboboxu s prefixy
      cboPrefix.Visible = false;
      // Hidden for the same reason, so that BuildTree runs once, explicitly, below. The chosen
      // prefix is written before every element name in the tree labels.
      cboPrefix.Items.Clear ();
      // Přidám prefixy
      foreach (string sPrefix in new string[] {
        "", "html:"
      })
        cboPrefix.Items.Add (sPrefix);
      cboPrefix.SelectedIndex = 0;
      cboPrefix.Visible = true;
      
      // The StreamReader throws out of the constructor if the XSLT file cannot be opened.
      LoadXSLT ();
      BuildTree ();
      // After a failed XML load the error has already been shown, so the transformation is
      // skipped.
      if (m_sError == "")
        PerformTransformation ();

    }

    /// <summary>
    /// Uvolní používané prostředky.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only a managed dispose releases the designer's components.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.tbcDebugXSLT = new System.Windows.Forms.TabControl();
      this.tbpgDocumentTree = new System.Windows.Forms.TabPage();
      this.cboTreeSearchResults = new System.Windows.Forms.ComboBox();
      this.lblTreeSearchResults = new System.Windows.Forms.Label();
      this.btnSearchInTree = new System.Windows.Forms.Button();
      this.txtSearchInTree = new System.Windows.Forms.TextBox();
      this.lblSearchInTree = new System.Windows.Forms.Label();
      this.txtSourceFile = new System.Windows.Forms.TextBox();
      this.lblSourceFile = new System.Windows.Forms.Label();
      this.txtNodePath = new System.Windows.Forms.TextBox();
      this.lblNodePath = new System.Windows.Forms.Label();
      this.cboPrefix = new System.Windows.Forms.ComboBox();
      this.lblPrefix = new System.Windows.Forms.Label();
      this.tvwDocumentTree = new System.Windows.Forms.TreeView();
      this.tbpgTransformationScript = new System.Windows.Forms.TabPage();
      this.txtTransformationScript = new System.Windows.Forms.TextBox();
      this.btnSaveXSLT = new System.Windows.Forms.Button();
      this.btnReloadXSLT = new System.Windows.Forms.Button();
      this.txtXSLTFilePath = new System.Windows.Forms.TextBox();
      this.lblXSLTFilePath = new System.Windows.Forms.Label();
      this.tbpgTransformationResult = new System.Windows.Forms.TabPage();
      this.btnTransform = new System.Windows.Forms.Button();
      this.lblEncoding = new System.Windows.Forms.Label();
      this.cboEncoding = new System.Windows.Forms.ComboBox();
      this.txtTransformationResult = new System.Windows.Forms.TextBox();
      this.tbcDebugXSLT.SuspendLayout();
      this.tbpgDocumentTree.SuspendLayout();
      this.tbpgTransformationScript.SuspendLayout();
      this.tbpgTransformationResult.SuspendLayout();
      this.SuspendLayout();
      // 
      // tbcDebugXSLT
      // 
      this.tbcDebugXSLT.Controls.Add(this.tbpgDocumentTree);
      this.tbcDebugXSLT.Controls.Add(this.tbpgTransformationScript);
      this.tbcDebugXSLT.Controls.Add(this.tbpgTransformationResult);
      this.tbcDebugXSLT.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbcDebugXSLT.Location = new System.Drawing.Point(0, 0);
      this.tbcDebugXSLT.Name = "tbcDebugXSLT";
      this.tbcDebugXSLT.SelectedIndex = 0;
      this.tbcDebugXSLT.Size = new System.Drawing.Size(1492, 766);
      this.tbcDebugXSLT.TabIndex = 0;
      // 
      // tbpgDocumentTree
      // 
      this.tbpgDocumentTree.Controls.Add(this.cboTreeSearchResults);
      this.tbpgDocumentTree.Controls.Add(this.lblTreeSearchResults);
      this.tbpgDocumentTree.Controls.Add(this.btnSearchInTree);
      this.tbpgDocumentTree.Controls.Add(this.txtSearchInTree);
      this.tbpgDocumentTree.Controls.Add(this.lblSearchInTree);
      this.tbpgDocumentTree.Controls.Add(this.txtSourceFile);
      this.tbpgDocumentTree.Controls.Add(this.lblSourceFile);
      this.tbpgDocumentTree.Controls.Add(this.txtNodePath);
      this.tbpgDocumentTree.Controls.Add(this.lblNodePath);
      this.tbpgDocumentTree.Controls.Add(this.cboPrefix);
      this.tbpgDocumentTree.Controls.Add(this.lblPrefix);
      this.tbpgDocumentTree.Controls.Add(this.tvwDocumentTree);
      this.tbpgDocumentTree.Location = new System.Drawing.Point(4, 22);
      this.tbpgDocumentTree.Name = "tbpgDocumentTree";
      this.tbpgDocumentTree.Padding = new System.Windows.Forms.Padding(3);
      this.tbpgDocumentTree.Size = new System.Drawing.Size(1484, 740);
      this.tbpgDocumentTree.TabIndex = 0;
      this.tbpgDocumentTree.Text = "Strom dokumentu";
      this.tbpgDocumentTree.UseVisualStyleBackColor = true;
      // 
      // cboTreeSearchResults
      // 
      this.cboTreeSearchResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cboTreeSearchResults.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboTreeSearchResults.Enabled = false;
      this.cboTreeSearchResults.FormattingEnabled = true;
      this.cboTreeSearchResults.Location = new System.Drawing.Point(403, 57);
      this.cboTreeSearchResults.Name = "cboTreeSearchResults";
      this.cboTreeSearchResults.Size = new System.Drawing.Size(1073, 21);
      this.cboTreeSearchResults.TabIndex = 15;
      this.cboTreeSearchResults.SelectedIndexChanged += new System.EventHandler(this.cboTreeSearchResults_SelectedIndexChanged);
      // 
      // lblTreeSearchResults
      // 
      this.lblTreeSearchResults.AutoSize = true;
      this.lblTreeSearchResults.Location = new System.Drawing.Point(309, 61);
      this.lblTreeSearchResults.Name = "lblTreeSearchResults";
      this.lblTreeSearchResults.Size = new System.Drawing.Size(88, 13);
      this.lblTreeSearchResults.TabIndex = 14;
      this.lblTreeSearchResults.Text = "Výsledky hledání";
      // 
      // btnSearchInTree
      // 
      this.btnSearchInTree.Location = new System.Drawing.Point(257, 57);
      this.btnSearchInTree.Name = "btnSearchInTree";
      this.btnSearchInTree.Size = new System.Drawing.Size(46, 23);
      this.btnSearchInTree.TabIndex = 13;
      this.btnSearchInTree.Text = "Hledat";
      this.btnSearchInTree.UseVisualStyleBackColor = true;
      this.btnSearchInTree.Click += new System.EventHandler(this.btnSearchInTree_Click);
      // 
      // txtSearchInTree
      // 
      this.txtSearchInTree.Location = new System.Drawing.Point(101, 58);
      this.txtSearchInTree.Name = "txtSearchInTree";
      this.txtSearchInTree.Size = new System.Drawing.Size(150, 20);
      this.txtSearchInTree.TabIndex = 12;
      this.txtSearchInTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchInTree_KeyDown);
      // 
      // lblSearchInTree
      // 
      this.lblSearchInTree.AutoSize = true;
      this.lblSearchInTree.Location = new System.Drawing.Point(8, 61);
      this.lblSearchInTree.Name = "lblSearchInTree";
      this.lblSearchInTree.Size = new System.Drawing.Size(87, 13);
      this.lblSearchInTree.TabIndex = 11;
      this.lblSearchInTree.Text = "Hledat ve stromě";
      // 
      // txtSourceFile
      // 
      this.txtSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtSourceFile.Location = new System.Drawing.Point(100, 6);
      this.txtSourceFile.Name = "txtSourceFile";
      this.txtSourceFile.ReadOnly = true;
      this.txtSourceFile.Size = new System.Drawing.Size(1376, 20);
      this.txtSourceFile.TabIndex = 10;
      // 
      // lblSourceFile
      // 
      this.lblSourceFile.AutoSize = true;
      this.lblSourceFile.Location = new System.Drawing.Point(11, 9);
      this.lblSourceFile.Name = "lblSourceFile";
      this.lblSourceFile.Size = new System.Drawing.Size(83, 13);
      this.lblSourceFile.TabIndex = 9;
      this.lblSourceFile.Text = "Zdrojový soubor";
      // 
      // txtNodePath
      // 
      this.txtNodePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtNodePath.Location = new System.Drawing.Point(194, 31);
      this.txtNodePath.Name = "txtNodePath";
      this.txtNodePath.ReadOnly = true;
      this.txtNodePath.Size = new System.Drawing.Size(1282, 20);
      this.txtNodePath.TabIndex = 8;
      // 
      // lblNodePath
      // 
      this.lblNodePath.AutoSize = true;
      this.lblNodePath.Location = new System.Drawing.Point(154, 35);
      this.lblNodePath.Name = "lblNodePath";
      this.lblNodePath.Size = new System.Drawing.Size(34, 13);
      this.lblNodePath.TabIndex = 7;
      this.lblNodePath.Text = "Cesta";
      // 
      // cboPrefix
      // 
      this.cboPrefix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPrefix.FormattingEnabled = true;
      this.cboPrefix.Location = new System.Drawing.Point(47, 31);
      this.cboPrefix.Name = "cboPrefix";
      this.cboPrefix.Size = new System.Drawing.Size(100, 21);
      this.cboPrefix.TabIndex = 6;
      this.cboPrefix.SelectedIndexChanged += new System.EventHandler(this.cboPrefix_SelectedIndexChanged);
      // 
      // lblPrefix
      // 
      this.lblPrefix.AutoSize = true;
      this.lblPrefix.Location = new System.Drawing.Point(8, 36);
      this.lblPrefix.Name = "lblPrefix";
      this.lblPrefix.Size = new System.Drawing.Size(33, 13);
      this.lblPrefix.TabIndex = 5;
      this.lblPrefix.Text = "Prefix";
      // 
      // tvwDocumentTree
      // 
      this.tvwDocumentTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tvwDocumentTree.Location = new System.Drawing.Point(0, 84);
      this.tvwDocumentTree.Name = "tvwDocumentTree";
      this.tvwDocumentTree.PathSeparator = "";
      this.tvwDocumentTree.Size = new System.Drawing.Size(1484, 656);
      this.tvwDocumentTree.TabIndex = 0;
      this.tvwDocumentTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwDocumentTree_AfterSelect);
      // 
      // tbpgTransformationScript
      // 
      this.tbpgTransformationScript.Controls.Add(this.txtTransformationScript);
      this.tbpgTransformationScript.Controls.Add(this.btnSaveXSLT);
      this.tbpgTransformationScript.Controls.Add(this.btnReloadXSLT);
      this.tbpgTransformationScript.Controls.Add(this.txtXSLTFilePath);
      this.tbpgTransformationScript.Controls.Add(this.lblXSLTFilePath);
      this.tbpgTransformationScript.Location = new System.Drawing.Point(4, 22);
      this.tbpgTransformationScript.Name = "tbpgTransformationScript";
      this.tbpgTransformationScript.Padding = new System.Windows.Forms.Padding(3);
      this.tbpgTransformationScript.Size = new System.Drawing.Size(1484, 740);
      this.tbpgTransformationScript.TabIndex = 1;
      this.tbpgTransformationScript.Text = "Transformační předpis";
      this.tbpgTransformationScript.UseVisualStyleBackColor = true;
      // 
      // txtTransformationScript
      // 
      this.txtTransformationScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtTransformationScript.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.txtTransformationScript.Location = new System.Drawing.Point(13, 34);
      this.txtTransformationScript.Multiline = true;
      this.txtTransformationScript.Name = "txtTransformationScript";
      this.txtTransformationScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.txtTransformationScript.Size = new System.Drawing.Size(1463, 669);
      this.txtTransformationScript.TabIndex = 4;
      this.txtTransformationScript.TextChanged += new System.EventHandler(this.txtTransformationScript_TextChanged);
      // 
      // btnSaveXSLT
      // 
      this.btnSaveXSLT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSaveXSLT.Location = new System.Drawing.Point(1401, 709);
      this.btnSaveXSLT.Name = "btnSaveXSLT";
      this.btnSaveXSLT.Size = new System.Drawing.Size(75, 23);
      this.btnSaveXSLT.TabIndex = 3;
      this.btnSaveXSLT.Text = "Uložit";
      this.btnSaveXSLT.UseVisualStyleBackColor = true;
      this.btnSaveXSLT.Click += new System.EventHandler(this.btnSaveXSLT_Click);
      // 
      // btnReloadXSLT
      // 
      this.btnReloadXSLT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnReloadXSLT.Location = new System.Drawing.Point(13, 709);
      this.btnReloadXSLT.Name = "btnReloadXSLT";
      this.btnReloadXSLT.Size = new System.Drawing.Size(81, 23);
      this.btnReloadXSLT.TabIndex = 2;
      this.btnReloadXSLT.Text = "Znovu načíst";
      this.btnReloadXSLT.UseVisualStyleBackColor = true;
      this.btnReloadXSLT.Click += new System.EventHandler(this.btnReloadXSLT_Click);
      // 
      // txtXSLTFilePath
      // 
      this.txtXSLTFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtXSLTFilePath.Location = new System.Drawing.Point(100, 7);
      this.txtXSLTFilePath.Name = "txtXSLTFilePath";
      this.txtXSLTFilePath.ReadOnly = true;
      this.txtXSLTFilePath.Size = new System.Drawing.Size(1376, 20);
      this.txtXSLTFilePath.TabIndex = 1;
      // 
      // lblXSLTFilePath
      // 
      this.lblXSLTFilePath.AutoSize = true;
      this.lblXSLTFilePath.Location = new System.Drawing.Point(10, 10);
      this.lblXSLTFilePath.Name = "lblXSLTFilePath";
      this.lblXSLTFilePath.Size = new System.Drawing.Size(84, 13);
      this.lblXSLTFilePath.TabIndex = 0;
      this.lblXSLTFilePath.Text = "Cesta k souboru";
      // 
      // tbpgTransformationResult
      // 
      this.tbpgTransformationResult.Controls.Add(this.btnTransform);
      this.tbpgTransformationResult.Controls.Add(this.lblEncoding);
      this.tbpgTransformationResult.Controls.Add(this.cboEncoding);
      this.tbpgTransformationResult.Controls.Add(this.txtTransformationResult);
      this.tbpgTransformationResult.Location = new System.Drawing.Point(4, 22);
      this.tbpgTransformationResult.Name = "tbpgTransformationResult";
      this.tbpgTransformationResult.Size = new System.Drawing.Size(1484, 740);
      this.tbpgTransformationResult.TabIndex = 2;
      this.tbpgTransformationResult.Text = "Výsledek transformace";
      this.tbpgTransformationResult.UseVisualStyleBackColor = true;
      // 
      // btnTransform
      // 
      this.btnTransform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.btnTransform.Location = new System.Drawing.Point(1380, 5);
      this.btnTransform.Name = "btnTransform";
      this.btnTransform.Size = new System.Drawing.Size(96, 23);
      this.btnTransform.TabIndex = 3;
      this.btnTransform.Text = "Transformovat";
      this.btnTransform.UseVisualStyleBackColor = true;
      this.btnTransform.Click += new System.EventHandler(this.btnTransform_Click);
      // 
      // lblEncoding
      // 
      this.lblEncoding.AutoSize = true;
      this.lblEncoding.Location = new System.Drawing.Point(9, 11);
      this.lblEncoding.Name = "lblEncoding";
      this.lblEncoding.Size = new System.Drawing.Size(54, 13);
      this.lblEncoding.TabIndex = 2;
      this.lblEncoding.Text = "Kódování";
      // 
      // cboEncoding
      // 
      this.cboEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboEncoding.FormattingEnabled = true;
      this.cboEncoding.Location = new System.Drawing.Point(69, 6);
      this.cboEncoding.Name = "cboEncoding";
      this.cboEncoding.Size = new System.Drawing.Size(200, 21);
      this.cboEncoding.TabIndex = 1;
      this.cboEncoding.SelectedIndexChanged += new System.EventHandler(this.cboEncoding_SelectedIndexChanged);
      // 
      // txtTransformationResult
      // 
      this.txtTransformationResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtTransformationResult.Location = new System.Drawing.Point(0, 33);
      this.txtTransformationResult.Multiline = true;
      this.txtTransformationResult.Name = "txtTransformationResult";
      this.txtTransformationResult.ReadOnly = true;
      this.txtTransformationResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.txtTransformationResult.Size = new System.Drawing.Size(1484, 707);
      this.txtTransformationResult.TabIndex = 0;
      // 
      // frmDebugXSLT
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1492, 766);
      this.Controls.Add(this.tbcDebugXSLT);
      this.Name = "frmDebugXSLT";
      this.Text = "Ladění XSL transformace";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.tbcDebugXSLT.ResumeLayout(false);
      this.tbpgDocumentTree.ResumeLayout(false);
      this.tbpgDocumentTree.PerformLayout();
      this.tbpgTransformationScript.ResumeLayout(false);
      this.tbpgTransformationScript.PerformLayout();
      this.tbpgTransformationResult.ResumeLayout(false);
      this.tbpgTransformationResult.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Metoda naplní uživatelské rozhraní stromem dokumentu.
    /// </summary>
    public void BuildTree ()
    {
      // Cleared first, so that a later successful rebuild also clears an earlier error.
      m_sError = "";
      XmlDocument xdoc = new XmlDocument ();
      // With no resolver, external resources such as a DTD referenced by the document are not
      // fetched.
      xdoc.XmlResolver = null;
      try
      {
        xdoc.Load (m_sXMLSource);
      }
      catch (Exception ex)
      {
        // On failure the method returns before the Clear below, so the previous tree stays on
        // screen.
        m_sError = ex.ToString ();
        MessageBox.Show (m_sError, "Chyba při ladění", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      TreeNode trnRoot;
      string sNodeType;
      tvwDocumentTree.Nodes.Clear ();
      foreach (XmlNode deNode in xdoc.ChildNodes)
      {
        // Element names become "/" + prefix + name, and names starting with "#" (text, comment and
        // similar nodes) get their value in quotes. For example, with prefix "html:" an element a
        // with id="1" is labelled "/html:a[@id='1']", and a text node "x" is labelled #text: "x".
        sNodeType = deNode.Name;
        if (!sNodeType.StartsWith ("#"))
          sNodeType = "/" + (string)this.cboPrefix.SelectedItem + sNodeType;
        else
          sNodeType = sNodeType + ": " + '"' + deNode.Value + '"';

        // Attributes is null for nodes that are not elements, so those labels get no [@...] part.
        if (deNode.Attributes != null)
          foreach (XmlAttribute deAttribute in deNode.Attributes)
          {
            sNodeType = sNodeType + "[@" + deAttribute.Name + "='" + deAttribute.Value + "']";
          }
        trnRoot = new TreeNode ( sNodeType );

        tvwDocumentTree.Nodes.Add (trnRoot);
        ExploreNodes (deNode, trnRoot);
      }
    }

    /// <summary>
    /// Pomocná metoda vloží synovské uzly uzlu dokumentu do daného uzlu stromu
    /// </summary>
    /// <param name="uzelDokumentu">Uzel dokumentu z XML zdroje.</param>
    /// <param name="uzelStromu">Uzel stromu, do kterého se vloží odpovídající synovské uzly.</param>
    private void ExploreNodes ( XmlNode uzelDokumentu, TreeNode uzelStromu)
    {
      // Labels each child exactly as BuildTree labels top-level nodes, and recurses depth-first,
      // so the tree mirrors the whole document.
      TreeNode trnNewNode;
      string sNodeType;
      foreach (XmlNode deNode in uzelDokumentu.ChildNodes)
      {
        sNodeType = deNode.Name;
        if (!sNodeType.StartsWith ("#"))
          sNodeType = "/" + (string)this.cboPrefix.SelectedItem + sNodeType;
        else
          sNodeType = sNodeType + ": " + '"' + deNode.Value + '"';

        if (deNode.Attributes != null)
          foreach (XmlAttribute deAttribute in deNode.Attributes)
          {
            sNodeType = sNodeType + "[@" + deAttribute.Name + "='" + deAttribute.Value + "']";
          }

        trnNewNode = new TreeNode ( sNodeType );
        uzelStromu.Nodes.Add (trnNewNode);
        ExploreNodes (deNode, trnNewNode);
      }
    }
    
    private void treStrukturaXML_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      txtNodePath.Text = e.Node.FullPath;
    }

    /// <summary>
    /// Metoda provede transformaci XML dokumentu dle zadaného transformačního předpisu.
    /// </summary>
    public void PerformTransformation ()
    {
      // Compiles the XSLT from the file on disk on every call, so unsaved editor text is ignored.
      // The output goes into memory, and the result box keeps its old text if any step throws.
      XslCompiledTransform xslt = new XslCompiledTransform ();
      System.Xml.Xsl.XsltArgumentList arlArgs = new XsltArgumentList ();
      MemoryStream msOutput = new MemoryStream ();
      try
      {
        xslt.Load (m_sMainXSLTFile);
        xslt.Transform (m_sXMLSource, arlArgs, msOutput);

        // The whole output stream is copied into one byte array after rewinding it to the start.
        Byte[] bytes = new Byte[msOutput.Length];
        msOutput.Position = 0;
        msOutput.Read (bytes, 0, bytes.Length);
        msOutput.Close ();
        // The code page is the number before the first colon of the selected entry; for example
        // "28592:iso-8859-2" gives 28592. The bytes are decoded with this code page whatever
        // encoding the stylesheet wrote, so a wrong choice shows garbled characters.
        Encoding encoding = Encoding.GetEncoding (Convert.ToInt32 (cboEncoding.SelectedItem.ToString ().Substring (0, cboEncoding.SelectedItem.ToString ().IndexOf (":"))));
        txtTransformationResult.Text = encoding.GetString (bytes);
      }
      catch (Exception e)
      {
        MessageBox.Show (e.ToString (), "Chyba při transformaci");
      }
    }
    
    private void cboPrefix_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // The visibility check keeps this handler from running while the constructor fills the box.
      if ((sender as ComboBox).Visible)
        BuildTree ();
    }

    private void tvwDocumentTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      // The tree's PathSeparator is empty, so FullPath just joins the labels, and element labels
      // already start with "/". For example, a root "/html" with a child "/body" gives
      // "/html/body".
      txtNodePath.Text = e.Node.FullPath;
    }

    private void cboEncoding_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // A new encoding re-runs the whole transformation instead of re-decoding the last output.
      if ((sender as ComboBox).Visible)
        PerformTransformation ();
    }
    
    /// <summary>
    /// Načte obsah XSLT souboru.
    /// </summary>
    private void LoadXSLT()
    {
      // Replacing the editor text fires TextChanged, which turns the save button red, so the
      // colour is reset afterwards.
      StreamReader srd = new StreamReader (m_sMainXSLTFile);
      txtTransformationScript.Text = srd.ReadToEnd ();
      srd.Close ();
      btnSaveXSLT.BackColor = System.Drawing.Color.Transparent;
    }
    
    /// <summary>
    /// Uloží transformační předpis do XSLT souboru.
    /// </summary>
    private void SaveXSLT()
    {
      // Overwrites the XSLT file with the editor text.
      StreamWriter stw = new StreamWriter (m_sMainXSLTFile);
      stw.Write (txtTransformationScript.Text);
      stw.Close ();
    }
    
    private void btnReloadXSLT_Click(object sender, System.EventArgs e)
    {
      this.LoadXSLT ();
    }

    private void btnSaveXSLT_Click(object sender, System.EventArgs e)
    {
      this.SaveXSLT ();
      // Marks the editor as matching the file again.
      btnSaveXSLT.BackColor = System.Drawing.Color.Transparent;
    }

    private void btnTransform_Click(object sender, System.EventArgs e)
    {
      this.PerformTransformation ();
    }
    
    private void txtTransformationScript_TextChanged(object sender, System.EventArgs e)
    {
      // Every change turns the button red, including the one made by LoadXSLT.
      btnSaveXSLT.BackColor = System.Drawing.Color.Red;
    }
    
    /// <summary>
    /// Rekurzivně projde nabízené uzly a pokud najde v nich hledaný text, vloží jej do seznamu nalezených uzlů.
    /// </summary>
    /// <param name="sText">Hledaný text.</param>
    /// <param name="oColl">Kolekce uzlů stromu, ve které se text hledá.</param>
    /// <param name="arlResults">Kolekce, která obsahuje seznam nalezených uzlů.</param>
    private void SearchInNodes(string sText, TreeNodeCollection oColl, ref ArrayList arlResults)
    {
      // A pre-order walk, so matches are listed in the order they appear in the tree. Contains is
      // case-sensitive, and an empty search text matches every node.
      foreach (TreeNode trnCurrent in oColl)
      {
        if (trnCurrent.Text.Contains (sText))
          arlResults.Add (trnCurrent);
        SearchInNodes (sText, trnCurrent.Nodes, ref arlResults);
      }
    }

    /// <summary>
    /// Pokusí se ve stromu dokumentu najít uzly, jejichž text obsahuje řetězec zadaný v txtSearchInTree, následně vloží nalezené výsledky do comboboxu cboTreeSearchResults a vybere první z nich.
    /// </summary>
    private void SearchInTree()
    {
      ArrayList arlResults =  new ArrayList ();
      SearchInNodes (txtSearchInTree.Text, tvwDocumentTree.Nodes, ref arlResults);
      // Old results are always removed, and the box is disabled when nothing matched.
      cboTreeSearchResults.Enabled = arlResults.Count > 0;
      cboTreeSearchResults.Items.Clear ();
      foreach (TreeNode trnResult in arlResults)
        cboTreeSearchResults.Items.Add (trnResult);
      // Setting the index fires SelectedIndexChanged, which selects the first match in the tree.
      if (cboTreeSearchResults.Items.Count > 0)
        cboTreeSearchResults.SelectedIndex = 0;
    }

    private void btnSearchInTree_Click(object sender, System.EventArgs e)
    {
      SearchInTree ();
    }

    private void cboTreeSearchResults_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      tvwDocumentTree.SelectedNode = cboTreeSearchResults.SelectedItem as TreeNode;
      // Focuses the tree so the selected node is highlighted; the selection also fires
      // AfterSelect, which updates the path box.
      tvwDocumentTree.Select ();
    }

    private void txtSearchInTree_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Enter starts the same search as the button.
      if (e.KeyCode == Keys.Return)
        SearchInTree ();
    }
  }
}
