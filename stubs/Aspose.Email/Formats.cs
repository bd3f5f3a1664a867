// File formats of the mail library stand-in: MIME (EML, MHTML) through MimeKit, Outlook .msg written through
// MsgKit and read through MsgReader, vCard, iCalendar, an HTML page and RTF bodies;
// part of stubs/Aspose.Email, a stand-in written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email
{
    internal static class Formats
    {
        internal static void WriteText(Stream stream, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        // ---- MIME (EML and MHTML) ----

        internal static MimeMessage ToMime(MailMessage m, bool mhtml)
        {
            var mime = new MimeMessage();
            mime.From.Add(new MailboxAddress(m.FromName ?? "", m.FromAddress ?? ""));
            foreach (var r in m.To) mime.To.Add(new MailboxAddress(r.DisplayName ?? "", r.EmailAddress ?? ""));
            mime.Subject = m.Subject ?? "";
            if (m.Date.Year > 1) mime.Date = new DateTimeOffset(m.Date);
            mime.Headers.Add("X-Message-Class", m.MessageClass ?? "IPM.Note");
            var parts = m.Attachments.Select(a => new MimePart(MimeTypes.GetMimeType(a.Name ?? "file"))
            {
                Content = new MimeContent(new MemoryStream(a.Data)),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = a.Name
            }).ToList();
            if (mhtml)
            {
                var related = new MultipartRelated { Root = new TextPart("html") { Text = HtmlPage(m) } };
                foreach (var p in parts) related.Add(p);
                mime.Body = related;
            }
            else
            {
                var text = new TextPart("plain") { Text = m.Body ?? "" };
                if (parts.Count == 0) mime.Body = text;
                else
                {
                    var mixed = new Multipart("mixed") { text };
                    foreach (var p in parts) mixed.Add(p);
                    mime.Body = mixed;
                }
            }
            return mime;
        }

        internal static MailMessage FromMime(MimeMessage mime)
        {
            var m = new MailMessage
            {
                Subject = mime.Subject ?? "",
                Body = mime.TextBody ?? mime.HtmlBody ?? "",
                Date = mime.Date == DateTimeOffset.MinValue ? DateTime.Now : mime.Date.LocalDateTime,
                MessageClass = mime.Headers["X-Message-Class"] ?? "IPM.Note"
            };
            var from = mime.From.Mailboxes.FirstOrDefault();
            if (from != null) { m.FromName = string.IsNullOrEmpty(from.Name) ? null : from.Name; m.FromAddress = from.Address ?? ""; }
            foreach (var r in mime.To.Mailboxes) m.To.Add(new MapiRecipient { DisplayName = r.Name, EmailAddress = r.Address });
            foreach (var part in mime.Attachments.OfType<MimePart>())
            {
                var data = new MemoryStream();
                part.Content.DecodeTo(data);
                m.Attachments.Add(new Attachment(part.FileName ?? "attachment", data.ToArray()));
            }
            return m;
        }

        // ---- Outlook .msg ----

        internal static void SaveMsg(MailMessage m, Stream stream)
        {
            string address = string.IsNullOrEmpty(m.FromAddress) ? "unknown@localhost" : m.FromAddress;
            var sender = new MsgKit.Sender(address, m.FromName ?? address, MsgKit.Enums.AddressType.Smtp,
                MsgKit.Enums.MessageFormat.TextOnly, false, false);
            string subject = m.Subject ?? "", cls = m.MessageClass ?? "";
            Func<string, string> prop = name => { string v; return m.Properties.TryGetValue(name, out v) ? v : null; };
            Func<string, DateTime?> date = name =>
            {
                DateTime d;
                return DateTime.TryParse(prop(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? d : (DateTime?)null;
            };
            MsgKit.Email msg;
            if (cls.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
            {
                var a = new MsgKit.Appointment(sender, subject, false);
                a.MeetingStart = date("StartDate") ?? m.Date;
                a.MeetingEnd = date("EndDate") ?? a.MeetingStart;
                a.Location = prop("Location") ?? "";
                msg = a;
            }
            else if (cls.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
            {
                var c = new MsgKit.Contact(sender, subject, false, false);
                c.GivenName = prop("GivenName");
                c.SurName = prop("Surname");
                if (!string.IsNullOrEmpty(prop("Email")))
                    c.Email1 = new MsgKit.Address(prop("Email"), prop("DisplayName") ?? subject, MsgKit.Enums.AddressType.Smtp);
                c.PrimaryTelephoneNumber = prop("Phone");
                msg = c;
            }
            else if (cls.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase))
            {
                var t = new MsgKit.Task(sender, subject, false);
                MapiTaskStatus status;
                Enum.TryParse(prop("Status") ?? "", true, out status);
                t.Status = (MsgKit.Enums.TaskStatus)(uint)status;
                t.Complete = status == MapiTaskStatus.Completed;
                t.StartDate = date("StartDate");
                t.DueDate = date("DueDate");
                double percent;
                if (double.TryParse(prop("PercentComplete"), NumberStyles.Float, CultureInfo.InvariantCulture, out percent))
                    t.PercentageComplete = percent / 100.0;
                msg = t;
            }
            else msg = new MsgKit.Email(sender, subject, false, false, false);

            using (msg)
            {
                msg.BodyText = m.Body ?? "";
                if (m.Date.Year > 1) { msg.SentOn = m.Date; msg.ReceivedOn = m.Date; }
                foreach (var r in m.To)
                    msg.Recipients.AddTo(r.EmailAddress ?? "", r.DisplayName ?? r.EmailAddress ?? "",
                        MsgKit.Enums.AddressType.Smtp, MsgKit.Enums.MapiObjectType.MAPI_MAILUSER,
                        MsgKit.Enums.RecipientRowDisplayType.MessagingUser);
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var a in m.Attachments)
                {
                    string name = a.Name ?? "attachment";
                    for (int i = 2; !names.Add(name); i++)
                        name = Path.GetFileNameWithoutExtension(a.Name) + " (" + i + ")" + Path.GetExtension(a.Name);
                    msg.Attachments.Add(new MemoryStream(a.Data), name, -1, false, null);
                }
                // Save is not virtual in MsgKit: each kind writes its own message class only through its own Save.
                if (msg is MsgKit.Appointment) ((MsgKit.Appointment)msg).Save(stream);
                else if (msg is MsgKit.Contact) ((MsgKit.Contact)msg).Save(stream);
                else if (msg is MsgKit.Task) ((MsgKit.Task)msg).Save(stream);
                else msg.Save(stream);
            }
        }

        internal static MailMessage LoadMsg(Stream stream)
        {
            using (var msg = new MsgReader.Outlook.Storage.Message(stream))
            {
                var m = new MailMessage
                {
                    Subject = msg.Subject ?? "",
                    Body = msg.BodyText ?? msg.BodyHtml ?? "",
                    Date = (msg.SentOn ?? msg.ReceivedOn)?.LocalDateTime ?? DateTime.Now
                };
                if (msg.Sender != null) { m.FromName = msg.Sender.DisplayName; m.FromAddress = msg.Sender.Email ?? ""; }
                foreach (var r in msg.Recipients) m.To.Add(new MapiRecipient { DisplayName = r.DisplayName, EmailAddress = r.Email ?? "" });
                foreach (var a in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                    m.Attachments.Add(new Attachment(a.FileName, a.Data));
                // Item kind and the properties its Mapi item reads, as MsgKit wrote them.
                Action<string, object> set = (name, v) =>
                {
                    if (v is DateTimeOffset) v = ((DateTimeOffset)v).LocalDateTime;
                    string text = v is DateTime ? ((DateTime)v).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(text)) m.Properties[name] = text;
                };
                var type = msg.Type;
                if (type == MsgReader.Outlook.MessageType.Appointment && msg.Appointment != null)
                {
                    m.MessageClass = "IPM.Appointment";
                    set("StartDate", msg.Appointment.Start); set("EndDate", msg.Appointment.End); set("Location", msg.Appointment.Location);
                }
                else if (type == MsgReader.Outlook.MessageType.Contact && msg.Contact != null)
                {
                    m.MessageClass = "IPM.Contact";
                    set("DisplayName", msg.Contact.DisplayName); set("GivenName", msg.Contact.GivenName);
                    set("Surname", msg.Contact.SurName); set("Email", msg.Contact.Email1EmailAddress);
                }
                else if (type == MsgReader.Outlook.MessageType.Task && msg.Task != null)
                {
                    m.MessageClass = "IPM.Task";
                    set("StartDate", msg.Task.StartDate); set("DueDate", msg.Task.DueDate);
                    if (msg.Task.Status != null) set("Status", Convert.ToInt32(msg.Task.Status));
                    if (msg.Task.PercentageComplete != null) set("PercentComplete", Convert.ToDouble(msg.Task.PercentageComplete) * 100);
                }
                else if (type == MsgReader.Outlook.MessageType.StickyNote) m.MessageClass = "IPM.StickyNote";
                return m;
            }
        }

        // ---- vCard and iCalendar ----

        private static string Esc(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string Unesc(string s)
        {
            return s.Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\");
        }

        internal static string VCard(MapiContact c)
        {
            var sb = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            sb.Append("N:" + Esc(c.NameInfo.Surname) + ";" + Esc(c.NameInfo.GivenName) + ";;;\r\n");
            sb.Append("FN:" + Esc(c.NameInfo.DisplayName) + "\r\n");
            if (c.Company != "") sb.Append("ORG:" + Esc(c.Company) + "\r\n");
            if (c.Phone != "") sb.Append("TEL;TYPE=VOICE:" + Esc(c.Phone) + "\r\n");
            if (c.Email != "") sb.Append("EMAIL;TYPE=INTERNET:" + Esc(c.Email) + "\r\n");
            if (!string.IsNullOrEmpty(c.Body)) sb.Append("NOTE:" + Esc(c.Body) + "\r\n");
            return sb.Append("END:VCARD\r\n").ToString();
        }

        internal static string ContactSummary(MapiContact c)
        {
            var lines = new List<string> { "Full name: " + c.NameInfo.DisplayName };
            if (c.Email != "") lines.Add("E-mail: " + c.Email);
            if (c.Phone != "") lines.Add("Phone: " + c.Phone);
            if (c.Company != "") lines.Add("Company: " + c.Company);
            if (!string.IsNullOrEmpty(c.Body)) lines.Add("\n" + c.Body);
            return string.Join("\n", lines);
        }

        private static string IcsDate(DateTime d)
        {
            return d.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        internal static string ICalendar(MapiCalendar a)
        {
            var sb = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\nBEGIN:VEVENT\r\n");
            sb.Append("UID:" + Guid.NewGuid().ToString("N") + "\r\n");
            sb.Append("DTSTAMP:" + IcsDate(DateTime.Now) + "\r\n");
            sb.Append("DTSTART:" + IcsDate(a.StartDate) + "\r\n");
            sb.Append("DTEND:" + IcsDate(a.EndDate) + "\r\n");
            sb.Append("SUMMARY:" + Esc(a.Subject) + "\r\n");
            if (a.Location != "") sb.Append("LOCATION:" + Esc(a.Location) + "\r\n");
            if (!string.IsNullOrEmpty(a.Body)) sb.Append("DESCRIPTION:" + Esc(a.Body) + "\r\n");
            return sb.Append("END:VEVENT\r\nEND:VCALENDAR\r\n").ToString();
        }

        // A vCard becomes a message named after the contact, an iCalendar one named after the event.
        internal static MailMessage LoadCardOrCalendar(string text)
        {
            var m = new MailMessage { Body = text };
            bool calendar = text.TrimStart().StartsWith("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase);
            m.MessageClass = calendar ? "IPM.Appointment" : "IPM.Contact";
            foreach (string line in text.Replace("\r\n ", "").Replace("\n ", "").Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string key = line.Substring(0, colon).Split(';')[0].ToUpperInvariant(), value = Unesc(line.Substring(colon + 1).TrimEnd('\r'));
                if (key == (calendar ? "SUMMARY" : "FN")) m.Subject = value;
                DateTime d;
                if (key == "DTSTART" && DateTime.TryParseExact(value, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d))
                    m.Date = d.ToLocalTime();
            }
            return m;
        }

        // ---- HTML page and RTF ----

        internal static string HtmlPage(MailMessage m)
        {
            Func<string, string> h = WebUtility.HtmlEncode;
            string from = string.IsNullOrEmpty(m.FromName) ? m.FromAddress : m.FromName + " <" + m.FromAddress + ">";
            string to = string.Join("; ", m.To.Select(r => string.IsNullOrEmpty(r.DisplayName) ? r.EmailAddress : r.DisplayName + " <" + r.EmailAddress + ">"));
            var sb = new StringBuilder("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>" + h(m.Subject) + "</title></head>\n<body>\n<table>\n");
            Action<string, string> row = (k, v) => sb.Append("<tr><th align=\"left\">" + k + "</th><td>" + h(v ?? "") + "</td></tr>\n");
            row("From:", from);
            row("To:", to);
            row("Date:", m.Date.ToString("f", CultureInfo.CurrentCulture));
            row("Subject:", m.Subject);
            if (m.Attachments.Count > 0) row("Attachments:", string.Join(", ", m.Attachments.Select(a => a.Name)));
            return sb.Append("</table>\n<hr>\n<pre>" + h(m.Body ?? "") + "</pre>\n</body>\n</html>\n").ToString();
        }

        internal static string ToRtf(string text)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0 Calibri;}}\f0\fs22 ");
            foreach (char ch in (text ?? "").Replace("\r\n", "\n"))
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch == '\n') sb.Append("\\par\r\n");
                else if (ch == '\t') sb.Append("\\tab ");
                else if (ch > 127) sb.Append("\\u" + (short)ch + "?");
                else sb.Append(ch);
            }
            return sb.Append('}').ToString();
        }
    }
}
