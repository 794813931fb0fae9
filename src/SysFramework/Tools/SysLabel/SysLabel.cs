/*
 * Dragging a Movable label with the left button drags its form by the pointer's offset from where
 * it was pressed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysLabel
{
    /// <summary>Label whose form can be dragged by it when Movable is set.</summary>
    public class SysLabel : Label
    {
        private Point m_ptDragStart;

        public bool Movable { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_ptDragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Movable && e.Button == MouseButtons.Left && FindForm() != null)
            {
                Form objForm = FindForm();
                // Pressed at (10, 5) and moved to (14, 7), the form shifts 4 right and 2 down. The
                // label moves with it, so the press point stays the reference.
                objForm.Location = new Point(objForm.Left + e.X - m_ptDragStart.X, objForm.Top + e.Y - m_ptDragStart.Y);
            }
            base.OnMouseMove(e);
        }
    }
}
