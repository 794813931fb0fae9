/*
 * Drives the main form through partition listing and scanning on a generated FAT image, then
 * checks the Explore tree, the bold marking of folders that hold files, and the store file kept
 * for each scan type. Each test first writes a fresh image, which also moves the current directory
 * to an empty temp folder. It then runs its steps on the shared UI thread through Ui.Run.
 * StoredScan rebuilds the store path from the first partition's ID and the scan type. The rescan
 * test queues its dialog answers before the click that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// The image has a file at the root, one in Docs, one in Docs\Sub and an Empty folder with
        /// no file, so root, Docs and Sub should show bold and Empty should not.
        /// </summary>
        private static void CreateDisk()
        {
            TestDisk.Create("TESTVOL",
                TestDisk.File("top.txt", Encoding.ASCII.GetBytes("top")),
                TestDisk.File("Docs\\a.txt", Encoding.ASCII.GetBytes("alpha")),
                TestDisk.File("Docs\\Sub\\b.txt", Encoding.ASCII.GetBytes("beta")),
                TestDisk.Folder("Empty"));
        }

        /// <summary>
        /// Builds "&lt;current dir&gt;\Storage\&lt;PartitionIdOrOffset&gt;_&lt;scan
        /// type&gt;.sqlite"; with ScanType.QuickScan the name ends in "_QuickScan.sqlite". Because
        /// TestDisk.Create moved the current directory to a new temp folder, the file can only
        /// exist if this test's own scan wrote it.
        /// </summary>
        private static string StoredScan(FileSystemUIComponent p_objForm, ScanType p_scanType)
        {
            // Reads the form's m_partView field rather than looking in the body, so it does not
            // depend on which view is showing.
            PartitionInfo objPartition = Ui.Field<View.PartitionViewUsrCntrl>(p_objForm, "m_partView").m_PartInfo[0];
            return Path.Combine(Path.Combine(Directory.GetCurrentDirectory(), "Storage"), objPartition.PartitionID.PartitionIdOrOffset + "_" + p_scanType + ".sqlite");
        }

        [Fact]
        public void PartitionViewListsTheImagePartitionWithItsPropertiesAndRefreshListsItAgain()
        {
            CreateDisk();
            // The form is created and used only on the UI thread, so every step runs inside
            // Ui.Run.
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                ListView objList = App.DriveList(objForm);
                // The first list item is the image's partition, shown with its volume label and
                // drive letter in the hard disk group.
                Assert.Equal("TESTVOL (C:)", objList.Items[0].Text);
                Assert.Equal("Hard Disk Drives", objList.Items[0].Group.Header);
                PartitionInfo objShown = (PartitionInfo)Ui.Field<PropertyGrid>(App.PartitionView(objForm), "m_objPropertyGrid").SelectedObject;
                Assert.Equal("TESTVOL", objShown.PartitionLabel);
                // Only the "FAT" prefix is checked, so any FAT variant the formatter picks passes.
                Assert.StartsWith("FAT", objShown.FileSystemType);

                // Keeps the first view so the wait below can tell a rebuilt view from the old one;
                // Ctrl+R has to replace the control, not just refresh it.
                View.PartitionViewUsrCntrl objFirstView = App.PartitionView(objForm);
                App.Press(objForm, Keys.Control | Keys.R);
                // Items.Count > 0 is also needed because the new view can be in the body before
                // its drive list is filled.
                Ui.WaitFor(() => App.PartitionView(objForm) != null && App.PartitionView(objForm) != objFirstView && App.DriveList(objForm).Items.Count > 0);
                Assert.Equal("TESTVOL (C:)", App.DriveList(objForm).Items[0].Text);
                objForm.Dispose();
            });
        }

        [Fact]
        public void ScanShowsTheFolderTreeWithFoldersHoldingFilesInBoldAndBackAndForwardSwitchViews()
        {
            CreateDisk();
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                // false picks the quick-scan button list; Scan returns once scanning has ended and
                // the tree has nodes.
                App.Scan(objForm, false);

                TreeView objTree = App.ExploreTree(objForm);
                // The top node is the volume and its first child is the root folder, whose
                // children are compared sorted so node order does not matter.
                Assert.Equal("TESTVOL (C:)", objTree.Nodes[0].Text);
                TreeNode objRoot = objTree.Nodes[0].Nodes[0];
                Assert.Equal(new[] { "Docs", "Empty" }, objRoot.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray());
                // The root is bold because top.txt sits directly in it; Empty holds only a folder
                // and no file, so it stays regular.
                Assert.True(App.IsBold(objRoot));
                Assert.True(App.IsBold(App.Node(objTree, "Sub")));
                Assert.False(App.IsBold(App.Node(objTree, "Empty")));
                Assert.True(File.Exists(StoredScan(objForm, ScanType.QuickScan)));

                // Back brings the partition view back into the body; Forward takes it out again
                // and the split container is shown instead.
                Ui.Field<ToolStripButton>(objForm, "toolStripBtnBack").PerformClick();
                Assert.NotNull(App.PartitionView(objForm));
                Ui.Field<ToolStripButton>(objForm, "toolStripBtnForward").PerformClick();
                Assert.Null(App.PartitionView(objForm));
                Assert.Contains(App.Body(objForm).Controls.Cast<Control>(), c => c is SysFramework.Widgets.NonFlickerSplitContainer);
                objForm.Dispose();
            });
        }

        [Fact]
        public void FormattedScanIsKeptInItsOwnFile()
        {
            CreateDisk();
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                // true picks the formatted-scan button list.
                App.Scan(objForm, true);

                Assert.Equal("TESTVOL (C:)", App.ExploreTree(objForm).Nodes[0].Text);
                Assert.True(File.Exists(StoredScan(objForm, ScanType.FormattedScan)));
                // The quick-scan file must be absent, showing that the two scan types never share
                // a store.
                Assert.False(File.Exists(StoredScan(objForm, ScanType.QuickScan)));
                objForm.Dispose();
            });
        }

        [Fact]
        public void ScanningAgainOffersTheStoredScanYesLoadsItWithItsBoldFoldersNoScansAgain()
        {
            CreateDisk();
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                // This first scan writes the store that the later scans offer to load.
                App.Scan(objForm, false);
                string strStored = StoredScan(objForm, ScanType.QuickScan);
                // Reads the stored folder rows straight from the database for the first partition
                // and the quick scan type, taking column 0 of each row as a long.
                DataTable dtFolderList = new DataBaseManager().getAllFolderItemContent(Ui.Field<View.PartitionViewUsrCntrl>(objForm, "m_partView").m_PartInfo[0].PartitionID, ScanType.QuickScan);
                long[] arrListed = dtFolderList.Rows.Cast<DataRow>().Select(r => (long)r[0]).ToArray();
                // The last row is expected to carry -100, with three rows before it.
                Assert.Equal(-100, arrListed.Last());
                Assert.Equal(3, arrListed.Length - 1);

                // Going Back to the partition view lets the scan button be clicked again.
                Ui.Field<ToolStripButton>(objForm, "toolStripBtnBack").PerformClick();
                // Answers are queued before the click because the prompt is modal and blocks
                // inside Scan; the returned list is filled when the timer answers it.
                List<string> lstAsked = Ui.Answer("Yes");
                App.Scan(objForm, false);
                Assert.Equal("Would you like to Load from previous scan ?", lstAsked.Single());
                TreeView objTree = App.ExploreTree(objForm);
                Assert.Equal(new[] { "Docs", "Empty" }, objTree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray());
                // Bold marks after loading must match the fresh scan, so they come back from the
                // store along with the names.
                Assert.True(App.IsBold(App.Node(objTree, "Docs")));
                Assert.True(App.IsBold(App.Node(objTree, "Sub")));
                Assert.False(App.IsBold(App.Node(objTree, "Empty")));

                DateTime dtLoaded = File.GetLastWriteTimeUtc(strStored);
                Ui.Field<ToolStripButton>(objForm, "toolStripBtnBack").PerformClick();
                Ui.Answer("No");
                // Waits over a second so a rewrite gets a later write time even where file times
                // are coarse; this blocks the UI thread, and the scan starts only afterwards.
                System.Threading.Thread.Sleep(1100);
                App.Scan(objForm, false);
                // A later write time shows that answering No ran a new scan and rewrote the store
                // instead of loading it.
                Assert.True(File.GetLastWriteTimeUtc(strStored) > dtLoaded);
                Assert.True(App.IsBold(App.Node(App.ExploreTree(objForm), "Docs")));
                objForm.Dispose();
            });
        }
    }
}
