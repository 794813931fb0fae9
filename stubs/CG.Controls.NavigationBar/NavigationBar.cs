// Stand-in for the third-party CG.Controls.NavigationBar (Outlook-style navigation bar), written
// from its callers: a header with the selected panel's name, the selected panel below it and one
// button per panel at the bottom.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CG.Controls.NavigationBar
{
    /// <summary>Colours of the bar.</summary>
    public class Office2007NavigationBarRenderer
    {
        public Color BorderColor { get; set; }
        public Color PanelBackColor { get; set; }
    }

    /// <summary>A page of the bar; PanelImage is shown on its button.</summary>
    public class ExNavigationPanel : Panel
    {
        public Image FooterImage { get; set; }
        public bool InFooter { get; set; }
        public Image PanelImage { get; set; }

        /// <summary>Tells the bar when the panel is shown or hidden from outside.</summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            ExNavigationBar objBar = Parent as ExNavigationBar;
            if (objBar != null)
            {
                objBar.PanelVisibilitySet(this, value);
            }
        }
    }

    /// <summary>
    /// Holds ExNavigationPanels added to its Controls; the selected one fills the space between
    /// the header and the buttons, the others get none. A click on a panel's button selects that panel and raises Click. A
    /// panel hidden from outside (Visible = false) loses its button but can still be selected
    /// from code, which shows it. PanelsVisible limits the number of buttons.
    /// </summary>
    public class ExNavigationBar : Control
    {
        private const int HEADER_HEIGHT = 25;
        private const int BUTTON_HEIGHT = 30;

        private readonly List<ExNavigationPanel> m_lstPanels = new List<ExNavigationPanel>();
        private readonly Dictionary<ExNavigationPanel, Button> m_dictButtons = new Dictionary<ExNavigationPanel, Button>();
        private readonly Dictionary<ExNavigationPanel, bool> m_dictHidden = new Dictionary<ExNavigationPanel, bool>();
        private ExNavigationPanel m_objSelected;
        private bool m_blSwitching;
        private int m_intPanelsVisible = int.MaxValue;

        public ExNavigationBar()
        {
            Renderer = new Office2007NavigationBarRenderer { BorderColor = SystemColors.ControlDark, PanelBackColor = SystemColors.Window };
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public bool Expanded { get; set; }
        public Office2007NavigationBarRenderer Renderer { get; set; }
        public bool ShowExpandsionIndicator { get; set; }
        public bool SplitterLocked { get; set; }

        public int PanelsVisible
        {
            get { return m_intPanelsVisible; }
            set
            {
                m_intPanelsVisible = value;
                PerformLayout();
            }
        }

        public ExNavigationPanel SelectedPanel
        {
            get { return m_objSelected; }
            set
            {
                if (value == null || !m_lstPanels.Contains(value))
                {
                    return;
                }
                m_objSelected = value;
                m_blSwitching = true;
                value.Visible = true;
                m_blSwitching = false;
                PerformLayout();
                Invalidate();
            }
        }

        public void RemovePanel(ExNavigationPanel p_panel)
        {
            Controls.Remove(p_panel);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ExNavigationPanel objPanel = e.Control as ExNavigationPanel;
            if (objPanel == null)
            {
                return;
            }
            m_lstPanels.Add(objPanel);
            m_dictHidden[objPanel] = false;
            Button btnPanel = new Button();
            btnPanel.FlatStyle = FlatStyle.Flat;
            btnPanel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnPanel.ImageAlign = ContentAlignment.MiddleLeft;
            btnPanel.TextAlign = ContentAlignment.MiddleLeft;
            btnPanel.Click += delegate
            {
                SelectedPanel = objPanel;
                OnClick(EventArgs.Empty);
            };
            m_dictButtons[objPanel] = btnPanel;
            Controls.Add(btnPanel);
            if (m_objSelected == null)
            {
                SelectedPanel = objPanel;
            }
            PerformLayout();
        }

        /// <summary>
        /// Every panel gets its window with the bar's, hidden or not: Mono gives a hidden panel
        /// none, and a control inside it that gets one first (a tree whose nodes are expanded)
        /// would be left outside the panel.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (ExNavigationPanel objPanel in m_lstPanels)
            {
                IntPtr hndPanel = objPanel.Handle;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            ExNavigationPanel objPanel = e.Control as ExNavigationPanel;
            if (objPanel == null || !m_lstPanels.Contains(objPanel))
            {
                return;
            }
            m_lstPanels.Remove(objPanel);
            m_dictHidden.Remove(objPanel);
            Controls.Remove(m_dictButtons[objPanel]);
            m_dictButtons.Remove(objPanel);
            if (m_objSelected == objPanel)
            {
                m_objSelected = null;
                if (m_lstPanels.Count > 0)
                {
                    SelectedPanel = m_lstPanels[0];
                }
            }
            PerformLayout();
        }

        internal void PanelVisibilitySet(ExNavigationPanel p_objPanel, bool p_blVisible)
        {
            if (!m_blSwitching && m_dictHidden.ContainsKey(p_objPanel))
            {
                m_dictHidden[p_objPanel] = !p_blVisible;
                PerformLayout();
            }
        }

        /// <summary>The panels whose buttons show: not hidden, at most PanelsVisible of them.</summary>
        private List<ExNavigationPanel> ShownButtons()
        {
            List<ExNavigationPanel> lstShown = new List<ExNavigationPanel>();
            foreach (ExNavigationPanel objPanel in m_lstPanels)
            {
                if (!m_dictHidden[objPanel] && lstShown.Count < m_intPanelsVisible)
                {
                    lstShown.Add(objPanel);
                }
            }
            return lstShown;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            List<ExNavigationPanel> lstShown = ShownButtons();
            int intBottom = ClientSize.Height - lstShown.Count * BUTTON_HEIGHT;
            foreach (ExNavigationPanel objPanel in m_lstPanels)
            {
                Button btnPanel = m_dictButtons[objPanel];
                btnPanel.Text = objPanel.Text;
                btnPanel.Image = objPanel.PanelImage;
                bool blShown = lstShown.Contains(objPanel);
                btnPanel.Visible = blShown;
                if (blShown)
                {
                    btnPanel.SetBounds(1, intBottom + lstShown.IndexOf(objPanel) * BUTTON_HEIGHT, ClientSize.Width - 2, BUTTON_HEIGHT);
                }
                if (objPanel == m_objSelected)
                {
                    objPanel.SetBounds(1, HEADER_HEIGHT, ClientSize.Width - 2, Math.Max(0, intBottom - HEADER_HEIGHT));
                }
                else
                {
                    objPanel.SetBounds(0, 0, 0, 0);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rctHeader = new Rectangle(0, 0, ClientSize.Width, HEADER_HEIGHT);
            using (Brush objBack = new SolidBrush(Renderer.PanelBackColor))
            using (Pen objBorder = new Pen(Renderer.BorderColor))
            using (Font objFont = new Font(Font, FontStyle.Bold))
            {
                e.Graphics.FillRectangle(objBack, rctHeader);
                if (m_objSelected != null)
                {
                    TextRenderer.DrawText(e.Graphics, m_objSelected.Text, objFont, rctHeader, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                }
                e.Graphics.DrawRectangle(objBorder, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }
    }
}
