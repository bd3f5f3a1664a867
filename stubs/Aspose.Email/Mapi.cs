// Replacement for the mail library's Mapi types: MapiMessage and the items it converts to (MapiContact,
// MapiCalendar, MapiTask, MapiJournal, MapiNote), attachments, recipients and save formats;
// part of stubs/Aspose.Email, a stand-in written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Aspose.Email.Calendar;

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat { Ics = 0, Msg = 1 }
}

namespace Aspose.Email.Mapi
{
    [Flags]
    public enum MapiMessageFlags : long { MSGFLAG_READ = 0x1, MSGFLAG_HASATTACH = 0x10 }

    public enum ContactSaveFormat { VCard = 0, Msg = 1, Mht = 2 }
    public enum NoteSaveFormat { Msg = 0 }
    public enum TaskSaveFormat { Msg = 0 }
    public enum MapiTaskStatus { NotStarted = 0, InProgress = 1, Completed = 2, Waiting = 3, Deferred = 4 }

    public class MapiRecipient
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; } = "";
    }

    public class MapiAttachment
    {
        internal readonly byte[] Data;
        public MapiAttachment(string fileName, byte[] data) { FileName = fileName; Data = data ?? new byte[0]; }
        public string FileName { get; set; }
        public void Save(string path) { File.WriteAllBytes(path, Data); }
    }

    // Common part of MapiMessage and the items ToMapiMessageItem gives.
    public class MapiMessageItemBase
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public List<MapiAttachment> Attachments { get; internal set; } = new List<MapiAttachment>();

        // For a converted item: a copy of the message it came from (sender, date, recipients, properties).
        internal MapiMessage Origin;

        internal void TakeFrom(MapiMessage m)
        {
            Origin = m.Clone();
            Subject = m.Subject;
            Body = m.Body;
            Attachments = Origin.Attachments;
        }

        // The item as a message of the given class; typed items add their own properties.
        internal virtual MapiMessage ToMessage() { return Build("IPM.Note"); }

        internal MapiMessage Build(string messageClass)
        {
            var m = (Origin ?? new MapiMessage()).Clone();
            m.MessageClass = messageClass;
            m.Subject = Subject ?? "";
            m.Body = Body ?? "";
            m.Attachments = new List<MapiAttachment>(Attachments);
            return m;
        }

        internal void SaveAsMsg(Stream stream) { Formats.SaveMsg(ToMessage().ToMailMessage(null), stream); }

        internal static void ToFile(string path, Action<Stream> write)
        {
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write)) write(file);
        }
    }

    public class MapiMessage : MapiMessageItemBase
    {
        private MapiMessageFlags flags;
        internal string EntryId = "";

        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; } = "";
        public DateTime DeliveryTime { get; set; } = DateTime.Now;
        public string MessageClass { get; set; } = "IPM.Note";
        public List<MapiRecipient> Recipients { get; internal set; } = new List<MapiRecipient>();
        // Item properties by name (e.g. StartDate, EndDate, DueDate, Status, DisplayName, Email), kept as text.
        public Dictionary<string, string> NamedProperties { get; internal set; } = new Dictionary<string, string>();

        public MapiMessageFlags Flags
        {
            get { return Attachments.Count > 0 ? flags | MapiMessageFlags.MSGFLAG_HASATTACH : flags & ~MapiMessageFlags.MSGFLAG_HASATTACH; }
            set { flags = value; }
        }

        public string DisplayTo
        {
            get { return string.Join("; ", Recipients.Select(r => string.IsNullOrEmpty(r.DisplayName) ? r.EmailAddress : r.DisplayName)); }
        }

        /// <summary>
        /// Rebuilt from the plain Body through Formats.ToRtf on every read and has no setter in
        /// this stub, whereas the library's BodyRtf gets and sets the RTF body stored with the
        /// message.
        /// </summary>
        public string BodyRtf { get { return Formats.ToRtf(Body); } }

        /// <summary>
        /// The options argument is ignored in this stub, unlike the library, which applies the
        /// MailConversionOptions settings it is given.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            var mail = new MailMessage
            {
                Subject = Subject ?? "", Body = Body ?? "", Date = DeliveryTime,
                FromName = SenderName, FromAddress = SenderEmailAddress ?? "", MessageClass = MessageClass,
                Properties = new Dictionary<string, string>(NamedProperties)
            };
            foreach (var r in Recipients) mail.To.Add(new MapiRecipient { DisplayName = r.DisplayName, EmailAddress = r.EmailAddress });
            foreach (var a in Attachments) mail.Attachments.Add(new Attachment(a.FileName, a.Data));
            return mail;
        }

        // The item the message class names; a message of any other class is returned as it is.
        public MapiMessageItemBase ToMapiMessageItem()
        {
            string c = MessageClass ?? "";
            if (Is(c, "IPM.Contact")) return new MapiContact(this);
            if (Is(c, "IPM.Appointment")) return new MapiCalendar(this);
            if (Is(c, "IPM.Task")) return new MapiTask(this);
            if (Is(c, "IPM.Activity")) return new MapiJournal(this);
            if (Is(c, "IPM.StickyNote")) return new MapiNote(this);
            return this;
        }

        private static bool Is(string messageClass, string prefix)
        {
            return messageClass.Equals(prefix, StringComparison.OrdinalIgnoreCase)
                || messageClass.StartsWith(prefix + ".", StringComparison.OrdinalIgnoreCase);
        }

        public void Save(string path) { ToFile(path, SaveAsMsg); }

        internal override MapiMessage ToMessage() { return Clone(); }

        internal MapiMessage Clone()
        {
            var m = (MapiMessage)MemberwiseClone();
            m.Recipients = Recipients.Select(r => new MapiRecipient { DisplayName = r.DisplayName, EmailAddress = r.EmailAddress }).ToList();
            m.Attachments = new List<MapiAttachment>(Attachments);
            m.NamedProperties = new Dictionary<string, string>(NamedProperties);
            m.Origin = null;
            return m;
        }

        internal static MapiMessage FromMail(MailMessage mail)
        {
            var m = new MapiMessage
            {
                Subject = mail.Subject ?? "", Body = mail.Body ?? "", DeliveryTime = mail.Date,
                SenderName = mail.FromName, SenderEmailAddress = mail.FromAddress ?? "",
                MessageClass = string.IsNullOrEmpty(mail.MessageClass) ? "IPM.Note" : mail.MessageClass,
                NamedProperties = new Dictionary<string, string>(mail.Properties)
            };
            foreach (var r in mail.To) m.Recipients.Add(new MapiRecipient { DisplayName = r.DisplayName, EmailAddress = r.EmailAddress });
            foreach (var a in mail.Attachments) m.Attachments.Add(new MapiAttachment(a.Name, a.Data));
            return m;
        }

        internal string Prop(string name)
        {
            string v;
            return NamedProperties.TryGetValue(name, out v) && v != "" ? v : null;
        }

        internal DateTime PropDate(string name, DateTime fallback)
        {
            DateTime d;
            return DateTime.TryParse(Prop(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? d : fallback;
        }

        internal int PropInt(string name)
        {
            double d;
            return double.TryParse(Prop(name), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)Math.Round(d) : 0;
        }

        internal void SetProp(string name, object value)
        {
            if (value == null || value as string == "" || (value is DateTime && (DateTime)value == default(DateTime)))
            {
                NamedProperties.Remove(name);
                return;
            }
            NamedProperties[name] = value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; } = "";
        public string GivenName { get; set; } = "";
        public string Surname { get; set; } = "";
    }

    public class MapiContact : MapiMessageItemBase
    {
        /// <summary>
        /// Filled only from the "Email", "Phone" and "Company" named properties and kept internal
        /// here, whereas the library exposes these values through MapiContact's
        /// ElectronicAddresses, Telephones and ProfessionalInfo sets.
        /// </summary>
        internal string Email = "", Phone = "", Company = "";
        public MapiContactNamePropertySet NameInfo { get; set; } = new MapiContactNamePropertySet();

        public MapiContact() { }

        internal MapiContact(MapiMessage m)
        {
            TakeFrom(m);
            NameInfo.DisplayName = m.Prop("DisplayName") ?? m.Subject;
            NameInfo.GivenName = m.Prop("GivenName") ?? "";
            NameInfo.Surname = m.Prop("Surname") ?? "";
            Email = m.Prop("Email") ?? "";
            Phone = m.Prop("Phone") ?? "";
            Company = m.Prop("Company") ?? "";
        }

        internal override MapiMessage ToMessage()
        {
            var m = Build("IPM.Contact");
            if (string.IsNullOrEmpty(m.Subject)) m.Subject = NameInfo.DisplayName ?? "";
            m.SetProp("DisplayName", NameInfo.DisplayName);
            m.SetProp("GivenName", NameInfo.GivenName);
            m.SetProp("Surname", NameInfo.Surname);
            m.SetProp("Email", Email);
            m.SetProp("Phone", Phone);
            m.SetProp("Company", Company);
            return m;
        }

        public void Save(string path, ContactSaveFormat format) { ToFile(path, s => Save(s, format)); }

        public void Save(Stream stream, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.VCard) Formats.WriteText(stream, Formats.VCard(this));
            else if (format == ContactSaveFormat.Msg) SaveAsMsg(stream);
            else
            {
                var mail = ToMessage().ToMailMessage(null);
                mail.Body = Formats.ContactSummary(this);
                Formats.ToMime(mail, true).WriteTo(stream);
            }
        }
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime EndDate { get; set; } = DateTime.Now;
        public string Location { get; set; } = "";

        public MapiCalendar() { }

        internal MapiCalendar(MapiMessage m)
        {
            TakeFrom(m);
            StartDate = m.PropDate("StartDate", m.DeliveryTime);
            EndDate = m.PropDate("EndDate", StartDate);
            Location = m.Prop("Location") ?? "";
        }

        internal override MapiMessage ToMessage()
        {
            var m = Build("IPM.Appointment");
            m.SetProp("StartDate", StartDate);
            m.SetProp("EndDate", EndDate);
            m.SetProp("Location", Location);
            return m;
        }

        public void Save(string path, AppointmentSaveFormat format) { ToFile(path, s => Save(s, format)); }

        public void Save(Stream stream, AppointmentSaveFormat format)
        {
            if (format == AppointmentSaveFormat.Ics) Formats.WriteText(stream, Formats.ICalendar(this));
            else SaveAsMsg(stream);
        }
    }

    public class MapiTask : MapiMessageItemBase
    {
        public MapiTaskStatus Status { get; set; }
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime DueDate { get; set; } = DateTime.Now;
        public DateTime DateCompleted { get; set; }
        public DateTime ReminderTime { get; set; }
        public int PercentComplete { get; set; }
        public string Billing { get; set; } = "";
        public string Mileage { get; set; } = "";
        public int ActualEffort { get; set; }
        public List<MapiRecipient> Recipients { get; internal set; } = new List<MapiRecipient>();
        public string[] Companies { get; set; }

        public MapiTask() { }

        internal MapiTask(MapiMessage m)
        {
            TakeFrom(m);
            MapiTaskStatus status;
            if (Enum.TryParse(m.Prop("Status") ?? "", true, out status)) Status = status;
            StartDate = m.PropDate("StartDate", m.DeliveryTime);
            DueDate = m.PropDate("DueDate", StartDate);
            DateCompleted = m.PropDate("DateCompleted", default(DateTime));
            ReminderTime = m.PropDate("ReminderTime", default(DateTime));
            PercentComplete = m.PropInt("PercentComplete");
            Billing = m.Prop("Billing") ?? "";
            Mileage = m.Prop("Mileage") ?? "";
            ActualEffort = m.PropInt("ActualEffort");
            Recipients = Origin.Recipients;
            string companies = m.Prop("Companies");
            Companies = companies == null ? null : companies.Split(';').Select(c => c.Trim()).Where(c => c != "").ToArray();
        }

        internal override MapiMessage ToMessage()
        {
            var m = Build("IPM.Task");
            m.Recipients = Recipients.ToList();
            m.SetProp("Status", Status);
            m.SetProp("StartDate", StartDate);
            m.SetProp("DueDate", DueDate);
            m.SetProp("DateCompleted", DateCompleted);
            m.SetProp("ReminderTime", ReminderTime);
            m.SetProp("PercentComplete", PercentComplete);
            m.SetProp("Billing", Billing);
            m.SetProp("Mileage", Mileage);
            m.SetProp("ActualEffort", ActualEffort);
            m.SetProp("Companies", Companies == null ? null : string.Join("; ", Companies));
            return m;
        }

        public void Save(Stream stream, TaskSaveFormat format) { SaveAsMsg(stream); }
    }

    public class MapiJournal : MapiMessageItemBase
    {
        public MapiJournal() { }
        internal MapiJournal(MapiMessage m) { TakeFrom(m); }
        internal override MapiMessage ToMessage() { return Build("IPM.Activity"); }
        public void Save(Stream stream) { SaveAsMsg(stream); }
    }

    public class MapiNote : MapiMessageItemBase
    {
        public MapiNote() { }
        internal MapiNote(MapiMessage m) { TakeFrom(m); }
        internal override MapiMessage ToMessage() { return Build("IPM.StickyNote"); }
        public void Save(Stream stream, NoteSaveFormat format) { SaveAsMsg(stream); }
    }
}
