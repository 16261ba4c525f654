/*
 * Implements a login dialog with two panels: one for signing in with a user name and password, and
 * one for registering a new user. The Register and Back buttons swap between them. Both sign-in
 * and registration create a web-service communicator from the global configuration's settings URL.
 * They report progress through a status label that pumps messages while the call runs. On success
 * with a non-empty UID, they set DialogResult to OK and close, and the caller then reads UID and
 * UserName. A successful sign-in first fetches and extracts any update script offered for the
 * running product version.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;


namespace calvoDor.ProFi.Client
{
	/// <summary>
	/// Summary description for frmLogin.
	/// </summary>
	public class frmLogin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the ErrorProvider, which is constructed with this container, so Dispose releases
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Designer Code

		private System.Windows.Forms.Panel pLogin;
		private System.Windows.Forms.Button butLogin;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbUID;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button butRegister;
		private System.Windows.Forms.CheckBox chbRemember;
		private System.Windows.Forms.ErrorProvider eLogin;
		private System.Windows.Forms.Label lError;
		private System.Windows.Forms.Panel pRegister;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbRPWD;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbRUID;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox tbRPhone;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox tbREmail;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbRLName;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbRFName;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button butRBack;
		private System.Windows.Forms.Button butRRegister;
		private System.Windows.Forms.DateTimePicker dtRDate;
		private System.Windows.Forms.Label lRError;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pStartup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkWebPWO;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pLogin = new System.Windows.Forms.Panel();
			this.lError = new System.Windows.Forms.Label();
			this.chbRemember = new System.Windows.Forms.CheckBox();
			this.butRegister = new System.Windows.Forms.Button();
			this.butLogin = new System.Windows.Forms.Button();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbUID = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pRegister = new System.Windows.Forms.Panel();
			this.lRError = new System.Windows.Forms.Label();
			this.butRBack = new System.Windows.Forms.Button();
			this.butRRegister = new System.Windows.Forms.Button();
			this.dtRDate = new System.Windows.Forms.DateTimePicker();
			this.label13 = new System.Windows.Forms.Label();
			this.tbRPhone = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tbREmail = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbRLName = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbRFName = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.tbRPWD = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbRUID = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.eLogin = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.linkWebPWO = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.pStartup = new System.Windows.Forms.Panel();
			this.pLogin.SuspendLayout();
			this.pRegister.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.eLogin)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pLogin
			// 
			this.pLogin.Controls.Add(this.lError);
			this.pLogin.Controls.Add(this.chbRemember);
			this.pLogin.Controls.Add(this.butRegister);
			this.pLogin.Controls.Add(this.butLogin);
			this.pLogin.Controls.Add(this.tbPassword);
			this.pLogin.Controls.Add(this.label3);
			this.pLogin.Controls.Add(this.tbUID);
			this.pLogin.Controls.Add(this.label2);
			this.pLogin.Location = new System.Drawing.Point(16, 112);
			this.pLogin.Name = "pLogin";
			this.pLogin.Size = new System.Drawing.Size(251, 303);
			this.pLogin.TabIndex = 0;
			this.pLogin.Visible = false;
			// 
			// lError
			// 
			this.lError.AutoSize = true;
			this.lError.Location = new System.Drawing.Point(49, 135);
			this.lError.Name = "lError";
			this.lError.Size = new System.Drawing.Size(31, 13);
			this.lError.TabIndex = 8;
			this.lError.Text = "lError";
			// 
			// chbRemember
			// 
			this.chbRemember.AutoSize = true;
			this.chbRemember.Location = new System.Drawing.Point(49, 109);
			this.chbRemember.Name = "chbRemember";
			this.chbRemember.Size = new System.Drawing.Size(167, 17);
			this.chbRemember.TabIndex = 7;
			this.chbRemember.Text = "Zapamatovat si jméno a heslo";
			this.chbRemember.UseVisualStyleBackColor = true;
			this.chbRemember.CheckedChanged += new System.EventHandler(this.chbRemember_CheckedChanged);
			// 
			// butRegister
			// 
			this.butRegister.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRegister.Location = new System.Drawing.Point(47, 264);
			this.butRegister.Name = "butRegister";
			this.butRegister.Size = new System.Drawing.Size(154, 25);
			this.butRegister.TabIndex = 5;
			this.butRegister.Text = "Vytvořit účet";
			this.butRegister.UseVisualStyleBackColor = true;
			this.butRegister.Click += new System.EventHandler(this.butRegister_Click);
			// 
			// butLogin
			// 
			this.butLogin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butLogin.Location = new System.Drawing.Point(47, 167);
			this.butLogin.Name = "butLogin";
			this.butLogin.Size = new System.Drawing.Size(154, 25);
			this.butLogin.TabIndex = 4;
			this.butLogin.Text = "Přihlášení";
			this.butLogin.UseVisualStyleBackColor = true;
			this.butLogin.Click += new System.EventHandler(this.butLogin_Click);
			// 
			// tbPassword
			// 
			this.tbPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbPassword.Location = new System.Drawing.Point(47, 78);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(155, 20);
			this.tbPassword.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(44, 61);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Heslo";
			// 
			// tbUID
			// 
			this.tbUID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbUID.Location = new System.Drawing.Point(47, 34);
			this.tbUID.Name = "tbUID";
			this.tbUID.Size = new System.Drawing.Size(155, 20);
			this.tbUID.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(44, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(93, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Uživatelské jméno";
			// 
			// pRegister
			// 
			this.pRegister.Controls.Add(this.lRError);
			this.pRegister.Controls.Add(this.butRBack);
			this.pRegister.Controls.Add(this.butRRegister);
			this.pRegister.Controls.Add(this.dtRDate);
			this.pRegister.Controls.Add(this.label13);
			this.pRegister.Controls.Add(this.tbRPhone);
			this.pRegister.Controls.Add(this.label12);
			this.pRegister.Controls.Add(this.tbREmail);
			this.pRegister.Controls.Add(this.label11);
			this.pRegister.Controls.Add(this.tbRLName);
			this.pRegister.Controls.Add(this.label10);
			this.pRegister.Controls.Add(this.tbRFName);
			this.pRegister.Controls.Add(this.label9);
			this.pRegister.Controls.Add(this.label8);
			this.pRegister.Controls.Add(this.tbRPWD);
			this.pRegister.Controls.Add(this.label7);
			this.pRegister.Controls.Add(this.tbRUID);
			this.pRegister.Controls.Add(this.label6);
			this.pRegister.Controls.Add(this.label5);
			this.pRegister.Controls.Add(this.label4);
			this.pRegister.Location = new System.Drawing.Point(8, 96);
			this.pRegister.Name = "pRegister";
			this.pRegister.Size = new System.Drawing.Size(266, 370);
			this.pRegister.TabIndex = 2;
			this.pRegister.Visible = false;
			// 
			// lRError
			// 
			this.lRError.AutoSize = true;
			this.lRError.Location = new System.Drawing.Point(14, 300);
			this.lRError.Name = "lRError";
			this.lRError.Size = new System.Drawing.Size(0, 13);
			this.lRError.TabIndex = 23;
			// 
			// butRBack
			// 
			this.butRBack.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRBack.Location = new System.Drawing.Point(158, 335);
			this.butRBack.Name = "butRBack";
			this.butRBack.Size = new System.Drawing.Size(96, 24);
			this.butRBack.TabIndex = 22;
			this.butRBack.Text = "Zpět";
			this.butRBack.UseVisualStyleBackColor = true;
			this.butRBack.Click += new System.EventHandler(this.button2_Click);
			// 
			// butRRegister
			// 
			this.butRRegister.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butRRegister.Location = new System.Drawing.Point(18, 333);
			this.butRRegister.Name = "butRRegister";
			this.butRRegister.Size = new System.Drawing.Size(96, 25);
			this.butRRegister.TabIndex = 21;
			this.butRRegister.Text = "Registrovat";
			this.butRRegister.UseVisualStyleBackColor = true;
			this.butRRegister.Click += new System.EventHandler(this.butRRegister_Click);
			// 
			// dtRDate
			// 
			this.dtRDate.Location = new System.Drawing.Point(18, 248);
			this.dtRDate.Margin = new System.Windows.Forms.Padding(0);
			this.dtRDate.Name = "dtRDate";
			this.dtRDate.Size = new System.Drawing.Size(115, 20);
			this.dtRDate.TabIndex = 16;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(15, 230);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(83, 13);
			this.label13.TabIndex = 15;
			this.label13.Text = "Datum narození";
			// 
			// tbRPhone
			// 
			this.tbRPhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRPhone.Location = new System.Drawing.Point(139, 207);
			this.tbRPhone.Name = "tbRPhone";
			this.tbRPhone.Size = new System.Drawing.Size(115, 20);
			this.tbRPhone.TabIndex = 14;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(136, 191);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(43, 13);
			this.label12.TabIndex = 13;
			this.label12.Text = "Telefon";
			// 
			// tbREmail
			// 
			this.tbREmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbREmail.Location = new System.Drawing.Point(18, 207);
			this.tbREmail.Name = "tbREmail";
			this.tbREmail.Size = new System.Drawing.Size(115, 20);
			this.tbREmail.TabIndex = 12;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(15, 191);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(35, 13);
			this.label11.TabIndex = 11;
			this.label11.Text = "E-mail";
			// 
			// tbRLName
			// 
			this.tbRLName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRLName.Location = new System.Drawing.Point(139, 168);
			this.tbRLName.Name = "tbRLName";
			this.tbRLName.Size = new System.Drawing.Size(115, 20);
			this.tbRLName.TabIndex = 10;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(136, 147);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(48, 13);
			this.label10.TabIndex = 9;
			this.label10.Text = "Příjmení";
			// 
			// tbRFName
			// 
			this.tbRFName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRFName.Location = new System.Drawing.Point(18, 168);
			this.tbRFName.Name = "tbRFName";
			this.tbRFName.Size = new System.Drawing.Size(115, 20);
			this.tbRFName.TabIndex = 8;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(15, 147);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(38, 13);
			this.label9.TabIndex = 7;
			this.label9.Text = "Jméno";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label8.Location = new System.Drawing.Point(15, 129);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(33, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Profil:";
			// 
			// tbRPWD
			// 
			this.tbRPWD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRPWD.Location = new System.Drawing.Point(17, 103);
			this.tbRPWD.Name = "tbRPWD";
			this.tbRPWD.Size = new System.Drawing.Size(156, 20);
			this.tbRPWD.TabIndex = 5;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(14, 87);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(90, 13);
			this.label7.TabIndex = 4;
			this.label7.Text = "Uživatelské heslo";
			// 
			// tbRUID
			// 
			this.tbRUID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRUID.Location = new System.Drawing.Point(17, 64);
			this.tbRUID.Name = "tbRUID";
			this.tbRUID.Size = new System.Drawing.Size(156, 20);
			this.tbRUID.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(14, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(93, 13);
			this.label6.TabIndex = 2;
			this.label6.Text = "Uživatelské jméno";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label5.Location = new System.Drawing.Point(14, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(99, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Přihlašovací údaje:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label4.Location = new System.Drawing.Point(14, 14);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(224, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Registrační formulář nového uživatele";
			// 
			// eLogin
			// 
			this.eLogin.ContainerControl = this;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.linkWebPWO);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(291, 94);
			this.panel1.TabIndex = 4;
			// 
			// linkWebPWO
			// 
			this.linkWebPWO.AutoSize = true;
			this.linkWebPWO.Location = new System.Drawing.Point(88, 56);
			this.linkWebPWO.Name = "linkWebPWO";
			this.linkWebPWO.Size = new System.Drawing.Size(99, 13);
			this.linkWebPWO.TabIndex = 5;
			this.linkWebPWO.TabStop = true;
			this.linkWebPWO.Tag = "";
			this.linkWebPWO.Text = "http://www.client-portal.example";
			this.linkWebPWO.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebPWO_LinkClicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(277, 24);
			this.label1.TabIndex = 4;
			this.label1.Text = "Professional Web Orchestra";
			// 
			// pStartup
			// 
			this.pStartup.Location = new System.Drawing.Point(280, 96);
			this.pStartup.Name = "pStartup";
			this.pStartup.Size = new System.Drawing.Size(296, 376);
			this.pStartup.TabIndex = 0;
			this.pStartup.Visible = false;
			this.pStartup.Resize += new System.EventHandler(this.pStartup_Resize);
			// 
			// frmLogin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(291, 467);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pStartup);
			this.Controls.Add(this.pRegister);
			this.Controls.Add(this.pLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Přihlášení";
			this.Load += new System.EventHandler(this.frmLogin_Load);
			this.pLogin.ResumeLayout(false);
			this.pLogin.PerformLayout();
			this.pRegister.ResumeLayout(false);
			this.pRegister.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.eLogin)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Member variables

		/// <summary>
		/// Set by ref in Login, or copied from the record returned by SetUserInfo; it stays empty
		/// until one of them succeeds.
		/// </summary>
		private string m_sUID = "";
		/// <summary>
		/// Stays empty if GetUserInfo returns non-zero, even though the login itself succeeded.
		/// </summary>
		private string m_sUserName = "";

		#endregion
		#region Member properties

		public string UID
		{
			get
			{
				return(m_sUID);
			}
		}

		public string UserName
		{
			get
			{
				return(m_sUserName);
			}
		}
		#endregion
		#region Construction

		public frmLogin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, because it touches controls created there.
			InitInternal();
		}

		#endregion

		#region Interface implementation

		#endregion

		#region Private


		/// <summary>
		/// The designer creates pLogin hidden, so this makes the login panel the starting view and
		/// hides the status label until the first attempt.
		/// </summary>
		private void InitInternal()
		{
			pLogin.Visible = true;
			lError.Visible = false;
		}
		#endregion

		/// <summary>
		/// Fills the fields from the same configuration properties that butLogin_Click writes. For
		/// example, a saved password "abc" checks the box, locks both fields and starts a login
		/// with null arguments. An empty saved password leaves the box unchecked, so the user signs
		/// in by hand.
		/// </summary>
		private void frmLogin_Load(object sender, System.EventArgs e)
		{
			clsLocalConfiguration oConfig = new clsLocalConfiguration();

			tbUID.Text = oConfig.DefaultUser;
			tbPassword.Text = oConfig.DefaultUserPassword;

			chbRemember.Checked = tbPassword.Text.Length > 0;
			tbUID.Enabled = !chbRemember.Checked;
			tbPassword.Enabled = !chbRemember.Checked;

			if (chbRemember.Checked)
				butLogin_Click(null,null);
		}

		/// <summary>
		/// Centres both panels inside pStartup using integer division. For example, a 296x376
		/// pStartup and a 251x303 pLogin give (148-125, 188-151) = (23, 37).
		/// </summary>
		private void pStartup_Resize(object sender, System.EventArgs e)
		{
			pLogin.Location = new Point(pStartup.Width/2 - pLogin.Width/2,pStartup.Height/2 - pLogin.Height/2);
			pRegister.Location = new Point(pStartup.Width/2 - pRegister.Width/2,pStartup.Height/2 - pRegister.Height/2);
		}

		private void butLogin_Click(object sender, System.EventArgs e)
		{
			// Disabled so the button cannot be clicked again while SetLoginStatus pumps messages
			// during the service calls; only the failure paths re-enable it.
			butLogin.Enabled = false;
			clsLocalConfiguration oConfig = new clsLocalConfiguration();
			clsGlobalConfiguration oGCfg = new clsGlobalConfiguration();
			// The typed credentials are stored before the call; if Remember is unchecked, the
			// password is overwritten with an empty string after Login returns.
			oConfig.DefaultUser = tbUID.Text;
			oConfig.DefaultUserPassword = tbPassword.Text;
			eLogin.Clear();
			lError.Visible = true;
			SetLoginStatus("Připojuji se k PWO serveru..",false);
			calvoDor.ProFi.WSCommunication.clsWSComm oComm = new calvoDor.ProFi.WSCommunication.clsWSComm(oGCfg.SettingsURL);
			if (oComm.IsInitialized)
			{
				int nRes;
				SetLoginStatus("Probíhá přihlášení..",false);
				// Zero means success and fills m_sUID. A non-zero code is turned into a message
				// for the current culture's LCID, and that message is used as a format string with
				// the typed user name as {0}.
				nRes = oComm.Login(tbUID.Text,tbPassword.Text,ref m_sUID);
				if (!chbRemember.Checked)
					oConfig.DefaultUserPassword = "";
				if (nRes == 0)
				{
					calvoDor.ProFi.WSProFiClient.clsUserInfo oInfo = new calvoDor.ProFi.WSProFiClient.clsUserInfo();
					

					// GetUserInfo looks the record up by the UID that Login has just returned.
					oInfo.UID = m_sUID;
					if (oComm.GetUserInfo(ref oInfo) == 0)
					{
						m_sUserName = oInfo.FName + " " + oInfo.LName;
					}

					SetLoginStatus("Přihlášení proběhlo úspěšně!",false);
					// FindUpgrade runs before the dialog closes, so update extraction finishes
					// before the caller continues.
					if (m_sUID.Length>0)
					{
						FindUpgrade(oComm);
						DialogResult = DialogResult.OK;
						Close();
					}
					return;
				}
				else
				{
					lError.Visible = true;
					eLogin.SetError(tbUID,String.Format(oComm.GetErrorMessage(nRes,Thread.CurrentThread.CurrentCulture.LCID),tbUID.Text));
				}
			}
			else
			{
				// Reached when the communicator could not be set up; the error is attached to the
				// button and includes the communicator's own message.
				eLogin.SetError(butLogin,"Nelze se přihlásit na webovou službu PWO. Originální chyba :" + oComm.ErrorMessage);
			}
			SetLoginStatus("Přihlášení se nezdařilo!",true);			
			butLogin.Enabled = true;
		}

		/// <summary>
		/// A non-zero result from GetUpdate does nothing, and an empty array means there are no
		/// updates. Otherwise the script is written to updatescript.xml, replacing any earlier copy
		/// because File.Create truncates. It is then loaded, and its Code and Installers files are
		/// extracted into the update folder. A failed extraction only changes the status text, and
		/// the message box is still shown.
		/// </summary>
		private void FindUpgrade(calvoDor.ProFi.WSCommunication.clsWSComm oComm)
		{
			SetLoginStatus("Zjišťuji potřebné aktualizace..", false);
			// Lets the status text repaint before the blocking service call.
			Application.DoEvents();

			// The folder is under the per-user application data path and is created on first use.
			string sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra\\Update";
			if (!System.IO.Directory.Exists(sFolder))
				System.IO.Directory.CreateDirectory(sFolder);

			byte[] byScript = null;
			if (oComm.GetUpdate(Application.ProductVersion,ref byScript) == 0)
			{
				if (byScript.Length > 0)
				{
					calvoDor.ProFi.Configuration.Update.clsAppUpdate oUpdate;

					System.IO.FileStream oStream = System.IO.File.Create(sFolder + "\\updatescript.xml");
					oStream.Write(byScript,0,byScript.Length);
					oStream.Close();

					oUpdate = new calvoDor.ProFi.Configuration.Update.clsAppUpdate(sFolder + "\\updatescript.xml");
					oUpdate.Load();

					SetLoginStatus("Extrahuji soubory..", false);

					if (!oUpdate.ExtractFiles(sFolder,calvoDor.ProFi.Configuration.Update.clsAppUpdateFileItem.eFileCategory.Code))
						SetLoginStatus("Nezdařilo se extrahovat soubory..", false);

					if (!oUpdate.ExtractFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Professional Web Orchestra\\Update",calvoDor.ProFi.Configuration.Update.clsAppUpdateFileItem.eFileCategory.Installers))
						SetLoginStatus("Nezdařilo se extrahovat soubory..", false);
					MessageBox.Show("Jsou připraveny aktualizace...","PWO - Update",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
					SetLoginStatus("Žádné aktualizace..", false);
			}
		}

		/// <summary>
		/// Red marks an error and green marks progress or success. DoEvents repaints at once
		/// because the handlers run on the UI thread and would otherwise block the label until they
		/// finish.
		/// </summary>
		private void SetLoginStatus( string sMessage, bool bError)
		{
			lError.Text = sMessage;
			if (bError)
				lError.ForeColor = Color.Red;
			else
				lError.ForeColor = Color.Green;
			Application.DoEvents();
		}
		/// <summary>
		/// Same pattern as SetLoginStatus, applied to the registration panel's label.
		/// </summary>
		private void SetRegisterStatus( string sMessage, bool bError)
		{
			lRError.Text = sMessage;
			if (bError)
				lRError.ForeColor = Color.Red;
			else
				lRError.ForeColor = Color.Green;
			Application.DoEvents();
		}
		private void butRegister_Click(object sender, System.EventArgs e)
		{
			pLogin.Visible = false;
			pRegister.Visible = true;
		}

		/// <summary>
		/// Wired to butRBack in InitializeComponent.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			pLogin.Visible = true;
			pRegister.Visible = false;
		}

		/// <summary>
		/// Builds a user record from the registration fields and sends it with SetUserInfo. On
		/// zero, the UID that the service placed in the record becomes m_sUID.
		/// </summary>
		private void butRRegister_Click(object sender, System.EventArgs e)
		{
			butRRegister.Enabled = false;
			clsGlobalConfiguration oGCfg = new clsGlobalConfiguration();
			eLogin.Clear();
			lRError.Visible = true;
			SetRegisterStatus("Připojuji se k PWO serveru..",false);
			calvoDor.ProFi.WSCommunication.clsWSComm oComm = new calvoDor.ProFi.WSCommunication.clsWSComm(oGCfg.SettingsURL);
			if (oComm.IsInitialized)
			{
				int nRes;
				SetRegisterStatus("Probíhá přihlášení..",false);

				calvoDor.ProFi.WSProFiClient.clsUserInfo oInfo = new calvoDor.ProFi.WSProFiClient.clsUserInfo();

				// The form has no inputs for these fields, so they are given fixed values.
				oInfo.DLicence = "";
				oInfo.DOB = dtRDate.Value;
				oInfo.EMail = tbREmail.Text;
				oInfo.FName = tbRFName.Text;
				oInfo.LName = tbRLName.Text;
				oInfo.Login = tbRUID.Text;
				oInfo.Password = tbRPWD.Text;
				oInfo.Phone = tbRPhone.Text;
				oInfo.Salary = 1000;
	
				
				nRes = oComm.SetUserInfo(ref oInfo);
				if (nRes == 0)
				{
					m_sUserName = oInfo.FName + " " + oInfo.LName;
					SetRegisterStatus("Registrace proběhla úspěšně!",false);
					m_sUID = oInfo.UID;
					if (m_sUID.Length>0)
					{
						DialogResult = DialogResult.OK;
						Close();
					}
					return;
				}
				else
				{
					lRError.Visible = true;
					// Uses the same error-message formatting as login, with the requested login
					// name as {0}, and adds the communicator's last extended error.
					MessageBox.Show(String.Format(oComm.GetErrorMessage(nRes,Thread.CurrentThread.CurrentCulture.LCID),tbRUID.Text) + "\nOriginální chyba:"+ oComm.GetLastExtendedError());
				}
			}
			else
			{
				eLogin.SetError(butRRegister,"Nelze se přihlásit na webovou službu PWO. Originální chyba :" + oComm.ErrorMessage);
			}
			SetRegisterStatus("Přihlášení se nezdařilo!",true);			
			butRRegister.Enabled = true;
		}

		/// <summary>
		/// While Remember is checked, the remembered credentials are locked against editing;
		/// unchecking the box unlocks them.
		/// </summary>
		private void chbRemember_CheckedChanged(object sender, System.EventArgs e)
		{
			tbUID.Enabled = !chbRemember.Checked;
			tbPassword.Enabled = !chbRemember.Checked;
		}

		private void linkWebPWO_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Passes the link's text to Process.Start, so the shell opens it with its default
			// handler.
			Process.Start(linkWebPWO.Text);
		}

		
	}
}
