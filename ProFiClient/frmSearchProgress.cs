using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Xsl;

using System.Threading;

using calvoDor.ProFi.Business;
using calvoDor.ProFi.SearchEngine;

namespace calvoDor.ProFi
{
	/// <summary>
	/// sender is the closing form. bClosingRequested tells whether the engine asked for the form to
	/// close.
	/// </summary>
	public delegate void delProgressClosed(frmSearchProgress sender, string sIDBusinessQuery, bool bIsRefresh, bool bClosingRequested);
	public delegate void delSearchProgressOnErrorEventHandler(object sError, string sErrorLocation);

	/// <summary>
	/// Formulář ukazatele průběhu při hledání
	/// </summary>
	public class frmSearchProgress : System.Windows.Forms.Form
    {
		#region proměnné a konstruktor

		protected bool m_bAdvanced = false; //příznak rozšířeného hledání
		protected clsSearchEngine m_oSearchEngine; //objekt vyhledávače, prostřednictvím kterého se provádí vyhledávání
		protected Thread m_oThread; //vlákno vyhledávání
		protected clsBusinessQuery m_oBusinessQuery; //business objekt přigemerovaného dotazu
        protected clsQueryManager m_oQueryManager;  //správce dotazů (kvuli DB)
		protected bool m_bIsRefresh; //příznak znovu prohledávání

		public event delProgressClosed OnProgressClosed;
		public event delSearchProgressOnErrorEventHandler OnError;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblWhereSearching;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblSearchDescriptor;
		private System.Windows.Forms.Label lblTitleSearching;
		private System.Windows.Forms.Label lblCategoryTitle;
		private System.Windows.Forms.Label lblCategory;

		/// <summary>
		/// Příznak rozšířeného hledání
		/// </summary>
		public bool Advanced
		{
			set
			{
				m_bAdvanced = value;
			}
		}

		/// <summary>
		/// Vyhledávač 
		/// </summary>
		public clsSearchEngine SearchEngine
		{
			get
			{
				return this.m_oSearchEngine;
			}
		}

		/// <summary>
		/// Indikuje, jestli formulář sám požaduje vypnutí
		/// </summary>
		public bool ClosingRequested
		{
			get
			{
				// Reads the engine's flag. The engine is created in the constructor, so it is
				// never null here.
				return this.m_oSearchEngine.ClosingRequested;
			}
		}

		/// <summary>
		/// Záznam o chybách při běhu vyhledávače
		/// </summary>
		public string Error 
		{ 
			get 
			{
				return m_sError; 
			}
			set
			{
				m_sError = value;
			}
		}
		protected string m_sError = "";

		//umístění chyby do tříd
		protected string m_sErrorLocation = "";

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="sUID">UID uživatele</param>
		/// <param name="sQueryID">ID existujícího dotazu pro prohledávání - pokud je jako parametr předáno "", je prohledávání prováděno za účelem zjištění vlastností vyhledávače a nepovažuje se za běh dotazu</param>
		/// <param name="sDescriptor">Jméno dotazu nebo klíčové/příznakové slovo, které se má vyhledávat.</param>
		/// <param name="sCategory">Kategorie, ve které se hledá</param>
		public frmSearchProgress(string sUID, string sQueryID, string sDescriptor, string sCategory)
		{
			InitializeComponent();

			lblSearchDescriptor.Text = sDescriptor;
			lblCategory.Text = sCategory;
			
			//vyhledávací objekt inicializujeme v závislosti na tom, jestli se provádí aktualizace dotazu
			if (sQueryID == "")
			{
				// An empty query ID builds an engine that only probes search engine properties,
				// and that run is not treated as a query run.
				m_oSearchEngine = new clsSearchEngine();
			}
			else
			{
				m_oSearchEngine = new clsSearchEngine(sQueryID);
			}

			//přenos chyb při inicializaci
			m_sError = m_oSearchEngine.Error;
			// Errors from creating the engine are only stored here, because no OnError subscriber
			// can exist yet. The caller must subscribe and then call CheckConstructorError.
			m_sErrorLocation = m_oSearchEngine.ErrorLocation;

			//explicitně nastavíme Ownera
			this.m_oSearchEngine.SetOwner(this);
			//a předáme UID uživatele
			this.m_oSearchEngine.UID = sUID;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams p = base.CreateParams;

				p.ClassStyle = p.ClassStyle | 0x00000200;

				return p;
			}
		}

		/// <summary>
		/// Reports a stored construction error once OnError has subscribers. Does nothing when
		/// m_sError is empty.
		/// </summary>
		public void CheckConstructorError()
		{
			if (m_sError != "")
			{
				//volání externí obsluhy chyby
				if (this.OnError != null)
					OnError(m_sError, m_sErrorLocation);
			}
		}

		/// <summary>
		/// Provede vyhledávání.
		/// </summary>
		public void ExecuteSearch(string sSearchName)
		{
			//nastavení maximální hodnoty progress baru
			progressBar1.Maximum = m_oSearchEngine.GetNumberOfProgressSteps();

			//registrace obsluhy událostí vyhledávače
			m_oSearchEngine.OnBeginSearch += new BeginAndEndSearchEventHandler(m_oSearchEngine_OnBeginSearch);
			// Handlers are added on every call, so running ExecuteSearch or ExecuteAction twice on
			// one form makes each engine event reach these handlers twice. progressBar1.Maximum is
			// set first because IncrementProgressBar divides by it.
			m_oSearchEngine.OnEndSearch += new BeginAndEndSearchEventHandler(m_oSearchEngine_OnEndSearch);
			m_oSearchEngine.OnBeginSearchSite += new BeginAndEndSearchSiteEventHandler(m_oSearchEngine_OnBeginSearchSite);
			m_oSearchEngine.OnEndSearchSite += new BeginAndEndSearchSiteEventHandler(m_oSearchEngine_OnEndSearchSite);
			m_oSearchEngine.OnProgress += new SearchProgressEventHandler(m_oSearchEngine_OnProgress);
			m_oSearchEngine.OnError += new SearchEngineOnErrorEventHandler(m_oSearchEngine_OnError);

			//nastavení jména dotazu (pokud se použije iniciace přes QueryID dotazu, je uvnitř správně doplněno)
			m_oSearchEngine.SearchName = sSearchName;
			
			//spuštění vlákna vyhledávání
			try
			{
					// The engine runs on a worker thread, so its events can arrive off the UI
					// thread. That is why the handlers that touch controls go through Invoke.
					System.Threading.ThreadStart RefThread = new System.Threading.ThreadStart(m_oSearchEngine.ExecuteAll);
					m_oThread = new System.Threading.Thread(RefThread);

                m_oThread.Start();
			}
			catch (System.Exception oException)
			{
				m_sError = oException.ToString();

				//volání externí obsluhy chyby
				if (this.OnError != null)
					OnError(oException, "frmSearchProgress.ExecuteSearch: spuštění vlákna");
			}

		}


		#region MultiThread synchronizace

        /// <summary>
        /// Změní text v tlačítku storna (např. na OK, když je prohledávání ukončeno).
        /// </summary>
        /// <param name="sText">Nový text na tlačítku</param>
        private delegate void delSetButtonText(string sText);

        /// <summary>
        /// Změní text v první řádce výstupní informace.
        /// </summary>
        /// <param name="sText">Nový text první řádky informace.</param>
        private delegate void delSetLabel1Text(string sText);

        /// <summary>
        /// Změní text v druhé řádce výstupní informace.
        /// </summary>
        /// <param name="sText">Nový text druhé řádky informace.</param>
        private delegate void delSetLabel2Text(string sText);

        /// <summary>
        /// Změní text v horním labelu informace o jménu/klíčovém slově, které se vyhledává.
        /// </summary>
        /// <param name="sText">Nový text v horním labelu.</param>
        private delegate void delSetDescriptorLabelText(string sText);

        /// <summary>
        /// Zvýší hodnotu v progress baru o jeden krok.
        /// </summary>
        private delegate void delIncrementProgressBar();

        /// <summary>
        /// Nastaví tlačítko "Storno" do stavu Enabled/Disabled.
        /// </summary>
        /// <param name="bEnabled">Logická hodnota pro povolení/znepovloení dialogového tlačítka.</param>
        private delegate void delSetButtonEnabledState(bool bEnabled);

        /// <summary>
        /// Zobrazí obsah vyhledávaného dotazu.
        /// </summary>
        /// <param name="sQueryID">ID dotazu.</param>
        private delegate void delRefreshQuery(string sQueryID);

        /// <summary>
        /// Ukončí vyhledávání
        /// </summary>
        private delegate void delSearchEnded();

        /// <summary>
        /// Vyplní progress bar
        /// </summary>
        private delegate void delFillProgressBar();

        /// <summary>
        /// Zavře okno
        /// </summary>
        private delegate void delClose();

        /// <summary>
        /// Přeruší vyhledávání
        /// </summary>
        private delegate void delCancelExecution();

        /// <summary>
        /// Obsluha události stisku dialogového tlačítka.
        /// </summary>
        /// <param name="sender">Objekt odesílatele.</param>
        /// <param name="e">Argumenty události.</param>
        private delegate void delBtnClick(object sender, System.EventArgs e);

        #endregion


		/// <summary>
		/// Obsluha události počátku vyhledávání na serveru.
		/// </summary>
		/// <param name="oBusinessQuery">Načtený či vygenerovany dotaz. NULL pokud bylo vyhledávání přeruše.</param>
		/// <param name="bIsRefresh">Indikuje, jestli se jedná o čerstvé vyhledávání, nebo o znovunačtení již provedeného vyhledávání.</param>
		private void m_oSearchEngine_OnBeginSearch(clsBusinessQuery oBusinessQuery, bool bIsRefresh)
		{
			//uložení business objektu k dalšímu použití
			m_oBusinessQuery = oBusinessQuery;

			Application.DoEvents();

			progressBar1.Value = 0;
		}

		/// <summary>
		/// Obsluha události konce vyhledávání na serveru.
		/// </summary>
		/// <param name="oBusinessQuery">Načtený či vygenerovany dotaz. NULL pokud bylo vyhledávání přeruše.</param>
		/// <param name="bIsRefresh">Indikuje, jestli se jedná o čerstvé vyhledávání, nebo o znovunačtení již provedeného vyhledávání.</param>
		private void m_oSearchEngine_OnEndSearch(clsBusinessQuery oBusinessQuery, bool bIsRefresh)
		{
			//pokud v dané chvíli bylo vyhledávání přerušeno, informace nám nepřijde
			//pokud byl na server dotaz odeslán, vygeneruje se plný xml obsah dotazu, který se načte do oBusinessQuery objektu
			m_oBusinessQuery = oBusinessQuery;
			// Kept for the FormClosed handler, which passes it on through OnProgressClosed.
			m_bIsRefresh = bIsRefresh;

			//konec vyhledávání
			SearchEnded();
		}

		/// <summary>
		/// Puts the form into its finished state. The "OK" caption is also a state flag: when
		/// btnCancel_Click sees it, the button closes the form instead of cancelling.
		/// </summary>
		private void SearchEnded()
		{
			try
			{
				//vyplníme progress bar
				FillProgressBar();

				//tlačítko storno přepíšeme na tlačítko ok
				SetButtonText("OK");
				SetButtonEnabledState(true);

				SetLabel1Text("");
				SetLabel2Text("Hotovo...");

				//pokud vyhledávač žádá o uzavření, uzavřeme formulář
				if (m_oSearchEngine.ClosingRequested)
				{
					CloseThisForm();
				}
			}
			catch	//pokud byl formulář uzavřen, exception neřešíme, ale uzavřeme aktuální form
			{
				// Any failure here, for instance when the form is already closed, ends in closing
				// the form.
				CloseThisForm();
			}
		}

		private void CloseThisForm()
		{
			this.Close();
		}

		/// <summary>
		/// Obsluha události začátku vyhledávání na jednom webu/serveru.
		/// </summary>
		/// <param name="sSiteName">Jméno webu/serveru, kde se vyhledává.</param>
		private void m_oSearchEngine_OnBeginSearchSite(string sSiteName)
		{
			Application.DoEvents();

			// Invoke throws if the window handle is gone or the delegate fails. The error is
			// reported through OnError rather than ending the worker thread.
			try
			{
				//Změna textu labelu při vyhledávání na jednom z webů/serverů
				this.Invoke(
					new delSetLabel2Text(SetLabel2Text), 
					new object[] {sSiteName});
			}
			catch (System.Exception oException)
			{
				m_sError = oException.ToString();

				//volání externí obsluhy chyby
				if (this.OnError != null)
					OnError(oException, "frmSearchProgress.m_oSearchEngine_OnBeginSearchSite");
			}
        }

		/// <summary>
		/// Obsluha události konce vyhledávání na jednom webu/serveru.
		/// </summary>
		/// <param name="sSiteID">ID webu/serveru, kde se vyhledává.</param>
		private void m_oSearchEngine_OnEndSearchSite(string sSiteID)
		{
			Application.DoEvents();
		}

		/// <summary>
		/// Obsluha události průběhu vyhledávání - signalizuje se zpracování jednoho kroku
		/// </summary>
		private void m_oSearchEngine_OnProgress()
		{
			Application.DoEvents();

			try
			{
				//zvětšíme hodnotu progress baru o jeden krok
				this.Invoke(
					new delIncrementProgressBar(IncrementProgressBar));
			}
			catch (System.Exception oException)
			{
				m_sError = oException.ToString();

				//volání externí obsluhy chyby
				if (this.OnError != null)
					OnError(oException, "frmSearchProgress.m_oSearchEngine_OnProgress");
			}
		}

        /// <summary>
		/// Obsluha události stisku dialogového tlačítka.
		/// </summary>
		/// <param name="sender">Objekt odesílatele.</param>
		/// <param name="e">Argumenty události.</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Must match the caption set in SearchEnded exactly. A different caption would make
			// the button request cancellation again instead of closing.
			if (btnCancel.Text == "OK")
			{
				//pokud je text tlačíka OK, chce uživatel formulář zavřít (při ukončeném vyhledávání)
				this.Close();
				return;
			}
			
			// CancelExecuting is run through Invoke, and since this handler already runs on the UI
			// thread the call is synchronous. The button is then disabled so cancellation cannot
			// be requested twice.
			try
			{
                //nastavení příznaku pro ukončení běhu vyhledavače
                this.Invoke(new delCancelExecution(m_oSearchEngine.CancelExecuting));

                //vypnutí tlačítka storna
                this.Invoke(
                    new delSetButtonEnabledState(SetButtonEnabledState), 
                    new object[] { false });
			}
			catch (System.Exception oException)
			{
				m_sError = oException.ToString();

				//volání externí obsluhy chyby
				if(OnError != null)
					OnError(oException, "frmSearchProgress.btnCancel_Click");
			}

		}

		/// <summary>
		/// Zvýší hodnotu v progress baru.
		/// </summary>
		private void IncrementProgressBar()
		{
			//zvýšení v progress baru
			progressBar1.Value += 1;
			// The percentage is rounded half up. Example: Value 3 and Maximum 8 give 37.5 + 0.5 =
			// 38, so the title is "(38 %) Vyhledávání". Raising Value above Maximum throws, and
			// that exception reaches the catch in m_oSearchEngine_OnProgress through Invoke.
			this.Text = "(" + System.Math.Floor(progressBar1.Value * 100.0 / progressBar1.Maximum + 0.5) + " %) Vyhledávání";
		}

		/// <summary>
		/// Nastaví max hodnotu v progress baru.
		/// </summary>
		private void FillProgressBar()
		{
			//vyplnění max hodnotou
			progressBar1.Value = progressBar1.Maximum;
			this.Text = "(100 %) Vyhledávání";
		}

		/// <summary>
		/// Změní text ve vnímaném dialogovém tlačítku.
		/// </summary>
		/// <param name="sText">Nový text ve vnímaném dialogovém tlačítku.</param>
		void SetButtonText(string sText)
		{
			this.btnCancel.Text = sText;
		}

		/// <summary>
		/// Změní text v první řádce výstupní informace.
		/// </summary>
		/// <param name="sText">Nový text první řádky informace.</param>
		private void SetLabel1Text(string sText)
		{
			lblTitle.Text = sText;
		}

		/// <summary>
		/// Změní text v druhé řádce výstupní informace.
		/// </summary>
		/// <param name="sText">Nový text druhé řádky informace.</param>
		private void SetLabel2Text(string sText)
		{
			lblWhereSearching.Text = sText;
		}

		/// <summary>
		/// Změní text v horním labelu informace o jménu/klíčovém slově, které se vyhledává.
		/// </summary>
		/// <param name="sText">Nový text v horním labelu.</param>
		private void SetDescriptorLabelText(string sText)
		{
			lblSearchDescriptor.Text = sText;
		}

		/// <summary>
		/// Nastaví stav dialogového tlačítka Storno.
		/// </summary>
		/// <param name="bEnabled">Hodnota stavu dialogového tlačítka.</param>
		void SetButtonEnabledState(bool bEnabled)
		{
			btnCancel.Enabled = bEnabled;
		}

		/// <summary>
		/// Obsluha události uzavření okna.
		/// </summary>
		/// <param name="sender">Odesílatel události.</param>
		/// <param name="e">Argumenty události.</param>
        private void frmSearchProgress_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Every exception here is swallowed, including one from a null m_oBusinessQuery after
            // a cancelled search. OnProgressClosed is raised only when saving and opening the
            // debug windows succeed.
            Application.DoEvents();

            try
            {
                //vytvoření správce dotazů
                m_oQueryManager = new clsQueryManager(this.m_oSearchEngine.UID);
                m_oQueryManager.OnError += new delQueryManagerOnErrorEventHandler(m_oQueryManager_OnError);

                //načtení dotazů správce
                int nQueryCount = m_oQueryManager.GetQueries().Length;

                //dotaz označíme jako připravený a uložíme
                m_oBusinessQuery.Ready = true;
                // The query is flagged Ready before it is saved, so the saved record carries the
                // flag.
                m_oBusinessQuery.Save();

                //postupně zobrazím všechny ladicí XMLka
                foreach (string[] sDebugRecord in m_oSearchEngine.DebugList)
                {
                    // Each debug record is a string array. [1] and [0] are passed in that order,
                    // and each record opens its own window.
                    frmDebugXSLT oFrm = new frmDebugXSLT(sDebugRecord[1], sDebugRecord[0]);

                    oFrm.Show();
                }

                //volání externí obsluhy uzavření okna
                if (OnProgressClosed != null)
                    OnProgressClosed(sender as frmSearchProgress, m_oBusinessQuery.ID, m_bIsRefresh, m_oSearchEngine.ClosingRequested);

            }
            catch
            {
                //chyby při uzavírání formuláře neřešíme
            }
        }

		/// <summary>
		/// Query manager errors are forwarded unchanged to this form's OnError subscribers.
		/// </summary>
		private void m_oQueryManager_OnError(object oError, string sLocation)
		{
			//přeposíláme na externí zpracování
			if (this.OnError != null)
				OnError(oError, sLocation);
		}

		/// <summary>
		/// Metoda pro uzavření vícevláknového vyhledávání
		/// </summary>
		public void CloseDownSearch()
		{
			//poslat vyhledávači požadavek na uzavření
			m_oSearchEngine.RequestClosing();
			//přerušit běžící vlákno vyhledávání
			m_oThread.Abort();
       }

		/// <summary>
		/// Obsluha události při chybě na vyhledávači.
		/// </summary>
		/// <param name="oError">Objekt chyby, která nastala.</param>
		/// <param name="sErrorLocation">Umístění chyby.</param>
		private void m_oSearchEngine_OnError(object oError, string sErrorLocation)
		{
			//předání si textu chyby
			m_sError = oError.ToString();

			//volání externí obsluhy chyby
			if(OnError != null)
				OnError(oError, sErrorLocation);

		}

		/// <summary>
		/// Provede akci.
		/// </summary>
		public void ExecuteAction(string sSearchName)
		{
			//nastavení maximální hodnoty progress baru
			progressBar1.Maximum = m_oSearchEngine.GetNumberOfProgressSteps();

			//registrace obsluhy událostí vyhledávače
			m_oSearchEngine.OnBeginSearch += new BeginAndEndSearchEventHandler(m_oSearchEngine_OnBeginSearch);
			// Same registration as in ExecuteSearch. The two methods differ only in which engine
			// method runs on the thread.
			m_oSearchEngine.OnEndSearch += new BeginAndEndSearchEventHandler(m_oSearchEngine_OnEndSearch);
			m_oSearchEngine.OnBeginSearchSite += new BeginAndEndSearchSiteEventHandler(m_oSearchEngine_OnBeginSearchSite);
			m_oSearchEngine.OnEndSearchSite += new BeginAndEndSearchSiteEventHandler(m_oSearchEngine_OnEndSearchSite);
			m_oSearchEngine.OnProgress += new SearchProgressEventHandler(m_oSearchEngine_OnProgress);
			m_oSearchEngine.OnError += new SearchEngineOnErrorEventHandler(m_oSearchEngine_OnError);

			//nastavení jména dotazu (pokud se použije iniciace přes QueryID dotazu, je uvnitř správně doplněno)
			m_oSearchEngine.SearchName = sSearchName;
			
			//spuštění vlákna vyhledávání
			try
			{
				//spuštění vlákna
				m_oThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_oSearchEngine.ActionAll));
				// Runs ActionAll instead of ExecuteAll. A failure to start the thread is stored
				// and reported through OnError, as in ExecuteSearch.
				m_oThread.Start();
			}
			catch (System.Exception oException)
			{
				m_sError = oException.ToString();

				//volání externí obsluhy chyby
				if (this.OnError != null)
					OnError(oException, "frmSearchProgress.ExecuteSearch: spuštění vlákna");
			}

		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Uvolnění použitých prostředků.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSearchProgress));
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblWhereSearching = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblSearchDescriptor = new System.Windows.Forms.Label();
			this.lblTitleSearching = new System.Windows.Forms.Label();
			this.lblCategoryTitle = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new System.Drawing.Point(12, 54);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(83, 13);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Vyhledávám na:";
			// 
			// lblWhereSearching
			// 
			this.lblWhereSearching.AutoSize = true;
			this.lblWhereSearching.Location = new System.Drawing.Point(103, 54);
			this.lblWhereSearching.Name = "lblWhereSearching";
			this.lblWhereSearching.Size = new System.Drawing.Size(0, 13);
			this.lblWhereSearching.TabIndex = 1;
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(12, 84);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(268, 23);
			this.progressBar1.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(106, 122);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Storno";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblSearchDescriptor
			// 
			this.lblSearchDescriptor.AutoSize = true;
			this.lblSearchDescriptor.Location = new System.Drawing.Point(103, 9);
			this.lblSearchDescriptor.Name = "lblSearchDescriptor";
			this.lblSearchDescriptor.Size = new System.Drawing.Size(0, 13);
			this.lblSearchDescriptor.TabIndex = 4;
			// 
			// lblTitleSearching
			// 
			this.lblTitleSearching.AutoSize = true;
			this.lblTitleSearching.Location = new System.Drawing.Point(12, 9);
			this.lblTitleSearching.Name = "lblTitleSearching";
			this.lblTitleSearching.Size = new System.Drawing.Size(48, 13);
			this.lblTitleSearching.TabIndex = 5;
			this.lblTitleSearching.Text = "Hledání:";
			// 
			// lblCategoryTitle
			// 
			this.lblCategoryTitle.AutoSize = true;
			this.lblCategoryTitle.Location = new System.Drawing.Point(12, 31);
			this.lblCategoryTitle.Name = "lblCategoryTitle";
			this.lblCategoryTitle.Size = new System.Drawing.Size(55, 13);
			this.lblCategoryTitle.TabIndex = 6;
			this.lblCategoryTitle.Text = "Kategorie:";
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Location = new System.Drawing.Point(103, 31);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(0, 13);
			this.lblCategory.TabIndex = 7;
			// 
			// frmSearchProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 160);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.lblCategoryTitle);
			this.Controls.Add(this.lblTitleSearching);
			this.Controls.Add(this.lblSearchDescriptor);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblWhereSearching);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmSearchProgress";
			this.ShowIcon = false;
			this.Text = "Vyhledávání";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSearchProgress_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
    }
}
