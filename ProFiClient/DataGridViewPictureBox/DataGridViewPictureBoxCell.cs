using System;
using System.Windows.Forms;

namespace DataGridViewPictureBox
{
    /// <summary>
    /// Cell of a DataGridViewPictureBoxColumn: shows the picture of its value.
    /// </summary>
    public class DataGridViewPictureBoxCell : DataGridViewImageCell
    {
    }
}
