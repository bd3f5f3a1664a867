using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Xunit;

public class MigrationTests
{
    /// <summary>Mono's file dialog window: a Form type no test can name.</summary>
    private static readonly Type FileDialogWindow = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);

    /// <summary>A control of Mono's file dialog, which its FileDialog object holds.</summary>
    private static T FileDialogPart<T>(FileDialog dialog, string name)
    {
        return (T)typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
    }

    /// <summary>The stand-in file of a mailbox, or null when the migration never touched it.</summary>
    internal static PersonalStorage Mailbox(TestData data, string address)
    {
        string path = Path.Combine(data.PathOf("server"), address + ".pst");
        return File.Exists(path) ? ExportTests.Load(path) : null;
    }

    internal static string[] Subjects(PersonalStorage mailbox, string folder)
    {
        return mailbox.RootFolder.GetSubFolder(folder).EnumerateMapiMessages().Select(m => m.Subject).ToArray();
    }

    /// <summary>Loads a CSV file through the window's Browse button, typing its path into the file dialog.</summary>
    private static void Browse(Dialogs dialogs, ExchangeExportForm form, string csv)
    {
        OpenFileDialog files = Dialogs.Get<OpenFileDialog>(form, "openFileDialog");
        // Mono's dialog would otherwise open in the last folder it remembers, which may be gone.
        files.InitialDirectory = Path.GetDirectoryName(csv);
        dialogs.On(FileDialogWindow, window =>
        {
            FileDialogPart<ComboBox>(files, "fileNameComboBox").Text = csv;
            FileDialogPart<Button>(files, "openSaveButton").PerformClick();
        });
        Dialogs.Click(form, "btnBrowse");
    }

    /// <summary>
    /// Runs Migrate... in the main window: signs in, loads the CSV (none when null), sets the log
    /// folder, lets the test set up the window, clicks Migrate and continues the welcome dialog;
    /// the migration window runs by itself. A test may answer the welcome dialog otherwise.
    /// </summary>
    internal static void Migrate(TestData data, Dialogs dialogs, string csv, Action<ExchangeExportForm> setUp, Action<WelcomeDialog> welcome = null)
    {
        MailboxExportTests.Server(data, dialogs);
        dialogs.On<ExchangeExportForm>(form =>
        {
            if (csv != null)
            {
                Browse(dialogs, form, csv);
            }
            Dialogs.Get<TextBox>(form, "txtLogPath").Text = data.PathOf("logs");
            setUp(form);
            Dialogs.Click(form, "btnMigrate");
            form.Close();
        }).On<WelcomeDialog>(welcome ?? (form => Dialogs.Click(form, "continueButton")));
        MainForm main = new MainForm();
        main.Show();
        main.btnMigrate.PerformClick();
        main.Close();
    }

    /// <summary>The migration's log file in the log folder the tests set, or "" before it exists.</summary>
    private static string Log(TestData data)
    {
        string folder = Path.Combine(data.PathOf("logs"), "Logs");
        string[] logs = Directory.Exists(folder) ? Directory.GetFiles(folder, "PST_to_Office365_Logs_*.txt") : new string[0];
        return logs.Length == 0 ? string.Empty : File.ReadAllText(logs.Single());
    }

    private static ListView Users(ExchangeExportForm form)
    {
        return Dialogs.Get<ListView>(form, "lstUsers");
    }

    /// <summary>Ticks the rows of these addresses and the two log boxes that switch on calendar and contacts.</summary>
    internal static void Choose(ExchangeExportForm form, bool calendar, bool contacts, params string[] addresses)
    {
        foreach (ListViewItem item in Users(form).Items)
        {
            item.Checked = addresses.Contains(item.SubItems[1].Text);
        }
        Dialogs.Get<CheckBox>(form, "chkLogSuccesses").Checked = calendar;
        Dialogs.Get<CheckBox>(form, "chkLogFailures").Checked = contacts;
    }

    /// <summary>The migration windows that NetworkChange.NetworkAvailabilityChanged still holds (Mono keeps its handlers in networkChange).</summary>
    private static int NetworkSubscribers()
    {
        object change = typeof(NetworkChange).GetField("networkChange", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Delegate handlers = change == null ? null : Dialogs.Get<Delegate>(change, "AvailabilityChanged");
        return handlers == null ? 0 : handlers.GetInvocationList().Count(h => h.Target is MigrationForm);
    }

    /// <summary>
    /// Answers the migration window once its worker has ended: with errors, the network going and
    /// coming back and Start/Pause twice must leave the finished worker alone (what they throw is
    /// added to errors); then Cancel.
    /// </summary>
    private static Action<MigrationForm> CancelWhenDone(List<Exception> errors = null)
    {
        return form =>
        {
            Dialogs.WaitFor(() => !Dialogs.Get<Thread>(form, "mainthread").IsAlive);
            if (errors != null)
            {
                errors.Add(Record.Exception(() =>
                {
                    Dialogs.Network(form, "NetworkChange_NetworkAvailabilityChanged", false);
                    Dialogs.Network(form, "NetworkChange_NetworkAvailabilityChanged", true);
                    Dialogs.Click(form, "btnStart");
                    Dialogs.Click(form, "btnStart");
                }));
            }
            Dialogs.Click(form, "btnCancel");
        };
    }

    [Fact]
    public void MigrateMovesTheCheckedRowsCalendarAndContactsIntoTheirMailboxes()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:2", "Calendar:25:IPF.Appointment", "Contacts:2:IPF.Contact");
            string bob = data.Pst("bob@example.com", "Inbox:1", "Calendar:1:IPF.Appointment");
            string csv = data.Csv("users.csv", "PST file,Mailbox", alice + ",alice@example.com", bob + ",bob@example.com");
            string[] rows = null;
            Migrate(data, dialogs, csv, form =>
            {
                rows = Users(form).Items.Cast<ListViewItem>().Select(i => i.Text + " > " + i.SubItems[1].Text).ToArray();
                Choose(form, true, true, "alice@example.com");
            });
            Assert.Equal(new[] { alice + " > alice@example.com", bob + " > bob@example.com" }, rows);
            Assert.Equal(new[] { "1. Do you wish to open log file?" }, dialogs.Messages);
            PersonalStorage mailbox = Mailbox(data, "alice@example.com");
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "Calendar " + i), Subjects(mailbox, "Calendar"));
            Assert.Equal(new[] { "Contacts 1", "Contacts 2" }, Subjects(mailbox, "Contacts"));
            Assert.Empty(Subjects(mailbox, "Inbox"));
            Assert.Null(Mailbox(data, "bob@example.com"));
            Assert.Equal(0, NetworkSubscribers());
            Assert.Contains("Migration Process Started.", Log(data));
            Assert.Contains("Migration Process Completed.", Log(data));
        }
    }

    [Theory]
    [InlineData("csv", "Please, select CSV file!")]
    [InlineData("nickname", "Enter value of NickName attribute!")]
    [InlineData("log folder", "Please, enter the path to save the log file.")]
    [InlineData("user", "No users selected for migration!")]
    public void MigrateRefusesWhatIsMissing(string missing, string message)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:1", "Calendar:1:IPF.Appointment");
            string csv = data.Csv("users.csv", alice + ",alice@example.com");
            Migrate(data, dialogs, missing == "csv" ? null : csv, form =>
            {
                Choose(form, true, false, missing == "user" ? new string[0] : new[] { "alice@example.com" });
                Dialogs.Get<CheckBox>(form, "chkNickName").Checked = missing == "nickname";
                if (missing == "log folder")
                {
                    Dialogs.Get<TextBox>(form, "txtLogPath").Text = string.Empty;
                }
            });
            Assert.Equal(new[] { message }, dialogs.Messages);
            Assert.DoesNotContain("WelcomeDialog", dialogs.Shown);
            Assert.Empty(Directory.GetFiles(data.PathOf("server")));
        }
    }

    /// <summary>
    /// The two log-file boxes are what the migration window takes as its calendar and contacts
    /// switches; with neither, its whole-file branch looks its source folder up under a hidden
    /// name, finds none and shows that error; no file is counted, so the window waits for Cancel.
    /// </summary>
    [Theory]
    [InlineData(true, false, 3, 0)]
    [InlineData(false, true, 0, 2)]
    [InlineData(false, false, -1, -1)]
    public void TheLogBoxesChooseCalendarOrContacts(bool calendar, bool contacts, int calendarItems, int contactItems)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:2", "Calendar:3:IPF.Appointment", "Contacts:2:IPF.Contact");
            if (calendarItems < 0)
            {
                dialogs.On<MigrationForm>(CancelWhenDone());
            }
            Migrate(data, dialogs, data.Csv("users.csv", alice + ",alice@example.com"), form => Choose(form, calendar, contacts, "alice@example.com"));
            PersonalStorage mailbox = Mailbox(data, "alice@example.com");
            if (calendarItems < 0)
            {
                Assert.StartsWith(new NullReferenceException().Message.TrimEnd('.'), dialogs.Messages.First());
                Assert.Equal(new[] { "Migration stopped and removing uploaded users." }, dialogs.Messages.Skip(1));
                Assert.Null(mailbox);
                return;
            }
            Assert.Equal(new[] { "1. Do you wish to open log file?" }, dialogs.Messages);
            Assert.Equal(calendarItems, Subjects(mailbox, "Calendar").Length);
            Assert.Equal(contactItems, Subjects(mailbox, "Contacts").Length);
        }
    }

    [Fact]
    public void TheDateRangeKeepsAppointmentsEndingInsideIt()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:1", "Calendar:6:IPF.Appointment");
            Migrate(data, dialogs, data.Csv("users.csv", alice + ",alice@example.com"), form =>
            {
                Choose(form, true, false, "alice@example.com");
                Dialogs.Get<CheckBox>(form, "chkMigrateSpecificData").Checked = true;
                // Only the date parts count: "Calendar 3" ends at 01:00 on 3 March, before noon.
                Dialogs.Get<DateTimePicker>(form, "dtpFromDate").Value = new DateTime(2024, 3, 3, 12, 0, 0);
                Dialogs.Get<DateTimePicker>(form, "dtpToDate").Value = new DateTime(2024, 3, 5);
            });
            Assert.Equal(new[] { "Calendar 3", "Calendar 4", "Calendar 5" }, Subjects(Mailbox(data, "alice@example.com"), "Calendar"));
        }
    }

    [Fact]
    public void BrowseSkipsRowsWithoutAtAndStopsAtARowWithoutAMailbox()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string csv = data.Csv("users.csv", "PST file,Mailbox", "c@x.pst,carol@example.com", "no at sign,dave@example.com", "e@x.pst", "f@x.pst,frank@example.com");
            string[] rows = null;
            MailboxExportTests.Server(data, dialogs);
            dialogs.On<ExchangeExportForm>(form =>
            {
                Browse(dialogs, form, csv);
                rows = Users(form).Items.Cast<ListViewItem>().Select(i => i.Text + " > " + i.SubItems[1].Text).ToArray();
                form.Close();
            });
            MainForm main = new MainForm();
            main.Show();
            main.btnMigrate.PerformClick();
            main.Close();
            Assert.Equal(new[] { "c@x.pst > carol@example.com" }, rows);
            Assert.Equal(new[] { new IndexOutOfRangeException().Message }, dialogs.Messages);
        }
    }

    [Fact]
    public void AMissingPstFileIsReportedAndCancelStopsTheMigration()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string gone = data.PathOf("gone@example.com.pst");
            List<Exception> errors = new List<Exception>();
            dialogs.On<MigrationForm>(CancelWhenDone(errors));
            Migrate(data, dialogs, data.Csv("users.csv", gone + ",alice@example.com"), form => Choose(form, true, false, "alice@example.com"));
            Assert.Equal(new Exception[] { null }, errors);
            Assert.Equal(3, dialogs.Messages.Count);
            Assert.Contains(gone, dialogs.Messages[0]);
            Assert.Equal("Network Connection is Slow. PST to Exchange Server Migration process suspended.", dialogs.Messages[1]);
            Assert.Equal("Migration stopped and removing uploaded users.", dialogs.Messages[2]);
            Assert.Null(Mailbox(data, "alice@example.com"));
            Assert.Contains("Migration Process Completed.", Log(data));
        }
    }

    /// <summary>
    /// The migration window, shown here by itself with ten files to keep its worker busy: Start/Pause
    /// suspends the worker, and Cancel resumes and aborts it before it reaches the last mailbox.
    /// </summary>
    [Fact]
    public void CancelStopsAPausedMigration()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:1", "Calendar:20:IPF.Appointment");
            List<ImportRecord> records = new List<ImportRecord>();
            for (int i = 0; i < 10; i++)
            {
                records.Add(new ImportRecord());
                records[i].SetKey(alice);
                records[i].SetValue("user" + i + "@example.com");
            }
            IEWSClient client = EWSClient.GetEWSClient(MailboxExportTests.Server(data, dialogs), "user@example.com", "secret");
            Thread worker = null;
            dialogs.On<MigrationForm>(form =>
            {
                worker = Dialogs.Get<Thread>(form, "mainthread");
                Dialogs.Click(form, "btnStart");
                Dialogs.WaitFor(() => (worker.ThreadState & ThreadState.Suspended) != 0);
                Dialogs.Click(form, "btnCancel");
            });
            using (MigrationForm migration = new MigrationForm(client, records, true, true, string.Empty, false, DateTime.Now, DateTime.Now, false, string.Empty, true, false, false))
            {
                Assert.Equal(DialogResult.Abort, migration.ShowDialog());
            }
            Dialogs.WaitFor(() => !worker.IsAlive, 10);
            Assert.Null(Mailbox(data, "user9@example.com"));
        }
    }

    /// <summary>
    /// The whole-file branches copy the folders below a folder of a hidden name in the file's second
    /// top folder (built here under its placeholder). By nickname into a named folder, each goes below
    /// Archive\(file)_(date), appointments and contacts saved and loaded again; by e-mail with split
    /// calendars, below a folder of a hidden name in the signed-in mailbox, but appointments go to the
    /// target mailbox's calendar.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheWholeFileBranchesCopyAppointmentsAndContacts(bool split)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:1", "Calendar:2:IPF.Appointment", "Contacts:2:IPF.Contact");
            XDocument xml = XDocument.Load(alice);
            XElement[] typed = xml.Root.Element("folder").Elements().Skip(1).ToArray();
            typed.Remove();
            xml.Root.Element("folder").Add(new XElement("folder", new XAttribute("name", "Top"), new XElement("folder", new XAttribute("name", StringDecoder.Decode(1391294880)), typed)));
            xml.Save(alice);
            Directory.CreateDirectory(data.PathOf("server"));
            data.Pst(Path.Combine("server", "user@example.com"), StringDecoder.Decode(1391286630) + ":0");
            Migrate(data, dialogs, data.Csv("users.csv", alice + ",alice@example.com"), form =>
            {
                Choose(form, false, false, "alice@example.com");
                Dialogs.Get<RadioButton>(form, split ? "rdoEmail" : "rdoNickName").Checked = true;
                Dialogs.Get<CheckBox>(form, "chkNickName").Checked = !split;
                Dialogs.Get<TextBox>(form, "txtNickName").Text = "Archive";
                Dialogs.Get<CheckBox>(form, "chkItemNotFound").Checked = split;
            });
            Assert.Equal(new[] { "1. Do you wish to open log file?" }, dialogs.Messages);
            FolderInfo copy = Mailbox(data, split ? "user@example.com" : "alice@example.com").RootFolder.GetSubFolder(split ? StringDecoder.Decode(1391286630) : "Archive").GetSubFolders().Single();
            Assert.Equal(new[] { "Contacts 1", "Contacts 2" }, copy.GetSubFolder("Contacts").EnumerateMapiMessages().Select(m => m.Subject));
            FolderInfo calendar = split ? Mailbox(data, "alice@example.com").RootFolder.GetSubFolder("Calendar") : copy.GetSubFolder("Calendar");
            Assert.Equal(new[] { "Calendar 1", "Calendar 2" }, calendar.EnumerateMapiMessages().Select(m => m.Subject));
        }
    }

    /// <summary>
    /// Import... hands the open file and the signed-in mailbox to the import window, which starts
    /// on Load, asks the welcome dialog from its worker and closes itself when done, and the main
    /// window reports the count of files imported. With the
    /// default folders each top-level folder goes to the mailbox folder of its name, made when
    /// missing, subfolders below it, at most twenty items a folder on the trial. A folder named as
    /// the drafts folder goes to the mailbox's Drafts; one named as the tasks folder gives tasks
    /// only. Hide pauses the running import and a second click resumes it.
    /// </summary>
    [Fact]
    public void ImportCopiesTheOpenFileIntoTheSignedInMailbox()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string drafts = StringDecoder.Decode(1391290306);
            string source = data.Pst("source", "Inbox:25", "Projects:3", "Calendar:2:IPF.Appointment", drafts + ":1:IPF.Task");
            using (PersonalStorage pst = ExportTests.Load(source))
            {
                FolderInfo projects = pst.RootFolder.GetSubFolder("Projects");
                projects.AddSubFolder("Alpha").AddMessage(projects.EnumerateMapiMessages().First());
                FolderInfo draft = pst.RootFolder.GetSubFolder(drafts);
                draft.AddSubFolder(StringDecoder.Decode(1391295320)).AddMessage(draft.EnumerateMapiMessages().First());
            }
            MainForm main = ExportTests.Open(source);
            MailboxExportTests.Server(data, dialogs);
            ManualResetEvent shown = new ManualResetEvent(false);
            bool paused = false;
            Exception error = null;
            dialogs.On<ExchangeImportForm>(form =>
            {
                shown.Set();
                Button hide = Dialogs.Get<Button>(form, "btnhide");
                // Once the record has started; the worker then waits for this thread.
                Dialogs.WaitFor(() => hide.Text != "Hide");
                try
                {
                    hide.PerformClick();
                    paused = (Dialogs.Get<Thread>(form, "workerThread").ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0;
                    hide.PerformClick();
                }
                catch (ThreadStateException e)
                {
                    error = e;
                }
            }).On<WelcomeDialog>(form =>
            {
                shown.WaitOne();
                Dialogs.Click(form, "continueButton");
            });
            main.btnImport.PerformClick();
            main.Close();
            PersonalStorage mailbox = Mailbox(data, "user@example.com");
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "Inbox " + i), Subjects(mailbox, "Inbox"));
            Assert.Equal(new[] { "Projects 1", "Projects 2", "Projects 3" }, Subjects(mailbox, "Projects"));
            Assert.Equal(new[] { "Projects 1" }, mailbox.RootFolder.GetSubFolder("Projects").GetSubFolder("Alpha").EnumerateMapiMessages().Select(m => m.Subject));
            Assert.Equal(new[] { "Calendar 1", "Calendar 2" }, Subjects(mailbox, "Calendar"));
            Assert.Equal(new[] { drafts + " 1" }, Subjects(mailbox, "Drafts"));
            Assert.Equal(new[] { drafts + " 1" }, Subjects(mailbox, "Tasks"));
            Assert.Null(mailbox.RootFolder.GetSubFolder(drafts));
            Assert.False(mailbox.RootFolder.GetSubFolder("Drafts").HasSubFolders);
            Assert.Null(error);
            Assert.True(paused);
            Assert.Equal(new[] { "1 file(s) imported into user@example.com." }, dialogs.Messages);
            Assert.Contains("WelcomeDialog", dialogs.Shown);
        }
    }

    /// <summary>Activate in the welcome dialog ends the import's worker; Hide then leaves it alone.</summary>
    [Fact]
    public void HideAfterActivateInTheWelcomeDialogDoesNotThrow()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            MainForm main = ExportTests.Open(data.Pst("source", "Inbox:2"));
            MailboxExportTests.Server(data, dialogs);
            Exception error = null;
            dialogs.On<WelcomeDialog>(form => Dialogs.Click(form, "activateButton")).On<ActivationForm>(form => form.Close()).On<ExchangeImportForm>(form =>
            {
                Dialogs.WaitFor(() => !Dialogs.Get<Thread>(form, "workerThread").IsAlive);
                try
                {
                    Dialogs.Click(form, "btnhide");
                    Dialogs.Click(form, "btnhide");
                }
                catch (ThreadStateException e)
                {
                    error = e;
                }
                form.Close();
            });
            main.btnImport.PerformClick();
            main.Close();
            Assert.Null(error);
            Assert.Null(Mailbox(data, "user@example.com"));
        }
    }
}
