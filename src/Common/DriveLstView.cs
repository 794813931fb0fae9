using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// The partition list: a ListView that tells how far it is scrolled and raises Scroll when
    /// that changes (checked on a short timer, as the list's own scroll bars report nothing).
    /// Controls placed on it beside its items are shifted by ITEM_MARGIN, since Mono lays large
    /// icons out from the left edge where Windows centres them in their spacing, and a spacer
    /// is kept as the control added last, which Mono's ListView leaves undrawn.
    /// </summary>
    public class DriveLstView : ListView
    {
        private const int ITEM_MARGIN = 20;
        private readonly Timer m_objScrollTimer = new Timer();
        private readonly Label m_lblSpacer = new Label();
        private int m_intLastPosition;
        private bool m_blSpacerPending;

        public DriveLstView()
        {
            m_lblSpacer.Size = System.Drawing.Size.Empty;
            m_objScrollTimer.Interval = 200;
            m_objScrollTimer.Tick += delegate
            {
                int intPosition = position;
                if (intPosition != m_intLastPosition)
                {
                    ScrollEventType objType = intPosition > m_intLastPosition ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement;
                    ScrollEventArgs objArgs = new ScrollEventArgs(objType, m_intLastPosition, intPosition, ScrollOrientation.VerticalScroll);
                    m_intLastPosition = intPosition;
                    if (Scroll != null)
                    {
                        Scroll(this, objArgs);
                    }
                }
            };
        }

        public event ScrollEventHandler Scroll;

        /// <summary>Set by the designer; the list keeps its own scaling.</summary>
        public AutoScaleMode AutoScaleMode { get; set; }

        /// <summary>Vertical scroll position in pixels: how far item positions lie above their place on screen.</summary>
        public int position
        {
            get { return Items.Count == 0 ? 0 : Items[0].Position.Y - Items[0].Bounds.Y; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != m_lblSpacer)
            {
                e.Control.Left += ITEM_MARGIN;
                if (IsHandleCreated && !m_blSpacerPending)
                {
                    m_blSpacerPending = true;
                    BeginInvoke((MethodInvoker)delegate
                    {
                        m_blSpacerPending = false;
                        Controls.Remove(m_lblSpacer);
                        Controls.Add(m_lblSpacer);
                    });
                }
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_objScrollTimer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            m_objScrollTimer.Stop();
            base.OnHandleDestroyed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_objScrollTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
