// Replacement for the mail library's Exchange / Office 365 client: a plain stand-in whose "server" is a local
// folder holding one stand-in PST file per mailbox; it never calls a network address;
// part of stubs/Aspose.Email, a stand-in written for this project from its callers in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
        public string DraftsUri { get; internal set; }
        public string OutboxUri { get; internal set; }
        public string SentItemsUri { get; internal set; }
        public string JunkeMailsUri { get; internal set; }
        public string DeletedItemsUri { get; internal set; }
        public string NotesUri { get; internal set; }
        public string JournalUri { get; internal set; }
        public string TasksUri { get; internal set; }
        public string CalendarUri { get; internal set; }
        public string ContactsUri { get; internal set; }
    }

    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class ExchangeFolderInfoCollection : List<ExchangeFolderInfo> { }

    public class ExchangeTask
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string BillingInformation { get; set; } = "";
        public string Mileage { get; set; } = "";
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime CompletionDate { get; set; }
        public DateTime ReminderDate { get; set; }
        public double PercentComplete { get; set; }
        public int ActualWork { get; set; }
        public MapiTaskStatus Status { get; set; }
        public List<Attachment> Attachments { get; } = new List<Attachment>();
        public List<string> Attendees { get; } = new List<string>();
        public List<string> Companies { get; } = new List<string>();

        internal MapiMessage ToMessage()
        {
            var task = new MapiTask
            {
                Subject = Subject, Body = Body, Billing = BillingInformation, Mileage = Mileage, StartDate = StartDate,
                DueDate = DueDate, DateCompleted = CompletionDate, ReminderTime = ReminderDate,
                PercentComplete = (int)Math.Round(PercentComplete), ActualEffort = ActualWork, Status = Status,
                Companies = Companies.Count == 0 ? null : Companies.ToArray()
            };
            foreach (var a in Attachments) task.Attachments.Add(new MapiAttachment(a.Name, a.Data));
            foreach (var address in Attendees) task.Recipients.Add(new MapiRecipient { EmailAddress = address });
            return task.ToMessage();
        }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo(string address);
        bool FolderExists(string parentFolderUri, string folderName);
        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);
        ExchangeFolderInfo GetFolderInfo(string folderUriOrName);
        ExchangeFolderInfoCollection ListSubFolders(string folderUri);
        string AppendMessage(string folderUri, MailMessage message);
        void SetReadFlag(string messageId, bool isRead);
        string CreateContact(MapiContact contact);
        string MoveItem(string itemUri, string folderUri);
        string CreateTask(string tasksFolderUri, ExchangeTask task);
    }

    public static class EWSClient
    {
        // url: a local folder path or a file:// URL naming an existing folder; anything else (an http address
        // included) is "unreachable". Any non-empty user and password sign in; the user is the mailbox address.
        public static IEWSClient GetEWSClient(string url, string user, string password)
        {
            string folder = null;
            if (!string.IsNullOrEmpty(url))
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    Uri uri;
                    if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile) folder = uri.LocalPath;
                }
                else if (!url.Contains("://")) folder = url;
            }
            if (folder == null || !Directory.Exists(folder))
                throw new WebException("Unable to connect to the remote server", WebExceptionStatus.ConnectFailure);
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
                throw new WebException("The remote server returned an error: (401) Unauthorized.", WebExceptionStatus.ProtocolError);
            return new LocalFolderClient(Path.GetFullPath(folder), user);
        }
    }

    // Mailbox "<address>" is the file <folder>/<address>.pst; folder URIs are "ews://<address>/<name>/<name>...".
    internal sealed class LocalFolderClient : IEWSClient
    {
        private const string Scheme = "ews://";
        private readonly string folder;
        private readonly Dictionary<string, Tuple<PersonalStorage, DateTime, long>> open = new Dictionary<string, Tuple<PersonalStorage, DateTime, long>>();

        internal LocalFolderClient(string folder, string user)
        {
            this.folder = folder;
            // The mailbox info here is built from the sign-in name alone, whereas the library's
            // client gets it from the Exchange server, so every well-known folder URI follows the
            // fixed pattern set in GetMailboxInfo.
            MailboxInfo = GetMailboxInfo(user);
        }

        public ExchangeMailboxInfo MailboxInfo { get; private set; }
        public bool UseSlashAsFolderSeparator { get; set; }

        /// <summary>
        /// Unlike the library's client, which asks the Exchange server, this stub builds the URIs
        /// from the address and fixed English folder names and never checks that the mailbox
        /// exists.
        /// </summary>
        public ExchangeMailboxInfo GetMailboxInfo(string address)
        {
            string root = Scheme + Mailbox(address);
            return new ExchangeMailboxInfo
            {
                RootUri = root, InboxUri = root + "/Inbox", DraftsUri = root + "/Drafts", OutboxUri = root + "/Outbox",
                SentItemsUri = root + "/Sent Items", JunkeMailsUri = root + "/Junk Email", DeletedItemsUri = root + "/Deleted Items",
                NotesUri = root + "/Notes", JournalUri = root + "/Journal", TasksUri = root + "/Tasks",
                CalendarUri = root + "/Calendar", ContactsUri = root + "/Contacts"
            };
        }

        public bool FolderExists(string parentFolderUri, string folderName)
        {
            ExchangeFolderInfo info;
            return FolderExists(parentFolderUri, folderName, out info);
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            PersonalStorage pst;
            var f = Find(parentFolderUri, out pst);
            foreach (string name in Names(folderName)) f = f?.GetSubFolder(name);
            folderInfo = f == null ? null : Info(f);
            return f != null;
        }

        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            PersonalStorage pst;
            var f = Existing(parentFolderUri, out pst);
            var names = Names(folderName);
            for (int i = 0; i < names.Length; i++)
                f = i < names.Length - 1 ? f.GetSubFolder(names[i]) ?? f.AddSubFolder(names[i]) : f.AddSubFolder(names[i]);
            Save(pst);
            return Info(f);
        }

        // A folder URI, or the name of a folder at the top of the signed-in user's mailbox (e.g. "Inbox").
        public ExchangeFolderInfo GetFolderInfo(string folderUriOrName)
        {
            PersonalStorage pst;
            string uri = folderUriOrName != null && folderUriOrName.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase)
                ? folderUriOrName : MailboxInfo.RootUri + "/" + Escape(folderUriOrName ?? "");
            var f = Find(uri, out pst);
            return f == null ? null : Info(f);
        }

        public ExchangeFolderInfoCollection ListSubFolders(string folderUri)
        {
            PersonalStorage pst;
            var result = new ExchangeFolderInfoCollection();
            result.AddRange(Existing(folderUri, out pst).Folders.Select(Info));
            return result;
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            return AppendItem(folderUri, MapiMessage.FromMail(message));
        }

        public void SetReadFlag(string messageId, bool isRead)
        {
            PersonalStorage pst;
            var m = Item(messageId, out pst).Item2;
            m.Flags = isRead ? m.Flags | MapiMessageFlags.MSGFLAG_READ : m.Flags & ~MapiMessageFlags.MSGFLAG_READ;
            Save(pst);
        }

        public string CreateContact(MapiContact contact)
        {
            return AppendItem(MailboxInfo.ContactsUri, contact.ToMessage());
        }

        public string CreateTask(string tasksFolderUri, ExchangeTask task)
        {
            return AppendItem(tasksFolderUri, task.ToMessage());
        }

        public string MoveItem(string itemUri, string folderUri)
        {
            PersonalStorage source;
            var item = Item(itemUri, out source);
            string id = AppendItem(folderUri, item.Item2);
            item.Item1.Messages.Remove(item.Item2);
            item.Item1.Touch();
            Save(source);
            return id;
        }

        // ---- mailbox files and URIs ----

        private string AppendItem(string folderUri, MapiMessage message)
        {
            PersonalStorage pst;
            var f = Existing(folderUri, out pst);
            string id = f.AddMessage(message);
            Save(pst);
            return UriOf(f) + "#" + id;
        }

        private Tuple<FolderInfo, MapiMessage> Item(string itemUri, out PersonalStorage pst)
        {
            int hash = (itemUri ?? "").LastIndexOf('#');
            if (hash < 0) throw new ArgumentException("Not an item id of this server: " + itemUri);
            var f = Existing(itemUri.Substring(0, hash), out pst);
            string entryId = itemUri.Substring(hash + 1);
            var m = f.Messages.FirstOrDefault(x => x.EntryId == entryId);
            if (m == null) throw new InvalidOperationException("The item " + itemUri + " does not exist.");
            return Tuple.Create(f, m);
        }

        private string[] Names(string folderName)
        {
            if (string.IsNullOrEmpty(folderName)) throw new ArgumentException("A folder name is needed.");
            return UseSlashAsFolderSeparator ? folderName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries) : new[] { folderName };
        }

        private static string Mailbox(string address)
        {
            string name = (address ?? "").Trim().ToLowerInvariant();
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', '#' })) name = name.Replace(c, '_');
            if (name == "") throw new ArgumentException("A mailbox address is needed.");
            return name;
        }

        private static string Escape(string name) { return name.Replace("%", "%25").Replace("/", "%2F").Replace("#", "%23"); }
        private static string Unescape(string part) { return Uri.UnescapeDataString(part); }

        private ExchangeFolderInfo Info(FolderInfo f) { return new ExchangeFolderInfo { Uri = UriOf(f), DisplayName = f.DisplayName }; }

        private string UriOf(FolderInfo f)
        {
            var names = new List<string>();
            for (; f.Parent != null; f = f.Parent) names.Insert(0, Escape(f.DisplayName));
            return Scheme + Path.GetFileNameWithoutExtension(f.Owner.Path) + string.Concat(names.Select(n => "/" + n));
        }

        private FolderInfo Existing(string uri, out PersonalStorage pst)
        {
            var f = Find(uri, out pst);
            if (f == null) throw new InvalidOperationException("The folder " + uri + " does not exist.");
            return f;
        }

        // The folder a URI names, or null; the mailbox file is made on first use.
        private FolderInfo Find(string uri, out PersonalStorage pst)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            if (!uri.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase)) throw new ArgumentException("Not a folder URI of this server: " + uri);
            string[] parts = uri.Substring(Scheme.Length).Split('/');
            pst = Open(parts[0]);
            FolderInfo f = pst.RootFolder;
            for (int i = 1; i < parts.Length && f != null; i++)
                if (parts[i] != "") f = f.GetSubFolder(Unescape(parts[i]));
            return f;
        }

        private PersonalStorage Open(string address)
        {
            // A server folder gone after sign-in is an unreachable server, as at sign-in.
            if (!Directory.Exists(folder)) throw new WebException("Unable to connect to the remote server", WebExceptionStatus.ConnectFailure);
            string path = Path.Combine(folder, Mailbox(address) + ".pst");
            Tuple<PersonalStorage, DateTime, long> cached;
            if (open.TryGetValue(path, out cached) && File.Exists(path)
                && File.GetLastWriteTimeUtc(path) == cached.Item2 && new FileInfo(path).Length == cached.Item3)
                return cached.Item1;
            PersonalStorage pst;
            if (File.Exists(path))
                using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) pst = PersonalStorage.FromStream(file);
            else pst = PersonalStorage.Create(path, FileFormatVersion.Unicode);
            pst.Path = path;
            foreach (var k in PersonalStorage.Known)
                if (pst.RootFolder.GetSubFolder(k.Name) == null) pst.RootFolder.AddChild(k.Name, k.Class, null);
            if (pst.Dirty) Save(pst);
            else open[path] = Tuple.Create(pst, File.GetLastWriteTimeUtc(path), new FileInfo(path).Length);
            return pst;
        }

        private void Save(PersonalStorage pst)
        {
            pst.Save();
            open[pst.Path] = Tuple.Create(pst, File.GetLastWriteTimeUtc(pst.Path), new FileInfo(pst.Path).Length);
        }
    }
}
