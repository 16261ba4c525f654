/*
 * A fixed-size About dialog built in code. It shows the product name, the version the application
 * reports, and an edition line that the caller fills in later through AppVersion. Its single
 * button closes the dialog with OK, and so does Enter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// About box: the product, its version and the edition it runs as.
    /// </summary>
    public class frmAbout : Form
    {
        /// <summary>
        /// A field, unlike the other labels, because AppVersion sets its text after construction;
        /// until then the edition line is empty.
        /// </summary>
        private readonly Label lblEdition = new Label();

        public frmAbout()
        {
            Text = "O aplikaci";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 150);
            Label lblProduct = new Label();
            lblProduct.Text = "Professional Web Orchestra";
            lblProduct.Font = new Font("Arial", 14F, FontStyle.Bold);
            lblProduct.SetBounds(12, 12, 296, 28);
            Label lblVersion = new Label();
            // Application.ProductVersion is read from the running assembly's version attributes.
            lblVersion.Text = "Verze: " + Application.ProductVersion;
            lblVersion.SetBounds(12, 48, 296, 20);
            lblEdition.SetBounds(12, 72, 296, 20);
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(122, 110, 75, 25);
            // With AcceptButton set and DialogResult OK on the button, Enter closes the dialog
            // just as a click does.
            AcceptButton = btnOK;
            Controls.AddRange(new Control[] { lblProduct, lblVersion, lblEdition, btnOK });
        }

        /// <summary>The edition of the program ("Free" without a licence).</summary>
        public string AppVersion
        {
            // Write-only: the caller sets it after constructing the dialog.
            set { lblEdition.Text = "Edice: " + value; }
        }
    }
}
