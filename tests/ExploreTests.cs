/*
 * Drives the explorer's file grid on a test volume that has a small Docs folder and a Many folder
 * of 120 files, and checks the listing, paging, sorting and checkbox selection. Each test goes
 * through Run, which builds the volume, opens and scans the form on the UI thread, runs the test's
 * steps and then disposes the form. Name reads one row's Name cell for the tests that only compare
 * names. The grid is virtual, so reading a row by index also loads the page that holds it, and the
 * paging test relies on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid;
using SysFramework.Tools.SysGridView2;
using TORTEZA.FileSystemItems;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class ExploreTests
    {
        private static void CreateDisk()
        {
            // Docs keeps only three files, so its count and row order can be checked by hand.
            List<Tuple<string, byte[]>> lstFiles = new List<Tuple<string, byte[]>>
            {
                TestDisk.File("Docs\\a.txt", Encoding.ASCII.GetBytes("alpha")),
                TestDisk.File("Docs\\b.txt", Encoding.ASCII.GetBytes("beta")),
                TestDisk.File("Docs\\c.log", new byte[3000])
            };
            // Names are zero-padded to three digits (f000 to f119), so name order matches numeric
            // order and the sort test can predict the first and last rows.
            for (int i = 0; i < 120; i++)
            {
                lstFiles.Add(TestDisk.File("Many\\f" + i.ToString("000") + ".txt", Encoding.ASCII.GetBytes("file " + i)));
            }
            TestDisk.Create("TESTVOL", lstFiles.ToArray());
        }

        private static string Name(SysDataGridView2 p_objGrid, int p_intRow)
        {
            // Reading a row by index makes the virtual grid load that row's page, so this call
            // also moves the cached page.
            return (string)((GridRow)p_objGrid.PrimaryGrid.GetRowFromIndex(p_intRow))["Name"].Value;
        }

        private static void Run(Action<FileSystemUIComponent> p_objSteps)
        {
            CreateDisk();
            // Everything that touches the form runs inside Ui.Run, so the controls are created and
            // used on one UI thread. The scan runs before the steps so the tree already holds the
            // folders they open.
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                App.Scan(objForm, false);
                p_objSteps(objForm);
                objForm.Dispose();
            });
        }

        [Fact]
        public void ClickOnAFolderListsItsFilesWithTheCountAndAClickOnARowTakesThatFile()
        {
            Run(objForm =>
            {
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Docs");
                // Opening a folder replaces the label's text with the folder's item count.
                Assert.Equal("Item Count: 3", objForm.LabelScanning);
                Assert.Equal(3, objGrid.PrimaryGrid.VirtualRowCount);
                GridRow objRow = (GridRow)objGrid.PrimaryGrid.GetRowFromIndex(2);
                Assert.Equal("c.log", objRow["Name"].Value);
                // FolderPath is the path from the volume root and starts with a backslash.
                Assert.Equal("\\Docs\\c.log", objRow["FolderPath"].Value);
                Assert.Equal(3L, objRow["SizeOnDisk"].Value);
                Assert.IsType<DateTime>(objRow["Modified"].Value);

                // Rows are in name order, so row 1 is b.txt. Clicking at x=60 avoids the checkbox
                // column, which the selection tests click at x=5, and makes that file the
                // control's current file.
                App.ClickRow(objGrid, 1, 60, MouseButtons.Left);
                SysFile objClicked = Ui.Field<SysFile>(objForm.m_objExploreUsrCntrl, "m_objFile");
                Assert.Equal("b.txt", objClicked.Name);
                // Four is the byte length of "beta".
                Assert.Equal(4, objClicked.ActualSize);
            });
        }

        [Fact]
        public void TheGridAsksForPagesAsRowsComeIntoView()
        {
            Run(objForm =>
            {
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Many");
                Assert.Equal("Item Count: 120", objForm.LabelScanning);
                // Reading row 110 loads only its page: 110 / 20 = 5, and 5 × 20 = 100, so the
                // cache then holds 20 rows starting at f100.
                Assert.Equal("f110.txt", Name(objGrid, 110));
                Assert.Equal(20, objGrid.m_dtCacheSource.Rows.Count);
                Assert.Equal("f100.txt", objGrid.m_dtCacheSource.Rows[0]["Name"]);

                // Setting the first on-screen row to 60 scrolls the grid, and row 60 then reads as
                // f060.
                objGrid.PrimaryGrid.FirstOnScreenRowIndex = 60;
                Assert.Equal(60, objGrid.PrimaryGrid.FirstOnScreenRowIndex);
                Assert.Equal("f060.txt", Name(objGrid, objGrid.PrimaryGrid.FirstOnScreenRowIndex));
            });
        }

        [Fact]
        public void HeaderClickSortsByThatColumnAndAgainTheOtherWay()
        {
            Run(objForm =>
            {
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Many");
                // The header click at x=60 sorts by the Name column. The first click sorts
                // ascending, and a second click reverses it, so f119 moves to row 0 and f000 to
                // row 119.
                App.ClickGrid(objGrid, 60, 10, MouseButtons.Left);
                Assert.Equal("f000.txt", Name(objGrid, 0));
                App.ClickGrid(objGrid, 60, 10, MouseButtons.Left);
                Assert.Equal("f119.txt", Name(objGrid, 0));
                Assert.Equal("f000.txt", Name(objGrid, 119));
            });
        }

        [Fact]
        public void HeaderCheckSelectsEveryFileOfTheFolderLessTheRowsUncheckedAfterIt()
        {
            Run(objForm =>
            {
                ExploreUsrCntrl objExplore = objForm.m_objExploreUsrCntrl;
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Many");
                // Each click at x=5 checks that row. The selection comes back as path strings in
                // row order.
                App.ClickRow(objGrid, 0, 5, MouseButtons.Left);
                App.ClickRow(objGrid, 3, 5, MouseButtons.Left);
                Assert.Equal(new[] { "\\Many\\f000.txt", "\\Many\\f003.txt" }, objExplore.getSelectedIdsAndPath().Select(p => p.Value).ToArray());

                // The header checkbox at (5,10) checks all 120 files, including rows that were
                // never loaded. Unchecking row 2 afterwards leaves 119, and row 100, on a page not
                // yet seen, still comes in checked.
                App.ClickGrid(objGrid, 5, 10, MouseButtons.Left);
                App.ClickRow(objGrid, 2, 5, MouseButtons.Left);
                List<KeyValuePair<FileID, string>> lstSelected = objExplore.getSelectedIdsAndPath();
                Assert.Equal(119, lstSelected.Count);
                Assert.DoesNotContain("\\Many\\f002.txt", lstSelected.Select(p => p.Value));
                Assert.True(((GridRow)objGrid.PrimaryGrid.GetRowFromIndex(100)).Checked);
            });
        }

        [Fact]
        public void ARowUncheckedUnderTheHeaderStaysUncheckedWhenPagedAgainUntilTheHeaderIsCheckedAgain()
        {
            Run(objForm =>
            {
                ExploreUsrCntrl objExplore = objForm.m_objExploreUsrCntrl;
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Many");
                App.ClickGrid(objGrid, 5, 10, MouseButtons.Left);
                App.ClickRow(objGrid, 2, 5, MouseButtons.Left);
                // Sorting reloads the rows. Row 2 is f002 again and must still come back
                // unchecked, so an uncheck made under the header check survives a reload.
                App.ClickGrid(objGrid, 60, 10, MouseButtons.Left);
                Assert.Equal("f002.txt", Name(objGrid, 2));
                Assert.False(((GridRow)objGrid.PrimaryGrid.GetRowFromIndex(2)).Checked);
                Assert.Equal(119, objExplore.getSelectedIdsAndPath().Count);

                // Unchecking the header clears every selection. Checking it again starts from all
                // 120 with no exception left over, so row 2 is checked again.
                App.ClickGrid(objGrid, 5, 10, MouseButtons.Left);
                Assert.Empty(objExplore.getSelectedIdsAndPath());
                App.ClickGrid(objGrid, 5, 10, MouseButtons.Left);
                Assert.Equal(120, objExplore.getSelectedIdsAndPath().Count);
                Assert.True(((GridRow)objGrid.PrimaryGrid.GetRowFromIndex(2)).Checked);
            });
        }
    }
}
