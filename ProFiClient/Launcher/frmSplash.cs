/*
 * Builds a borderless 400×160 window centred on screen and kept out of the taskbar, filled by the
 * product name with a version and loading line along its bottom edge. Clicking either label closes
 * it only when the constructor is given true; otherwise whoever shows it must close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calvoDor.ProFi.Launcher
{
    /// <summary>
    /// Splash window with the product's name and version, shown while the client starts.
    /// </summary>
    public class frmSplash : Form
    {
        /// <param name="bCloseOnClick">false while the program starts (it closes the splash itself)</param>
        public frmSplash(bool bCloseOnClick)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 160);
            BackColor = Color.FromArgb(192, 255, 255);
            Label lblProduct = new Label();
            lblProduct.Text = "Professional Web Orchestra";
            lblProduct.Font = new Font("Arial", 18F, FontStyle.Bold);
            lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            lblProduct.Dock = DockStyle.Fill;
            Label lblState = new Label();
            lblState.Text = "verze " + Application.ProductVersion + "   Načítám...";
            lblState.TextAlign = ContentAlignment.MiddleCenter;
            lblState.Dock = DockStyle.Bottom;
            // The Fill label is added before the Bottom one so docking places the status line
            // first and the name fills only the rest.
            Controls.Add(lblProduct);
            Controls.Add(lblState);
            if (bCloseOnClick)
            {
                // The two labels cover the whole client area, so the form's own Click would never
                // fire; the labels take the clicks.
                lblProduct.Click += delegate { Close(); };
                lblState.Click += delegate { Close(); };
            }
        }
    }
}
