/*
 * Drives the main window end to end. Open loads a generated mailbox file into MainForm, and Load
 * reads a written file back through PersonalStorage. The export tests register handlers for the
 * export window and the welcome dialog before clicking Export..., because that click is what
 * brings those windows up. ExportAll then fixes the new-file options and checks the result: the
 * trial caps each folder at twenty messages, and the date filter keeps only messages inside its
 * range.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

public class ExportTests
{
    /// <summary>
    /// FromStream reads the whole XML document before returning, so the storage stays usable after
    /// the using block closes the stream. Its Path is this file, but nothing is written back unless
    /// it is changed.
    /// </summary>
    internal static PersonalStorage Load(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return PersonalStorage.FromStream(stream);
        }
    }

    internal static MainForm Open(string pst)
    {
        MainForm main = new MainForm();
        main.Show();
        main.OpenFile(pst);
        return main;
    }

    [Fact]
    public void OpeningAFileShowsItsFoldersInTheTree()
    {
        using (TestData data = new TestData())
        {
            MainForm main = Open(data.Pst("source", "Inbox:2", "Projects:1"));
            TreeNode root = main.treeFolders.Nodes[0];
            PersonalStorage storage = Load(data.PathOf("source.pst"));
            Assert.Equal(new[] { "Inbox", "Projects" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Node keys equal the folder names, so a folder's node can be found with Nodes[name].
            Assert.Equal(root.Nodes.Cast<TreeNode>().Select(n => n.Name), root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Each node's Tag carries the folder's entry id, compared here with the id read back
            // from the same file.
            Assert.Equal(storage.RootFolder.GetSubFolder("Projects").EntryIdString, root.Nodes[1].Tag);
            Assert.True(main.btnExport.Enabled && main.btnSearch.Enabled && main.btnImport.Enabled);
            main.Close();
        }
    }

    /// <summary>Runs Export... in the main window on the trial path; setUp fills PstExportForm before Process.</summary>
    internal static void Export(TestData data, Dialogs dialogs, Action<PstExportForm> setUp, params string[] folders)
    {
        MainForm main = ExportTests.Open(data.Pst("source", folders));
        dialogs.On<PstExportForm>(form =>
        {
            setUp(form);
            Dialogs.Click(form, "btnPublish");
            form.Close();
        }).On<WelcomeDialog>(form => Dialogs.Click(form, "continueButton"));
        main.btnExport.PerformClick();
        main.Close();
    }

    /// <summary>Runs Export... in the main window with every folder, on the trial path, into a new file.</summary>
    private static PersonalStorage ExportAll(TestData data, Action<PstExportForm> setUp, Dialogs dialogs)
    {
        string output = data.PathOf("out");
        Directory.CreateDirectory(output);
        Export(data, dialogs, form =>
        {
            Dialogs.Get<RadioButton>(form, "rbNewPst").Checked = true;
            Dialogs.Get<TextBox>(form, "txtCreateFolderPath").Text = output;
            Dialogs.Get<TextBox>(form, "txtLogPath").Text = data.PathOf("logs");
            setUp(form);
        }, "Inbox:25", "Projects:3");
        // Single fails unless the export produced exactly one .pst in the output folder.
        string written = Directory.GetFiles(output, "*.pst").Single();
        Assert.Contains("The process completed successfully.", dialogs.Messages);
        Assert.Single(Directory.GetFiles(data.PathOf("logs"), "*.txt", SearchOption.AllDirectories));
        return Load(written);
    }

    [Fact]
    public void ExportWithEveryFolderOnTheTrialCopiesAtMostTwentyMessagesAFolder()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            PersonalStorage written = ExportAll(data, form => { }, dialogs);
            // The source Inbox holds 25 messages, so the trial limit cuts it to 20, while
            // Projects, with only 3, stays whole.
            Assert.Equal(20, written.RootFolder.GetSubFolder("Inbox").ContentCount);
            Assert.Equal(3, written.RootFolder.GetSubFolder("Projects").ContentCount);
        }
    }

    [Fact]
    public void ExportWithTheDateFilterCopiesOnlyTheRange()
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            PersonalStorage written = ExportAll(data, form =>
            {
                Dialogs.Get<CheckBox>(form, "chkFilterDate").Checked = true;
                // Message n of a folder is dated n March, so 3 to 5 March keeps Inbox 3 to 5 and,
                // as Projects has only three messages, just Projects 3.
                Dialogs.Get<DateTimePicker>(form, "dtpFromDate").Value = new DateTime(2024, 3, 3);
                Dialogs.Get<DateTimePicker>(form, "dtpToDate").Value = new DateTime(2024, 3, 5);
            }, dialogs);
            Assert.Equal(new[] { "Inbox 3", "Inbox 4", "Inbox 5" }, written.RootFolder.GetSubFolder("Inbox").EnumerateMapiMessages().Select(m => m.Subject));
            Assert.Equal(new[] { "Projects 3" }, written.RootFolder.GetSubFolder("Projects").EnumerateMapiMessages().Select(m => m.Subject));
        }
    }
}
