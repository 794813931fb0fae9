using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// The partition list: a ListView that tells how far it is scrolled and raises Scroll when
    /// that changes (checked on a short timer, as the list's own scroll bars report nothing).
    /// </summary>
    public class DriveLstView : ListView
    {
        private readonly Timer m_objScrollTimer = new Timer();
        private int m_intLastPosition;

        public DriveLstView()
        {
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
