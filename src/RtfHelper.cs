using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace NotesReminder
{
    /// <summary>
    /// The RTF string made here is what Note.Content holds, and it is read back with the same UTF-8
    /// encoding.
    /// </summary>
    public static class RtfHelper
    {
        // Converts FlowDocument to RTF string
        public static string ToRtf(FlowDocument document)
        {
            TextRange textRange = new TextRange(document.ContentStart, document.ContentEnd);
            using (MemoryStream ms = new MemoryStream())
            {
                textRange.Save(ms, DataFormats.Rtf);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        // Loads RTF string into FlowDocument
        public static void FromRtf(FlowDocument document, string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                // Null or empty input clears the document instead of leaving earlier content in
                // place.
                new TextRange(document.ContentStart, document.ContentEnd).Text = "";
                return;
            }

            try
            {
                TextRange textRange = new TextRange(document.ContentStart, document.ContentEnd);
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(rtf)))
                {
                    // Load replaces everything in the range; if it throws, the raw string is shown
                    // as text.
                    textRange.Load(ms, DataFormats.Rtf);
                }
            }
            catch
            {
                // If loading as RTF fails, fallback to loading as plain text
                var textRange = new TextRange(document.ContentStart, document.ContentEnd);
                textRange.Text = rtf;
            }
        }

        public static string ToPlainText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return string.Empty;
            }

            // Not RTF, return as plain text
            if (!rtf.TrimStart().StartsWith(@"{\rtf"))
            {
                return rtf;
            }

            try
            {
                // Load RTF into a temporary FlowDocument and get its text
                var document = new FlowDocument();
                var textRange = new TextRange(document.ContentStart, document.ContentEnd);
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(rtf)))
                {
                    textRange.Load(ms, DataFormats.Rtf);
                }
                // Trim drops the line break that ends the last paragraph, so previews have no
                // trailing blank line.
                return textRange.Text.Trim();
            }
            catch
            {
                // In case of any error, return the raw string
                return rtf;
            }
        }
    }
}
