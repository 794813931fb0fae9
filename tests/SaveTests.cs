/*
 * Saves checked items into a fresh temp folder and checks what lands there. The constructor builds
 * Docs, holding a text file and a 1,300,000-byte file in Sub, and Other, holding three small
 * files. CheckAndSave scans, checks Docs in the tree and x.txt and z.txt in the grid, then presses
 * Save with the given dialog answers; Saved maps a volume path to its place under the destination.
 * Tests that need a real save turn the demo flag off, and Dispose sets it back to true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// Byte i is i × 7 cut to one byte, which gives non-uniform content, so the byte-for-byte
        /// compare checks real data rather than zeros.
        /// </summary>
        private static readonly byte[] BIG = Enumerable.Range(0, 1300000).Select(i => (byte)(i * 7)).ToArray();
        private readonly string m_strDestination = Path.Combine(Path.GetTempPath(), "fsuic-save-" + Guid.NewGuid().ToString("N"));

        public SaveTests()
        {
            Directory.CreateDirectory(m_strDestination);
            TestDisk.Create("TESTVOL",
                TestDisk.File("Docs\\a.txt", Encoding.ASCII.GetBytes("alpha")),
                TestDisk.File("Docs\\Sub\\big.bin", BIG),
                TestDisk.File("Other\\x.txt", Encoding.ASCII.GetBytes("ex")),
                TestDisk.File("Other\\y.txt", Encoding.ASCII.GetBytes("why")),
                TestDisk.File("Other\\z.txt", Encoding.ASCII.GetBytes("zed")));
        }

        public void Dispose()
        {
            Common.IsDemoVersion = true;
        }

        /// <summary>Checks Docs in the tree and rows 0 and 2 of Other in the grid, then saves with the toolbar's Save.</summary>
        private List<string> CheckAndSave(FileSystemUIComponent p_objForm, params string[] p_arrAnswers)
        {
            App.Scan(p_objForm, false);
            App.Node(App.ExploreTree(p_objForm), "Docs").Checked = true;
            SysDataGridView2 objGrid = App.OpenFolder(p_objForm, "Other");
            // In name order, rows 0 and 2 are x.txt and z.txt, so y.txt stays unchecked and must
            // not be written.
            App.ClickRow(objGrid, 0, 5, MouseButtons.Left);
            App.ClickRow(objGrid, 2, 5, MouseButtons.Left);
            List<string> lstMessages = Ui.Answer(p_arrAnswers);
            Ui.Field<ToolStripButton>(p_objForm, "toolStripBtn_Extract").PerformClick();
            return lstMessages;
        }

        private string Saved(string p_strPath)
        {
            // Volume paths use backslashes, which are turned into the host's separator.
            return Path.Combine(m_strDestination, p_strPath.Replace('\\', Path.DirectorySeparatorChar));
        }

        [Fact]
        public void SaveWritesTheCheckedFolderAndFilesUnderTheChosenFolderByteForByteWithTheirDates()
        {
            Common.IsDemoVersion = false;
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                List<string> lstMessages = CheckAndSave(objForm, "folder:" + m_strDestination, "OK");
                Assert.Equal(Common.Message.FILESYSTEMUICOMPONENT_EXPORT_COMPLETE, lstMessages.Single());

                Assert.Equal("alpha", File.ReadAllText(Saved("Docs\\a.txt")));
                Assert.Equal(BIG, File.ReadAllBytes(Saved("Docs\\Sub\\big.bin")));
                Assert.Equal("ex", File.ReadAllText(Saved("Other\\x.txt")));
                Assert.Equal("zed", File.ReadAllText(Saved("Other\\z.txt")));
                Assert.False(File.Exists(Saved("Other\\y.txt")));
                // Only the date part is compared: the files were created on the test volume today,
                // so their saved write time must fall on today.
                Assert.Equal(DateTime.Today, File.GetLastWriteTime(Saved("Other\\x.txt")).Date);
                Assert.False(File.Exists(Saved("FailureReport.csv")));
                objForm.Dispose();
            });
        }

        [Fact]
        public void TheDemoEditionRefusesEverySaveWithThePurchaseMessageAndWritesNothing()
        {
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                // In the demo edition the toolbar Save, Ctrl+S and the context menu item each
                // answer with one purchase message, so three replies are queued.
                List<string> lstMessages = CheckAndSave(objForm, "OK", "OK", "OK");
                App.Press(objForm, Keys.Control | Keys.S);
                Ui.Call(objForm.m_objExploreUsrCntrl, "f_ToolStrpMnuItm_Click", objForm, EventArgs.Empty);
                // The test waits until all three messages are recorded before checking them.
                Ui.WaitFor(() => lstMessages.Count == 3);

                string strPurchase = FileSystemUIComponentPresenter.GetPresenterInstance().GetResourceName("FILESYSTEMUICOMPONENT_PURCHASE_PRO_VERSION");
                Assert.All(lstMessages, m => Assert.Equal(strPurchase + "|" + Common.MessageBoxLinkText, m));
                Assert.Empty(Directory.GetFileSystemEntries(m_strDestination));
                objForm.Dispose();
            });
        }

        [Fact]
        public void ATakenNameGetsANumberAndAFileThatFailsIsListedInTheFailureReport()
        {
            Common.IsDemoVersion = false;
            // Because a file already holds x.txt, the save must write x(1).txt and keep the old
            // one. A folder named z.txt makes that write fail, so z.txt goes to FailureReport.csv
            // while Docs still saves.
            Directory.CreateDirectory(Saved("Other"));
            File.WriteAllText(Saved("Other\\x.txt"), "old");
            Directory.CreateDirectory(Saved("Other\\z.txt"));
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                CheckAndSave(objForm, "folder:" + m_strDestination, "OK");

                Assert.Equal("old", File.ReadAllText(Saved("Other\\x.txt")));
                Assert.Equal("ex", File.ReadAllText(Saved("Other\\x(1).txt")));
                string strReport = File.ReadAllText(Saved("FailureReport.csv"));
                Assert.Contains("\"z.txt\"", strReport);
                Assert.Equal("alpha", File.ReadAllText(Saved("Docs\\a.txt")));
                objForm.Dispose();
            });
        }
    }
}
