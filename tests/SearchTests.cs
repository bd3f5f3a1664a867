/*
 * Tests of the search window opened by Search... in the main window, each built on InSearchWindow,
 * which registers the test's answer for PstMailSearchForm, clicks the button and rethrows any
 * failure once both windows are closed. Search checks folders, clicks searchBtn and polls the
 * shared message list of Dialogs until a new report arrives, while Hits reads the listed subjects
 * back. Mailbox and Edit rewrite the generated XML file to give messages the recipients and
 * senders the criteria need. Upload goes through the welcome dialog into a mailbox file under the
 * folder that MailboxExportTests.Server returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml;
using Aspose.Email.Storage.Pst;
using Xunit;

/// <summary>The search window (Search... in the main window): criteria, viewing, saving and uploading hits.</summary>
public class SearchTests
{
    /// <summary>
    /// Opens the file in the main window, clicks Search... and runs the answer in the search window;
    /// the window is closed afterwards and a failure inside the answer fails the test.
    /// </summary>
    private static void InSearchWindow(string pst, Dialogs dialogs, Action<PstMailSearchForm> answer)
    {
        MainForm main = ExportTests.Open(pst);
        Exception error = null;
        dialogs.On<PstMailSearchForm>(form =>
        {
            // The failure is caught rather than let through so that form.Close below still runs;
            // it is rethrown only after the main window has been closed too.
            try
            {
                answer(form);
            }
            catch (Exception e)
            {
                error = e;
            }
            form.Close();
        });
        main.btnSearch.PerformClick();
        main.Close();
        if (error != null)
        {
            // ExceptionDispatchInfo keeps the original stack trace, so the test reports where
            // inside the answer it failed.
            ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    private static int MessageCount(Dialogs dialogs)
    {
        // Search polls this count while the search is running, so the list is read under a lock on
        // itself.
        lock (dialogs.Messages)
        {
            return dialogs.Messages.Count;
        }
    }

    private static string LastMessage(Dialogs dialogs)
    {
        lock (dialogs.Messages)
        {
            return dialogs.Messages.Last();
        }
    }

    /// <summary>Checks the given folders (the root when none), clicks Search and waits for its closing message.</summary>
    private static string Search(PstMailSearchForm form, Dialogs dialogs, params string[] folders)
    {
        TreeNode root = Dialogs.Get<TreeView>(form, "treeView1").Nodes[0];
        // With no names, only the root node is checked. Otherwise each name is looked up as a node
        // key under the root, and a name with no such key gives null, so the Checked assignment
        // throws.
        foreach (TreeNode node in folders.Length == 0 ? new[] { root } : folders.Select(f => root.Nodes[f]))
        {
            node.Checked = true;
        }
        // The count is taken before the click so that the wait ends on the report of this search
        // rather than an earlier one; that report is then the last message.
        int before = MessageCount(dialogs);
        Dialogs.Click(form, "searchBtn");
        Dialogs.WaitFor(() => MessageCount(dialogs) > before);
        return LastMessage(dialogs);
    }

    /// <summary>The subjects of the listed hits, in list order.</summary>
    private static string[] Hits(PstMailSearchForm form)
    {
        return Dialogs.Get<ListView>(form, "listView").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
    }

    /// <summary>Edits the message with the given subject in a stand-in file.</summary>
    private static void Edit(string pst, string subject, Action<XmlElement> edit)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(pst);
        // The XPath matches the subject exactly, so "Inbox 1" does not pick up "Inbox 10". When
        // nothing matches, edit gets null.
        edit((XmlElement)doc.SelectSingleNode("//message[@subject='" + subject + "']"));
        doc.Save(pst);
    }

    /// <summary>
    /// Inbox 1..3 (1..3 March) and Projects 1..2 (1..2 March); the second of each has an attachment;
    /// Inbox 1 goes to Dave, Projects 1 comes from Carol, Projects 2 from carol@example.com with no name.
    /// </summary>
    private static string Mailbox(TestData data)
    {
        string pst = data.Pst("source", "Inbox:3", "Projects:2");
        // Inbox 1's first recipient is named Dave, and the receiver search for DAVE still has to
        // find it regardless of case.
        Edit(pst, "Inbox 1", m => ((XmlElement)m.SelectSingleNode("to")).SetAttribute("name", "Dave"));
        Edit(pst, "Projects 1", m => m.SetAttribute("senderName", "Carol"));
        Edit(pst, "Projects 2", m =>
        {
            // Projects 2 keeps no sender name, so the sender search for carol can reach it only
            // through this address.
            m.RemoveAttribute("senderName");
            m.SetAttribute("senderEmail", "carol@example.com");
        });
        return pst;
    }

    /// <summary>Each criterion lists its hits from the checked folders (all, or the one named) and reports their count.</summary>
    [Theory]
    [InlineData("rdo_SendTo", "txt_Receiver", "DAVE", "Inbox 1")]
    [InlineData("rdo_Sender", "txt_Sender", "carol", "Projects 1,Projects 2")]
    [InlineData("rdo_Subject", "txt_Subject", "INBOX", "Inbox 1,Inbox 2,Inbox 3")]
    [InlineData("rdo_Subject", "txt_Subject", "2", "Projects 2", "Projects")]
    [InlineData("rdo_Subject", "txt_Subject", "nothing like it", "")]
    [InlineData("rdo_DateStart", "DateBefore", "2024-03-02T12:00", "Inbox 1,Inbox 2,Projects 1,Projects 2")]
    [InlineData("rdo_DateEnd", "DateAfter", "2024-03-01T12:00", "Inbox 2,Inbox 3,Projects 2")]
    [InlineData("rdo_DateEq", "DateIs", "2024-03-03T23:30", "Inbox 3")]
    [InlineData("rdo_Attach", null, null, "Inbox 2,Projects 2")]
    public void EachCriterionListsTheMatchingMessagesAndTheirCount(string option, string field, string value, string expected, string folder = null)
    {
        // Worked cases from the data: a before-date of 12:00 on 2 March keeps messages of 1 and 2
        // March. An after-date of 12:00 on 1 March keeps 2 and 3 March. An exact date of 23:30 on
        // 3 March still matches Inbox 3, so that option compares the day, not the time. Subject 2
        // limited to Projects skips Inbox 2.
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] hits = null;
            string report = null;
            InSearchWindow(Mailbox(data), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, option).Checked = true;
                // Text criteria are told apart by the txt prefix of the field name, and the others
                // set a date picker. The attachment option has no field and sets nothing.
                if (field != null && field.StartsWith("txt"))
                {
                    Dialogs.Get<TextBox>(form, field).Text = value;
                }
                else if (field != null)
                {
                    Dialogs.Get<DateTimePicker>(form, field).Value = DateTime.Parse(value);
                }
                report = folder == null ? Search(form, dialogs) : Search(form, dialogs, folder);
                hits = Hits(form);
            });
            // RemoveEmptyEntries turns an empty expectation into no hits, which selects the no-hit
            // report below.
            string[] wanted = expected.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(wanted, hits);
            // With hits, the report is the count written in front of the text that
            // StringDecoder.auj gives for that number; for three hits, it is 3 followed by that
            // text.
            Assert.Equal(wanted.Length == 0 ? StringDecoder.auj(1391272170) : wanted.Length + StringDecoder.auj(1391272129), report);
        }
    }

    /// <summary>A subfolder's hits are listed once, by the search of its own node.</summary>
    [Fact]
    public void ASubfolderIsSearchedOnce()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string pst = data.Pst("source", "Inbox:1", "Sub:2");
            XmlDocument doc = new XmlDocument();
            doc.Load(pst);
            // AppendChild on a node already in the document moves it, so Sub is now nested under
            // Inbox, one level below the root that Search checks. The subject Sub matches only Sub
            // 1 and Sub 2.
            doc.SelectSingleNode("//folder[@name='Inbox']").AppendChild(doc.SelectSingleNode("//folder[@name='Sub']"));
            doc.Save(pst);
            string[] hits = null;
            InSearchWindow(pst, dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Subject").Checked = true;
                Dialogs.Get<TextBox>(form, "txt_Subject").Text = "Sub";
                Search(form, dialogs);
                hits = Hits(form);
            });
            Assert.Equal(new[] { "Sub 1", "Sub 2" }, hits);
        }
    }

    /// <summary>A second click on Search while a search runs starts no second search.</summary>
    [Fact]
    public void ClickingSearchDuringASearchListsEachHitOnce()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] hits = null;
            InSearchWindow(data.Pst("source", "Inbox:3"), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Subject").Checked = true;
                Dialogs.Get<TextBox>(form, "txt_Subject").Text = "Inbox";
                Dialogs.Get<TreeView>(form, "treeView1").Nodes[0].Checked = true;
                // The second click comes straight after the first, while the first search may
                // still be running.
                Dialogs.Click(form, "searchBtn");
                Dialogs.Click(form, "searchBtn");
                Dialogs.WaitFor(() => MessageCount(dialogs) > 0);
                // After the first report, the test waits one more second so that a second search,
                // had one started, would have time to add rows and another report.
                DateTime end = DateTime.Now.AddSeconds(1);
                Dialogs.WaitFor(() => DateTime.Now > end);
                hits = Hits(form);
            });
            Assert.Equal(new[] { "Inbox 1", "Inbox 2", "Inbox 3" }, hits);
            // Exactly one report is allowed, the one for three hits.
            Assert.Equal(new[] { 3 + StringDecoder.auj(1391272129) }, dialogs.Messages);
        }
    }

    /// <summary>Reset empties the criteria and the list and unchecks the folders.</summary>
    [Fact]
    public void ResetClearsTheCriteriaTheHitsAndTheCheckedFolders()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            int hits = 0;
            string[] afterReset = null;
            string text = null;
            bool anyChecked = true;
            InSearchWindow(data.Pst("source", "Inbox:2", "Projects:2"), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Subject").Checked = true;
                Dialogs.Get<TextBox>(form, "txt_Subject").Text = "2";
                Search(form, dialogs);
                hits = Hits(form).Length;
                Dialogs.Click(form, "resetBtn");
                afterReset = Hits(form);
                text = Dialogs.Get<TextBox>(form, "txt_Subject").Text;
                TreeNode root = Dialogs.Get<TreeView>(form, "treeView1").Nodes[0];
                // Only the root and its direct children are looked at.
                anyChecked = root.Checked || root.Nodes.Cast<TreeNode>().Any(n => n.Checked);
            });
            Assert.Equal(2, hits);
            Assert.Empty(afterReset);
            Assert.Equal(string.Empty, text);
            Assert.False(anyChecked);
        }
    }

    /// <summary>A search with no criterion, or with no folder checked, is refused with its message and lists nothing.</summary>
    [Theory]
    [InlineData("", true, 1391272029)]
    [InlineData("Inbox", false, 1391272054)]
    public void SearchIsRefusedWithoutCriteriaOrCheckedFolder(string subject, bool checkFolder, int message)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] hits = null;
            InSearchWindow(data.Pst("source", "Inbox:2"), dialogs, form =>
            {
                // The first case leaves the subject empty with the root checked; the second gives
                // a subject but checks no folder. Each expects, as the only message, the text
                // StringDecoder.auj gives for its number.
                Dialogs.Get<RadioButton>(form, "rdo_Subject").Checked = true;
                Dialogs.Get<TextBox>(form, "txt_Subject").Text = subject;
                Dialogs.Get<TreeView>(form, "treeView1").Nodes[0].Checked = checkFolder;
                Dialogs.Click(form, "searchBtn");
                Dialogs.WaitFor(() => MessageCount(dialogs) > 0);
                hits = Hits(form);
            });
            Assert.Equal(new[] { StringDecoder.auj(message) }, dialogs.Messages);
            Assert.Empty(hits);
        }
    }

    private static void DoubleClick(PstMailSearchForm form)
    {
        // The handler is private, so it is found by name through reflection and called with the
        // list as sender and a two-click left-button event. If it were renamed, GetMethod would
        // return null and the test would fail.
        typeof(PstMailSearchForm).GetMethod("listView_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(form, new object[] { Dialogs.Get<ListView>(form, "listView"), new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
    }

    [Fact]
    public void DoubleClickingAHitShowsTheMessage()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] shown = null;
            // The viewer handler is registered before the search window opens, because the viewer
            // appears while the answer runs.
            dialogs.On<MessageViewerForm>(viewer =>
            {
                shown = new[] { viewer.txtFrom.Text, viewer.txtTo.Text, viewer.txtSubject.Text, viewer.txtDate.Text, viewer.txtBody.Text };
                viewer.Close();
            });
            InSearchWindow(data.Pst("source", "Inbox:3"), dialogs, form =>
            {
                // Only the second message of Inbox:3 has an attachment, so the one hit, Items[0],
                // is Inbox 2.
                Dialogs.Get<RadioButton>(form, "rdo_Attach").Checked = true;
                Search(form, dialogs);
                Dialogs.Get<ListView>(form, "listView").Items[0].Selected = true;
                DoubleClick(form);
            });
            // The expected date goes through DateTime.ToString, so it follows the current
            // culture's format.
            Assert.Equal(new[] { "Alice <alice@example.com>", "Bob", "Inbox 2", new DateTime(2024, 3, 2).ToString(), "Body of Inbox 2" }, shown);
        }
    }

    [Fact]
    public void DoubleClickingWithNoRowSelectedOnlyTellsTheUser()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            InSearchWindow(data.Pst("source", "Inbox:2"), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Attach").Checked = true;
                Search(form, dialogs);
                DoubleClick(form);
            });
            // No row was selected, so the message is all that is expected, and no viewer may
            // appear in dialogs.Shown.
            Assert.Equal(StringDecoder.auj(1391296113), dialogs.Messages.Last());
            Assert.DoesNotContain("MessageViewerForm", dialogs.Shown);
        }
    }

    /// <summary>Without a licence each Save as ... item of the list's menu opens the activation window and writes nothing.</summary>
    [Theory]
    [InlineData("Save as MSG")]
    [InlineData("Save as EML")]
    [InlineData("Save as TXT")]
    [InlineData("Save as HTML")]
    [InlineData("Save as MHTML")]
    public void SavingAHitWithoutALicenceOpensTheActivationWindow(string item)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            dialogs.On<ActivationForm>(activation => activation.Close());
            InSearchWindow(data.Pst("source", "Inbox:2"), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Attach").Checked = true;
                Search(form, dialogs);
                ListView list = Dialogs.Get<ListView>(form, "listView");
                list.Items[0].Selected = true;
                list.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            });
            Assert.Equal(new[] { "PstMailSearchForm", "ActivationForm" }, dialogs.Shown);
            // The only file anywhere under the test folder is still the source, so the activation
            // path wrote nothing.
            Assert.Equal(new[] { data.PathOf("source.pst") }, Directory.GetFiles(data.Folder, "*", SearchOption.AllDirectories));
        }
    }

    /// <summary>
    /// Searches Inbox:25 by subject, checks the given rows (all with the header box when none),
    /// and uploads them on the trial path into the stand-in mailbox; returns what its Inbox holds.
    /// </summary>
    private static string[] Upload(TestData data, Dialogs dialogs, params int[] rows)
    {
        string server = MailboxExportTests.Server(data, dialogs);
        dialogs.On<WelcomeDialog>(welcome => Dialogs.Click(welcome, "continueButton"));
        InSearchWindow(data.Pst("source", "Inbox:25"), dialogs, form =>
        {
            Dialogs.Get<RadioButton>(form, "rdo_Subject").Checked = true;
            // Lower-case inbox matches all 25 subjects, so the list holds Inbox 1 to 25 in that
            // order.
            Dialogs.Get<TextBox>(form, "txt_Subject").Text = "inbox";
            Search(form, dialogs);
            // With no rows given, the header box searchAll checks every row instead.
            if (rows.Length == 0)
            {
                Dialogs.Get<CheckBox>(form, "searchAll").Checked = true;
            }
            foreach (int row in rows)
            {
                // Rows are zero-based list positions: row 1 is Inbox 2 and row 23 is Inbox 24.
                Dialogs.Get<ListView>(form, "listView").Items[row].Checked = true;
            }
            Dialogs.Click(form, "convertBtn");
        });
        // The welcome dialog is passed with continue and the login form opens next; no other
        // window may appear.
        Assert.Equal(new[] { "PstMailSearchForm", "WelcomeDialog", "ExchangeLoginForm" }, dialogs.Shown);
        PersonalStorage mailbox = ExportTests.Load(Path.Combine(server, "user@example.com.pst"));
        return mailbox.GetPredefinedFolder(StandardIpmFolder.Inbox).EnumerateMapiMessages().Select(m => m.Subject).ToArray();
    }

    [Fact]
    public void UploadingEveryHitOnTheTrialStopsAtTwenty()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] inbox = Upload(data, dialogs);
            // All 25 rows are checked, but the trial uploads only the first 20 in list order.
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "Inbox " + i), inbox);
            Assert.Equal("20 message(s) uploaded to the Inbox. The trial version uploads at most 20 messages.", dialogs.Messages.Last());
        }
    }

    [Fact]
    public void UploadingTakesOnlyTheCheckedRows()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string[] inbox = Upload(data, dialogs, 1, 23);
            Assert.Equal(new[] { "Inbox 2", "Inbox 24" }, inbox);
            Assert.Equal("2 message(s) uploaded to the Inbox.", dialogs.Messages.Last());
        }
    }

    /// <summary>
    /// Upload is refused when no row is checked, and when a checked row has no hit behind it (a
    /// state the window's own buttons do not reach: the row is put in the list by the test).
    /// </summary>
    [Theory]
    [InlineData(false, 1391272178)]
    [InlineData(true, 1391272103)]
    public void UploadIsRefusedWithNothingCheckedOrNoHits(bool rowWithoutHit, int message)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            InSearchWindow(data.Pst("source", "Inbox:2"), dialogs, form =>
            {
                // In one case a hand-made row is checked while no search has run; in the other,
                // the attachment search lists Inbox 2 but no row is checked.
                if (rowWithoutHit)
                {
                    Dialogs.Get<ListView>(form, "listView").Items.Add("row").Checked = true;
                }
                else
                {
                    Dialogs.Get<RadioButton>(form, "rdo_Attach").Checked = true;
                    Search(form, dialogs);
                }
                Dialogs.Click(form, "convertBtn");
            });
            Assert.Equal(StringDecoder.auj(message), dialogs.Messages.Last());
            // Only the search window appears, because the refusal comes before the welcome dialog.
            Assert.Equal(new[] { "PstMailSearchForm" }, dialogs.Shown);
        }
    }

    [Fact]
    public void ChoosingActivateInTheWelcomeDialogUploadsNothing()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            // Activate in the welcome dialog leads to the activation window, which is closed at
            // once. No login window follows, so nothing is uploaded.
            dialogs.On<WelcomeDialog>(welcome => Dialogs.Click(welcome, "activateButton")).On<ActivationForm>(activation => activation.Close());
            InSearchWindow(data.Pst("source", "Inbox:2"), dialogs, form =>
            {
                Dialogs.Get<RadioButton>(form, "rdo_Attach").Checked = true;
                Search(form, dialogs);
                Dialogs.Get<CheckBox>(form, "searchAll").Checked = true;
                Dialogs.Click(form, "convertBtn");
            });
            Assert.Equal(new[] { "PstMailSearchForm", "WelcomeDialog", "ActivationForm" }, dialogs.Shown);
        }
    }
}
