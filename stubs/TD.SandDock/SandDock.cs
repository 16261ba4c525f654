// Stand-in for TD.SandDock, the commercial docking library (Divelements) that the client lays out its
// windows with and that can't be had here. Written from the client's calls, it keeps only the types and
// members the client uses: dock containers on the sides of the manager's host, holding their windows as
// the designer's layout systems arrange them, each under a caption with a close button, behind a splitter
// that resizes the container; tabbed documents in a document container that fills the rest of the host;
// the closing events, the active document, and a layout text of each window's Guid, open state and size.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace TD.SandDock
{
    /// <summary>
    /// Keeps docked windows and tabbed documents under one SandDockManager: a DockContainer joins
    /// it when its Manager is set, and only the windows already in that container's LayoutSystem at
    /// that moment get the manager. Close runs the manager's DockControlClosing, then the window's
    /// own Closing, and stops if either sets Cancel or the window was closed meanwhile; otherwise
    /// it hides the window, raises Closed and disposes the window when CloseAction asks for it.
    /// Opening a tabbed document adds it to a DocumentContainer that is made on the first open and
    /// removed when its last tab closes. Each activation lays the tabs out again so that only the
    /// active document is visible. GetLayout and SetLayout write and read XML keyed by container
    /// Name and window Guid, and SetLayout skips entries whose container or window is not found.
    /// </summary>
    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    public enum DockControlCloseAction { HideOnly, Dispose }

    public class DockControlClosingEventArgs : EventArgs
    {
        public DockControlClosingEventArgs(DockControl oDockControl)
        {
            DockControl = oDockControl;
        }

        public DockControl DockControl { get; private set; }

        public bool Cancel { get; set; }
    }

    public abstract class LayoutSystemBase
    {
        /// <summary>The part's length along its container, relative to the other parts.</summary>
        internal SizeF WorkingSize;

        protected LayoutSystemBase(SizeF oWorkingSize)
        {
            WorkingSize = oWorkingSize;
        }

        internal abstract IEnumerable<ControlLayoutSystem> Parts();
    }

    public class ControlLayoutSystem : LayoutSystemBase
    {
        internal readonly DockControl[] Windows;

        public ControlLayoutSystem(SizeF oWorkingSize, DockControl[] aWindows, DockControl oSelected) : base(oWorkingSize)
        {
            // This stub ignores oSelected, unlike SandDock, where that argument names the window
            // the part shows as selected; here each part shows its first open window instead.
            Windows = aWindows;
        }

        internal override IEnumerable<ControlLayoutSystem> Parts()
        {
            yield return this;
        }
    }

    public class SplitLayoutSystem : LayoutSystemBase
    {
        /// <summary>Horizontal: the parts stand one above the other; Vertical: side by side.</summary>
        internal readonly Orientation SplitMode;
        private readonly LayoutSystemBase[] m_aChildren;

        public SplitLayoutSystem(SizeF oWorkingSize, Orientation eSplitMode, LayoutSystemBase[] aChildren) : base(oWorkingSize)
        {
            SplitMode = eSplitMode;
            m_aChildren = aChildren;
        }

        internal override IEnumerable<ControlLayoutSystem> Parts()
        {
            return m_aChildren.SelectMany(c => c.Parts());
        }
    }

    public abstract class DockControl : ContainerControl
    {
        internal bool Opened = true;
        internal SandDockManager Manager;

        public Guid Guid { get; set; }

        public DockControlCloseAction CloseAction { get; set; }

        public bool IsOpen { get { return Opened && !IsDisposed; } }

        public event DockControlClosingEventHandler Closing;

        public event EventHandler Closed;

        public virtual void Open()
        {
            SetOpen(true);
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            DockControlClosingEventArgs e = new DockControlClosingEventArgs(this);
            if (Manager != null)
                Manager.OnDockControlClosing(e);
            if (Closing != null)
                Closing(this, e);
            if (e.Cancel || !IsOpen)
                return;
            SetOpen(false);
            if (Closed != null)
                Closed(this, EventArgs.Empty);
            if (CloseAction == DockControlCloseAction.Dispose)
                Dispose();
        }

        internal abstract void SetOpen(bool bOpen);

        /// <summary>A new text repaints the window's caption or tab.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Parent != null)
                Parent.PerformLayout();
        }
    }

    public class DockableWindow : DockControl
    {
        public Size FloatingSize { get; set; }

        internal override void SetOpen(bool bOpen)
        {
            Opened = bOpen;
            Visible = bOpen;
        }

        protected override void SetVisibleCore(bool bVisible)
        {
            // Show() opens the window as Open() does
            if (bVisible)
                Opened = true;
            base.SetVisibleCore(bVisible);
            DockContainer oContainer = Parent as DockContainer;
            if (oContainer != null)
                oContainer.UpdateOpenState();
        }
    }

    public class TabbedDocument : DockControl
    {
        public TabbedDocument(SandDockManager oManager, Control oContent, string sText)
        {
            Manager = oManager;
            Opened = false;
            Text = sText;
            CloseAction = DockControlCloseAction.Dispose;
            Controls.Add(oContent);
        }

        public void Activate()
        {
            if (IsOpen)
                Manager.Activate(this);
        }

        internal override void SetOpen(bool bOpen)
        {
            Opened = bOpen;
            if (bOpen)
                Manager.OpenDocument(this);
            else
                Manager.CloseDocument(this);
        }
    }

    public class DockContainer : ContainerControl
    {
        private const int SplitterSize = 4, CaptionHeight = 16;
        private int m_iContentSize = 500;
        private SplitLayoutSystem m_oLayout;
        internal SandDockManager m_oManager;
        private Point m_oDragStart;
        private int m_iDragStartSize = -1;
        /// <summary>The caption or tab of each shown window, with whether it is the active one.</summary>
        protected readonly List<Tuple<DockControl, Rectangle, bool>> Headers = new List<Tuple<DockControl, Rectangle, bool>>();

        public DockContainer()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public int ContentSize
        {
            get { return m_iContentSize; }
            set
            {
                m_iContentSize = value;
                ApplyContentSize();
            }
        }

        public SplitLayoutSystem LayoutSystem
        {
            get { return m_oLayout; }
            set
            {
                m_oLayout = value;
                PerformLayout();
            }
        }

        public SandDockManager Manager
        {
            get { return m_oManager; }
            set
            {
                m_oManager = value;
                value.Register(this);
            }
        }

        internal IEnumerable<ControlLayoutSystem> Parts()
        {
            return m_oLayout == null ? Enumerable.Empty<ControlLayoutSystem>() : m_oLayout.Parts();
        }

        internal IEnumerable<DockControl> Windows()
        {
            return Parts().SelectMany(p => p.Windows);
        }

        internal void UpdateOpenState()
        {
            Visible = Windows().Any(w => w.IsOpen);
            PerformLayout();
        }

        private void ApplyContentSize()
        {
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Width = m_iContentSize + SplitterSize;
            else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                Height = m_iContentSize + SplitterSize;
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            ApplyContentSize();
        }

        private Rectangle SplitterBounds
        {
            get
            {
                switch (Dock)
                {
                    case DockStyle.Left: return new Rectangle(Width - SplitterSize, 0, SplitterSize, Height);
                    case DockStyle.Right: return new Rectangle(0, 0, SplitterSize, Height);
                    case DockStyle.Top: return new Rectangle(0, Height - SplitterSize, Width, SplitterSize);
                    case DockStyle.Bottom: return new Rectangle(0, 0, Width, SplitterSize);
                    default: return Rectangle.Empty;
                }
            }
        }

        /// <summary>The area of the windows: all but the splitter.</summary>
        protected Rectangle ContentBounds
        {
            get
            {
                Rectangle r = ClientRectangle, s = SplitterBounds;
                if (s.IsEmpty)
                    return r;
                if (s.Height == Height)
                    return new Rectangle(s.X == 0 ? SplitterSize : 0, 0, Width - SplitterSize, Height);
                return new Rectangle(0, s.Y == 0 ? SplitterSize : 0, Width, Height - SplitterSize);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Headers.Clear();
            ArrangeChildren();
            Invalidate();
        }

        /// <summary>Lays the open windows out along the container in the shares of their layout systems.</summary>
        protected virtual void ArrangeChildren()
        {
            List<ControlLayoutSystem> aOpen = Parts().Where(p => p.Windows.Any(w => w.IsOpen)).ToList();
            bool bStacked = m_oLayout != null && m_oLayout.SplitMode == Orientation.Horizontal;
            Rectangle r = ContentBounds;
            float fTotal = aOpen.Sum(p => bStacked ? p.WorkingSize.Height : p.WorkingSize.Width);
            float fPos = bStacked ? r.Top : r.Left;
            foreach (ControlLayoutSystem oPart in aOpen)
            {
                float fLength = (bStacked ? r.Height : r.Width) * (bStacked ? oPart.WorkingSize.Height : oPart.WorkingSize.Width) / fTotal;
                Rectangle oBounds = bStacked ? new Rectangle(r.Left, (int)fPos, r.Width, (int)fLength)
                                             : new Rectangle((int)fPos, r.Top, (int)fLength, r.Height);
                fPos += fLength;
                DockControl oWindow = oPart.Windows.First(w => w.IsOpen);
                Headers.Add(Tuple.Create(oWindow, new Rectangle(oBounds.X, oBounds.Y, oBounds.Width, CaptionHeight), true));
                oWindow.Bounds = new Rectangle(oBounds.X, oBounds.Y + CaptionHeight, oBounds.Width, Math.Max(0, oBounds.Height - CaptionHeight));
            }
        }

        private static Rectangle CloseButton(Rectangle oHeader)
        {
            return new Rectangle(oHeader.Right - oHeader.Height, oHeader.Y, oHeader.Height, oHeader.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, SplitterBounds);
            foreach (Tuple<DockControl, Rectangle, bool> h in Headers)
            {
                e.Graphics.FillRectangle(h.Item3 ? SystemBrushes.ActiveCaption : SystemBrushes.Control, h.Item2);
                Color oText = h.Item3 ? SystemColors.ActiveCaptionText : SystemColors.ControlText;
                TextRenderer.DrawText(e.Graphics, h.Item1.Text, Font, new Rectangle(h.Item2.X + 3, h.Item2.Y, h.Item2.Width - h.Item2.Height - 3, h.Item2.Height),
                    oText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, "×", Font, CloseButton(h.Item2), oText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (SplitterBounds.Contains(e.Location))
            {
                m_oDragStart = Cursor.Position;
                m_iDragStartSize = m_iContentSize;
                Capture = true;
                return;
            }
            Tuple<DockControl, Rectangle, bool> oHit = Headers.FirstOrDefault(h => h.Item2.Contains(e.Location));
            if (oHit == null)
                return;
            if (CloseButton(oHit.Item2).Contains(e.Location))
                oHit.Item1.Close();
            else if (oHit.Item1 is TabbedDocument)
                ((TabbedDocument)oHit.Item1).Activate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool bSideways = Dock == DockStyle.Left || Dock == DockStyle.Right;
            Cursor = SplitterBounds.Contains(e.Location) || m_iDragStartSize >= 0 ? (bSideways ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
            if (m_iDragStartSize < 0)
                return;
            int iDelta = bSideways ? Cursor.Position.X - m_oDragStart.X : Cursor.Position.Y - m_oDragStart.Y;
            if (Dock == DockStyle.Right || Dock == DockStyle.Bottom)
                iDelta = -iDelta;
            ContentSize = Math.Max(20, Math.Min(m_oManager.MaximumDockContainerSize, m_iDragStartSize + iDelta));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_iDragStartSize = -1;
            Capture = false;
        }
    }

    /// <summary>The tabs of the open documents; it fills what the dock containers leave of the host.</summary>
    public class DocumentContainer : DockContainer
    {
        private const int TabHeight = 22;

        internal DocumentContainer(SandDockManager oManager)
        {
            m_oManager = oManager;
            Dock = DockStyle.Fill;
        }

        protected override void ArrangeChildren()
        {
            int x = 0;
            foreach (TabbedDocument oDocument in Controls.OfType<TabbedDocument>())
            {
                bool bActive = oDocument == m_oManager.ActiveTabbedDocument;
                int iWidth = TextRenderer.MeasureText(oDocument.Text, Font).Width + 10 + TabHeight;
                Headers.Add(Tuple.Create((DockControl)oDocument, new Rectangle(x, 0, iWidth, TabHeight), bActive));
                x += iWidth + 1;
                oDocument.Bounds = new Rectangle(0, TabHeight, Width, Math.Max(0, Height - TabHeight));
                oDocument.Visible = bActive;
            }
        }
    }

    public class SandDockManager : Component
    {
        private readonly List<DockContainer> m_aContainers = new List<DockContainer>();
        private TabbedDocument m_oActive;

        public SandDockManager()
        {
            MaximumDockContainerSize = 500;
        }

        public Control DockSystemContainer { get; set; }

        public int MaximumDockContainerSize { get; set; }

        public Form OwnerForm { get; set; }

        /// <summary>The container of the tabs; null while no document is open.</summary>
        public DocumentContainer DocumentContainer { get; private set; }

        public DockControl ActiveTabbedDocument { get { return m_oActive; } }

        public event DockControlClosingEventHandler DockControlClosing;

        public event EventHandler ActiveTabbedDocumentChanged;

        internal void Register(DockContainer oContainer)
        {
            if (!m_aContainers.Contains(oContainer))
                m_aContainers.Add(oContainer);
            foreach (DockControl oWindow in oContainer.Windows())
                oWindow.Manager = this;
        }

        internal void OnDockControlClosing(DockControlClosingEventArgs e)
        {
            if (DockControlClosing != null)
                DockControlClosing(this, e);
        }

        public DockControl[] GetDockControls()
        {
            IEnumerable<DockControl> aDocuments = DocumentContainer == null ? Enumerable.Empty<DockControl>() : DocumentContainer.Controls.OfType<DockControl>();
            return m_aContainers.SelectMany(c => c.Windows()).Concat(aDocuments).ToArray();
        }

        public DockControl FindControl(Guid oGuid)
        {
            return GetDockControls().FirstOrDefault(c => c.Guid == oGuid);
        }

        internal void OpenDocument(TabbedDocument oDocument)
        {
            if (DocumentContainer == null)
            {
                DocumentContainer = new DocumentContainer(this);
                DockSystemContainer.Controls.Add(DocumentContainer);
                DocumentContainer.BringToFront();
            }
            DocumentContainer.Controls.Add(oDocument);
            Activate(oDocument);
        }

        internal void CloseDocument(TabbedDocument oDocument)
        {
            DocumentContainer.Controls.Remove(oDocument);
            TabbedDocument oNext = m_oActive;
            if (DocumentContainer.Controls.Count == 0)
            {
                DockSystemContainer.Controls.Remove(DocumentContainer);
                DocumentContainer.Dispose();
                DocumentContainer = null;
                oNext = null;
            }
            else if (m_oActive == oDocument)
                oNext = (TabbedDocument)DocumentContainer.Controls[DocumentContainer.Controls.Count - 1];
            Activate(oNext);
        }

        internal void Activate(TabbedDocument oDocument)
        {
            bool bChanged = m_oActive != oDocument;
            m_oActive = oDocument;
            if (DocumentContainer != null)
                DocumentContainer.PerformLayout();
            if (bChanged && ActiveTabbedDocumentChanged != null)
                ActiveTabbedDocumentChanged(this, EventArgs.Empty);
        }

        /// <summary>Each container's size and each window's Guid, open state and share of its container.</summary>
        public string GetLayout()
        {
            XmlDocument oDoc = new XmlDocument();
            XmlElement oRoot = (XmlElement)oDoc.AppendChild(oDoc.CreateElement("DockLayout"));
            foreach (DockContainer oContainer in m_aContainers)
            {
                XmlElement oElement = (XmlElement)oRoot.AppendChild(oDoc.CreateElement("Container"));
                oElement.SetAttribute("Name", oContainer.Name);
                oElement.SetAttribute("ContentSize", oContainer.ContentSize.ToString(CultureInfo.InvariantCulture));
                foreach (ControlLayoutSystem oPart in oContainer.Parts())
                    foreach (DockControl oWindow in oPart.Windows)
                    {
                        XmlElement oWindowElement = (XmlElement)oElement.AppendChild(oDoc.CreateElement("Window"));
                        oWindowElement.SetAttribute("Guid", oWindow.Guid.ToString());
                        oWindowElement.SetAttribute("Open", oWindow.IsOpen.ToString());
                        oWindowElement.SetAttribute("Size", string.Format(CultureInfo.InvariantCulture, "{0},{1}", oPart.WorkingSize.Width, oPart.WorkingSize.Height));
                    }
            }
            return oDoc.OuterXml;
        }

        public void SetLayout(string sLayout)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.LoadXml(sLayout);
            foreach (XmlElement oElement in oDoc.SelectNodes("DockLayout/Container"))
            {
                DockContainer oContainer = m_aContainers.FirstOrDefault(c => c.Name == oElement.GetAttribute("Name"));
                if (oContainer == null)
                    continue;
                oContainer.ContentSize = int.Parse(oElement.GetAttribute("ContentSize"), CultureInfo.InvariantCulture);
                foreach (XmlElement oWindowElement in oElement.SelectNodes("Window"))
                {
                    Guid oGuid = new Guid(oWindowElement.GetAttribute("Guid"));
                    ControlLayoutSystem oPart = oContainer.Parts().FirstOrDefault(p => p.Windows.Any(w => w.Guid == oGuid));
                    if (oPart == null)
                        continue;
                    float[] aSize = oWindowElement.GetAttribute("Size").Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    oPart.WorkingSize = new SizeF(aSize[0], aSize[1]);
                    oPart.Windows.First(w => w.Guid == oGuid).SetOpen(bool.Parse(oWindowElement.GetAttribute("Open")));
                }
                oContainer.UpdateOpenState();
            }
        }
    }
}
