/*
 * Starts the main form as App.Open does, but waits only for the partition view to appear in the
 * body, then checks the window title read from settings and the demo flag.
 */
using System.Linq;
using System.Windows.Forms;
using TORTEZA.FileSystemUIComponent.View;
using Xunit;

namespace TORTEZA.FileSystemUIComponent.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormLoadsWithTitleFromSettingsAndPartitionView()
        {
            TestDisk.Create("TESTVOL");
            Ui.Run(() =>
            {
                // Common is constructed before the form, the same order App.Open uses.
                new Common();
                FileSystemUIComponent objForm = new FileSystemUIComponent();
                objForm.Show();
                Panel objBody = Ui.Field<Panel>(objForm, "panel_Body");
                Ui.WaitFor(() => objBody.Controls.OfType<PartitionViewUsrCntrl>().Any());

                Assert.Equal("Example Software Disk Recovery Viewer v2.0", objForm.Text);
                Assert.True(Common.IsDemoVersion);
                objForm.Dispose();
            });
        }
    }
}
