/*
 * Fills a new Mail with the attachments found in a mail file's text. Each match of a filename
 * parameter, its following header lines, a blank line and then a base64 body becomes one
 * Attachment holding the decoded bytes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    public class AttachFilterOptions
    {
        public bool ExcludeAll { get; set; }
        public bool ExcludeSpecific { get; set; }
    }

    /// <summary>Reads a mail file (.eml) into m_objMail with its base64 attachments.</summary>
    public class MailManipulator
    {
        public Mail m_objMail;

        public void MailHeaderPropertiesMapping(string p_strFilePath, string p_strFolderPath, string p_strFolderName, AttachFilterOptions p_objOptions)
        {
            // Replaced on every call, so nothing from an earlier file remains, even when
            // ExcludeAll returns at once with no attachments.
            m_objMail = new Mail();
            if (p_objOptions != null && p_objOptions.ExcludeAll)
            {
                return;
            }
            string strText = File.ReadAllText(p_strFilePath);
            Regex objPart = new Regex("filename=\"?([^\"\\r\\n;]+)\"?[^\\r\\n]*\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n([A-Za-z0-9+/=\\r\\n]+)");
            int intIndex = 0;
            foreach (Match objMatch in objPart.Matches(strText))
            {
                Attachment objAttachment = new Attachment();
                // The number is taken before decoding, so a body that fails to decode is skipped
                // but still uses its number. If the third match is bad, the IDs kept are 0, 1 and
                // 3.
                objAttachment.Attachment_ID = new AttachmentID { m_strAttachmentID = (intIndex++).ToString() };
                objAttachment.FileName = objMatch.Groups[1].Value;
                try
                {
                    objAttachment.AsArray = Convert.FromBase64String(objMatch.Groups[2].Value.Replace("\r", "").Replace("\n", ""));
                }
                catch (FormatException)
                {
                    continue;
                }
                m_objMail.Attachments.Add(objAttachment);
            }
        }
    }
}
