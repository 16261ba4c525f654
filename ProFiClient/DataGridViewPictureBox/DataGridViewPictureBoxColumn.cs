/*
 * Defines a DataGridView column whose cells are DataGridViewPictureBoxCell. The constructor
 * supplies one as the template, and the setter rejects any other cell type.
 */
using System;
using System.Windows.Forms;

namespace DataGridViewPictureBox
{
    public class DataGridViewPictureBoxColumn : DataGridViewColumn
    {
        public DataGridViewPictureBoxColumn() : base(new DataGridViewPictureBoxCell()) { }
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a DataGridViewPictureBoxCell.
                if (!(value is DataGridViewPictureBoxCell))
                {
                    // Rejecting other types here keeps every cell the grid clones from the
                    // template a DataGridViewPictureBoxCell.
                    throw new InvalidCastException("CellTemplate must be a DataGridViewPictureBoxCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
