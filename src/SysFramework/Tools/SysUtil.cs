/*
 * Builds and shows small modal message boxes for the program. Every ShowAlert overload, the About
 * box and the prerequisite check end in ShowDialog. ShowDialog creates an AlertForm, shows it
 * modally and disposes it, returning the button the user chose. AlertForm lays out an icon, the
 * message, an optional link and either an OK button or a Yes/No pair at fixed positions.
 * CheckPrerequisite probes the program folder and reports through the same boxes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice
    {
        OK,
        YESNO
    }

    public enum IconType
    {
        WARNING,
        QUESTION,
        INFORMATION
    }

    /// <summary>What CheckPrerequisite is asked to check.</summary>
    public class Requisite
    {
        /// <summary>The program may create and delete files in its own folder.</summary>
        public bool AccessToFileSystem { get; set; }
    }

    /// <summary>Message boxes and the About and prerequisite dialogs.</summary>
    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage)
        {
            // The shortest form: only an OK button, the information icon and no link.
            return ShowAlert(p_strTitle, p_strMessage, Choice.OK, IconType.INFORMATION);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage, Choice p_choice, IconType p_icon)
        {
            return ShowDialog(p_strTitle, p_strMessage, null, null, p_choice, p_icon);
        }

        public static DialogResult ShowAlert(string p_strCompany, string p_strProduct, string p_strMessage, Choice p_choice, IconType p_icon)
        {
            // Company and product are joined by one space to form the title. For example, "Acme"
            // and "Viewer" give "Acme Viewer".
            return ShowDialog(p_strCompany + " " + p_strProduct, p_strMessage, null, null, p_choice, p_icon);
        }

        /// <summary>The message with a link that opens p_strLink in the browser.</summary>
        public static DialogResult ShowAlert(string p_strCompany, string p_strProduct, string p_strMessage, string p_strLinkText, string p_strLink, Choice p_choice, IconType p_icon)
        {
            // The link row is added only when p_strLinkText is non-empty; p_strLink is used only
            // when the link is clicked.
            return ShowDialog(p_strCompany + " " + p_strProduct, p_strMessage, p_strLinkText, p_strLink, p_choice, p_icon);
        }

        public static void ShowAboutUs(string p_strCompany, string p_strTitle, string p_strVersion, string p_strWebsite)
        {
            string strMessage = p_strTitle + Environment.NewLine + "Version " + p_strVersion + Environment.NewLine + "\u00A9 " + p_strCompany;
            // The website serves as both the visible link text and the link target. The About box
            // always has a single OK button.
            ShowDialog("About " + p_strTitle, strMessage, p_strWebsite, p_strWebsite, Choice.OK, IconType.INFORMATION);
        }

        /// <summary>
        /// Checks what p_objRequisite asks for. With p_blQuiet only a problem is reported;
        /// otherwise the result is always shown.
        /// </summary>
        public static void CheckPrerequisite(Requisite p_objRequisite, bool p_blQuiet)
        {
            string strProblem = null;
            // p_objRequisite must not be null. When AccessToFileSystem is false nothing is probed,
            // so strProblem stays null.
            if (p_objRequisite.AccessToFileSystem)
            {
                try
                {
                    // The probe goes into the program's base folder, not the current directory.
                    // Writing and then deleting an empty file tests both create and delete rights.
                    string strProbe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Prerequisite.tmp");
                    File.WriteAllText(strProbe, string.Empty);
                    File.Delete(strProbe);
                }
                catch (Exception ex)
                {
                    // Any failure, whether from writing or deleting, becomes the problem text. The
                    // exception's own message is appended so the user sees the cause.
                    strProblem = "The application has no access to the file system: " + ex.Message;
                }
            }
            // A problem is shown as a warning even in quiet mode. Success is announced only when
            // not quiet.
            if (strProblem != null)
            {
                ShowAlert("Check Pre-requisite", strProblem, Choice.OK, IconType.WARNING);
            }
            else if (!p_blQuiet)
            {
                ShowAlert("Check Pre-requisite", "All pre-requisites are met.", Choice.OK, IconType.INFORMATION);
            }
        }

        private static DialogResult ShowDialog(string p_strTitle, string p_strMessage, string p_strLinkText, string p_strLink, Choice p_choice, IconType p_icon)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it once the result is read.
            using (AlertForm objForm = new AlertForm(p_strTitle, p_strMessage, p_strLinkText, p_strLink, p_choice, p_icon))
            {
                return objForm.ShowDialog();
            }
        }

        /// <summary>The modal box behind ShowAlert.</summary>
        internal class AlertForm : Form
        {
            internal AlertForm(string p_strTitle, string p_strMessage, string p_strLinkText, string p_strLink, Choice p_choice, IconType p_icon)
            {
                Text = p_strTitle;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterScreen;
                MinimizeBox = false;
                MaximizeBox = false;
                ShowInTaskbar = false;
                // Fixed layout inside a 420 by 150 client area. The icon sits at the left. The
                // message spans x 60 to 408. The link row is at y 84 and the buttons at y 112.
                ClientSize = new Size(420, 150);

                PictureBox objIcon = new PictureBox();
                // GetIcon returns a shared system icon; ToBitmap gives the PictureBox its own
                // image.
                objIcon.Image = GetIcon(p_icon).ToBitmap();
                objIcon.SizeMode = PictureBoxSizeMode.CenterImage;
                objIcon.SetBounds(12, 12, 40, 40);
                Controls.Add(objIcon);

                Label lblMessage = new Label();
                lblMessage.Name = "lblMessage";
                lblMessage.Text = p_strMessage;
                lblMessage.SetBounds(60, 12, 348, 70);
                Controls.Add(lblMessage);

                if (!string.IsNullOrEmpty(p_strLinkText))
                {
                    LinkLabel lnkLink = new LinkLabel();
                    lnkLink.Name = "lnkLink";
                    lnkLink.Text = p_strLinkText;
                    lnkLink.SetBounds(60, 84, 348, 20);
                    // The handler captures p_strLink from the constructor, so each box opens its
                    // own link.
                    lnkLink.LinkClicked += delegate
                    {
                        try
                        {
                            // Any failure to start the process is swallowed, so a click never
                            // raises an error out of the dialog.
                            System.Diagnostics.Process.Start("IExplore.exe", p_strLink);
                        }
                        catch (Exception)
                        {
                        }
                    };
                    Controls.Add(lnkLink);
                }

                if (p_choice == Choice.YESNO)
                {
                    // No takes the rightmost slot (328 to 408). Yes sits at 242, leaving a 6-pixel
                    // gap before No.
                    Button btnNo = AddButton("&No", DialogResult.No, 328);
                    AcceptButton = AddButton("&Yes", DialogResult.Yes, 242);
                    // Enter answers Yes and Escape answers No.
                    CancelButton = btnNo;
                }
                else
                {
                    Button btnOk = AddButton("OK", DialogResult.OK, 328);
                    AcceptButton = btnOk;
                    // With a single OK button, both Enter and Escape close the box with
                    // DialogResult.OK.
                    CancelButton = btnOk;
                }
            }

            private Button AddButton(string p_strText, DialogResult p_result, int p_intLeft)
            {
                Button btnButton = new Button();
                btnButton.Text = p_strText;
                btnButton.DialogResult = p_result;
                // All buttons share one row and one size. Only the left edge differs, and the
                // caller picks it.
                btnButton.SetBounds(p_intLeft, 112, 80, 26);
                Controls.Add(btnButton);
                return btnButton;
            }

            private static Icon GetIcon(IconType p_icon)
            {
                switch (p_icon)
                {
                    case IconType.WARNING:
                        return SystemIcons.Warning;
                    case IconType.QUESTION:
                        return SystemIcons.Question;
                    // INFORMATION and any value outside the enum both fall here.
                    default:
                        return SystemIcons.Information;
                }
            }
        }
    }
}
