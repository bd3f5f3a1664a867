using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Xunit;

/// <summary>Export... with manually checked folders, and export into a mailbox of the Exchange stand-in.</summary>
public class MailboxExportTests
{
    private const string Done = "The process completed successfully.";

    /// <summary>Chooses manual selection (which unchecks the whole tree) and checks the named folders ("Parent/Name" below the top).</summary>
    private static void Check(PstExportForm form, params string[] names)
    {
        Dialogs.Get<RadioButton>(form, "rbManual").Checked = true;
        TreeNode root = Dialogs.Get<TreeView>(form, "trPstFolders").Nodes[0];
        foreach (string name in names)
        {
            name.Split('/').Aggregate(root, (node, part) => node.Nodes[part]).Checked = true;
        }
    }

    /// <summary>
    /// Mailbox output with no log: checked null means auto-select (every folder), else manual with those
    /// folders checked; inbox picks "import to inbox" (rdbEml) over "import to root" (rdbMsg); a non-empty
    /// dest names the destination folder through that option's own box.
    /// </summary>
    private static Action<PstExportForm> ToMailbox(string[] checkedFolders, bool inbox, string dest, Action<PstExportForm> more = null)
    {
        return form =>
        {
            Dialogs.Get<CheckBox>(form, "chkLog").Checked = false;
            if (checkedFolders != null)
            {
                Check(form, checkedFolders);
            }
            Dialogs.Get<RadioButton>(form, inbox ? "rdbEml" : "rdbMsg").Checked = true;
            if (dest != "")
            {
                Dialogs.Get<CheckBox>(form, inbox ? "chkEML" : "chkMsg").Checked = true;
                Dialogs.Get<TextBox>(form, inbox ? "txtFilePath" : "txtEML").Text = dest;
            }
            if (more != null)
            {
                more(form);
            }
        };
    }

    /// <summary>Answers the login window with the stand-in server folder; then runs after (if any).</summary>
    internal static string Server(TestData data, Dialogs dialogs, Action<ExchangeLoginForm> after = null)
    {
        string server = data.PathOf("server");
        Directory.CreateDirectory(server);
        dialogs.On<ExchangeLoginForm>(login =>
        {
            login.txtServiceUrl.Text = server;
            login.txtMailbox.Text = "user@example.com";
            login.txtPassword.Text = "secret";
            login.btnOk.PerformClick();
            if (after != null)
            {
                after(login);
            }
        });
        return server;
    }

    /// <summary>Every mailbox folder holding messages, as "path=count", in name order.</summary>
    private static string Contents(PersonalStorage mailbox)
    {
        List<string> found = new List<string>();
        Action<FolderInfo, string> walk = null;
        walk = (folder, path) =>
        {
            foreach (FolderInfo sub in folder.GetSubFolders())
            {
                if (sub.ContentCount > 0)
                {
                    found.Add(path + sub.DisplayName + "=" + sub.ContentCount);
                }
                walk(sub, path + sub.DisplayName + "/");
            }
        };
        walk(mailbox.RootFolder, "");
        return string.Join(", ", found.OrderBy(s => s, StringComparer.Ordinal));
    }

    private static FolderInfo Folder(PersonalStorage mailbox, string path)
    {
        return path.Split('/').Aggregate(mailbox.RootFolder, (folder, name) => folder.GetSubFolder(name));
    }

    /// <summary>A checked folder under an unchecked parent goes to the new file's root, joining the copy of a checked folder of the same name.</summary>
    [Fact]
    public void ExportOfCheckedFoldersToANewFileCopiesOnlyThem()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string output = data.PathOf("out");
            Directory.CreateDirectory(output);
            ExportTests.Export(data, dialogs, form =>
            {
                Check(form, "Inbox", "Projects", "Old/Projects");
                Dialogs.Get<RadioButton>(form, "rbNewPst").Checked = true;
                Dialogs.Get<TextBox>(form, "txtCreateFolderPath").Text = output;
                Dialogs.Get<CheckBox>(form, "chkLog").Checked = false;
            }, "Inbox:25", "Projects:1", "Archive:1", "Old/Projects:2");
            Assert.Equal(new[] { Done }, dialogs.Messages);
            PersonalStorage written = ExportTests.Load(Directory.GetFiles(output, "source_*.pst").Single());
            Assert.Equal("Inbox=20, Projects=3", Contents(written));
            Assert.Equal(new[] { "Inbox", "Projects" }, written.RootFolder.GetSubFolders().Select(f => f.DisplayName));
        }
    }

    /// <summary>
    /// PstExportForm refuses before anything starts. With no folder checked the refusal is "Please select
    /// folder to export."; the later "Please select at least one folder to export." is never reached, as the
    /// same check has already returned.
    /// </summary>
    [Theory]
    [InlineData("chkMsg", "Please select Local Files to Save Attachments.")]
    [InlineData("chkEML", "Please select Local Files to Save Attachments.")]
    [InlineData("chkLog", "Please select Local Storage to save PST files.")]
    [InlineData("rbManual", "Please select folder to export.")]
    public void ExportRefusesAnIncompleteForm(string missing, string refusal)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string output = data.PathOf("out");
            Directory.CreateDirectory(output);
            ExportTests.Export(data, dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rbNewPst").Checked = true;
                Dialogs.Get<TextBox>(form, "txtCreateFolderPath").Text = output;
                Dialogs.Get<CheckBox>(form, "chkLog").Checked = missing == "chkLog";
                Dialogs.Get<RadioButton>(form, missing == "chkEML" ? "rdbEml" : "rdbMsg").Checked = true;
                Dialogs.Get<CheckBox>(form, "chkMsg").Checked = missing == "chkMsg";
                Dialogs.Get<CheckBox>(form, "chkEML").Checked = missing == "chkEML";
                Dialogs.Get<RadioButton>(form, "rbManual").Checked = missing == "rbManual";
            }, "Inbox:2");
            Assert.Equal(new[] { refusal }, dialogs.Messages);
            Assert.Equal(new[] { "PstExportForm" }, dialogs.Shown);
            Assert.Empty(Directory.GetFiles(output));
        }
    }

    /// <summary>
    /// Where the upload puts each folder, as the code decides it: auto-select maps the top folders onto
    /// the mailbox's folders of the same name (UploadFolder), and so does manual selection to the root
    /// (UploadCheckedFolderToMailbox); a named destination, and the
    /// inbox import, get a folder of the same name per source folder. Only checked folders go in manual
    /// mode, the trial stops each folder at 20, and read messages stay read.
    /// </summary>
    [Theory]
    [InlineData(false, false, "", "Archive=1, Deleted Items=1, Inbox=20, Projects=1")]
    [InlineData(false, false, "Imported", "Imported/Archive=1, Imported/Deleted Items=1, Imported/Inbox=20, Imported/Projects=1")]
    [InlineData(false, true, "", "Inbox/Archive=1, Inbox/Deleted Items=1, Inbox/Inbox=20, Inbox/Projects=1")]
    [InlineData(false, true, "Imported", "Inbox/Imported/Archive=1, Inbox/Imported/Deleted Items=1, Inbox/Imported/Inbox=20, Inbox/Imported/Projects=1")]
    [InlineData(true, false, "", "Deleted Items=1, Inbox=20, Projects=1")]
    [InlineData(true, false, "Imported", "Imported/Deleted Items=1, Imported/Inbox=20, Imported/Projects=1")]
    [InlineData(true, true, "", "Inbox/Deleted Items=1, Inbox/Inbox=20, Inbox/Projects=1")]
    [InlineData(true, true, "Imported", "Inbox/Imported/Deleted Items=1, Inbox/Imported/Inbox=20, Inbox/Imported/Projects=1")]
    public void ExportToAMailboxPutsTheFoldersWhereTheCodeSays(bool manual, bool inbox, string dest, string expected)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string server = Server(data, dialogs);
            ExportTests.Export(data, dialogs, ToMailbox(manual ? new[] { "Inbox", "Projects", "Deleted Items" } : null, inbox, dest), "Inbox:25", "Projects:1", "Archive:1", "Deleted Items:1");
            Assert.Equal(new[] { Done }, dialogs.Messages);
            PersonalStorage mailbox = ExportTests.Load(Path.Combine(server, "user@example.com.pst"));
            Assert.Equal(expected, Contents(mailbox));
            string inboxPath = expected.Split(new[] { ", " }, StringSplitOptions.None).Single(s => s.EndsWith("=20")).Split('=')[0];
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "Inbox " + i), Folder(mailbox, inboxPath).EnumerateMapiMessages().Select(m => m.Subject));
            Assert.All(Folder(mailbox, inboxPath).EnumerateMapiMessages(), m => Assert.Equal(MapiMessageFlags.MSGFLAG_READ, m.Flags & MapiMessageFlags.MSGFLAG_READ));
        }
    }

    /// <summary>The date range on the upload, once through each of the four upload methods.</summary>
    [Theory]
    [InlineData(false, false, "", "Inbox")]
    [InlineData(false, false, "Imported", "Imported/Inbox")]
    [InlineData(true, false, "", "Inbox")]
    [InlineData(true, true, "", "Inbox/Inbox")]
    public void ExportToAMailboxWithTheDateFilterUploadsOnlyTheRange(bool manual, bool inbox, string dest, string target)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string server = Server(data, dialogs);
            ExportTests.Export(data, dialogs, ToMailbox(manual ? new[] { "Inbox" } : null, inbox, dest, form =>
            {
                Dialogs.Get<CheckBox>(form, "chkFilterDate").Checked = true;
                Dialogs.Get<DateTimePicker>(form, "dtpFromDate").Value = new DateTime(2024, 3, 2);
                Dialogs.Get<DateTimePicker>(form, "dtpToDate").Value = new DateTime(2024, 3, 3);
            }), "Inbox:5");
            PersonalStorage mailbox = ExportTests.Load(Path.Combine(server, "user@example.com.pst"));
            Assert.Equal(target + "=2", Contents(mailbox));
            Assert.Equal(new[] { "Inbox 2", "Inbox 3" }, Folder(mailbox, target).EnumerateMapiMessages().Select(m => m.Subject));
        }
    }

    /// <summary>
    /// Calendar, contact, journal and note folders (their classes as the code names them) are saved
    /// and read back as mail, into a named folder (UploadCheckedFolder) and into the inbox
    /// (UploadCheckedFolderItems).
    /// </summary>
    [Theory]
    [InlineData(false, "Imported/")]
    [InlineData(true, "Inbox/")]
    public void ExportToAMailboxUploadsCalendarContactJournalAndNoteFolders(bool inbox, string target)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string server = Server(data, dialogs);
            ExportTests.Export(data, dialogs, ToMailbox(new[] { "Calendar", "Contacts", "Journal", "Notes" }, inbox, inbox ? "" : "Imported"),
                "Calendar:2:" + StringDecoder.Decode(1391286406) + ":IPM.Appointment", "Contacts:2:" + StringDecoder.Decode(1391286440) + ":IPM.Contact",
                "Journal:2:" + StringDecoder.Decode(1391286462) + ":IPM.Activity", "Notes:2:" + StringDecoder.Decode(1391287116) + ":IPM.StickyNote");
            Assert.Equal(new[] { Done }, dialogs.Messages);
            Assert.Equal(string.Format("{0}Calendar=2, {0}Contacts=2, {0}Journal=2, {0}Notes=2", target), Contents(ExportTests.Load(Path.Combine(server, "user@example.com.pst"))));
        }
    }

    /// <summary>A name box ticked under the other option (now disabled) neither blocks the export nor names its folder.</summary>
    [Theory]
    [InlineData("")]
    [InlineData("Old")]
    public void ExportToAMailboxTakesTheFolderNameOfTheChosenOption(string otherName)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string server = Server(data, dialogs);
            ExportTests.Export(data, dialogs, ToMailbox(new[] { "Inbox" }, true, "Imported", form =>
            {
                Dialogs.Get<RadioButton>(form, "rdbMsg").Checked = true;
                Dialogs.Get<CheckBox>(form, "chkMsg").Checked = true;
                Dialogs.Get<TextBox>(form, "txtEML").Text = otherName;
                Dialogs.Get<RadioButton>(form, "rdbEml").Checked = true;
            }), "Inbox:2");
            Assert.Equal(new[] { Done }, dialogs.Messages);
            Assert.Equal("Inbox/Imported/Inbox=2", Contents(ExportTests.Load(Path.Combine(server, "user@example.com.pst"))));
        }
    }

    /// <summary>Pause and then Cancel during an upload stop it and close the window.</summary>
    [Fact]
    public void ExportToAMailboxCanBeCancelledWhilePaused()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            Server(data, dialogs);
            Thread worker = null;
            dialogs.On<MailboxExportForm>(form =>
            {
                Dialogs.Click(form, "_buttonPause");
                worker = Dialogs.Get<Thread>(form, "_threadProcess");
                Dialogs.Click(form, "_buttonCancel");
            });
            ExportTests.Export(data, dialogs, ToMailbox(null, false, ""), Enumerable.Range(1, 10).Select(i => "Folder" + i + ":20").ToArray());
            Assert.Equal(new[] { "The process is canceled." }, dialogs.Messages);
            Assert.True(worker.Join(10000));
        }
    }

    [Fact]
    public void SigningInToAnUnreachableServerShowsTheErrorAndKeepsTheLoginOpen()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            bool stayedOpen = false;
            string[] messages = null;
            ExchangeLoginForm signIn = null;
            dialogs.On<ExchangeLoginForm>(login =>
            {
                signIn = login;
                login.txtServiceUrl.Text = data.PathOf("no-such-server");
                login.txtMailbox.Text = "user@example.com";
                login.txtPassword.Text = "secret";
                login.btnOk.PerformClick();
                lock (dialogs.Messages)
                {
                    messages = dialogs.Messages.ToArray();
                }
                stayedOpen = login.Visible && login.DialogResult == DialogResult.None;
                login.btnCancel.PerformClick();
            });
            ExportTests.Export(data, dialogs, ToMailbox(null, false, ""), "Inbox:2");
            Assert.Equal(new[] { "Unable to connect to the remote server" }, messages);
            Assert.True(stayedOpen);
            Assert.Equal(new[] { "Unable to connect to the remote server" }, dialogs.Messages);
            Assert.DoesNotContain("MailboxExportForm", dialogs.Shown);
            // Left to Mono's finalizer, a sign-in window is laid out after its parts are gone and ends the program.
            Assert.True(signIn.IsDisposed);
        }
    }

    /// <summary>
    /// The server's folder disappears after sign-in: the inbox import meets the unreachable server and
    /// shows ErrorDialog from the worker thread. After it, the manual export still closes with its
    /// success message; the auto-select export leaves the progress window open until the user closes it,
    /// and the network coming back or Pause on it meet no worker to resume or suspend.
    /// </summary>
    [Theory]
    [InlineData(true, Done)]
    [InlineData(false, "The process is canceled.")]
    public void ExportToAMailboxThatIsGoneShowsTheConnectionError(bool manual, string closing)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            bool shown = false;
            bool leftOpen = false;
            Exception thrown = null;
            string server = Server(data, dialogs, login => Directory.Delete(data.PathOf("server"), true));
            dialogs.On<ErrorDialog>(d =>
            {
                shown = true;
                d.btnOk.PerformClick();
            });
            if (!manual)
            {
                dialogs.On<MailboxExportForm>(form =>
                {
                    Dialogs.WaitFor(() => Dialogs.Get<Thread>(form, "_threadProcess") != null && !Dialogs.Get<Thread>(form, "_threadProcess").IsAlive);
                    leftOpen = form.Visible;
                    try
                    {
                        Dialogs.Network(form, "ChangeNetworkAvailability", true);
                        Dialogs.Click(form, "_buttonPause");
                    }
                    catch (Exception e)
                    {
                        thrown = e.InnerException ?? e;
                    }
                    form.Close();
                });
            }
            ExportTests.Export(data, dialogs, ToMailbox(manual ? new[] { "Inbox" } : null, true, ""), "Inbox:2");
            Assert.True(shown);
            Assert.Equal(!manual, leftOpen);
            Assert.Null(thrown);
            Assert.Equal(new[] { closing }, dialogs.Messages);
            Assert.False(Directory.Exists(server));
        }
    }
}
