/*
 * Ui keeps one STA thread with a message loop for the whole run, posts each test body to it and
 * pumps messages while waiting, so forms, Forms timers and worker completions behave as in the
 * program. App wraps the steps a user takes on the main form, reaching private controls and
 * handlers by reflection through Ui.Field. TestDisk writes the FAT image the program reads and
 * gives each test an empty current directory for the scan store. Answer and WhenOpen are set up
 * inside a test body before the step that opens a dialog, since their timers tick on the UI thread
 * while that step waits. Parallel tests are off because all of them share the thread, the image
 * file and the current directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DiscUtils;
using DiscUtils.Fat;
using DiscUtils.Partitions;
using DiscUtils.Streams;
using SysFramework.Tools.SysGridView2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORTEZA.FileSystemUIComponent.Tests
{
    /// <summary>
    /// Runs test bodies on one UI thread with a message loop, as the program runs, and answers
    /// the modal alerts the program shows.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A hidden control created on the UI thread whose handle is the target of BeginInvoke and
        /// Invoke; it is null until the first Run, and every later Run reuses the same thread.
        /// </summary>
        private static Control s_objInvoker;

        public static void Run(Action p_objBody)
        {
            if (s_objInvoker == null)
            {
                // Run must not call BeginInvoke before the control exists and has a handle, so the
                // calling thread waits on this event.
                ManualResetEvent objReady = new ManualResetEvent(false);
                Thread objThread = new Thread(() =>
                {
                    // The Forms context lets work started on this thread post back to it, such as
                    // BackgroundWorker completion events.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    s_objInvoker = new Control();
                    // CreateControl makes the handle now; BeginInvoke on a control without a
                    // handle throws.
                    s_objInvoker.CreateControl();
                    objReady.Set();
                    // Runs the loop with no main form, so it keeps going across tests until
                    // ExitThread.
                    Application.Run();
                });
                // A background thread does not keep the process alive; STA is required for Forms
                // controls and dialogs.
                objThread.IsBackground = true;
                objThread.SetApartmentState(ApartmentState.STA);
                objThread.Start();
                objReady.WaitOne();
                AppDomain.CurrentDomain.DomainUnload += delegate
                {
                    // Ends the UI thread before the runner unloads the tests.
                    s_objInvoker.Invoke((MethodInvoker)delegate
                    {
                        // ToList takes a copy because disposing forms changes OpenForms during the
                        // loop.
                        foreach (Form objForm in Application.OpenForms.Cast<Form>().ToList())
                        {
                            objForm.Dispose();
                        }
                        Application.ExitThread();
                    });
                    objThread.Join(10000);
                };
            }
            // Exceptions are caught on the UI thread so they do not reach the message loop, then
            // rethrown on the test thread below.
            Exception objError = null;
            IAsyncResult objRun = s_objInvoker.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    p_objBody();
                }
                catch (Exception ex)
                {
                    objError = ex;
                }
            });
            // Each test body gets 60 seconds.
            if (!objRun.AsyncWaitHandle.WaitOne(60000))
            {
                // A dialog nobody answers blocks the test: close the open dialogs so it ends.
                string strOpen = string.Empty;
                // This still runs while the body is stuck in a modal dialog, because the dialog's
                // own message loop handles the posted delegate; closing each modal form lets the
                // body go on, and their texts go into the exception.
                s_objInvoker.BeginInvoke((MethodInvoker)delegate
                {
                    foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        strOpen += " [" + objForm.Text + ": " + (objForm.Controls["lblMessage"] == null ? "" : objForm.Controls["lblMessage"].Text) + "]";
                        objForm.Close();
                    }
                });
                // Gives the body up to 30 more seconds to finish after the dialogs close.
                objRun.AsyncWaitHandle.WaitOne(30000);
                throw new TimeoutException("The test did not finish; open dialogs were closed:" + strOpen);
            }
            if (objError != null)
            {
                // Capture keeps the original stack trace, so the failure points into the test
                // rather than here.
                ExceptionDispatchInfo.Capture(objError).Throw();
            }
        }

        /// <summary>Pumps messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> p_objCondition, int p_intTimeoutMs = 30000)
        {
            // Called on the UI thread inside a Run body; DoEvents lets timers, worker completions
            // and the program's posted work run while the test waits, with 30 seconds as the
            // default limit.
            Stopwatch objWatch = Stopwatch.StartNew();
            while (!p_objCondition())
            {
                if (objWatch.ElapsedMilliseconds > p_intTimeoutMs)
                {
                    throw new TimeoutException("Condition not met in time.");
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps for a fixed time, for layout or painting when there is no condition to watch.
        /// </summary>
        public static void Pump(int p_intMs)
        {
            Stopwatch objWatch = Stopwatch.StartNew();
            while (objWatch.ElapsedMilliseconds < p_intMs)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the next dialogs as they open, in order: an alert by clicking the button with
        /// that text, the folder dialog with "folder:" and the folder to choose. The alerts'
        /// messages (and links, after a '|') are collected in the returned list.
        /// </summary>
        public static List<string> Answer(params string[] p_arrButtons)
        {
            // The list is returned at once and filled later by the timer, so callers read it after
            // the dialog steps have run.
            List<string> lstMessages = new List<string>();
            Queue<string> objAnswers = new Queue<string>(p_arrButtons);
            // A Forms timer ticks on the thread that creates it, so this is called inside Run; it
            // polls every 50 ms.
            System.Windows.Forms.Timer objTimer = new System.Windows.Forms.Timer { Interval = 50 };
            objTimer.Tick += delegate
            {
                // A folder answer waits until a DialogForm is visible; until then the tick returns
                // without looking for alerts, so the answers keep their order.
                if (objAnswers.Count > 0 && objAnswers.Peek().StartsWith("folder:"))
                {
                    Form objDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                    if (objDialog != null)
                    {
                        // The DialogForm holds the FolderBrowserDialog in its owner field; setting
                        // SelectedPath and then DialogResult OK closes the modal form with that
                        // path chosen.
                        FolderBrowserDialog objBrowser = Field<FolderBrowserDialog>(objDialog, "owner");
                        objBrowser.SelectedPath = objAnswers.Dequeue().Substring("folder:".Length);
                        objDialog.DialogResult = DialogResult.OK;
                    }
                    return;
                }
                Form objAlert = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "AlertForm" && f.Visible);
                // With no alert open or nothing left to answer, the timer waits for the next tick.
                if (objAlert == null || objAnswers.Count == 0)
                {
                    return;
                }
                Control objLink = objAlert.Controls["lnkLink"];
                // Each entry is the message text, followed by "|" and the link text when the alert
                // has lnkLink.
                lstMessages.Add(objAlert.Controls["lblMessage"].Text + (objLink == null ? string.Empty : "|" + objLink.Text));
                string strButton = objAnswers.Dequeue();
                // Ampersands are removed so "&Yes" matches "Yes"; First throws if no button has
                // that text.
                objAlert.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == strButton).PerformClick();
                if (objAnswers.Count == 0)
                {
                    objTimer.Stop();
                }
            };
            objTimer.Start();
            return lstMessages;
        }

        /// <summary>Once a form of that type is open, runs the action on it (e.g. to read and close a modal window).</summary>
        public static System.Windows.Forms.Timer WhenOpen(string p_strFormType, Action<Form> p_objAction)
        {
            System.Windows.Forms.Timer objTimer = new System.Windows.Forms.Timer { Interval = 50 };
            objTimer.Tick += delegate
            {
                // Visible is checked because a form can be in OpenForms before it is shown.
                Form objForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == p_strFormType && f.Visible);
                if (objForm != null)
                {
                    // The timer is stopped before the action, so the action runs once even if the
                    // form stays open or the action enters a modal loop.
                    objTimer.Stop();
                    p_objAction(objForm);
                }
            };
            objTimer.Start();
            // The timer is returned so the caller can stop it if the form never opens.
            return objTimer;
        }

        public static T Field<T>(object p_objOwner, string p_strName)
        {
            // Looks up an instance field, public or not, on the object's runtime type; a private
            // field declared only in a base class is not found, GetField returns null and this
            // throws NullReferenceException.
            return (T)p_objOwner.GetType().GetField(p_strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(p_objOwner);
        }

        public static void Call(object p_objOwner, string p_strMethod, params object[] p_arrArgs)
        {
            // The overload is chosen by each argument's runtime type, so arguments cannot be null
            // and must match the parameter types exactly.
            p_objOwner.GetType().GetMethod(p_strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, p_arrArgs.Select(a => a.GetType()).ToArray(), null).Invoke(p_objOwner, p_arrArgs);
        }
    }

    /// <summary>The main form as Program.Main starts it, and the user's steps on it.</summary>
    internal static class App
    {
        /// <summary>
        /// Mirrors program start, then waits until the partition view is in the body and its drive
        /// list is filled.
        /// </summary>
        public static FileSystemUIComponent Open()
        {
            new Common();
            FileSystemUIComponent objForm = new FileSystemUIComponent();
            objForm.Show();
            Ui.WaitFor(() => PartitionView(objForm) != null && DriveList(objForm).Items.Count > 0);
            return objForm;
        }

        public static Panel Body(FileSystemUIComponent p_objForm)
        {
            return Ui.Field<Panel>(p_objForm, "panel_Body");
        }

        public static View.PartitionViewUsrCntrl PartitionView(FileSystemUIComponent p_objForm)
        {
            // Returns null while another view is showing.
            return Body(p_objForm).Controls.OfType<View.PartitionViewUsrCntrl>().FirstOrDefault();
        }

        public static ListView DriveList(FileSystemUIComponent p_objForm)
        {
            // Needs the partition view to be present; with none, Field is given null and throws.
            return Ui.Field<ListView>(PartitionView(p_objForm), "driveLstView");
        }

        public static TreeView ExploreTree(FileSystemUIComponent p_objForm)
        {
            return Ui.Field<TreeView>(p_objForm, "sysTreeViewExplore");
        }

        /// <summary>Clicks the Scan or Formatted Scan button of the first partition and waits for the tree.</summary>
        public static void Scan(FileSystemUIComponent p_objForm, bool p_blFormatted)
        {
            // The first button in the list belongs to the first partition.
            List<Button> lstButtons = Ui.Field<List<Button>>(PartitionView(p_objForm),
                p_blFormatted ? "m_FormateddScanButtonList" : "m_listButton");
            lstButtons[0].Focus();
            lstButtons[0].PerformClick();
            // Waits until the scanning flag is clear and the tree has nodes.
            Ui.WaitFor(() => !p_objForm.m_blIsScanning && ExploreTree(p_objForm).Nodes.Count > 0);
        }

        /// <summary>Presses a key as the form's shortcut handling sees it.</summary>
        public static void Press(FileSystemUIComponent p_objForm, Keys p_keys)
        {
            Message objMsg = new Message();
            // ProcessCmdKey is invoked directly with an empty Message, so the form's handling must
            // decide on the key data alone.
            p_objForm.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p_objForm, new object[] { objMsg, p_keys });
        }

        /// <summary>Clicks a folder of the Explore tree and waits until its files are in the grid.</summary>
        public static SysDataGridView2 OpenFolder(FileSystemUIComponent p_objForm, string p_strFolder)
        {
            TreeView objTree = ExploreTree(p_objForm);
            TreeNode objNode = Node(objTree, p_strFolder);
            // EnsureVisible may scroll or expand the tree, and the 50 ms pump lets Bounds reflect
            // the new layout.
            objNode.EnsureVisible();
            Ui.Pump(50);
            Rectangle rctNode = objNode.Bounds;
            // Calls the form's click handler with a point 5 px inside the node's bounds, so hit
            // testing in the handler finds this node.
            p_objForm.GetType().GetMethod("sysTreeViewExplore_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(p_objForm, new object[] { objTree, new MouseEventArgs(MouseButtons.Left, 1, rctNode.X + 5, rctNode.Y + 5, 0) });
            ExploreUsrCntrl objExplore = p_objForm.m_objExploreUsrCntrl;
            // Done once the tree is enabled again and a new grid has been created and placed in a
            // parent.
            Ui.WaitFor(() => objTree.Enabled && Ui.Field<SysDataGridView2>(objExplore, "_newDataGridView") != null
                && Ui.Field<SysDataGridView2>(objExplore, "_newDataGridView").Parent != null);
            Ui.Pump(100);
            return Ui.Field<SysDataGridView2>(objExplore, "_newDataGridView");
        }

        /// <summary>A click of the mouse on the grid at a point of its client area.</summary>
        public static void ClickGrid(Control p_objGrid, int p_intX, int p_intY, MouseButtons p_button)
        {
            MouseEventArgs objArgs = new MouseEventArgs(p_button, 1, p_intX, p_intY, 0);
            foreach (string strMethod in new[] { "OnMouseDown", "OnMouseUp" })
            {
                // Calls the protected OnMouseDown and then OnMouseUp through Control; both are
                // virtual, so the grid's overrides run as for a real click.
                typeof(Control).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p_objGrid, new object[] { objArgs });
            }
        }

        /// <summary>Grid rows are 20 pixels high below a 24-pixel header; the check box is in the first 20 pixels.</summary>
        public static void ClickRow(Control p_objGrid, int p_intRow, int p_intX, MouseButtons p_button)
        {
            // Row 2 gives y = 24 + 2*20 + 8 = 72, which is 8 px into that row; an x below 20 lands
            // on the check box.
            ClickGrid(p_objGrid, p_intX, 24 + p_intRow * 20 + 8, p_button);
        }

        /// <summary>Every node below the given ones, depth first.</summary>
        public static IEnumerable<TreeNode> All(TreeNodeCollection p_objNodes)
        {
            // Pre-order: each node comes before its children.
            foreach (TreeNode objNode in p_objNodes)
            {
                yield return objNode;
                foreach (TreeNode objChild in All(objNode.Nodes))
                {
                    yield return objChild;
                }
            }
        }

        public static TreeNode Node(TreeView p_objTree, string p_strText)
        {
            // Returns the first match in depth-first order and throws InvalidOperationException
            // when no node has that text.
            return All(p_objTree.Nodes).First(n => n.Text == p_strText);
        }

        public static bool IsBold(TreeNode p_objNode)
        {
            // A null NodeFont means the node uses the tree's font and is counted as not bold.
            return p_objNode.NodeFont != null && p_objNode.NodeFont.Bold;
        }
    }

    /// <summary>
    /// A FAT disk image with one partition, written where the DiskImages setting points
    /// (disk.img beside the tests), and a fresh current directory for the scan store.
    /// </summary>
    internal static class TestDisk
    {
        public static readonly string ImagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "disk.img");

        public static void Create(string p_strLabel, params Tuple<string, byte[]>[] p_arrFiles)
        {
            // A 32 MiB raw disk; Ownership.None leaves the stream to the outer using.
            using (FileStream objStream = System.IO.File.Create(ImagePath))
            using (DiscUtils.Raw.Disk objDisk = DiscUtils.Raw.Disk.Initialize(objStream, Ownership.None, 32 * 1024 * 1024))
            {
                // One FAT-type partition is put in the table, then formatted with the given label.
                BiosPartitionTable.Initialize(objDisk, WellKnownPartitionType.WindowsFat);
                using (FatFileSystem objFs = FatFileSystem.FormatPartition(objDisk, 0, p_strLabel))
                {
                    foreach (Tuple<string, byte[]> objFile in p_arrFiles)
                    {
                        // Takes the folder part of the path: "Docs\Sub\b.txt" gives "Docs\Sub",
                        // while a root file gives "" and makes no folder.
                        string strFolder = Path.GetDirectoryName(objFile.Item1.Replace('\\', '/')).Replace('/', '\\');
                        if (strFolder.Length > 0)
                        {
                            objFs.CreateDirectory(strFolder);
                        }
                        // Entries from Folder carry null data, so only their folder is created.
                        if (objFile.Item2 != null)
                        {
                            using (Stream objOut = objFs.OpenFile(objFile.Item1, FileMode.Create, FileAccess.ReadWrite))
                            {
                                objOut.Write(objFile.Item2, 0, objFile.Item2.Length);
                            }
                        }
                    }
                }
            }
            // A new temp folder becomes the current directory, so the program's Storage folder
            // starts empty and no test sees another test's scans.
            string strWork = Path.Combine(Path.GetTempPath(), "fsuic-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strWork);
            Directory.SetCurrentDirectory(strWork);
        }

        /// <summary>
        /// Damages the image: the directory entry of the file (its 8.3 name, e.g. "BIG     TXT")
        /// claims more bytes than its clusters hold, so reading it stops short of its length.
        /// </summary>
        public static void Damage(string p_strShortName, int p_intClaimedSize)
        {
            byte[] bytImage = System.IO.File.ReadAllBytes(ImagePath);
            byte[] bytName = System.Text.Encoding.ASCII.GetBytes(p_strShortName);
            // Walks the image in 32-byte steps, the size of a FAT directory entry, comparing the
            // start of each entry with the name's bytes.
            for (int i = 0; i + 32 <= bytImage.Length; i += 32)
            {
                int j = 0;
                while (j < bytName.Length && bytImage[i + j] == bytName[j])
                {
                    j++;
                }
                if (j == bytName.Length)
                {
                    // Every matching entry gets the size field at byte 28 replaced with the
                    // claimed size, in BitConverter's byte order.
                    BitConverter.GetBytes(p_intClaimedSize).CopyTo(bytImage, i + 28);
                }
            }
            System.IO.File.WriteAllBytes(ImagePath, bytImage);
        }

        public static Tuple<string, byte[]> File(string p_strPath, byte[] p_bytData)
        {
            return Tuple.Create(p_strPath, p_bytData);
        }

        public static Tuple<string, byte[]> Folder(string p_strPath)
        {
            // "Empty" becomes "Empty\x" with null data, so Create makes the Empty folder and
            // writes no x file.
            return Tuple.Create(p_strPath + "\\x", (byte[])null);
        }
    }
}
