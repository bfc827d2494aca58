/*
 * Holds a note's id, timestamp (now when omitted) and RTF or plain content, deriving plain text
 * and a shortened preview.
 */
using System;

namespace NotesReminder.Models;

public class Note
{
    public int Id {get; set;}
    public DateTime Timestamp {get; set;}
    public string Content {get;set;}
    
    public string PlainTextContent => RtfHelper.ToPlainText(Content);
    public string TruncatedPlainTextContent
    {
        get
        {
            var text = PlainTextContent;
            if (text.Length <= 100)
            {
                return text;
            }
            // A 150-character text yields its first 100 characters, end-trimmed, plus "...".
            return text.Substring(0, 100).TrimEnd() + "...";
        }
    }

    public Note(int id, string content, DateTime? timestamp = null)
    {
        Id = id;
        Content = content;
        Timestamp = timestamp ?? DateTime.Now;
    }
}
