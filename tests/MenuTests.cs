/*
 * Exercises the main form's menus, toolbar buttons and shortcuts: the about and prerequisite
 * messages, pages opened in a browser, the context and tree menus, and the exit prompt. The
 * constructor puts the stubs/bin folder first on PATH and points STANDIN_LOG at a temp file for
 * each instance. Programs the form starts are therefore found there, and their command lines can
 * be read back through StandInLines; Dispose clears the variable again. Each test builds a volume
 * with a mail file and a nested Docs folder, then runs its steps through Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SysFramework.Tools.SysGridView2;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name gives each test instance its own log, since xUnit creates a new
        /// class instance for every test.
        /// </summary>
        private readonly string m_strStandInLog = Path.Combine(Path.GetTempPath(), "fsuic-standin-" + Guid.NewGuid().ToString("N") + ".log");

        public MenuTests()
        {
            string strStubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/bin"));
            // The check stops repeated constructions from prepending the same folder to PATH again
            // and again.
            if (!Environment.GetEnvironmentVariable("PATH").Contains(strStubs))
            {
                Environment.SetEnvironmentVariable("PATH", strStubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            }
            Environment.SetEnvironmentVariable("STANDIN_LOG", m_strStandInLog);
            TestDisk.Create("TESTVOL",
                TestDisk.File("Mail\\box.pst", Encoding.ASCII.GetBytes("!BDN")),
                TestDisk.File("Docs\\Sub\\a.txt", Encoding.ASCII.GetBytes("a")));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("STANDIN_LOG", null);
        }

        /// <summary>The lines the browser and viewer stand-ins were started with, once there are that many.</summary>
        private string[] StandInLines(int p_intCount)
        {
            // The started programs write the log on their own schedule. This waits until the file
            // exists and holds at least the expected number of lines, then reads it again to
            // return it.
            Ui.WaitFor(() => File.Exists(m_strStandInLog) && File.ReadAllLines(m_strStandInLog).Length >= p_intCount);
            return File.ReadAllLines(m_strStandInLog);
        }

        private static void Run(Action<FileSystemUIComponent> p_objSteps)
        {
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                p_objSteps(objForm);
                // The exit test closes the form itself, so the form is disposed only if it is
                // still open.
                if (!objForm.IsDisposed)
                {
                    objForm.Dispose();
                }
            });
        }

        [Fact]
        public void AboutUsShortcutShowsCompanyProductVersionAndWebsite()
        {
            Run(objForm =>
            {
                // Ui.Answer sets the replies for the coming message boxes and returns the list
                // their texts are recorded into. Single makes the test fail unless exactly one
                // message appeared.
                List<string> lstAlerts = Ui.Answer("OK");
                App.Press(objForm, Keys.Alt | Keys.A);
                // The message text and its link are joined by a bar, the same shape the purchase
                // message has in the save tests.
                Assert.Equal("Example Software Disk Recovery Viewer" + Environment.NewLine + "Version 2.0.0.0" + Environment.NewLine + "\u00A9 Example Software|http://www.example.com/", lstAlerts.Single());
            });
        }

        [Fact]
        public void HelpContentsBuyAndUpgradeOpenTheirPagesInTheBrowser()
        {
            Run(objForm =>
            {
                Ui.Field<ToolStripMenuItem>(objForm, "helpContentsToolStripMenuItem").PerformClick();
                Ui.Field<ToolStripButton>(objForm, "toolStrpBtn_UpgradeToPro").PerformClick();
                App.Press(objForm, Keys.Alt | Keys.U);
                Ui.Field<ToolStripMenuItem>(objForm, "toolStripMenuItemBuy").PerformClick();
                // Help opens once and the buy page three times, from the upgrade button, Alt+U and
                // the Buy item. The log order isn't fixed, so the lines are sorted with the help
                // line first before they are compared.
                Assert.Equal(new[] { "IExplore.exe http://www.example.com/help", "IExplore.exe http://www.example.com/buy", "IExplore.exe http://www.example.com/buy", "IExplore.exe http://www.example.com/buy" },
                    StandInLines(4).OrderBy(l => l.Contains("help") ? 0 : 1).ToArray());
            });
        }

        [Fact]
        public void CheckPrerequisiteShortcutTellsTheResult()
        {
            Run(objForm =>
            {
                List<string> lstAlerts = Ui.Answer("OK");
                App.Press(objForm, Keys.Alt | Keys.P);
                Assert.Equal("All pre-requisites are met.", lstAlerts.Single());
            });
        }

        [Fact]
        public void ScanOnAPstFileStartsTheOutlookViewerWithTheFile()
        {
            Run(objForm =>
            {
                App.Scan(objForm, false);
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Mail");
                // A right click on the mail file's row opens the grid's context menu, which must
                // offer exactly Scan and Save, in that order.
                App.ClickRow(objGrid, 0, 60, MouseButtons.Right);
                ContextMenuStrip objMenu = Ui.Field<ContextMenuStrip>(objForm.m_objExploreUsrCntrl, "m_objContextMenuStrip");
                Assert.Equal(new[] { "Scan", "Save" }, objMenu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                objMenu.Items[0].PerformClick();
                objMenu.Close();
                // Scan starts the viewer once. Its command line carries the file's folder path,
                // its name and its size of 4 bytes.
                string strLine = StandInLines(1).Single();
                Assert.StartsWith("OutlookViewer.exe", strLine);
                Assert.Contains("\\Mail\\box.pst box.pst 4 ", strLine);
            });
        }

        [Fact]
        public void TreeMenuExpandAndCollapseTheRootOfTheClickedNode()
        {
            Run(objForm =>
            {
                App.Scan(objForm, false);
                TreeView objTree = App.ExploreTree(objForm);
                TreeNode objDocs = App.Node(objTree, "Docs");
                // The tree menu handlers act on the node at the last recorded click position. The
                // private coordinate fields are therefore set just inside the Docs node's bounds
                // before the handlers are called directly.
                typeof(FileSystemUIComponent).GetField("m_intXAxis", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objForm, objDocs.Bounds.X + 2);
                typeof(FileSystemUIComponent).GetField("m_intYAxis", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objForm, objDocs.Bounds.Y + 2);
                Ui.Call(objForm, "f_ToolStrpMnuItmExpand_Click", objForm, EventArgs.Empty);
                // Expand opens the subtree down to Sub under Docs, and Collapse then folds the
                // first root node.
                Assert.True(App.Node(objTree, "Sub").IsVisible);
                Ui.Call(objForm, "f_ToolStrpMnuItmCollapse_Click", objForm, EventArgs.Empty);
                Assert.False(objTree.Nodes[0].IsExpanded);
            });
        }

        [Fact]
        public void ExitAsksFirstAndOnYesEmptiesThePreviewFolderAndCloses()
        {
            Run(objForm =>
            {
                string strLeftOver = Path.Combine(Common.PreViewFolderPath, "left.txt");
                File.WriteAllText(strLeftOver, "x");
                // The first exit prompt is answered No, which must leave both the form and the
                // file alone. The second is answered Yes, which closes the form and empties the
                // preview folder.
                List<string> lstAlerts = Ui.Answer("No", "Yes");
                Ui.Field<ToolStripButton>(objForm, "toolStripBtn_Exit").PerformClick();
                Assert.False(objForm.IsDisposed);
                Assert.True(File.Exists(strLeftOver));

                Ui.Field<ToolStripButton>(objForm, "toolStripBtn_Exit").PerformClick();
                Assert.Equal(new[] { Common.Message.CLOSE_CONFIRMATION, Common.Message.CLOSE_CONFIRMATION }, lstAlerts.ToArray());
                Assert.True(objForm.IsDisposed);
                Assert.False(File.Exists(strLeftOver));
            });
        }
    }
}
