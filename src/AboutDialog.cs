/*
 * A fixed help window whose OK button is also the accept button, so both Enter and a click close
 * it with OK.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>Explains how to lay out the CSV file that ExchangeExportForm reads for a migration.</summary>
public sealed class AboutDialog : Form
{
    private Label lblHelp;

    private TextBox txtExample;

    internal Button btnOk;

    public AboutDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        lblHelp = new Label();
        txtExample = new TextBox();
        btnOk = new Button();
        SuspendLayout();
        lblHelp.Font = new Font("Microsoft Sans Serif", 11f);
        lblHelp.Location = new Point(12, 12);
        lblHelp.Name = "lblHelp";
        lblHelp.Size = new Size(596, 224);
        lblHelp.Text = "Write one line per PST file, with two fields separated by a comma:\r\n\r\n"
            + "1. The full path of the PST file. A line is read only when this field contains \"@\", so a header line is skipped. "
            + "Name each PST file after its mailbox, e.g. john@contoso.com.pst.\r\n\r\n"
            + "2. The address of the mailbox the PST file is migrated to.\r\n\r\n"
            + "Fields are taken exactly as written: no quotes, no spaces around the commas, and no commas inside a path. "
            + "Every line with \"@\" in its first field needs the second field; further fields are ignored.\r\n\r\n"
            + "Example:";
        txtExample.Font = new Font("Courier New", 10f);
        txtExample.BackColor = Color.White;
        txtExample.Location = new Point(15, 238);
        txtExample.Multiline = true;
        txtExample.Name = "txtExample";
        txtExample.ReadOnly = true;
        txtExample.Size = new Size(590, 48);
        txtExample.TabIndex = 1;
        txtExample.Text = "PST file,Mailbox\r\nC:\\Data\\john@contoso.com.pst,john@contoso.com";
        btnOk.BackColor = Color.FromArgb(38, 114, 236);
        btnOk.DialogResult = DialogResult.OK;
        btnOk.FlatStyle = FlatStyle.Flat;
        btnOk.Font = new Font("Microsoft Sans Serif", 11f);
        btnOk.ForeColor = Color.White;
        btnOk.Location = new Point(505, 300);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(100, 32);
        btnOk.TabIndex = 0;
        btnOk.Text = "OK";
        btnOk.UseVisualStyleBackColor = false;
        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(620, 346);
        Controls.Add(lblHelp);
        Controls.Add(txtExample);
        Controls.Add(btnOk);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "AboutDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "How to create the CSV file";
        ResumeLayout(false);
    }
}
