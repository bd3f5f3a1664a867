/*
 * Collects the three sign-in fields and, on OK, tries EWSClient.GetEWSClient. Only a successful
 * connection sets DialogResult to OK and leaves the client for GetEwsClient to hand out. Cancel
 * closes the form with Cancel and leaves the client unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;

/// <summary>Asks for the Exchange service URL, mailbox and password, and connects.</summary>
public sealed class ExchangeLoginForm : Form
{
    private IEWSClient ewsClient;

    private Label lblServiceUrl;

    private Label lblMailbox;

    private Label lblPassword;

    internal TextBox txtServiceUrl;

    internal TextBox txtMailbox;

    internal TextBox txtPassword;

    internal Button btnOk;

    internal Button btnCancel;

    public ExchangeLoginForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Null until BtnOk_Click has connected, so callers read it only after ShowDialog returns OK.
    /// </summary>
    public IEWSClient GetEwsClient()
    {
        return ewsClient;
    }

    private void BtnOk_Click(object sender, EventArgs e)
    {
        // An empty box or a failed connection keeps the form open so the user can correct it.
        if (txtServiceUrl.Text.Trim() == string.Empty || txtMailbox.Text.Trim() == string.Empty || txtPassword.Text == string.Empty)
        {
            MessageBox.Show("Please enter the service URL, the mailbox address and the password.", "Sign in", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        try
        {
            Cursor = Cursors.WaitCursor;
            // The URL and mailbox are trimmed, but the password is checked and sent exactly as
            // typed, so spaces in it count.
            ewsClient = EWSClient.GetEWSClient(txtServiceUrl.Text.Trim(), txtMailbox.Text.Trim(), txtPassword.Text);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Sign in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        finally
        {
            // Restores the cursor whether the connection succeeded or threw.
            Cursor = Cursors.Default;
        }
        DialogResult = DialogResult.OK;
    }

    private void InitializeComponent()
    {
        lblServiceUrl = new Label();
        lblMailbox = new Label();
        lblPassword = new Label();
        txtServiceUrl = new TextBox();
        txtMailbox = new TextBox();
        txtPassword = new TextBox();
        btnOk = new Button();
        btnCancel = new Button();
        SuspendLayout();
        SetUpRow(lblServiceUrl, txtServiceUrl, "txtServiceUrl", "Service URL (or local folder of the Exchange stand-in):", 12, 0);
        SetUpRow(lblMailbox, txtMailbox, "txtMailbox", "Mailbox address:", 70, 1);
        SetUpRow(lblPassword, txtPassword, "txtPassword", "Password:", 128, 2);
        txtPassword.PasswordChar = '*';
        SetUpButton(btnOk, "btnOk", "OK", 324, 3);
        btnOk.Click += BtnOk_Click;
        SetUpButton(btnCancel, "btnCancel", "Cancel", 434, 4);
        btnCancel.DialogResult = DialogResult.Cancel;
        AcceptButton = btnOk;
        CancelButton = btnCancel;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(550, 240);
        Controls.AddRange(new Control[] { lblServiceUrl, txtServiceUrl, lblMailbox, txtMailbox, lblPassword, txtPassword, btnOk, btnCancel });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ExchangeLoginForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Sign in to Exchange";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Derives the label name from the box name by dropping its three-letter prefix, so txtMailbox
    /// gives lblMailbox. The box sits 24 pixels below its label, and rows are spaced 58 apart.
    /// </summary>
    private static void SetUpRow(Label label, TextBox box, string name, string text, int top, int tabIndex)
    {
        box.Name = name;
        label.Name = "lbl" + name.Substring(3);
        label.AutoSize = true;
        label.Font = new Font("Microsoft Sans Serif", 11f);
        label.Location = new Point(12, top);
        label.Text = text;
        box.Font = new Font("Microsoft Sans Serif", 11f);
        box.Location = new Point(15, top + 24);
        box.Size = new Size(520, 24);
        box.TabIndex = tabIndex;
    }

    /// <summary>
    /// Both buttons share the bottom row at y 192; only the left edge, text and tab order differ.
    /// </summary>
    private static void SetUpButton(Button button, string name, string text, int left, int tabIndex)
    {
        button.Name = name;
        button.BackColor = Color.FromArgb(38, 114, 236);
        button.FlatStyle = FlatStyle.Flat;
        button.Font = new Font("Microsoft Sans Serif", 11f);
        button.ForeColor = Color.White;
        button.Location = new Point(left, 192);
        button.Size = new Size(100, 32);
        button.TabIndex = tabIndex;
        button.Text = text;
        button.UseVisualStyleBackColor = false;
    }
}
