// Replacement for the mail library's MailMessage, SaveOptions, MailConversionOptions and Attachment;
// part of stubs/Aspose.Email, a stand-in written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;

namespace Aspose.Email
{
    public class MailMessage
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public DateTime Date { get; set; } = DateTime.Now;

        internal string FromName;
        internal string FromAddress = "";
        internal List<MapiRecipient> To = new List<MapiRecipient>();
        internal List<Attachment> Attachments = new List<Attachment>();
        internal string MessageClass = "IPM.Note";
        internal Dictionary<string, string> Properties = new Dictionary<string, string>();

        public MailMessage() { }

        // Reads what an item's Save(Stream, ...) or MailMessage.Save wrote: .msg, vCard, iCalendar or
        // MIME (EML / MHTML). The stream is read from its current position, as a stream reader does.
        public static MailMessage Load(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            byte[] head = new byte[Math.Min(64, (int)data.Length)];
            data.Read(head, 0, head.Length);
            data.Position = 0;
            if (head.Length >= 4 && head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0)
                return Formats.LoadMsg(data);
            string start = System.Text.Encoding.UTF8.GetString(head).TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
            if (start.StartsWith("BEGIN:VCARD", StringComparison.OrdinalIgnoreCase)
                || start.StartsWith("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase))
                return Formats.LoadCardOrCalendar(new StreamReader(data).ReadToEnd());
            return Formats.FromMime(MimeKit.MimeMessage.Load(data));
        }

        public void Save(string path, SaveOptions options)
        {
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
                Save(file, options);
        }

        internal void Save(Stream stream, SaveOptions options)
        {
            switch ((options ?? SaveOptions.DefaultEml).Kind)
            {
                case SaveKind.Msg: Formats.SaveMsg(this, stream); break;
                case SaveKind.Html: Formats.WriteText(stream, Formats.HtmlPage(this)); break;
                case SaveKind.Mhtml: Formats.ToMime(this, true).WriteTo(stream); break;
                default: Formats.ToMime(this, false).WriteTo(stream); break;
            }
        }
    }

    internal enum SaveKind { Eml, Msg, Html, Mhtml }

    public class SaveOptions
    {
        internal readonly SaveKind Kind;
        private SaveOptions(SaveKind kind) { Kind = kind; }

        public static SaveOptions DefaultMsg => new SaveOptions(SaveKind.Msg);
        public static SaveOptions DefaultEml => new SaveOptions(SaveKind.Eml);
        public static SaveOptions DefaultHtml => new SaveOptions(SaveKind.Html);
        public static SaveOptions DefaultMhtml => new SaveOptions(SaveKind.Mhtml);
    }

    // Options of MapiMessage.ToMailMessage. The stand-in keeps no TNEF form, so the flag changes nothing.
    public class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    public class Attachment
    {
        internal readonly string Name;
        internal readonly byte[] Data;

        // Reads the file at once: callers delete it right after adding the attachment.
        public Attachment(string filePath)
        {
            Name = Path.GetFileName(filePath);
            Data = File.ReadAllBytes(filePath);
        }

        internal Attachment(string name, byte[] data)
        {
            Name = name;
            Data = data ?? new byte[0];
        }
    }
}
