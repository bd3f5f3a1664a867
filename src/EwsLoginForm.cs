/*
 * Does all of its work from the Shown event. It opens ExchangeLoginForm modally over itself and
 * takes the connected client. It then appends each message, converted to a MailMessage, to the
 * mailbox Inbox. At the end it sets DialogResult, Cancel when sign-in is abandoned and OK
 * otherwise, which closes the form when it was shown modally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;

/// <summary>Signs in through ExchangeLoginForm, then uploads the given messages to the mailbox's Inbox.</summary>
public sealed class EwsLoginForm : Form
{
    private bool trial;

    private List<MapiMessage> messages;

    internal Label lblStatus;

    internal ProgressBar prgUpload;

    public EwsLoginForm(bool trial, List<MapiMessage> messages)
    {
        InitializeComponent();
        this.trial = trial;
        this.messages = messages;
    }

    private void EwsLoginForm_Shown(object sender, EventArgs e)
    {
        IEWSClient client;
        using (ExchangeLoginForm login = new ExchangeLoginForm())
        {
            if (login.ShowDialog(this) != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            // The client is taken before the login form is disposed at the end of the using block.
            client = login.GetEwsClient();
        }
        // Runs on the UI thread; DoEvents keeps the window painted between messages. On the trial
        // path only the first 20 are tried, as on the program's other trial paths.
        int total = trial ? Math.Min(messages.Count, 20) : messages.Count;
        prgUpload.Maximum = total;
        int uploaded = 0;
        for (int i = 0; i < total; i++)
        {
            lblStatus.Text = "Uploading " + (i + 1) + " of " + total + ": " + messages[i].Subject;
            Application.DoEvents();
            try
            {
                client.AppendMessage(client.MailboxInfo.InboxUri, messages[i].ToMailMessage(new MailConversionOptions()));
                uploaded++;
            }
            catch (Exception)
            {
                // A message that cannot be appended is counted as not uploaded.
            }
            // Advances after each message whether or not it succeeded, so the bar always ends at
            // total. For example, 25 messages on the trial path give a total of 20 and add the
            // trial note to the report.
            prgUpload.Value = i + 1;
        }
        string report = uploaded + " message(s) uploaded to the Inbox.";
        if (total < messages.Count)
        {
            report += " The trial version uploads at most 20 messages.";
        }
        MessageBox.Show(report, "Upload", MessageBoxButtons.OK, MessageBoxIcon.Information);
        DialogResult = DialogResult.OK;
    }

    private void InitializeComponent()
    {
        lblStatus = new Label();
        prgUpload = new ProgressBar();
        SuspendLayout();
        lblStatus.AutoEllipsis = true;
        lblStatus.Font = new Font("Microsoft Sans Serif", 11f);
        lblStatus.Location = new Point(12, 15);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new Size(496, 22);
        lblStatus.Text = "Signing in...";
        prgUpload.Location = new Point(15, 48);
        prgUpload.Name = "prgUpload";
        prgUpload.Size = new Size(490, 24);
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(520, 90);
        ControlBox = false;
        Controls.Add(lblStatus);
        Controls.Add(prgUpload);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "EwsLoginForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Upload to Exchange";
        Shown += EwsLoginForm_Shown;
        ResumeLayout(false);
    }
}
