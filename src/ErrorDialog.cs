/*
 * A fixed error message with the system error icon, centred on screen and closed by OK or Enter.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>Modal "mailbox could not be reached" message; one instance is shown again and again, so OK only hides it.</summary>
public sealed class ErrorDialog : Form
{
    private PictureBox picIcon;

    private Label lblMessage;

    internal Button btnOk;

    public ErrorDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        picIcon = new PictureBox();
        lblMessage = new Label();
        btnOk = new Button();
        SuspendLayout();
        picIcon.Image = SystemIcons.Error.ToBitmap();
        picIcon.Location = new Point(15, 18);
        picIcon.Name = "picIcon";
        picIcon.Size = new Size(32, 32);
        lblMessage.Font = new Font("Microsoft Sans Serif", 11f);
        lblMessage.Location = new Point(60, 18);
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new Size(360, 60);
        lblMessage.Text = "The mailbox or its folder could not be reached. Check the connection and the account, then try again.";
        btnOk.BackColor = Color.FromArgb(38, 114, 236);
        // Setting DialogResult ends ShowDialog by hiding the form, so the same instance can be shown again.
        btnOk.DialogResult = DialogResult.OK;
        btnOk.FlatStyle = FlatStyle.Flat;
        btnOk.Font = new Font("Microsoft Sans Serif", 11f);
        btnOk.ForeColor = Color.White;
        btnOk.Location = new Point(320, 90);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(100, 32);
        btnOk.Text = "OK";
        btnOk.UseVisualStyleBackColor = false;
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(436, 136);
        Controls.Add(picIcon);
        Controls.Add(lblMessage);
        Controls.Add(btnOk);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ErrorDialog";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Connection error";
        ResumeLayout(false);
    }
}
