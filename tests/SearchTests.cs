/*
 * Exercises the search view on an image whose file names contain "report" in different folders and
 * letter cases. Run builds the image, opens the form, runs a quick scan and switches to search
 * with Ctrl+2 before handing the form and its search control to the test. Search fills in the
 * inputs, clicks Search, waits for the worker and the grid swap, and returns the found names
 * sorted ordinally. The tests cover case-insensitive name matching, folder scope set by the search
 * tree's check boxes, the date range, and the alert shown when no folder is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools.SysGridView2;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// Three names contain "report" with different case in Docs, Docs\Sub and Other, and one
        /// has a .log extension, so case, scope and extension matching can be told apart.
        /// </summary>
        private static void Run(Action<FileSystemUIComponent, SearchUsrCntrl> p_objSteps)
        {
            TestDisk.Create("TESTVOL",
                TestDisk.File("Docs\\a.txt", Encoding.ASCII.GetBytes("a")),
                TestDisk.File("Docs\\report.txt", Encoding.ASCII.GetBytes("r")),
                TestDisk.File("Docs\\Sub\\Report2.log", Encoding.ASCII.GetBytes("r2")),
                TestDisk.File("Other\\report3.txt", Encoding.ASCII.GetBytes("r3")));
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                App.Scan(objForm, false);
                // Ctrl+2 switches to the search view before the test steps run.
                App.Press(objForm, Keys.Control | Keys.D2);
                p_objSteps(objForm, objForm.m_objSrchUsrCntrl);
                objForm.Dispose();
            });
        }

        /// <summary>
        /// The search tree is a field of the main form, not of the search control; checking its
        /// nodes sets the search scope.
        /// </summary>
        private static TreeView SearchTree(FileSystemUIComponent p_objForm)
        {
            return Ui.Field<TreeView>(p_objForm, "sysTreeViewSearch");
        }

        /// <summary>Types the text, picks the date filter and range, clicks Search and returns the names found.</summary>
        private static string[] Search(SearchUsrCntrl p_objSearch, string p_strText, int p_intDateFilter, DateTime p_dtFrom, DateTime p_dtTo)
        {
            Ui.Field<TextBox>(p_objSearch, "txtSearchText").Text = p_strText;
            Ui.Field<ComboBox>(p_objSearch, "cmbDateFilter").SelectedIndex = p_intDateFilter;
            Ui.Field<DateTimePicker>(p_objSearch, "dtpFrom").Value = p_dtFrom;
            Ui.Field<DateTimePicker>(p_objSearch, "dtpTo").Value = p_dtTo;
            Ui.Field<Button>(p_objSearch, "btnSearch").PerformClick();
            // Both must hold before the grid is read: the worker has ended and the
            // _newDataGridView field is null again.
            Ui.WaitFor(() => !Ui.Field<BackgroundWorker>(p_objSearch, "m_objSearchWorker").IsBusy && Ui.Field<SysDataGridView2>(p_objSearch, "_newDataGridView") == null);
            SysDataGridView2 objGrid = Ui.Field<SysDataGridView2>(p_objSearch, "dataGridView");
            // Reads Name from every virtual row and sorts ordinally, where uppercase comes first:
            // "Report2.log" sorts before "report.txt" because 'R' is below 'r'.
            return Enumerable.Range(0, objGrid.PrimaryGrid.VirtualRowCount)
                .Select(i => (string)((GridRow)objGrid.PrimaryGrid.GetRowFromIndex(i))["Name"].Value).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void SearchListsTheMatchingFilesOfTheCheckedFolderAndItsSubfoldersAndCtrl1ReturnsToExplore()
        {
            Run((objForm, objSearch) =>
            {
                Assert.Contains(objSearch, Ui.Field<SplitContainer>(objForm, "nonFlickerSplitContainer_Navigate").Panel2.Controls.Cast<Control>());
                // Checking Docs also covers Docs\Sub: Report2.log in Sub is found, a.txt has no
                // match, and report3.txt in Other is out of scope.
                App.Node(SearchTree(objForm), "Docs").Checked = true;

                Assert.Equal(new[] { "Report2.log", "report.txt" }, Search(objSearch, "report", 0, DateTime.Today, DateTime.Today));
                Assert.Equal("Item Count: 2", objForm.LabelScanning);

                // Ctrl+1 puts the explore control back in Panel2; switching to search again finds
                // the text box and grid cleared.
                App.Press(objForm, Keys.Control | Keys.D1);
                Assert.Contains(objForm.m_objExploreUsrCntrl, Ui.Field<SplitContainer>(objForm, "nonFlickerSplitContainer_Navigate").Panel2.Controls.Cast<Control>());
                App.Press(objForm, Keys.Control | Keys.D2);
                Assert.Equal(string.Empty, Ui.Field<TextBox>(objSearch, "txtSearchText").Text);
                Assert.Equal(0, Ui.Field<SysDataGridView2>(objSearch, "dataGridView").PrimaryGrid.VirtualRowCount);
            });
        }

        [Fact]
        public void SearchRulesNameTextDateRangeFolderScopeAndNoFolderChecked()
        {
            Run((objForm, objSearch) =>
            {
                List<string> lstAlerts = Ui.Answer("OK");
                Ui.Field<Button>(objSearch, "btnSearch").PerformClick();
                // WaitFor pumps messages so the Answer timer can click OK on the alert.
                Ui.WaitFor(() => lstAlerts.Count == 1);
                Assert.Equal("Please check the folders to search in.", lstAlerts[0]);
                Assert.Equal(0, Ui.Field<SysDataGridView2>(objSearch, "dataGridView").PrimaryGrid.VirtualRowCount);

                // With only Sub and Other checked, report.txt in Docs is out of scope while the
                // file in Sub is in.
                App.Node(SearchTree(objForm), "Sub").Checked = true;
                App.Node(SearchTree(objForm), "Other").Checked = true;
                // "REPORT" still matches lower- and mixed-case names, so matching ignores case.
                Assert.Equal(new[] { "Report2.log", "report3.txt" }, Search(objSearch, "REPORT", 0, DateTime.Today, DateTime.Today));
                // ".log" is matched within the name text, leaving only Report2.log.
                Assert.Equal(new[] { "Report2.log" }, Search(objSearch, ".log", 0, DateTime.Today, DateTime.Today));
                // Empty text with date filter index 2 and today's range returns every file in
                // scope, since the image was written today; a range in the year 2000 returns none.
                Assert.Equal(new[] { "Report2.log", "report3.txt" }, Search(objSearch, "", 2, DateTime.Today, DateTime.Today));
                Assert.Empty(Search(objSearch, "", 2, new DateTime(2000, 1, 1), new DateTime(2000, 12, 31)));

                // Unchecking Other drops report3.txt.
                App.Node(SearchTree(objForm), "Other").Checked = false;
                Assert.Equal(new[] { "Report2.log" }, Search(objSearch, "report", 0, DateTime.Today, DateTime.Today));
            });
        }
    }
}
