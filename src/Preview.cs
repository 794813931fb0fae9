/*
 * Shows a borderless preview window for either a mail message or a file taken from the file
 * system, with each kind going to its own tab control inside the middle panel. The constructor
 * makes sure the preview folder exists and publishes it to the tab controls. It also links the
 * form to the presenter, which reads the labels from resources. ShowMail hides the other views,
 * sets up the mail tabs and keeps the mail, so that attachment IDs raised by the controls can be
 * matched against it. ShowPreview copies a file's metadata into a DocumentItem and gives it to the
 * document tab control.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORTEZA.FileSystemItems;
using TORTEZA.FileSystemUIComponent.Classes;
using TORTEZA.FileSystemUIComponent.Properties;
using TORTEZA.SysMessagingItems;
using SysFramework.Tools.SysButton;
using SysFramework.Tools.SysLabel;
using SysFramework.Tools.SysMVPMessagingItems;
using SysFramework.Tools.SysPanel;
using SysFramework.Tools.SysPictureBox;
using SysFramework.Tools.SysTableLayout;
using SysFramework.Tools.SysToolTip;
using DevComponents.DotNetBar.SuperGrid;
using Mail = TORTEZA.SysMessagingItems.Mail;
using SysFramework.Tools.SysMVPCommon;
using SysFramework.Widgets.SysMessagingPreviewList.TabControls;

#endregion

namespace TORTEZA.FileSystemUIComponent
{
    /// <summary>
    ///     THIS CLASS IS USED TO PREVIEW THE EMAIL CONTENTS/ATTACHMENTS & DOCUMENTS
    /// </summary>
    public class Preview : Form
    {
        #region Data Members

        /// <summary>
        /// Holds the mail most recently passed to ShowMail and stays null until then. Every
        /// attachment lookup in this form searches its Attachments.
        /// </summary>
        private Mail m_objMail;
        private WebBrowser m_objBrowser;
        private PreviewPresenter m_objPresenter;
        /// <summary>
        /// Rebuilt on every ShowMail call through InitializeMailCntrl.
        /// </summary>
        SysPreviewTabControl.TabsVisibilityDetails m_objTabs;
        /// <summary>
        /// Rebuilt once at construction and again on every ShowPreview call.
        /// </summary>
        SysPreviewTabControl.TabsVisibilityDetails m_objDocPreviewVisibility;

        private System.ComponentModel.IContainer components = null;
        private SysTableLayoutPanel sysTableLayoutPanelMain;
        private SysPanel pnlTop;
        private SysPanel pnlBottom;
        private SysButton btnClose;
        private PictureBox pctrbxIcon;
        private SysLabel lblPreview;
        private SysPanel pnlMiddle;
        private SysMailPreviewTabControl tbcntrlMailTabCntrl;
        private SysPictureBox picbxImage;
        private SysDocumentPreviewTabControl tbcntrlDocumentPreview;

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        public Preview()
        {
            // Must run first, because InitializeDocumentCntrl uses tbcntrlDocumentPreview, and
            // that field stays null until the designer code creates it.
            InitializeComponent();
            InitializeDocumentCntrl();
            string previewPath = Common.PreViewFolderPath;
            Uri uri = new Uri(previewPath);
            previewPath = uri.LocalPath;
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(previewPath))
                Directory.CreateDirectory(previewPath);
            // Both values are static on the tab control class, so they apply to every preview
            // control in the process and not only to this form.
            SysPreviewTabControl.PreviewFolderPath = previewPath;
            SysPreviewTabControl.AppDestinationPath = previewPath;

            m_objPresenter = PreviewPresenter.GetPresenterInstance();
            // The presenter gets this form before it reads the resource labels.
            m_objPresenter.m_objPreview = this;
            // The resource base name is built from the namespace, giving
            // "TORTEZA.FileSystemUIComponent.FileSystemUIComponent".
            m_objPresenter.ReadFormLabelsFromResourceFile(GetType().Namespace + "." + "FileSystemUIComponent",
                typeof(FileSystemUIComponent).Assembly);
            // Runs after the labels are loaded, so the font change covers the final texts.
            ApplicationFontSettings.Instance().ChangeFont(this);
        }

        /// <summary>
        /// Configures the document control so that only the attachment, hex and
        /// attachment-properties tabs are on, and every mail, calendar and contact tab is off. An
        /// exception here is caught and not logged, which leaves the designer defaults in place.
        /// </summary>
        private void InitializeDocumentCntrl()
        {
            try
            {
                m_objDocPreviewVisibility = new SysPreviewTabControl.TabsVisibilityDetails();
                m_objDocPreviewVisibility.AttachmentView = true;
                m_objDocPreviewVisibility.HexView = true;
                m_objDocPreviewVisibility.AttachmentPropertiesView = true;
                m_objDocPreviewVisibility.CalendarPropertiesView = false;
                m_objDocPreviewVisibility.CalendarView = false;
                m_objDocPreviewVisibility.CommentsView = false;
                m_objDocPreviewVisibility.ContactPropertyView = false;
                m_objDocPreviewVisibility.ContactView = false;
                m_objDocPreviewVisibility.EmailHopView = false;
                m_objDocPreviewVisibility.GPSLocationView = false;
                m_objDocPreviewVisibility.HierarchicalView = false;
                m_objDocPreviewVisibility.HTMLView = false;
                m_objDocPreviewVisibility.ImportanceView = false;
                m_objDocPreviewVisibility.MailPropertiesView = false;
                m_objDocPreviewVisibility.MessageHeaderView = false;
                m_objDocPreviewVisibility.MIMEView = false;
                m_objDocPreviewVisibility.NormalMailView = false;
                m_objDocPreviewVisibility.RTFView = false;
                // The settings are stored first and then applied with ShowTabs. The mail setup
                // stores them but does not call ShowTabs.
                tbcntrlDocumentPreview.TabsVisibility = m_objDocPreviewVisibility;
                tbcntrlDocumentPreview.ShowTabs(m_objDocPreviewVisibility);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns an attachment ID into the matching Attachment of m_objMail by comparing the
        /// m_strAttachmentID strings. It returns the first match. It returns null for a null ID, no
        /// mail, an empty attachment list, or no match.
        /// </summary>
        private object tbcntrlDocumentPreview_OnRequestItem(object objID)
        {
            Attachment objAttachment = null;
            AttachmentID objAttachmentID = null;
            // The type test needs an exact AttachmentID, so an instance of a derived type is
            // rejected and gives null.
            if (objID != null && m_objMail != null && m_objMail.Attachments != null && m_objMail.Attachments.Count > 0 &&
                objID.GetType() == typeof(AttachmentID))
            {
                objAttachmentID = (AttachmentID)objID;
                foreach (Attachment attachment in m_objMail.Attachments)
                {
                    if (attachment.Attachment_ID.m_strAttachmentID.Equals(objAttachmentID.m_strAttachmentID))
                    {
                        objAttachment = attachment;
                        break;
                    }
                }
            }
            return objAttachment;
        }

        // This method will setting the property like tab visibility for mail preview.
        private void InitializeMailCntrl()
        {

            // Links the mail control's item requests to tbcntrlMailTabCntrl_OnRequestItem, which
            // resolves them against m_objMail.
            tbcntrlMailTabCntrl.OnRequestItem += tbcntrlMailTabCntrl_OnRequestItem;
            // Turns on the attachment, attachment-properties, hex, mail-properties, HTML, header,
            // normal-mail and RTF tabs. The calendar, contact, comment, hop, importance, MIME and
            // hierarchy tabs are turned off.
            m_objTabs = new SysPreviewTabControl.TabsVisibilityDetails();
            m_objTabs.AttachmentPropertiesView = true;
            m_objTabs.AttachmentView = true;
            m_objTabs.HexView = true;
            m_objTabs.MailPropertiesView = true;
            m_objTabs.HTMLView = true;
            m_objTabs.MessageHeaderView = true;
            m_objTabs.NormalMailView = true;
            m_objTabs.RTFView = true;
            m_objTabs.CalendarPropertiesView = false;
            m_objTabs.CalendarView = false;
            m_objTabs.CommentsView = false;
            m_objTabs.ContactPropertyView = false;
            m_objTabs.ContactView = false;
            m_objTabs.EmailHopView = false;
            m_objTabs.ImportanceView = false;
            m_objTabs.MIMEView = false;
            m_objTabs.HierarchicalView = false;
            tbcntrlMailTabCntrl.TabsVisibility = m_objTabs;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the close button text
        /// </summary>
        internal string CloseBtn
        {
            // Write-only: the text goes straight to the button and cannot be read back through
            // this property.
            set { btnClose.Text = value; }
        }

        /// <summary>
        ///     Gets or sets the label text
        /// </summary>
        internal string PreviewLabel
        {
            // Write-only, like CloseBtn; sets the title label text.
            set { lblPreview.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Shows the Email content
        /// </summary>
        /// <param name="p_objMail">Mail object</param>

        internal void ShowMail(Mail p_objMail)
        {
            try
            {
                // A null mail returns at once and leaves the current view and m_objMail unchanged.
                if (p_objMail == null)
                    return;
                picbxImage.Visible = false;
                // All three views are docked to fill pnlMiddle. The document control was added
                // first, so it sits on top and has to be hidden before the mail control can be
                // seen.
                tbcntrlDocumentPreview.Visible = false;
                if (m_objBrowser != null)
                    m_objBrowser.Visible = false;
                InitializeMailCntrl();
                tbcntrlMailTabCntrl.Visible = true;
                // The mail is stored before SetObjectToView. If the control asks for attachments
                // while loading, the request then resolves against this mail and not the previous
                // one.
                m_objMail = p_objMail;
                tbcntrlMailTabCntrl.SetObjectToView(p_objMail);
                tbcntrlMailTabCntrl.Refresh();
            }
            catch (Exception ex)
            {
                // Failures are logged as message and stack trace and not rethrown, so the caller
                // sees no error.
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        ///     Returns the attachment data byte array for the selected attachment tag
        /// </summary>
        /// <param name="selectedAttachmentTag">selected Attachment Tag</param>
        /// <returns>Returns attachment byte array value</returns>
        private byte[] MailControl_EventGetSelectedAttachmentData(object p_selectedAttachmentTag)
        {
            // Returns the raw bytes (AsArray) of the attachment whose ID string matches the tag,
            // or null.
            byte[] data = null;
            try
            {
                if (p_selectedAttachmentTag == null)
                    return null;

                // A tag that is not an AttachmentID throws InvalidCastException here. The catch
                // logs it, and the method returns null.
                AttachmentID objAttachmentID = (AttachmentID)p_selectedAttachmentTag;

                if (m_objMail != null && m_objMail.Attachments != null && m_objMail.Attachments.Count > 0)
                {
                    foreach (Attachment objAttachment in m_objMail.Attachments)
                    {
                        // Attachments with a null entry or a null Attachment_ID are skipped and
                        // not compared.
                        if (objAttachment != null && objAttachment.Attachment_ID != null)
                        {
                            if (objAttachment.Attachment_ID.m_strAttachmentID.Equals(objAttachmentID.m_strAttachmentID))
                            {
                                data = objAttachment.AsArray;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            finally
            {
                p_selectedAttachmentTag = null;
            }

            return data;
        }


        /// <summary>
        /// Does the same lookup as tbcntrlDocumentPreview_OnRequestItem, but for the mail control.
        /// It returns the first Attachment of m_objMail whose m_strAttachmentID equals the
        /// requested one, or null.
        /// </summary>
        private object tbcntrlMailTabCntrl_OnRequestItem(object p_itemID)
        {
            Attachment attachment = null;
            AttachmentID attachmentId = null;

            if (p_itemID != null && m_objMail != null && m_objMail.Attachments != null && m_objMail.Attachments.Count > 0 &&
                p_itemID.GetType() == typeof(AttachmentID))
            {
                attachmentId = (AttachmentID)p_itemID;
                foreach (Attachment item in m_objMail.Attachments)
                {
                    if (item.Attachment_ID.m_strAttachmentID.Equals(attachmentId.m_strAttachmentID))
                    {
                        attachment = item;
                        break;
                    }
                }
            }
            return attachment;
        }

        /// <summary>
        ///     Shows the file preview
        /// </summary>
        /// <param name="p_strPath">File Path</param>
        internal void ShowPreview(string p_strPath, SysFile p_objSysFile)
        {
            try
            {
                // Resets the document tab visibility before each file is shown.
                InitializeDocumentCntrl();
                DocumentItem objDocumentItem = new DocumentItem();
                FileID objFileID = p_objSysFile.FileID;
                // The document ID is made of four strings in this order: reader ID, partition ID
                // or offset, parent folder node number, and file node number. A null p_objSysFile
                // fails here, and the failure is caught and logged.
                DocumentID objDocID = new DocumentID(objFileID.ParentFolderID.ReaderID.ToString(),
                    objFileID.ParentFolderID.PartitionID.PartitionIdOrOffset.ToString(),
                    objFileID.ParentFolderID.FolderNodeNumber.ToString(),
                    objFileID.FileNodeNumber.ToString());

                objDocumentItem.Doc_ID = objDocID;
                objDocumentItem.MetaData = new MetaDataProperties();
                objDocumentItem.MetaData.FileName = p_objSysFile.Name;
                // MetaData.Size takes the size on disk, while FileSize takes ActualSize, so the
                // two can differ for the same file.
                objDocumentItem.MetaData.Size = p_objSysFile.SizeOnDisk;
                objDocumentItem.MetaData.LastModifiedDate = p_objSysFile.Modified;
                objDocumentItem.MetaData.LastAccessTimeDate = p_objSysFile.LastAccess;
                objDocumentItem.FileName = p_objSysFile.Name;
                objDocumentItem.FilePath = p_strPath;
                // FilePath and SourceFilePath both get the path the caller passed in.
                objDocumentItem.SourceFilePath = p_strPath;
                objDocumentItem.IsDeleted = p_objSysFile.Deleted;
                objDocumentItem.FileSize = p_objSysFile.ActualSize;
                objDocumentItem.MetaData.CreationDate = p_objSysFile.Created;
                objDocumentItem.MetaData.Extension = Settings.GetExtension(p_objSysFile.Name);
                // Each flag is a bitmask test. For example, if Attributes has READONLY and ARCHIVE
                // set, masking with READONLY leaves READONLY, so IsReadOnly is true, and masking
                // with HIDDEN leaves zero, so IsHidden is false.
                objDocumentItem.MetaData.IsReadOnly = (p_objSysFile.Attributes & (ushort)NTFSFileAttributes.READONLY) ==
                                                      (ushort)NTFSFileAttributes.READONLY;
                objDocumentItem.MetaData.IsHidden = (p_objSysFile.Attributes & (ushort)NTFSFileAttributes.HIDDEN) ==
                                                    (ushort)NTFSFileAttributes.HIDDEN;
                objDocumentItem.MetaData.IsArchive = (p_objSysFile.Attributes & (ushort)NTFSFileAttributes.ARCHIVE) ==
                                                     (ushort)NTFSFileAttributes.ARCHIVE;

                // Keeps everything up to and including the last backslash, so "C:\a\b.txt" gives
                // "C:\a\". With no backslash, LastIndexOf returns -1, and the result is an empty
                // string.
                string strDirectoryPath = p_strPath.Substring(0, p_strPath.LastIndexOf(@"\") + 1);
                tbcntrlDocumentPreview.SetObjectToView(objDocumentItem);

                tbcntrlDocumentPreview.Refresh();

            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        ///     Closes the form
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The form is closed and then disposed explicitly.
            Close();
            Dispose();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing is true. The base call then
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preview));
            this.sysTableLayoutPanelMain = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.pnlTop = new SysFramework.Tools.SysPanel.SysPanel();
            this.pctrbxIcon = new System.Windows.Forms.PictureBox();
            this.lblPreview = new SysFramework.Tools.SysLabel.SysLabel();
            this.pnlBottom = new SysFramework.Tools.SysPanel.SysPanel();
            this.btnClose = new SysFramework.Tools.SysButton.SysButton();
            this.pnlMiddle = new SysFramework.Tools.SysPanel.SysPanel();
            this.tbcntrlDocumentPreview = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysDocumentPreviewTabControl();
            this.picbxImage = new SysFramework.Tools.SysPictureBox.SysPictureBox();
            this.tbcntrlMailTabCntrl = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysMailPreviewTabControl();
            this.sysTableLayoutPanelMain.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctrbxIcon)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.pnlMiddle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picbxImage)).BeginInit();
            this.SuspendLayout();
            // 
            // sysTableLayoutPanelMain
            // 
            this.sysTableLayoutPanelMain.ColumnCount = 1;
            this.sysTableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.sysTableLayoutPanelMain.Controls.Add(this.pnlTop, 0, 0);
            this.sysTableLayoutPanelMain.Controls.Add(this.pnlBottom, 0, 2);
            this.sysTableLayoutPanelMain.Controls.Add(this.pnlMiddle, 0, 1);
            this.sysTableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.sysTableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanelMain.Name = "sysTableLayoutPanelMain";
            this.sysTableLayoutPanelMain.RowCount = 3;
            this.sysTableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.sysTableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.sysTableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.sysTableLayoutPanelMain.Size = new System.Drawing.Size(812, 487);
            this.sysTableLayoutPanelMain.TabIndex = 0;
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.BackgroundImage = global::TORTEZA.FileSystemUIComponent.Properties.Resources.TitleBack;
            this.pnlTop.Controls.Add(this.pctrbxIcon);
            this.pnlTop.Controls.Add(this.lblPreview);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.DoubleBuffer = false;
            this.pnlTop.IsCurledEdge = false;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Movable = true;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.None;
            this.pnlTop.Size = new System.Drawing.Size(812, 29);
            this.pnlTop.TabIndex = 0;
            // 
            // pctrbxIcon
            // 
            this.pctrbxIcon.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pctrbxIcon.BackColor = System.Drawing.Color.Transparent;
            this.pctrbxIcon.Image = ((System.Drawing.Image)(resources.GetObject("pctrbxIcon.Image")));
            this.pctrbxIcon.Location = new System.Drawing.Point(7, 8);
            this.pctrbxIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pctrbxIcon.Name = "pctrbxIcon";
            this.pctrbxIcon.Size = new System.Drawing.Size(15, 15);
            this.pctrbxIcon.TabIndex = 73;
            this.pctrbxIcon.TabStop = false;
            // 
            // lblPreview
            // 
            this.lblPreview.AutoSize = true;
            this.lblPreview.BackColor = System.Drawing.Color.Transparent;
            this.lblPreview.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreview.ForeColor = System.Drawing.Color.White;
            this.lblPreview.Location = new System.Drawing.Point(23, 7);
            this.lblPreview.Movable = true;
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(53, 15);
            this.lblPreview.TabIndex = 72;
            this.lblPreview.Text = "Preview";
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.BackgroundImage = global::TORTEZA.FileSystemUIComponent.Properties.Resources.back3;
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBottom.DoubleBuffer = false;
            this.pnlBottom.IsCurledEdge = false;
            this.pnlBottom.Location = new System.Drawing.Point(0, 456);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBottom.Movable = false;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.None;
            this.pnlBottom.Size = new System.Drawing.Size(812, 31);
            this.pnlBottom.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(725, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseCompatibleTextRendering = true;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlMiddle
            // 
            this.pnlMiddle.BackColor = System.Drawing.Color.White;
            this.pnlMiddle.Controls.Add(this.tbcntrlDocumentPreview);
            this.pnlMiddle.Controls.Add(this.picbxImage);
            this.pnlMiddle.Controls.Add(this.tbcntrlMailTabCntrl);
            this.pnlMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMiddle.DoubleBuffer = false;
            this.pnlMiddle.IsCurledEdge = false;
            this.pnlMiddle.Location = new System.Drawing.Point(0, 29);
            this.pnlMiddle.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMiddle.Movable = false;
            this.pnlMiddle.Name = "pnlMiddle";
            this.pnlMiddle.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.None;
            this.pnlMiddle.Size = new System.Drawing.Size(812, 427);
            this.pnlMiddle.TabIndex = 2;
            // 
            // tbcntrlDocumentPreview
            // 
            this.tbcntrlDocumentPreview.BackColor = System.Drawing.Color.Transparent;
            this.tbcntrlDocumentPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbcntrlDocumentPreview.IsBusy = false;
            this.tbcntrlDocumentPreview.IsDisplayed = false;
            this.tbcntrlDocumentPreview.Location = new System.Drawing.Point(0, 0);
            this.tbcntrlDocumentPreview.Margin = new System.Windows.Forms.Padding(0);
            this.tbcntrlDocumentPreview.Name = "tbcntrlDocumentPreview";
            this.tbcntrlDocumentPreview.ShowAttachmentPropertiesView = true;
            this.tbcntrlDocumentPreview.ShowCommentsView = false;
            this.tbcntrlDocumentPreview.ShowHexView = true;
            this.tbcntrlDocumentPreview.ShowMailPropertiesView = false;
            this.tbcntrlDocumentPreview.ShowNormalAttachmentView = true;
            this.tbcntrlDocumentPreview.ShowNormalMailView = false;
            this.tbcntrlDocumentPreview.Size = new System.Drawing.Size(812, 427);
            this.tbcntrlDocumentPreview.TabIndex = 2;
            this.tbcntrlDocumentPreview.TabsVisibility = null;
            this.tbcntrlDocumentPreview.ViewContainer = null;
            this.tbcntrlDocumentPreview.ViewParent = null;
            // 
            // picbxImage
            // 
            this.picbxImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picbxImage.Location = new System.Drawing.Point(0, 0);
            this.picbxImage.Margin = new System.Windows.Forms.Padding(0);
            this.picbxImage.Name = "picbxImage";
            this.picbxImage.Size = new System.Drawing.Size(812, 427);
            this.picbxImage.TabIndex = 1;
            this.picbxImage.TabStop = false;
            // 
            // tbcntrlMailTabCntrl
            // 
            this.tbcntrlMailTabCntrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tbcntrlMailTabCntrl.BackColor = System.Drawing.Color.Transparent;
            this.tbcntrlMailTabCntrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbcntrlMailTabCntrl.IsBusy = false;
            this.tbcntrlMailTabCntrl.IsDisplayed = false;
            this.tbcntrlMailTabCntrl.Location = new System.Drawing.Point(0, 0);
            this.tbcntrlMailTabCntrl.Margin = new System.Windows.Forms.Padding(0);
            this.tbcntrlMailTabCntrl.Name = "tbcntrlMailTabCntrl";
            this.tbcntrlMailTabCntrl.ShowAttachmentView = false;
            this.tbcntrlMailTabCntrl.ShowCommentsView = false;
            this.tbcntrlMailTabCntrl.ShowHexView = false;
            this.tbcntrlMailTabCntrl.ShowHTMLView = false;
            this.tbcntrlMailTabCntrl.ShowMailPropertiesView = false;
            this.tbcntrlMailTabCntrl.ShowMessageHeaderView = false;
            this.tbcntrlMailTabCntrl.ShowMIMEView = false;
            this.tbcntrlMailTabCntrl.ShowNormalMailView = false;
            this.tbcntrlMailTabCntrl.ShowRTFView = false;
            this.tbcntrlMailTabCntrl.Size = new System.Drawing.Size(812, 427);
            this.tbcntrlMailTabCntrl.SplitterOrientation = System.Windows.Forms.Orientation.Vertical;
            this.tbcntrlMailTabCntrl.TabIndex = 0;
            this.tbcntrlMailTabCntrl.TabsVisibility = null;
            this.tbcntrlMailTabCntrl.ViewContainer = null;
            this.tbcntrlMailTabCntrl.ViewParent = null;
            // 
            // Preview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 487);
            this.Controls.Add(this.sysTableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Preview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preview";
            this.sysTableLayoutPanelMain.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctrbxIcon)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlMiddle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picbxImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
