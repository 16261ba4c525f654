/*
 * A tree view that paints its own background as a vertical gradient between two colours and
 * repaints whenever either colour is set. It also finds a node anywhere in the tree by comparing
 * each node's Tag text with a query ID, searching depth-first.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Tree of the query history on a background running from PageStartColor to PageEndColor.
    /// </summary>
    public class clsGradientTreeView : TreeView
    {
        /// <summary>
        /// Both colours start white, so until they are set the background is a plain white fill.
        /// </summary>
        private Color m_oPageStartColor = Color.White;
        private Color m_oPageEndColor = Color.White;

        public Color PageStartColor
        {
            get { return m_oPageStartColor; }
            // BackColor takes the start colour as well, and Invalidate repaints the gradient with
            // the new value.
            set { m_oPageStartColor = value; BackColor = value; Invalidate(); }
        }

        public Color PageEndColor
        {
            get { return m_oPageEndColor; }
            set { m_oPageEndColor = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A LinearGradientBrush cannot be made over an empty rectangle, so a tree with no
            // width or no height paints nothing.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;
            using (LinearGradientBrush oBrush = new LinearGradientBrush(ClientRectangle, m_oPageStartColor, m_oPageEndColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(oBrush, ClientRectangle);
            }
        }

        /// <summary>
        /// Finds the node of a query (its Tag is the query ID) anywhere in the tree.
        /// </summary>
        public TreeNode GetNodeByTag(string sQueryID)
        {
            return GetNodeByTag(Nodes, sQueryID);
        }

        /// <summary>
        /// The search is pre-order: a node is tested before its children, and the first match in
        /// that order wins. Nodes without a Tag are not matched, but their children are still
        /// searched. The result is null when no node matches.
        /// </summary>
        private static TreeNode GetNodeByTag(TreeNodeCollection oNodes, string sQueryID)
        {
            foreach (TreeNode oNode in oNodes)
            {
                if (oNode.Tag != null && oNode.Tag.ToString() == sQueryID)
                    return oNode;
                TreeNode oFound = GetNodeByTag(oNode.Nodes, sQueryID);
                if (oFound != null)
                    return oFound;
            }
            return null;
        }
    }
}
