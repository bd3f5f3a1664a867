using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The licence windows on the licensing stand-in, which refuses every request: each request runs
/// on a worker thread and ends in the refusal, and the trial paths go on.
/// </summary>
public class LicenceTests
{
    private const string Refusal = "The licence server refused the request (licensing stand-in).";

    /// <summary>Opens Activate... in the main window and answers the activation window.</summary>
    private static void Activate(Dialogs dialogs, System.Action<ActivationForm> answer)
    {
        dialogs.On<ActivationForm>(form =>
        {
            answer(form);
            form.Close();
        });
        MainForm main = new MainForm();
        main.Show();
        main.btnActivate.PerformClick();
        main.Close();
    }

    [Fact]
    public void TheTrialButtonShowsTheRefusalAndCanBeTriedAgain()
    {
        using (Dialogs dialogs = new Dialogs())
        {
            Activate(dialogs, form =>
            {
                form.TrialButton.PerformClick();
                Dialogs.WaitFor(() => dialogs.Messages.Count == 1 && form.TrialButton.Enabled && !form.UseWaitCursor);
            });
            Assert.EndsWith(Refusal, dialogs.Messages.Single());
        }
    }

    /// <summary>
    /// The serial box starts visible, so the serial button's first click sends the typed serial:
    /// its refusal is a message, the status is back at its starting text, and the box is hidden. The
    /// next click, with the box hidden, tries hardware-ID activation, whose refusal only sets the
    /// status label and shows the box again.
    /// </summary>
    [Fact]
    public void TheSerialButtonSendsTheTypedSerialThenTriesTheHardwareId()
    {
        using (Dialogs dialogs = new Dialogs())
        {
            bool[] serialBox = new bool[3];
            string status = null;
            string refusedStatus = null;
            Activate(dialogs, form =>
            {
                serialBox[0] = form.SerialTextBox.Visible;
                form.SerialTextBox.Text = "ABCD-1234";
                form.SerialButton.PerformClick();
                Dialogs.WaitFor(() => dialogs.Messages.Count == 1 && form.SerialButton.Enabled);
                serialBox[1] = form.SerialTextBox.Visible;
                refusedStatus = form.SerialStatusLabel.Text;
                form.SerialButton.PerformClick();
                Dialogs.WaitFor(() => form.SerialTextBox.Visible && form.SerialButton.Enabled);
                serialBox[2] = form.SerialTextBox.Visible;
                status = form.SerialStatusLabel.Text;
            });
            Assert.Equal(new[] { true, false, true }, serialBox);
            Assert.EndsWith(Refusal, dialogs.Messages.Single());
            Assert.Equal(StringDecoder.Decode(1391291864), refusedStatus);
            Assert.Equal(StringDecoder.Decode(1391291760), status);
        }
    }

    /// <summary>
    /// The stand-in never asks for the activation dialog, so it is made as the code makes it; it
    /// shows this machine's hardware id, the same each time, and Register shows the refusal.
    /// </summary>
    [Fact]
    public void TheActivationDialogShowsTheHardwareIdAndRegisterShowsTheRefusal()
    {
        using (Dialogs dialogs = new Dialogs())
        {
            List<string> ids = new List<string>();
            dialogs.On<ActivationDialog>(form =>
            {
                ids.Add(form.HardwareIdBox.Text);
                form.LicenseKeyBox.Text = "KEY";
                form.RegisterButton.PerformClick();
                Dialogs.WaitFor(() => dialogs.Messages.Count == ids.Count && form.RegisterButton.Enabled);
                Dialogs.Click(form, "CancelButton");
            });
            Assert.Equal(DialogResult.Cancel, new ActivationDialog().ShowDialog());
            Assert.Equal(DialogResult.Cancel, new ActivationDialog().ShowDialog());
            Assert.NotEmpty(ids[0]);
            Assert.Equal(ids[0], ids[1]);
            Assert.Equal(2, dialogs.Messages.Count(m => m.EndsWith(Refusal)));
        }
    }

    /// <summary>
    /// The welcome dialog before a trial job: Continue lets the job run; Activate opens the
    /// activation window instead and the job does not run.
    /// </summary>
    [Theory]
    [InlineData("continueButton", true)]
    [InlineData("activateButton", false)]
    public void TheWelcomeDialogContinuesTheTrialOrOpensActivation(string button, bool migrated)
    {
        using (TestData data = new TestData())
        using (Dialogs dialogs = new Dialogs())
        {
            string alice = data.Pst("alice@example.com", "Inbox:1", "Calendar:2:IPF.Appointment");
            dialogs.On<ActivationForm>(form => form.Close());
            MigrationTests.Migrate(data, dialogs, data.Csv("users.csv", alice + ",alice@example.com"),
                form => MigrationTests.Choose(form, true, false, "alice@example.com"),
                form => Dialogs.Click(form, button));
            Assert.Equal(!migrated, dialogs.Shown.Contains("ActivationForm"));
            Assert.Equal(migrated, MigrationTests.Mailbox(data, "alice@example.com") != null);
            Assert.Equal(migrated ? new[] { "1. Do you wish to open log file?" } : new string[0], dialogs.Messages);
        }
    }
}
