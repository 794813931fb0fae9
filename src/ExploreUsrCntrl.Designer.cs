namespace TORTEZA.FileSystemUIComponent
{
    partial class ExploreUsrCntrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Panel_Main = new System.Windows.Forms.Panel();
            this.dataGridView = new SysFramework.Tools.SysGridView2.SysDataGridView2();
            this.SuspendLayout();
            // 
            // Panel_Main
            // 
            this.Panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel_Main.Location = new System.Drawing.Point(0, 0);
            this.Panel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.Panel_Main.Name = "Panel_Main";
            this.Panel_Main.Size = new System.Drawing.Size(694, 459);
            this.Panel_Main.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView._bool_CUSTOMIZED_COLUMNS = false;
            this.dataGridView.BackColor = System.Drawing.Color.White;
            this.dataGridView.Cache_Size = 50;
            this.dataGridView.DateFormat = "yyyy-MM-dd HH:mm:ss";
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.FilterExprColors.SysFunction = System.Drawing.Color.DarkRed;
            this.dataGridView.ForeColor = System.Drawing.Color.FromArgb(190, 218, 255);
            this.dataGridView.GridMode = SysFramework.Tools.SysGridView2.Enumerators.Mode.VLIST;
            this.dataGridView.LicenseKey = "YOUR-SUPERGRID-LICENSE-KEY";
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.PrimaryGrid.EnableColumnFiltering = true;
            this.dataGridView.PrimaryGrid.EnableFiltering = true;
            this.dataGridView.PrimaryGrid.Filter.Visible = true;
            this.dataGridView.PrimaryGrid.ShowRowGridIndex = true;
            this.dataGridView.RowCount = 0;
            this.dataGridView.TabIndex = 0;
            this.dataGridView.VirtualMode = false;
            this.dataGridView.AfterCheck += new System.EventHandler<DevComponents.DotNetBar.SuperGrid.GridAfterCheckEventArgs>(this.dataGridView_AfterCheck);
            this.dataGridView.ColumnHeaderClick += new System.EventHandler<DevComponents.DotNetBar.SuperGrid.GridColumnHeaderClickEventArgs>(this.dataGridView_ColumnHeaderClick);
            // 
            // ExploreUsrCntrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Panel_Main);
            this.Name = "ExploreUsrCntrl";
            this.Size = new System.Drawing.Size(694, 459);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel Panel_Main;
        private SysFramework.Tools.SysGridView2.SysDataGridView2 dataGridView;
    }
}
