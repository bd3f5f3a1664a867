/*
 * Shows one MapiMessage in a fixed-size dialog of read-only text boxes laid out by AddRow, with a
 * Close button that also answers Escape; the constructor fills the boxes only after
 * InitializeComponent has created them.
 */
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Mapi;

/// <summary>Read-only view of one message: sender, recipients, subject, delivery time and body.</summary>
public sealed class MessageViewerForm : Form
{
    internal TextBox txtFrom;

    internal TextBox txtTo;

    internal TextBox txtSubject;

    internal TextBox txtDate;

    internal TextBox txtBody;

    private Button btnClose;

    public MessageViewerForm(MapiMessage message)
    {
        InitializeComponent();
        // SenderName may be null; the address alone is shown then.
        txtFrom.Text = string.IsNullOrEmpty(message.SenderName) ? message.SenderEmailAddress : message.SenderName + " <" + message.SenderEmailAddress + ">";
        txtTo.Text = message.DisplayTo;
        txtSubject.Text = message.Subject;
        txtDate.Text = message.DeliveryTime.ToString();
        // Converting to LF first and then to CRLF keeps existing CRLF pairs from doubling:
        // "a\r\nb" becomes "a\nb" and then "a\r\nb", the same result as for "a\nb"; a null body
        // shows as empty.
        txtBody.Text = (message.Body ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        txtFrom = AddRow("From:", 12);
        txtTo = AddRow("To:", 44);
        txtSubject = AddRow("Subject:", 76);
        txtDate = AddRow("Date:", 108);
        txtBody = AddRow("Body:", 140);
        txtBody.Multiline = true;
        txtBody.ScrollBars = ScrollBars.Both;
        txtBody.Size = new Size(560, 300);
        btnClose = new Button();
        btnClose.BackColor = Color.FromArgb(38, 114, 236);
        btnClose.FlatStyle = FlatStyle.Flat;
        btnClose.Font = new Font("Microsoft Sans Serif", 11f);
        btnClose.ForeColor = Color.White;
        btnClose.Location = new Point(562, 452);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(100, 32);
        btnClose.Text = "Close";
        btnClose.UseVisualStyleBackColor = false;
        btnClose.DialogResult = DialogResult.Cancel;
        Controls.Add(btnClose);
        CancelButton = btnClose;
        ActiveControl = btnClose;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(674, 496);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "MessageViewerForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Message";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Places the caption label 3 pixels below top, beside a 560-wide read-only box at x=102; for
    /// example, "Subject:" gives the box the Name txtSubject.
    /// </summary>
    private TextBox AddRow(string caption, int top)
    {
        Label label = new Label();
        label.AutoSize = true;
        label.Font = new Font("Microsoft Sans Serif", 11f);
        label.Location = new Point(12, top + 3);
        label.Text = caption;
        TextBox box = new TextBox();
        box.BackColor = Color.White;
        box.Font = new Font("Microsoft Sans Serif", 11f);
        box.Location = new Point(102, top);
        box.Name = "txt" + caption.TrimEnd(':');
        box.ReadOnly = true;
        box.Size = new Size(560, 24);
        Controls.Add(label);
        Controls.Add(box);
        return box;
    }
}
