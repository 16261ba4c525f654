using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using calvoDor.ProFi;
using calvoDor.ProFi.Client;
using calvoDor.ProFi.WSCommunication;
using calvoDor.ProFi.WSProFiClient;
using TD.SandDock;
using Xunit;

namespace ProFi.Tests
{
    /// <summary>
    /// The client's main window as Program.Main creates it, signed in by a remembered account of a new user,
    /// driven on the test's thread (under Xvfb). Message boxes are answered by Answer.
    /// </summary>
    public sealed class ClientWindow : IDisposable
    {
        /// <summary>
        /// Public is included too, so a member is found whether or not it is private.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        public readonly frmClient Form;
        /// <summary>
        /// A new login for every window, since SetUserInfo refuses one that is taken and Register
        /// asserts success.
        /// </summary>
        public readonly string Login = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string UID;
        /// <summary>The texts of the message boxes answered so far.</summary>
        public readonly List<string> Messages = new List<string>();
        private DialogResult m_eAnswer = DialogResult.OK;
        private readonly System.Windows.Forms.Timer m_oAnswering = new System.Windows.Forms.Timer { Interval = 50 };

        public ClientWindow() : this(TestAppData.Ensure())
        {
        }

        /// <param name="sAppData">the "Professional Web Orchestra" folder, one of its own for a test that changes what the next start reads</param>
        public ClientWindow(string sAppData)
        {
            // Mono takes the ApplicationData folder from XDG_CONFIG_HOME, so this must come before
            // Register and anything else that reads the accounts or settings.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.GetDirectoryName(sAppData));
            UID = Register(Login, "heslo");
            clsLocalConfiguration oLocal = new clsLocalConfiguration();
            oLocal.DefaultUser = Login;
            oLocal.DefaultUserPassword = "heslo";
            // The timer starts before the window is shown, so boxes raised while it starts are
            // answered too; its ticks run inside a modal dialog's own message loop.
            m_oAnswering.Tick += delegate { AnswerMessageBoxes(); };
            m_oAnswering.Start();
            Form = new frmClient();
            Form.Show();
            Pump();
        }

        public static string Register(string sLogin, string sPassword)
        {
            clsUserInfo oInfo = new clsUserInfo { Login = sLogin, Password = sPassword, FName = "Jan", LName = sLogin };
            Assert.Equal(0, new clsWSComm("http://127.0.0.1:18080/pwo/").SetUserInfo(ref oInfo));
            return oInfo.UID;
        }

        /// <summary>A private field of any form or control.</summary>
        public static T Field<T>(object oOwner, string sField)
        {
            // A misspelt name fails with a NullReferenceException, because GetField gives null for
            // it.
            return (T)oOwner.GetType().GetField(sField, Private).GetValue(oOwner);
        }

        public T Get<T>(string sField)
        {
            return (T)typeof(frmClient).GetField(sField, Private).GetValue(Form);
        }

        public void Set(string sField, object oValue)
        {
            typeof(frmClient).GetField(sField, Private).SetValue(Form, oValue);
        }

        /// <summary>Calls a method of the window (an event handler, say) as the event would.</summary>
        public object Call(string sMethod, params object[] aArgs)
        {
            // Overloads are told apart only by their number of parameters; Single throws when none
            // or more than one matches.
            MethodInfo oMethod = typeof(frmClient).GetMethods(Private).Single(m => m.Name == sMethod && m.GetParameters().Length == aArgs.Length);
            try
            {
                return oMethod.Invoke(Form, aArgs);
            }
            catch (TargetInvocationException e)
            {
                // The test sees the handler's own exception rather than the reflection wrapper.
                throw e.InnerException;
            }
            finally
            {
                // Pumping in finally lets the work the handler queued run even when it threw.
                Pump();
            }
        }

        public void Click(string sHandler)
        {
            Call(sHandler, null, EventArgs.Empty);
        }

        /// <summary>Runs an action, answering the message boxes it shows.</summary>
        public void Answer(DialogResult eAnswer, Action oAction)
        {
            m_eAnswer = eAnswer;
            try
            {
                oAction();
            }
            finally
            {
                // Boxes raised outside Answer always get OK.
                m_eAnswer = DialogResult.OK;
            }
        }

        /// <summary>The file that the next save dialog chooses.</summary>
        public string FileToSave;

        private readonly Dictionary<Type, Delegate> m_oWhenShown = new Dictionary<Type, Delegate>();

        /// <summary>Handles the next window of a type that opens (a modal dialog, say).</summary>
        public void WhenShown<T>(Action<T> oHandler) where T : Form
        {
            // One handler per type; a later call replaces one that has not yet been used.
            m_oWhenShown[typeof(T)] = oHandler;
        }

        private void AnswerMessageBoxes()
        {
            // The list is copied because a handler may close forms, which changes OpenForms during
            // the loop.
            foreach (Form oForm in Application.OpenForms.Cast<Form>().Where(f => m_oWhenShown.ContainsKey(f.GetType()) && f.Visible).ToArray())
            {
                Delegate oHandler = m_oWhenShown[oForm.GetType()];
                m_oWhenShown.Remove(oForm.GetType());
                oHandler.DynamicInvoke(oForm);
            }
            // These type and member names are private to the Windows Forms implementation in use;
            // if one is renamed there, GetField gives null.
            foreach (Form oDialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToArray())
            {
                FileDialog oFileDialog = oDialog.GetType().GetField("owner", Private).GetValue(oDialog) as FileDialog;
                if (oFileDialog == null || FileToSave == null)
                    continue;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(oFileDialog)).Text = FileToSave;
                // FileToSave is cleared before the click, so it is used only once even if the
                // click runs a nested loop or throws.
                FileToSave = null;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(oFileDialog, new object[] { null, EventArgs.Empty });
            }
            foreach (Form oBox in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
            {
                Messages.Add((string)oBox.GetType().GetField("msgbox_text", Private).GetValue(oBox));
                // Setting DialogResult closes a modal form.
                oBox.DialogResult = m_eAnswer;
            }
        }

        public static void Pump(int iMilliseconds = 0)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(iMilliseconds);
            // The loop runs at least once, so Pump() with no time still handles the pending
            // messages.
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < dtEnd);
        }

        public static void WaitFor(Func<bool> oCondition, string sWhat, int iSeconds = 30)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(iSeconds);
            while (!oCondition())
            {
                // The condition is checked before the deadline, so a condition that turns true at
                // the last moment still passes.
                Assert.True(DateTime.Now < dtEnd, "waited in vain for " + sWhat);
                Pump(20);
            }
        }

        public TreeNode Category { get { return Get<TreeView>("tvSources").Nodes[0]; } }

        public Panel SimplePanel { get { return Get<Panel>("panelSimple"); } }

        public Panel AdvancedPanel { get { return Get<Panel>("panelAdvanced"); } }

        public TabbedDocument CurrentTab { get { return (TabbedDocument)Get<SandDockManager>("sandDockManager1").ActiveTabbedDocument; } }

        public DataGridView Grid { get { return (DataGridView)CurrentTab.Controls["oDGV"]; } }

        public TreeView History { get { return Get<TreeView>("tvQueries"); } }

        /// <summary>Waits for the search's progress window to finish and closes it with its OK button.</summary>
        public void FinishSearch()
        {
            frmSearchProgress fProgress = null;
            WaitFor(() => (fProgress = Application.OpenForms.OfType<frmSearchProgress>().FirstOrDefault()) != null, "the progress window");
            // The progress window's btnCancel is relabelled OK when the search ends, and its text
            // is the only thing waited on.
            Button btnOK = (Button)typeof(frmSearchProgress).GetField("btnCancel", Private).GetValue(fProgress);
            WaitFor(() => btnOK.Text == "OK", "the end of the search");
            btnOK.PerformClick();
            WaitFor(() => fProgress.IsDisposed || !fProgress.Visible, "the progress window to close");
            Pump(200);
        }

        /// <summary>A simple search of the checked category's sites, from the form's Hledej button; returns the query's ID.</summary>
        public string Search(string sKeyword)
        {
            StartSearch(sKeyword);
            FinishSearch();
            return CurrentTab.Tag.ToString();
        }

        /// <summary>Starts a simple search; till the window's messages are pumped, it waits at its first site.</summary>
        public void StartSearch(string sKeyword)
        {
            if (!Category.Checked)
                Category.Checked = true;
            Pump();
            SimplePanel.Controls[Keyword].Text = sKeyword;
            // This is invoked directly, not through Call, because Call would pump and let the
            // search run on.
            typeof(frmClient).GetMethod("butSearch_Click", Private).Invoke(Form, new object[] { null, EventArgs.Empty });
        }

        public const string Keyword = "00000001-0000-0000-0000-000000000000", AdvancedKeyword = "00000004-0000-0000-0000-000000000000";

        /// <summary>The history tree's node of a query.</summary>
        public TreeNode QueryNode(string sQueryID)
        {
            // Only second-level nodes are searched; SingleOrDefault gives null when the query is
            // absent and throws on a duplicate ID.
            return History.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).SingleOrDefault(n => (string)n.Tag == sQueryID);
        }

        public void SelectQuery(string sQueryID)
        {
            History.SelectedNode = QueryNode(sQueryID);
            Pump();
        }

        /// <summary>A licensed edition, which only a test's own call sets (nothing grants it).</summary>
        public void License()
        {
            Set("m_VersionStatus", "Professional");
        }

        /// <summary>Selects the rows of the current grid whose name is one of the given.</summary>
        public void SelectRows(params string[] aNames)
        {
            Grid.ClearSelection();
            foreach (DataGridViewRow oRow in Grid.Rows)
                oRow.Selected = aNames.Contains((string)oRow.Cells["RES_NAME"].Value);
            Pump();
        }

        public string[] Names
        {
            // Ordinal order makes the result independent of the grid's order and of the culture.
            get { return Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["RES_NAME"].Value).OrderBy(s => s, StringComparer.Ordinal).ToArray(); }
        }

        public void Dispose()
        {
            // The timer is stopped first, so no tick answers a box while the forms are being
            // disposed.
            m_oAnswering.Stop();
            // The list is copied because disposing a form removes it from OpenForms.
            foreach (Form oForm in Application.OpenForms.Cast<Form>().ToArray())
                oForm.Dispose();
            Pump();
        }
    }
}
