/*
 * Tabbed preview panes for items picked in a list. The base control owns the TabControl and a
 * shared hex tab, and offers helpers to swap the visible tabs and to render bytes as a hex dump.
 * The document pane reads the extracted file from disk and shows it as a picture or as text, plus
 * hex and a property list. The mail pane lists attachment IDs and, when one is selected, asks the
 * OnRequestItem subscriber for the attachment and dumps its bytes into the hex tab. Callers hand
 * an item to SetObjectToView; each subclass ignores or clears on an item of the wrong type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SysFramework.Tools.SysMVPMessagingItems;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Given an item's ID, returns the item. The mail preview passes an AttachmentID and expects an
    /// Attachment back, treating anything else as nothing.
    /// </summary>
    public delegate object RequestItemHandler(object p_itemID);

    /// <summary>Tabbed viewer of an item; the derived controls fill the tabs.</summary>
    public class SysPreviewTabControl : UserControl
    {
        /// <summary>Which tabs a preview shows.</summary>
        public class TabsVisibilityDetails
        {
            /// <summary>
            /// Only AttachmentView, HexView and AttachmentPropertiesView are read by the document
            /// pane's ShowTabs.
            /// </summary>
            public bool AttachmentView;
            public bool HexView;
            public bool AttachmentPropertiesView;
            public bool CalendarPropertiesView;
            public bool CalendarView;
            public bool CommentsView;
            public bool ContactPropertyView;
            public bool ContactView;
            public bool EmailHopView;
            public bool GPSLocationView;
            public bool HierarchicalView;
            public bool HTMLView;
            public bool ImportanceView;
            public bool MailPropertiesView;
            public bool MessageHeaderView;
            public bool MIMEView;
            public bool NormalMailView;
            public bool RTFView;
        }

        /// <summary>Most bytes shown in a hex tab.</summary>
        protected const int HEX_VIEW_LIMIT = 64 * 1024;

        /// <summary>Folder where previewed items are extracted.</summary>
        public static string PreviewFolderPath { get; set; }

        /// <summary>Folder where items saved from a preview go.</summary>
        public static string AppDestinationPath { get; set; }

        /// <summary>
        /// Created in field initializers, so these exist before any constructor body, including a
        /// subclass's, runs.
        /// </summary>
        protected readonly TabControl m_objTabs = new TabControl();
        /// <summary>
        /// Built by the static NewTextBox because a field initializer cannot call instance members.
        /// </summary>
        protected readonly TextBox m_txtHex = NewTextBox();
        /// <summary>
        /// The same hex tab is reused by both subclasses; each decides where it appears through
        /// SetTabs.
        /// </summary>
        protected readonly TabPage m_tabHex = new TabPage("Hex");

        public SysPreviewTabControl()
        {
            m_objTabs.Dock = DockStyle.Fill;
            // Monospaced text keeps the hex dump's columns aligned.
            m_txtHex.Font = new Font(FontFamily.GenericMonospace, 9F);
            m_tabHex.Controls.Add(m_txtHex);
            Controls.Add(m_objTabs);
        }

        public TabsVisibilityDetails TabsVisibility { get; set; }
        public bool IsBusy { get; set; }
        public bool IsDisplayed { get; set; }
        public Control ViewContainer { get; set; }
        public Control ViewParent { get; set; }
        public bool ShowCommentsView { get; set; }
        public bool ShowHexView { get; set; }
        public bool ShowMailPropertiesView { get; set; }
        public bool ShowNormalMailView { get; set; }

        public virtual void SetObjectToView(object p_objItem)
        {
        }

        /// <summary>Puts the given tabs, in order, in place of the current ones.</summary>
        protected void SetTabs(params TabPage[] p_arrTabs)
        {
            // Clearing first makes the argument list the whole new tab set, in argument order.
            m_objTabs.TabPages.Clear();
            foreach (TabPage objTab in p_arrTabs)
            {
                // Null entries are skipped, so a caller hides a tab by passing null in its place.
                if (objTab != null)
                {
                    m_objTabs.TabPages.Add(objTab);
                }
            }
        }

        protected static TextBox NewTextBox()
        {
            // Every text view gets the same read-only, non-wrapping, scrollable box that fills its
            // tab.
            TextBox txtBox = new TextBox();
            txtBox.Multiline = true;
            txtBox.ReadOnly = true;
            txtBox.ScrollBars = ScrollBars.Both;
            txtBox.WordWrap = false;
            txtBox.BackColor = Color.White;
            txtBox.Dock = DockStyle.Fill;
            return txtBox;
        }

        /// <summary>Offset, 16 bytes in hex and their printable characters per line.</summary>
        protected static string HexDump(byte[] p_bytData)
        {
            StringBuilder sbDump = new StringBuilder();
            // One output line per 16 bytes; an empty array gives an empty string.
            for (int intLine = 0; intLine < p_bytData.Length; intLine += 16)
            {
                // The offset is the index of the line's first byte as 8 hex digits. For example,
                // the second line starts "00000010".
                sbDump.Append(intLine.ToString("X8")).Append("  ");
                StringBuilder sbText = new StringBuilder();
                for (int i = intLine; i < intLine + 16; i++)
                {
                    if (i < p_bytData.Length)
                    {
                        sbDump.Append(p_bytData[i].ToString("X2")).Append(' ');
                        // Bytes 32 to 126 are printable ASCII and show as themselves; every other
                        // byte shows as a dot.
                        sbText.Append(p_bytData[i] >= 32 && p_bytData[i] < 127 ? (char)p_bytData[i] : '.');
                    }
                    else
                    {
                        // A short last line is padded with three spaces per missing byte, so its
                        // text column lines up. For example, with 20 bytes the second line shows 4
                        // bytes and 12 blanks.
                        sbDump.Append("   ");
                    }
                }
                // CRLF is used because a multiline TextBox breaks lines only on that pair.
                sbDump.Append(' ').Append(sbText).Append("\r\n");
            }
            return sbDump.ToString();
        }
    }

    /// <summary>
    /// Preview of a document: its text or picture, its bytes in hex and its properties, each on a
    /// tab that TabsVisibility can hide.
    /// </summary>
    public class SysDocumentPreviewTabControl : SysPreviewTabControl
    {
        /// <summary>
        /// Compared against the lower-cased extension of the item's FileName, not its FilePath.
        /// </summary>
        private static readonly List<string> IMAGE_EXTENSIONS = new List<string> { ".jpg", ".jpeg", ".gif", ".bmp", ".png", ".ico" };

        private readonly TabPage m_tabDocument = new TabPage("Document");
        private readonly TabPage m_tabProperties = new TabPage("Properties");
        private readonly TextBox m_txtDocument = NewTextBox();
        private readonly PictureBox m_pctDocument = new PictureBox();
        private readonly ListView m_lstProperties = new ListView();

        public SysDocumentPreviewTabControl()
        {
            m_pctDocument.Dock = DockStyle.Fill;
            m_pctDocument.SizeMode = PictureBoxSizeMode.Zoom;
            m_pctDocument.BackColor = Color.White;
            // Both views share the Document tab and fill it. Whichever was last brought to front
            // is the one seen.
            m_tabDocument.Controls.Add(m_txtDocument);
            m_tabDocument.Controls.Add(m_pctDocument);
            m_lstProperties.Dock = DockStyle.Fill;
            m_lstProperties.View = System.Windows.Forms.View.Details;
            m_lstProperties.FullRowSelect = true;
            m_lstProperties.Columns.Add("Property", 160);
            m_lstProperties.Columns.Add("Value", 400);
            m_tabProperties.Controls.Add(m_lstProperties);
            // All three tabs start visible until ShowTabs says otherwise.
            ShowNormalAttachmentView = true;
            ShowHexView = true;
            ShowAttachmentPropertiesView = true;
            // Tab order is always document, hex, properties.
            SetTabs(m_tabDocument, m_tabHex, m_tabProperties);
        }

        public bool ShowAttachmentPropertiesView { get; set; }
        public bool ShowNormalAttachmentView { get; set; }

        /// <summary>Shows the document, hex and properties tabs as AttachmentView, HexView and AttachmentPropertiesView say.</summary>
        public void ShowTabs(TabsVisibilityDetails p_objVisibility)
        {
            // The flags are stored before the tabs are rebuilt so they reflect what is shown.
            // p_objVisibility must not be null.
            ShowNormalAttachmentView = p_objVisibility.AttachmentView;
            ShowHexView = p_objVisibility.HexView;
            ShowAttachmentPropertiesView = p_objVisibility.AttachmentPropertiesView;
            // A hidden tab is passed as null, which SetTabs skips, while the remaining tabs keep
            // their relative order.
            SetTabs(ShowNormalAttachmentView ? m_tabDocument : null, ShowHexView ? m_tabHex : null, ShowAttachmentPropertiesView ? m_tabProperties : null);
        }

        /// <summary>Shows a DocumentItem: the file at its FilePath and its MetaData.</summary>
        public override void SetObjectToView(object p_objItem)
        {
            // Anything that is not a DocumentItem leaves the current view unchanged.
            DocumentItem objDocument = p_objItem as DocumentItem;
            if (objDocument == null)
            {
                return;
            }
            // A missing file is read as zero bytes, which gives empty text and an empty hex dump.
            byte[] bytData = File.Exists(objDocument.FilePath) ? File.ReadAllBytes(objDocument.FilePath) : new byte[0];
            // A null FileName is treated as empty, giving no extension and so the text view.
            string strExtension = Path.GetExtension(objDocument.FileName ?? string.Empty).ToLowerInvariant();
            // Both views are reset so nothing from the previous document survives in the hidden
            // one.
            m_pctDocument.Image = null;
            m_txtDocument.Text = string.Empty;
            if (IMAGE_EXTENSIONS.Contains(strExtension))
            {
                // Icons are decoded through Icon and then converted to a bitmap; other image types
                // go straight through Image.FromStream.
                m_pctDocument.Image = strExtension == ".ico" ? new Icon(new MemoryStream(bytData)).ToBitmap() : Image.FromStream(new MemoryStream(bytData));
                m_pctDocument.BringToFront();
            }
            else
            {
                // The bytes are decoded with the system's default code page. Newlines are first
                // collapsed to LF and then expanded to CRLF, so both kinds become CRLF without
                // doubling. For example, "a\r\nb\nc" becomes "a\r\nb\r\nc".
                m_txtDocument.Text = Encoding.Default.GetString(bytData).Replace("\r\n", "\n").Replace("\n", "\r\n");
                m_txtDocument.BringToFront();
            }
            byte[] bytHex = bytData;
            // Only the first 64 KiB are dumped. For example, a 100,000-byte file shows 65,536
            // bytes, which is 4,096 hex lines.
            if (bytData.Length > HEX_VIEW_LIMIT)
            {
                bytHex = new byte[HEX_VIEW_LIMIT];
                Array.Copy(bytData, bytHex, HEX_VIEW_LIMIT);
            }
            m_txtHex.Text = HexDump(bytHex);

            // Missing metadata falls back to defaults: empty name and extension, 0 bytes and
            // DateTime.MinValue dates.
            MetaDataProperties objMeta = objDocument.MetaData ?? new MetaDataProperties();
            m_lstProperties.Items.Clear();
            AddProperty("Name", objMeta.FileName);
            AddProperty("Extension", objMeta.Extension);
            // Size comes from the item itself, while Size on disk comes from the metadata, so the
            // two can differ.
            AddProperty("Size", objDocument.FileSize + " bytes");
            AddProperty("Size on disk", objMeta.Size + " bytes");
            AddProperty("Created", objMeta.CreationDate.ToString());
            AddProperty("Modified", objMeta.LastModifiedDate.ToString());
            AddProperty("Accessed", objMeta.LastAccessTimeDate.ToString());
            AddProperty("Read-only", objMeta.IsReadOnly ? "Yes" : "No");
            AddProperty("Hidden", objMeta.IsHidden ? "Yes" : "No");
            AddProperty("Archive", objMeta.IsArchive ? "Yes" : "No");
            AddProperty("Deleted", objDocument.IsDeleted ? "Yes" : "No");
        }

        private void AddProperty(string p_strName, string p_strValue)
        {
            // A null value becomes an empty cell so each row always has both columns.
            m_lstProperties.Items.Add(new ListViewItem(new[] { p_strName, p_strValue ?? string.Empty }));
        }
    }

    /// <summary>
    /// Preview of a mail: its attachments, each shown in hex once OnRequestItem hands it over.
    /// </summary>
    public class SysMailPreviewTabControl : SysPreviewTabControl
    {
        private readonly TabPage m_tabAttachments = new TabPage("Attachments");
        private readonly ListBox m_lstAttachments = new ListBox();

        /// <summary>Asked for the Attachment of an AttachmentID.</summary>
        public event RequestItemHandler OnRequestItem;

        public SysMailPreviewTabControl()
        {
            m_lstAttachments.Dock = DockStyle.Fill;
            // On each selection change the selected AttachmentID is sent to the subscriber. The
            // hex tab shows whatever bytes come back.
            m_lstAttachments.SelectedIndexChanged += delegate
            {
                Attachment objAttachment = null;
                AttachmentID objID = m_lstAttachments.SelectedItem as AttachmentID;
                if (objID != null && OnRequestItem != null)
                {
                    // With no subscriber, or when the reply is not an Attachment, objAttachment
                    // stays null.
                    objAttachment = OnRequestItem(objID) as Attachment;
                }
                // A missing attachment or a null AsArray clears the hex tab instead of leaving the
                // previous dump.
                m_txtHex.Text = objAttachment == null || objAttachment.AsArray == null ? string.Empty : HexDump(objAttachment.AsArray);
            };
            m_lstAttachments.Format += delegate (object sender, ListControlConvertEventArgs e)
            {
                // The cast assumes every list item is an AttachmentID and converts it to its
                // m_strAttachmentID.
                e.Value = ((AttachmentID)e.ListItem).m_strAttachmentID;
            };
            m_tabAttachments.Controls.Add(m_lstAttachments);
            // Attachments come first and hex second; this pane never calls SetTabs again.
            SetTabs(m_tabAttachments, m_tabHex);
        }

        public bool ShowAttachmentView { get; set; }
        public bool ShowHTMLView { get; set; }
        public bool ShowMessageHeaderView { get; set; }
        public bool ShowMIMEView { get; set; }
        public bool ShowRTFView { get; set; }
        public Orientation SplitterOrientation { get; set; }

        /// <summary>Lists the attachments of a Mail.</summary>
        public override void SetObjectToView(object p_objItem)
        {
            Mail objMail = p_objItem as Mail;
            // The list and hex tab are cleared before the type check, so a non-Mail item empties
            // the view.
            m_lstAttachments.Items.Clear();
            m_txtHex.Text = string.Empty;
            if (objMail == null)
            {
                return;
            }
            foreach (Attachment objAttachment in objMail.Attachments)
            {
                // The list holds the ID objects themselves, which the selection handler later
                // hands to OnRequestItem.
                m_lstAttachments.Items.Add(objAttachment.Attachment_ID);
            }
        }
    }
}
