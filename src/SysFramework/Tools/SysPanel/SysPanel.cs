/*
 * A Panel that can drag the form it sits on. A mouse press records where in the panel it happened.
 * Each later move with the left button held shifts the form by the pointer's offset from that
 * point, but only while Movable is true.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysPanel
{
    /// <summary>Panel whose form can be dragged by it when Movable is set.</summary>
    public class SysPanel : Panel
    {
        public enum MyEnum
        {
            None
        }

        private Point m_ptDragStart;

        public bool DoubleBuffer
        {
            // Makes the protected DoubleBuffered setting of Control settable from outside.
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }

        public bool IsCurledEdge { get; set; }

        public bool Movable { get; set; }

        public MyEnum PanelBorderColor { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Recorded for every button, though only a left-button drag while Movable uses it.
            m_ptDragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Movable && e.Button == MouseButtons.Left && FindForm() != null)
            {
                Form objForm = FindForm();
                // e.X and e.Y are panel coordinates, so the pointer's distance from the press
                // point is the move. For example, a press at (10,5) and a move reported at (14,8)
                // shift the form 4 right and 3 down. The panel then moves under the pointer, so
                // the next offset is again measured from (10,5).
                objForm.Location = new Point(objForm.Left + e.X - m_ptDragStart.X, objForm.Top + e.Y - m_ptDragStart.Y);
            }
            base.OnMouseMove(e);
        }
    }
}
