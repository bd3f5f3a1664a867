// Replacement for the mail library's PST/OST types (PersonalStorage, FolderInfo, ...): a plain stand-in over
// an XML file of its own (see README.md), not the Outlook format;
// part of stubs/Aspose.Email, a stand-in written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Aspose.Email.Mapi;
using IOPath = System.IO.Path;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode = 0 }

    public enum StandardIpmFolder
    {
        Appointments = 0, Contacts = 1, DeletedItems = 2, Inbox = 3, SentItems = 4, Outbox = 5,
        Tasks = 6, JunkEmail = 7, Journal = 8, Drafts = 9, Notes = 10
    }

    // Only named by the callers (as a list element type); the stand-in never makes one.
    public class MessageInfo { }

    public class StorageProcessedEventArgs : EventArgs
    {
        public StorageProcessedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
    }

    public class ItemMovedEventArgs : EventArgs
    {
        public ItemMovedEventArgs(string entryId) { EntryId = entryId; }
        public string EntryId { get; private set; }
    }

    public class MessageStore
    {
        private readonly PersonalStorage pst;
        internal MessageStore(PersonalStorage pst) { this.pst = pst; }
        public string DisplayName { get { return pst.DisplayName; } }
        public void ChangeDisplayName(string name) { pst.DisplayName = name ?? ""; pst.Dirty = true; }
    }

    public class FolderInfo
    {
        internal PersonalStorage Owner;
        internal FolderInfo Parent;
        internal readonly List<FolderInfo> Folders = new List<FolderInfo>();
        internal readonly List<MapiMessage> Messages = new List<MapiMessage>();

        public FolderInfo() { }

        public string DisplayName { get; internal set; } = "";
        public string EntryIdString { get; internal set; } = NewId();
        public string ContainerClass { get; internal set; } = "IPF.Note";
        public int ContentCount { get { return Messages.Count; } }
        public bool HasSubFolders { get { return Folders.Count > 0; } }

        public List<FolderInfo> GetSubFolders() { return new List<FolderInfo>(Folders); }
        public IEnumerable<FolderInfo> EnumerateFolders() { return GetSubFolders(); }

        public FolderInfo GetSubFolder(string name)
        {
            return Folders.FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        // Copies: changing one does not change the store.
        public IEnumerable<MapiMessage> EnumerateMapiMessages() { return Messages.Select(m => m.Clone()).ToList(); }

        public FolderInfo AddSubFolder(string name)
        {
            if (GetSubFolder(name) != null) throw new InvalidOperationException("A folder named '" + name + "' already exists in '" + DisplayName + "'.");
            return AddChild(name, "IPF.Note", null);
        }

        public string AddMessage(MapiMessage message)
        {
            var copy = message.Clone();
            copy.EntryId = NewId();
            Messages.Add(copy);
            Touch();
            return copy.EntryId;
        }

        internal FolderInfo AddChild(string name, string containerClass, string id)
        {
            var f = new FolderInfo { Owner = Owner, Parent = this, DisplayName = name ?? "", ContainerClass = containerClass ?? "", EntryIdString = id ?? NewId() };
            Folders.Add(f);
            Touch();
            return f;
        }

        internal IEnumerable<FolderInfo> Tree()
        {
            yield return this;
            foreach (var f in Folders) foreach (var g in f.Tree()) yield return g;
        }

        internal void Touch() { if (Owner != null) Owner.Dirty = true; }
        internal static string NewId() { return Guid.NewGuid().ToString("N"); }
    }

    public sealed class PersonalStorage : IDisposable
    {
        internal static readonly (StandardIpmFolder Kind, string Name, string Class)[] Known =
        {
            (StandardIpmFolder.Inbox, "Inbox", "IPF.Note"), (StandardIpmFolder.Drafts, "Drafts", "IPF.Note"),
            (StandardIpmFolder.Outbox, "Outbox", "IPF.Note"), (StandardIpmFolder.SentItems, "Sent Items", "IPF.Note"),
            (StandardIpmFolder.JunkEmail, "Junk Email", "IPF.Note"), (StandardIpmFolder.DeletedItems, "Deleted Items", "IPF.Note"),
            (StandardIpmFolder.Notes, "Notes", "IPF.StickyNote"), (StandardIpmFolder.Journal, "Journal", "IPF.Journal"),
            (StandardIpmFolder.Tasks, "Tasks", "IPF.Task"), (StandardIpmFolder.Appointments, "Calendar", "IPF.Appointment"),
            (StandardIpmFolder.Contacts, "Contacts", "IPF.Contact"),
        };

        internal string Path;
        internal bool Dirty;
        internal string DisplayName = "";

        private PersonalStorage() { Store = new MessageStore(this); }

        public FolderInfo RootFolder { get; private set; }
        public MessageStore Store { get; private set; }
        public event EventHandler<StorageProcessedEventArgs> StorageProcessed;
        public event EventHandler<ItemMovedEventArgs> ItemMoved;

        // Reads a stand-in file from the start of the stream; a FileStream's file is where Dispose saves changes.
        public static PersonalStorage FromStream(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            var doc = new XmlDocument();
            // Aspose.Email's FromStream opens a real Outlook PST, but this stub fails on one with
            // InvalidDataException, because a PST is not XML.
            try { doc.Load(stream); }
            catch (XmlException e) { throw new InvalidDataException("Not a stand-in PST file (this build reads only its own XML format): " + e.Message, e); }
            var top = doc.DocumentElement;
            if (top == null || top.Name != "pst") throw new InvalidDataException("Not a stand-in PST file (no <pst> element).");
            var pst = New(null, top.GetAttribute("displayName"));
            var rootElement = top.SelectSingleNode("folder") as XmlElement;
            if (rootElement != null) ReadFolder(rootElement, pst.RootFolder);
            var file = stream as FileStream;
            if (file != null) pst.Path = file.Name;
            pst.Dirty = false;
            return pst;
        }

        // A new file whose root folder holds an Inbox.
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var pst = New(path, IOPath.GetFileNameWithoutExtension(path));
            pst.RootFolder.AddChild("Inbox", "IPF.Note", null);
            pst.Save();
            return pst;
        }

        private static PersonalStorage New(string path, string displayName)
        {
            var pst = new PersonalStorage { Path = path, DisplayName = displayName };
            pst.RootFolder = new FolderInfo { Owner = pst, DisplayName = "Root", ContainerClass = "" };
            return pst;
        }

        public FolderInfo GetFolderById(string entryId)
        {
            return RootFolder.Tree().FirstOrDefault(f => f.EntryIdString == entryId);
        }

        // Mail folders (IPF.Note) are told apart by their usual name; the others by their container class.
        public FolderInfo GetPredefinedFolder(StandardIpmFolder kind)
        {
            var k = Known.First(x => x.Kind == kind);
            var queue = new Queue<FolderInfo>(RootFolder.Folders);
            while (queue.Count > 0)
            {
                var f = queue.Dequeue();
                bool match = k.Class == "IPF.Note"
                    ? string.Equals(f.DisplayName, k.Name, StringComparison.OrdinalIgnoreCase) && (f.ContainerClass == "IPF.Note" || f.ContainerClass == "")
                    : string.Equals(f.ContainerClass, k.Class, StringComparison.OrdinalIgnoreCase);
                if (match) return f;
                foreach (var g in f.Folders) queue.Enqueue(g);
            }
            return null;
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            return GetPredefinedFolder(kind) ?? RootFolder.AddChild(name, Known.First(x => x.Kind == kind).Class, null);
        }

        // Writes the messages into files "<pathOrPrefix><name>_<n>.pst" of at most maxBytes each (a single
        // larger message still gets a file of its own), keeping each message's folder path.
        public void SplitInto(long maxBytes, string pathOrPrefix)
        {
            string baseName = Path == null ? "storage" : IOPath.GetFileNameWithoutExtension(Path);
            PersonalStorage part = null;
            long used = 0;
            int number = 0, inPart = 0;
            foreach (var folder in RootFolder.Tree())
            {
                foreach (var message in folder.Messages)
                {
                    long size = MessageSize(message, Depth(folder)) + FolderCost(part, folder);
                    if (part == null || (used + size > maxBytes && inPart > 0))
                    {
                        if (part != null) Finish(part);
                        part = New(pathOrPrefix + baseName + "_" + (++number) + ".pst", DisplayName);
                        part.RootFolder.EntryIdString = RootFolder.EntryIdString;
                        used = EmptySize(part);
                        inPart = 0;
                        size = MessageSize(message, Depth(folder)) + FolderCost(part, folder);
                    }
                    Mirror(part, folder).Messages.Add(message.Clone());
                    used += size;
                    inPart++;
                    ItemMoved?.Invoke(this, new ItemMovedEventArgs(message.EntryId));
                }
            }
            if (part == null)
            {
                part = New(pathOrPrefix + baseName + "_1.pst", DisplayName);
                foreach (var f in RootFolder.Tree()) Mirror(part, f);
            }
            Finish(part);
        }

        private void Finish(PersonalStorage part)
        {
            string dir = IOPath.GetDirectoryName(IOPath.GetFullPath(part.Path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            part.Save();
            StorageProcessed?.Invoke(this, new StorageProcessedEventArgs(part.Path));
        }

        private static int Depth(FolderInfo f) { int d = 0; for (; f.Parent != null; f = f.Parent) d++; return d; }

        // The folder with the same entry id in the part, made (with its parents) when missing.
        private FolderInfo Mirror(PersonalStorage part, FolderInfo f)
        {
            if (f.Parent == null) return part.RootFolder;
            var parent = Mirror(part, f.Parent);
            return parent.Folders.FirstOrDefault(x => x.EntryIdString == f.EntryIdString)
                ?? parent.AddChild(f.DisplayName, f.ContainerClass, f.EntryIdString);
        }

        // Generous estimates of the bytes a message or the folders it needs add to an indented file.
        private static long MessageSize(MapiMessage m, int depth)
        {
            var doc = new XmlDocument();
            var e = WriteMessage(doc, m);
            return Encoding.UTF8.GetByteCount(e.OuterXml) + (e.ChildNodes.Count + 2) * (2L * (depth + 3) + 2) + 64;
        }

        private static long FolderCost(PersonalStorage part, FolderInfo f)
        {
            long cost = 0;
            for (; f.Parent != null; f = f.Parent)
                if (part == null || part.GetFolderById(f.EntryIdString) == null)
                    cost += Encoding.UTF8.GetByteCount(f.DisplayName + f.EntryIdString + f.ContainerClass) * 2 + 2L * Depth(f) + 80;
            return cost;
        }

        private static long EmptySize(PersonalStorage part)
        {
            using (var mem = new MemoryStream()) { part.Write(mem); return mem.Length; }
        }

        public void Dispose()
        {
            if (Dirty && Path != null) Save();
        }

        // ---- the XML file ----

        internal void Save()
        {
            if (Path == null) return;
            using (var file = new FileStream(Path, FileMode.Create, FileAccess.Write)) Write(file);
            Dirty = false;
        }

        private void Write(Stream stream)
        {
            var doc = new XmlDocument();
            var top = doc.CreateElement("pst");
            top.SetAttribute("displayName", DisplayName);
            doc.AppendChild(top);
            top.AppendChild(WriteFolder(doc, RootFolder));
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false }))
                doc.Save(writer);
        }

        private static XmlElement WriteFolder(XmlDocument doc, FolderInfo f)
        {
            var e = doc.CreateElement("folder");
            e.SetAttribute("name", f.DisplayName);
            e.SetAttribute("id", f.EntryIdString);
            e.SetAttribute("class", f.ContainerClass);
            foreach (var m in f.Messages) e.AppendChild(WriteMessage(doc, m));
            foreach (var sub in f.Folders) e.AppendChild(WriteFolder(doc, sub));
            return e;
        }

        private static XmlElement WriteMessage(XmlDocument doc, MapiMessage m)
        {
            var e = doc.CreateElement("message");
            e.SetAttribute("id", m.EntryId);
            e.SetAttribute("class", m.MessageClass ?? "IPM.Note");
            e.SetAttribute("subject", m.Subject ?? "");
            if (m.SenderName != null) e.SetAttribute("senderName", m.SenderName);
            e.SetAttribute("senderEmail", m.SenderEmailAddress ?? "");
            e.SetAttribute("deliveryTime", m.DeliveryTime.ToString("o", CultureInfo.InvariantCulture));
            e.SetAttribute("flags", ((long)m.Flags & ~(long)MapiMessageFlags.MSGFLAG_HASATTACH).ToString(CultureInfo.InvariantCulture));
            foreach (var r in m.Recipients)
            {
                var to = Child(doc, e, "to", null);
                if (r.DisplayName != null) to.SetAttribute("name", r.DisplayName);
                to.SetAttribute("email", r.EmailAddress ?? "");
            }
            foreach (var p in m.NamedProperties) Child(doc, e, "prop", p.Value).SetAttribute("name", p.Key);
            Child(doc, e, "body", m.Body ?? "");
            foreach (var a in m.Attachments) Child(doc, e, "attachment", Convert.ToBase64String(a.Data)).SetAttribute("name", a.FileName ?? "");
            return e;
        }

        private static XmlElement Child(XmlDocument doc, XmlElement parent, string name, string text)
        {
            var e = doc.CreateElement(name);
            if (text != null) e.InnerText = text;
            parent.AppendChild(e);
            return e;
        }

        private static void ReadFolder(XmlElement e, FolderInfo f)
        {
            f.DisplayName = e.GetAttribute("name");
            if (e.HasAttribute("id")) f.EntryIdString = e.GetAttribute("id");
            f.ContainerClass = e.HasAttribute("class") ? e.GetAttribute("class") : f.Parent == null ? "" : "IPF.Note";
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "folder") ReadFolder(child, f.AddChild("", "", null));
                else if (child.Name == "message") f.Messages.Add(ReadMessage(child));
            }
        }

        private static MapiMessage ReadMessage(XmlElement e)
        {
            var m = new MapiMessage
            {
                EntryId = e.HasAttribute("id") ? e.GetAttribute("id") : FolderInfo.NewId(),
                MessageClass = e.HasAttribute("class") ? e.GetAttribute("class") : "IPM.Note",
                Subject = e.GetAttribute("subject"),
                SenderName = e.HasAttribute("senderName") ? e.GetAttribute("senderName") : null,
                SenderEmailAddress = e.GetAttribute("senderEmail"),
            };
            DateTime time;
            if (DateTime.TryParse(e.GetAttribute("deliveryTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time)) m.DeliveryTime = time;
            long flags;
            if (long.TryParse(e.GetAttribute("flags"), NumberStyles.Integer, CultureInfo.InvariantCulture, out flags)) m.Flags = (MapiMessageFlags)flags;
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
            {
                if (c.Name == "to") m.Recipients.Add(new MapiRecipient { DisplayName = c.HasAttribute("name") ? c.GetAttribute("name") : null, EmailAddress = c.GetAttribute("email") });
                else if (c.Name == "prop") m.NamedProperties[c.GetAttribute("name")] = c.InnerText;
                else if (c.Name == "body") m.Body = c.InnerText;
                else if (c.Name == "attachment") m.Attachments.Add(new MapiAttachment(c.GetAttribute("name"), Convert.FromBase64String(c.InnerText.Trim())));
            }
            return m;
        }
    }
}
