/*
 * Checks the preview window that a double-click on a grid row opens. A text file shows its text,
 * hex dump and properties, and a damaged image leaves nothing in TempFolder and fails only in the
 * later save's report. A mail switches the window to the mail tabs, and a file over the size limit
 * gives an alert and no window. Each test registers its Ui.WhenOpen handler before the
 * double-click, because the values the handler collects are asserted as soon as the double-click
 * returns. DoubleClickRow first selects the row with a plain click, then raises the double-click
 * through reflection.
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
    public class PreviewTests
    {
        private static void DoubleClickRow(SysDataGridView2 p_objGrid, int p_intRow)
        {
            App.ClickRow(p_objGrid, p_intRow, 60, MouseButtons.Left);
            // OnDoubleClick is protected on Control, so reflection raises it without a real mouse
            // double-click.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p_objGrid, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void DoubleClickOnATextFileOpensThePreviewWithItsTextHexAndProperties()
        {
            TestDisk.Create("TESTVOL", TestDisk.File("Docs\\readme.txt", Encoding.ASCII.GetBytes("Hello preview")));
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                App.Scan(objForm, false);
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Docs");
                string strTitle = null, strDocument = null, strHex = null, strProperties = null;
                Ui.WhenOpen("Preview", objPreview =>
                {
                    strTitle = Ui.Field<Label>(objPreview, "lblPreview").Text;
                    // The document, hex and property views are fields of the tab control, not of
                    // the preview form, so they are looked up there.
                    Control objTabs = Ui.Field<Control>(objPreview, "tbcntrlDocumentPreview");
                    strDocument = Ui.Field<TextBox>(objTabs, "m_txtDocument").Text;
                    strHex = Ui.Field<TextBox>(objTabs, "m_txtHex").Text;
                    // The properties are flattened into Name=Value pairs joined by semicolons, so
                    // a single Contains checks the name, extension and size together.
                    strProperties = string.Join(";", Ui.Field<ListView>(objTabs, "m_lstProperties").Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text));
                    Ui.Field<Button>(objPreview, "btnClose").PerformClick();
                });
                DoubleClickRow(objGrid, 0);

                Assert.Equal("Preview", strTitle);
                Assert.Equal("Hello preview", strDocument);
                // The hex view starts at offset 00000000, followed by the bytes of the text's
                // first five characters.
                Assert.StartsWith("00000000  48 65 6C 6C 6F", strHex);
                // Thirteen bytes is the length of "Hello preview".
                Assert.Contains("Name=readme.txt;Extension=.txt;Size=13 bytes", strProperties);
                objForm.Dispose();
            });
        }

        [Fact]
        public void ADamagedFileIsNotKeptForThePreviewAndItsSaveFailureGoesToTheSavesOwnReport()
        {
            // An image, so the preview shows no text of it.
            TestDisk.Create("TESTVOL", TestDisk.File("Docs\\photo.jpg", new byte[600000]));
            TestDisk.Damage("PHOTO   JPG", 1200000);
            // The kept copy would land in TempFolder under the test binaries. It is deleted first
            // so a copy left by an earlier run can't hide the result.
            string strKept = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TempFolder", "photo.jpg");
            File.Delete(strKept);
            string strDestination = Path.Combine(Path.GetTempPath(), "fsuic-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDestination);
            // Saving is refused in the demo edition, so the flag is turned off here. It is static
            // and shared with other tests, which is why finally puts it back.
            Common.IsDemoVersion = false;
            try
            {
                Ui.Run(() =>
                {
                    FileSystemUIComponent objForm = App.Open();
                    App.Scan(objForm, false);
                    SysDataGridView2 objGrid = App.OpenFolder(objForm, "Docs");
                    Ui.WhenOpen("Preview", objPreview => Ui.Field<Button>(objPreview, "btnClose").PerformClick());
                    DoubleClickRow(objGrid, 0);
                    Assert.False(File.Exists(strKept));

                    App.ClickRow(objGrid, 0, 5, MouseButtons.Left);
                    // The first answer picks the destination in the folder dialog, and the second
                    // closes the message shown when the save ends.
                    Ui.Answer("folder:" + strDestination, "OK");
                    Ui.Field<ToolStripButton>(objForm, "toolStripBtn_Extract").PerformClick();
                    // The file that failed is listed by its quoted name in FailureReport.csv
                    // inside the chosen folder.
                    Assert.Contains("\"photo.jpg\"", File.ReadAllText(Path.Combine(strDestination, "FailureReport.csv")));
                    objForm.Dispose();
                });
            }
            finally
            {
                Common.IsDemoVersion = true;
            }
        }

        [Fact]
        public void AMailIsShownInPlaceOfTheDocumentView()
        {
            Ui.Run(() =>
            {
                new Common();
                using (Preview objPreview = new Preview())
                {
                    objPreview.Show();
                    // An empty Mail is enough to switch the window from the document tabs to the
                    // mail tabs.
                    objPreview.ShowMail(new SysMessagingItems.Mail());
                    Assert.True(Ui.Field<Control>(objPreview, "tbcntrlMailTabCntrl").Visible);
                    Assert.False(Ui.Field<Control>(objPreview, "tbcntrlDocumentPreview").Visible);
                }
            });
        }

        [Fact]
        public void AFileOverTheSizeLimitShowsTheTooLargeAlertInsteadOfThePreview()
        {
            // The file is one byte over the configured limit, the smallest size that should be
            // refused.
            TestDisk.Create("TESTVOL", TestDisk.File("Docs\\huge.txt", new byte[Common.AppSettings.MaxFileSizeToPreview + 1]));
            Ui.Run(() =>
            {
                FileSystemUIComponent objForm = App.Open();
                App.Scan(objForm, false);
                SysDataGridView2 objGrid = App.OpenFolder(objForm, "Docs");
                bool blPreviewOpened = false;
                // WhenOpen returns the timer that watches for the window. It is stopped only after
                // a further message pump, so a preview that opened late would still set the flag.
                System.Windows.Forms.Timer objWatch = Ui.WhenOpen("Preview", objPreview => { blPreviewOpened = true; objPreview.Close(); });
                List<string> lstAlerts = Ui.Answer("OK");
                DoubleClickRow(objGrid, 0);

                Assert.Equal(Common.Message.PREVIEW_LARGESIZE_MEESAGE, lstAlerts.Single());
                Ui.Pump(200);
                objWatch.Stop();
                Assert.False(blPreviewOpened);
                objForm.Dispose();
            });
        }
    }
}
