/*
 * Holds a parsed mail's attachments. Each has a name, its decoded bytes and an ID string that
 * gives its place among the matches found in the mail.
 */
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    public class Mail
    {
        public Mail()
        {
            Attachments = new List<Attachment>();
        }

        public List<Attachment> Attachments { get; set; }
    }

    public class Attachment
    {
        public AttachmentID Attachment_ID { get; set; }
        public string FileName { get; set; }
        public byte[] AsArray { get; set; }
    }

    public class AttachmentID
    {
        public string m_strAttachmentID;
    }
}
