/*
 * A dialog where the user ticks which scan filters apply, with the choices written into the
 * presenter's ScanFilter object. When the presenter is not yet set, Load fetches it, registers
 * this form with it, loads labels from resources, builds a three-column grid from the presenter's
 * filter list with every row checked, and sizes the form relative to the virtual screen; otherwise
 * Load only re-ticks every row. OK copies each row's checkbox into the matching ScanFilter flag
 * and then hides the form rather than closing it. Exceptions in these handlers are caught and
 * logged, not shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORTEZA.FileSystemUIComponent
{
    public partial class AddFileViewWithoutBrowseOption : Form
    {
        #region Private Members

        /// <summary>
        /// Define presenter
        /// </summary>
        private AddFileViewWithoutBrowseOptionPresenter objAddFVWithoutBrowsePresenter;

        #endregion

        #region Public member

        /// <summary>
        /// Constructor for AddFileViewWithoutBrowseOption class
        /// </summary>
        public AddFileViewWithoutBrowseOption()
        {
            //Initialize the form
            InitializeComponent();
            // Called after InitializeComponent, so the controls of the form it is given already
            // exist.
            TORTEZA.FileSystemUIComponent.Classes.ApplicationFontSettings.Instance().ChangeFont(this);
        }

        #endregion

        #region Internal accessor

        /// <summary>
        /// Write-only and internal, so other types in this assembly can set the title text but
        /// cannot read it back.
        /// </summary>
        internal string LabelTitle
        {
            set
            {
                sysLabelTitle.Text = value;
            }
        }

        internal string ButtonOK
        {
            set
            {
                sysButtonOK.Text = value;
            }
        }

        internal string GroupBoxFilters
        {
            set
            {
                sysGroupBoxFilters.Text = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A null exception is ignored; otherwise the message and the stack trace are written as
        /// two separate error entries.
        /// </summary>
        private void LogError(System.Exception p_objExc)
        {
            if (p_objExc != null)
            {
                Common.LogFile.Error(p_objExc.Message);
                Common.LogFile.Error(p_objExc.StackTrace);
            }
        }

        /// <summary>
        /// Function for OK button click event.
        /// Sets the ScanFilter object according to the checkboxes clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysButtonOK_Click(object sender, EventArgs e)
        {
            bool blnIsFilterChecked = false;
            string strFilterName = null;

            try
            {
                // Form.Validate returns false when validation of the focused control is cancelled;
                // in that case no flags change and the form stays visible.
                if (this.Validate())
                {
                    for (int iCounter = 0; iCounter < sysDataGridViewFilters.Rows.Count; iCounter++)
                    {
                        // Column 0 is the checkbox column added first in AddFiltersToDataGrid; if
                        // its value is null the cast throws, the catch logs it, and the form stays
                        // open with any earlier rows' flags already applied.
                        blnIsFilterChecked = (bool)sysDataGridViewFilters.Rows[iCounter].Cells[0].Value;
                        strFilterName = (string)sysDataGridViewFilters.Rows[iCounter].Cells[1].Value;

                        // Cell 1 holds the text read from the resource file, so a flag is set only
                        // when that text equals one of these literal names; rows whose text
                        // differs, or is null, match no case and are skipped.
                        switch (strFilterName)
                        {
                            case "ALL":
                                objAddFVWithoutBrowsePresenter.objScanFilter.ALL = blnIsFilterChecked;
                                break;
                            case "EDB":
                                objAddFVWithoutBrowsePresenter.objScanFilter.EDB = blnIsFilterChecked;
                                break;
                            case "OST":
                                objAddFVWithoutBrowsePresenter.objScanFilter.OST = blnIsFilterChecked;
                                break;
                            case "PST":
                                objAddFVWithoutBrowsePresenter.objScanFilter.PST = blnIsFilterChecked;
                                break;
                            case "MBOX":
                                objAddFVWithoutBrowsePresenter.objScanFilter.MBOX = blnIsFilterChecked;
                                break;
                        }
                    }
                    // Hiding instead of closing keeps this instance alive, and the presenter holds
                    // a reference to it (set in Load), so the filter choices and grid remain
                    // available afterwards.
                    this.Visible = false;
                }
            }
            catch (Exception objExp)
            {
                this.LogError(objExp);
            }
        }

        /// <summary>
        /// Form load function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddFileViewWithoutBrowseOption_Load(object sender, EventArgs e)
        {
            List<string> objLstFilterTypes = null;

            try
            {
                // The presenter is null only until this branch has run once; once it is set, Load
                // only resets the existing rows through InitializeView instead of adding columns
                // and rows again.
                if (null == this.objAddFVWithoutBrowsePresenter)
                {
                    this.objAddFVWithoutBrowsePresenter = AddFileViewWithoutBrowseOptionPresenter.GetPresenterInstance();
                    this.objAddFVWithoutBrowsePresenter.objAddFileWithoutBrowse = this;

                    // The resource base name is this namespace plus ".FileSystemUIComponent", e.g.
                    // "TORTEZA.FileSystemUIComponent.FileSystemUIComponent".
                    this.objAddFVWithoutBrowsePresenter.ReadFormLabelsFromResourceFile(this.GetType().Namespace + ".FileSystemUIComponent", typeof(FileSystemUIComponent).Assembly);
                    // Row order in the grid follows the order of this list.
                    objLstFilterTypes = this.objAddFVWithoutBrowsePresenter.GetFiltersList();
                    this.AddFiltersToDataGrid(objLstFilterTypes);
                    // Screens narrower than 1280 pixels keep the designer size (556 x 261) and are
                    // centred. For a 1280-wide screen: Width = 320 + 160 = 480, Height = 240 + 30
                    // = 270, Left = 320 + 40 = 360.
                    if (SystemInformation.VirtualScreen.Width >= 1280)
                    {
                        this.Width = SystemInformation.VirtualScreen.Width / 2 / 2 + SystemInformation.VirtualScreen.Width / 2 / 2 / 2;
                        this.Height = this.Width / 2 + this.Width / 2 / 2 / 2 / 2;
                        this.Left = SystemInformation.VirtualScreen.Width / 2 / 2 + SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2 / 2;
                        // Top adds a quarter of the screen height to one sixty-fourth of the
                        // screen width, e.g. 1280 x 1024 gives 256 + 20 = 276.
                        this.Top = SystemInformation.VirtualScreen.Height / 2 / 2 + SystemInformation.VirtualScreen.Width / 2 / 2 / 2 / 2 / 2 / 2;
                    }

                    else
                        this.StartPosition = FormStartPosition.CenterScreen;
                }
                else
                    this.InitializeView();
            }
            catch (Exception objExp)
            {
                this.LogError(objExp);
            }
        }

        /// <summary>
        /// Function to add new item to the datagridview
        /// </summary>
        /// <param name="objLstFilters"></param>
        private void AddFiltersToDataGrid(List<string> objLstFilters)
        {
            DataGridViewCheckBoxColumn objCboFilters = null;
            DataGridViewTextBoxColumn objTxt = null;
            DataGridViewRow objRow = null;

            try
            {
                objCboFilters = new DataGridViewCheckBoxColumn();
                // Columns are added in a fixed order (checkbox, name, description) because the OK
                // handler and InitializeView read cells by index 0 and 1, not by column name.
                objCboFilters.Name = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_COL_FILTER");
                objCboFilters.ValueType = typeof(Boolean);
                // A fixed 20-pixel width with AutoSizeMode None keeps the checkbox column narrow
                // while the grid's Fill mode stretches the others.
                objCboFilters.Width = 20;
                objCboFilters.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                sysDataGridViewFilters.Columns.Add(objCboFilters);

                objTxt = new DataGridViewTextBoxColumn();
                objTxt.Name = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_COL_FILTERNAME");
                objTxt.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                sysDataGridViewFilters.Columns.Add(objTxt);

                objTxt = new DataGridViewTextBoxColumn();
                objTxt.Name = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_COL_FILTERDESC");
                sysDataGridViewFilters.Columns.Add(objTxt);


                foreach (string itemFilter in objLstFilters)
                {
                    // A separate try per filter means one failing entry is logged and skipped
                    // while the remaining filters are still added.
                    try
                    {
                        objRow = new DataGridViewRow();
                        objRow.CreateCells(sysDataGridViewFilters);

                        // Every filter starts checked, matching the reset done in InitializeView.
                        objRow.Cells[0].Value = true;

                        // A filter name not listed here still produces a row, but its name and
                        // description cells stay empty, so the OK handler ignores it.
                        switch (itemFilter)
                        {
                            case "ALL":
                                objRow.Cells[1].ValueType = typeof(string);
                                objRow.Cells[1].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_ALL");
                                objRow.Cells[2].ValueType = typeof(string);
                                objRow.Cells[2].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_DESCRPTION_ALL");
                                break;
                            case "EDB":
                                objRow.Cells[1].ValueType = typeof(string);
                                objRow.Cells[1].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_EDB");
                                objRow.Cells[2].ValueType = typeof(string);
                                objRow.Cells[2].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_DESCRPTION_EDB");
                                break;
                            case "PST":
                                objRow.Cells[1].ValueType = typeof(string);
                                objRow.Cells[1].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_PST");
                                objRow.Cells[2].ValueType = typeof(string);
                                objRow.Cells[2].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_DESCRPTION_PST");
                                break;
                            case "OST":
                                objRow.Cells[1].ValueType = typeof(string);
                                objRow.Cells[1].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_OST");
                                objRow.Cells[2].ValueType = typeof(string);
                                objRow.Cells[2].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_DESCRPTION_OST");
                                break;
                            case "MBOX":
                                objRow.Cells[1].ValueType = typeof(string);
                                objRow.Cells[1].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_MBOX");
                                objRow.Cells[2].ValueType = typeof(string);
                                objRow.Cells[2].Value = objAddFVWithoutBrowsePresenter.GetValueFromResourceFile("GRIDVIEWFILTERS_DESCRPTION_MBOX");
                                break;
                        }

                        sysDataGridViewFilters.Rows.Add(objRow);

                    }
                    catch (Exception objExp)
                    {
                        Common.LogFile.Error("Inner exception while adding filters to grid..!!!");
                        this.LogError(objExp);
                    }
                }
                // Repaints the grid once all rows have been added.
                sysDataGridViewFilters.Refresh();
            }
            catch (Exception objExp)
            {
                this.LogError(objExp);
            }
        }

        /// <summary>
        /// Re-ticks every row, clears selection, then selects the first row; with an empty grid,
        /// Rows[0] throws and the exception is only logged.
        /// </summary>
        private void InitializeView()
        {
            try
            {
                for (int iCounter = 0; iCounter < this.sysDataGridViewFilters.Rows.Count; iCounter++)
                {
                    this.sysDataGridViewFilters.Rows[iCounter].Cells[0].Value = true;
                    this.sysDataGridViewFilters.Rows[iCounter].Selected = false;
                }

                this.sysDataGridViewFilters.Rows[0].Selected = true;
            }
            catch (Exception objExp)
            {
                this.LogError(objExp);
            }
        }
        #endregion
    }
}
