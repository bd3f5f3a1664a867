/*
 * Loads users from a CSV file, lets the user pick which ones to migrate and set matching,
 * date-range and logging options, then passes the selection to a MigrationForm. BtnBrowse_Click
 * fills the shared records list and the list view side by side, so a record and its row sit at the
 * same index. BtnMigrate_Click checks the inputs in a fixed order, removes the records whose rows
 * are unchecked and passes the rest to MigrationForm with every option value. The CheckedChanged
 * handlers switch dependent controls on and off so the option controls stay in step with each
 * other. The Exchange client given to the constructor is stored and later handed to MigrationForm
 * as is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;

public sealed class ExchangeExportForm : Form
{
    /// <summary>
    /// Set from the constructor; decides whether BtnMigrate_Click goes through the WelcomeDialog
    /// branch.
    /// </summary>
    private bool isDemoVersion;

    /// <summary>
    /// Exchange Web Services client received from the caller and forwarded to MigrationForm; this
    /// form makes no calls on it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEWSClient ewsClient;

    private CheckBox chkSelectAll;

    private Label lblAvailableUsers;

    private ColumnHeader colDisplayName;

    private ColumnHeader colEmailAddress;

    private ListView lstUsers;

    private OpenFileDialog openFileDialog;

    private Button btnClose;

    private Button btnMigrate;

    private LinkLabel lnkHowToCreateCsv;

    private Button btnBrowse;

    private TextBox txtCsvPath;

    private GroupBox grpCsvFile;

    private CheckBox chkMigrateSpecificData;

    private GroupBox grpFilter;

    private Label lblToDate;

    private Label lblFromDate;

    private DateTimePicker dtpToDate;

    private DateTimePicker dtpFromDate;

    private GroupBox grpLogFile;

    private CheckBox chkLogFailures;

    private CheckBox chkLogSuccesses;

    private PictureBox picBrowseLog;

    private TextBox txtLogPath;

    private Label lblLogPath;

    private CheckBox chkLogFile;

    private FolderBrowserDialog folderBrowserDialog;

    private GroupBox grpOptions;

    private CheckBox chkEmailAttribute;

    private TextBox txtEmailAttribute;

    private CheckBox chkNickName;

    private CheckBox chkItemNotFound;

    private RadioButton rdoEmail;

    private RadioButton rdoNickName;

    private TextBox txtNickName;

    private LinkLabel lnkDownloadTemplate;

    /// <summary>
    /// Parsed CSV rows, in the same order as the rows of lstUsers; BtnMigrate_Click relies on that
    /// shared order to look up the record for a list row by its index.
    /// </summary>
    private List<ImportRecord> records = new List<ImportRecord>();

    private IContainer components;

    /// <summary>
    /// InitializeComponent must run first because it creates the controls the handlers use; the
    /// client and demo flag are only stored here.
    /// </summary>
    public ExchangeExportForm(IEWSClient client, bool demoVersion)
    {
        InitializeComponent();
        EwsClient(client);
        isDemoVersion = demoVersion;
    }

    public IEWSClient EwsClient()
    {
        return ewsClient;
    }

    public void EwsClient(IEWSClient client)
    {
        ewsClient = client;
    }

    private void BtnBrowse_Click(object sender, EventArgs e)
    {
        // Cancelling the dialog leaves the current path, list and records untouched.
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            txtCsvPath.Text = openFileDialog.FileName;
            try
            {
                // Both collections are cleared together so their indexes start matching again for
                // the new file.
                lstUsers.Items.Clear();
                records.Clear();
                using (StreamReader reader = new StreamReader(txtCsvPath.Text))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        ListViewItem item = new ListViewItem();
                        string[] fields = line.Split(',');
                        // Only lines whose first field contains an @ are loaded, so a header row
                        // or blank line is skipped. For a line like "<address>,Jo", the key and
                        // the first column get the address and the second column gets Jo.
                        if (fields[0].Contains("@"))
                        {
                            item.Text = fields[0];
                            ImportRecord record = new ImportRecord();
                            record.SetKey(fields[0]);
                            // A qualifying line with no comma has no fields[1], so this throws.
                            // The catch below shows the message and stops reading, and the rows
                            // loaded before that line stay in the list.
                            record.SetValue(fields[1]);
                            records.Add(record);
                            item.SubItems.Add(fields[1]);
                            if (!lstUsers.Items.Contains(item))
                            {
                                lstUsers.Items.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }

    private void BtnMigrate_Click(object sender, EventArgs e)
    {
        // The checks run in this order and stop at the first failure, so the user sees one message
        // at a time.
        if (txtCsvPath.Text == string.Empty)
        {
            MessageBox.Show("Please, select CSV file!", "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
            if (chkNickName.Checked && txtNickName.Text == string.Empty)
            {
                MessageBox.Show(@"Enter value of NickName attribute!", @"Migration Criteria", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtNickName.Focus();
            }
            else
            {
                if (chkEmailAttribute.Checked && txtEmailAttribute.Text == string.Empty)
                {
                    MessageBox.Show(@"Enter Email attribute value", @"Migration Criteria", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtEmailAttribute.Focus();
                }
                else
                {
                    if (txtLogPath.Text == string.Empty && chkLogFile.Checked)
                    {
                        MessageBox.Show("Please, enter the path to save the log file.", "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // CheckedItems counts checkbox state, not row selection.
                        if (lstUsers.CheckedItems.Count <= 0)
                        {
                            MessageBox.Show("No users selected for migration!", "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            try
                            {
                                // Starts from every record and removes the unchecked ones. Each
                                // row is matched to its record through its list index, using the
                                // pairing that BtnBrowse_Click sets up.
                                List<ImportRecord> selectedRecords = new List<ImportRecord>();
                                selectedRecords.AddRange(records);
                                foreach (ListViewItem item in lstUsers.Items)
                                {
                                    if (!item.Checked)
                                    {
                                        try
                                        {
                                            // Remove compares ImportRecord by reference, so only
                                            // that exact instance is taken out. Any exception from
                                            // the index lookup is ignored and that row is skipped.
                                            selectedRecords.Remove(records[lstUsers.Items.IndexOf(item)]);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                // Nickname text takes priority over the email attribute text, and
                                // an empty string means no attribute filter. For example, with
                                // nickname unchecked and the email attribute checked with "Sales",
                                // the value is "Sales".
                                string attributeValue = chkNickName.Checked && txtNickName.Text != string.Empty ? txtNickName.Text : (chkEmailAttribute.Checked && txtEmailAttribute.Text != string.Empty ? txtEmailAttribute.Text : string.Empty);
                                // The date pickers' values are passed even when the date filter is
                                // off; the chkMigrateSpecificData flag passed with them tells
                                // MigrationForm whether to use them.
                                MigrationForm migrationForm = new MigrationForm(EwsClient(), selectedRecords, isDemoVersion, rdoNickName.Checked, attributeValue, chkMigrateSpecificData.Checked, dtpFromDate.Value, dtpToDate.Value, chkLogFile.Checked, txtLogPath.Text, chkLogSuccesses.Checked, chkLogFailures.Checked, chkItemNotFound.Checked);
                                bool demo = isDemoVersion;
                                if (demo)
                                {
                                    WelcomeDialog welcomeDialog = new WelcomeDialog();
                                    // MigrationForm is shown only if the welcome dialog returns
                                    // OK.
                                    bool welcomeConfirmed = welcomeDialog.ShowDialog(this) == DialogResult.OK;
                                    if (welcomeConfirmed)
                                    {
                                        // When the welcome terms are not accepted, the activation
                                        // form is shown first and the migration dialog still opens
                                        // afterwards.
                                        bool notAccepted = !welcomeDialog.GetAccepted();
                                        if (notAccepted)
                                        {
                                            isDemoVersion = true;
                                            ActivationForm activationForm = new ActivationForm();
                                            activationForm.ShowDialog(this);
                                        }
                                        bool completed = migrationForm.ShowDialog(this) == DialogResult.OK;
                                        if (completed)
                                        {
                                            MessageBox.Show(this, migrationForm.GetMigratedCount() + ". Do you wish to open log file?", "Migration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                        else
                                        {
                                            MessageBox.Show(this, "Migration stopped and removing uploaded users.", "Log File", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        }
                                    }
                                    // Both dialogs are disposed explicitly because ShowDialog does
                                    // not dispose a form when it closes.
                                    welcomeDialog.Dispose();
                                }
                                migrationForm.Dispose();
                            }
                            catch (Exception ex)
                            {
                                // Any exception from building or running the migration dialogs
                                // ends up here as a message box.
                                MessageBox.Show(this, ex.Message, "Incompatible", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets every row to the box's state, so unchecking it also clears any rows that were checked
    /// by hand.
    /// </summary>
    private void ChkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (ListViewItem item in lstUsers.Items)
        {
            item.Checked = chkSelectAll.Checked;
        }
    }

    private void LnkHowToCreateCsv_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        using (AboutDialog dialog = new AboutDialog())
        dialog.ShowDialog();
    }

    private void BtnClose_Click(object sender, EventArgs e)
    {
        // Setting DialogResult on a form shown with ShowDialog closes it and returns Cancel to the
        // caller.
        DialogResult = DialogResult.Cancel;
    }

    private void ChkMigrateSpecificData_CheckedChanged(object sender, EventArgs e)
    {
        // Enabling the group also enables the two date pickers inside it.
        grpFilter.Enabled = chkMigrateSpecificData.Checked;
    }

    private void ChkLogFile_CheckedChanged(object sender, EventArgs e)
    {
        // The log path box is read-only, so the folder picker is the only way to fill it.
        txtLogPath.Enabled = chkLogFile.Checked;
        picBrowseLog.Enabled = chkLogFile.Checked;
    }

    private void PicBrowseLog_Click(object sender, EventArgs e)
    {
        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        {
            txtLogPath.Text = folderBrowserDialog.SelectedPath;
        }
    }

    private void LstUsers_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Selecting a row also checks it. When the selection is cleared, SelectedItems is
            // empty, so [0] throws and the exception is ignored.
            lstUsers.SelectedItems[0].Checked = true;
        }
        catch (Exception)
        {
        }
    }

    private void ChkLogSuccesses_CheckedChanged(object sender, EventArgs e)
    {
        // The not-found option is available only in email mode and only while successes are not
        // being logged.
        chkItemNotFound.Enabled = (rdoEmail.Checked && !chkLogSuccesses.Checked);
    }

    private void ChkNickName_CheckedChanged(object sender, EventArgs e)
    {
        // The nickname text box needs both the nickname mode and its checkbox.
        txtNickName.Enabled = (rdoNickName.Checked && chkNickName.Checked);
        chkItemNotFound.Enabled = ((rdoNickName.Checked && chkNickName.Checked) || rdoEmail.Checked);
    }

    private void ChkEmailAttribute_CheckedChanged(object sender, EventArgs e)
    {
        txtEmailAttribute.Enabled = (rdoEmail.Checked && chkEmailAttribute.Checked);
        chkItemNotFound.Enabled = ((rdoNickName.Checked && chkNickName.Checked) || rdoEmail.Checked);
    }

    private void LnkDownloadTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Process.Start("https://docs.microsoft.com/en-us/exchange/create-user-mailboxes");
    }

    private void RdoNickName_CheckedChanged(object sender, EventArgs e)
    {
        // The two radio handlers are identical because switching modes raises CheckedChanged on
        // both buttons, and either one must recompute the enabled state of every dependent
        // control.
        chkNickName.Enabled = rdoNickName.Checked;
        chkEmailAttribute.Enabled = rdoEmail.Checked;
        txtNickName.Enabled = (rdoNickName.Checked && chkNickName.Checked);
        txtEmailAttribute.Enabled = (rdoEmail.Checked && chkEmailAttribute.Checked);
        chkItemNotFound.Enabled = ((rdoNickName.Checked && chkNickName.Checked) || rdoEmail.Checked);
    }

    private void RdoEmail_CheckedChanged(object sender, EventArgs e)
    {
        chkNickName.Enabled = rdoNickName.Checked;
        chkEmailAttribute.Enabled = rdoEmail.Checked;
        txtNickName.Enabled = (rdoNickName.Checked && chkNickName.Checked);
        txtEmailAttribute.Enabled = (rdoEmail.Checked && chkEmailAttribute.Checked);
        chkItemNotFound.Enabled = ((rdoNickName.Checked && chkNickName.Checked) || rdoEmail.Checked);
    }

    /// <summary>
    /// Disposes the designer component container before the base form cleans up its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates, positions and wires all controls while layout is suspended, then resumes layout
    /// once. It sets the starting state that the handlers assume: the nickname mode is selected,
    /// the email radio button is hidden, the date filter group and the attribute text boxes are
    /// disabled, and logging starts checked.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ExchangeExportForm));
        chkSelectAll = new CheckBox();
        lblAvailableUsers = new Label();
        colDisplayName = new ColumnHeader();
        colEmailAddress = new ColumnHeader();
        lstUsers = new ListView();
        openFileDialog = new OpenFileDialog();
        btnClose = new Button();
        btnMigrate = new Button();
        lnkHowToCreateCsv = new LinkLabel();
        btnBrowse = new Button();
        txtCsvPath = new TextBox();
        grpCsvFile = new GroupBox();
        lnkDownloadTemplate = new LinkLabel();
        chkMigrateSpecificData = new CheckBox();
        grpFilter = new GroupBox();
        lblToDate = new Label();
        lblFromDate = new Label();
        dtpToDate = new DateTimePicker();
        dtpFromDate = new DateTimePicker();
        grpLogFile = new GroupBox();
        chkLogFailures = new CheckBox();
        chkLogSuccesses = new CheckBox();
        picBrowseLog = new PictureBox();
        txtLogPath = new TextBox();
        lblLogPath = new Label();
        chkLogFile = new CheckBox();
        folderBrowserDialog = new FolderBrowserDialog();
        grpOptions = new GroupBox();
        chkEmailAttribute = new CheckBox();
        txtEmailAttribute = new TextBox();
        chkNickName = new CheckBox();
        chkItemNotFound = new CheckBox();
        rdoEmail = new RadioButton();
        rdoNickName = new RadioButton();
        txtNickName = new TextBox();
        grpCsvFile.SuspendLayout();
        grpFilter.SuspendLayout();
        grpLogFile.SuspendLayout();
        ((ISupportInitialize)picBrowseLog).BeginInit();
        grpOptions.SuspendLayout();
        SuspendLayout();
        chkSelectAll.AutoSize = true;
        chkSelectAll.Location = new Point(17, 126);
        chkSelectAll.Name = "chkSelectAll";
        chkSelectAll.Size = new Size(15, 14);
        chkSelectAll.TabIndex = 36;
        chkSelectAll.UseVisualStyleBackColor = true;
        chkSelectAll.CheckedChanged += ChkSelectAll_CheckedChanged;
        lblAvailableUsers.AutoSize = true;
        lblAvailableUsers.Font = new Font("Microsoft Sans Serif", 11f);
        lblAvailableUsers.Location = new Point(12, 93);
        lblAvailableUsers.Name = "label2";
        lblAvailableUsers.Size = new Size(126, 18);
        lblAvailableUsers.TabIndex = 34;
        lblAvailableUsers.Text = "Available, Users:";
        colDisplayName.Text = "Name to be Displayed";
        colDisplayName.Width = 270;
        colEmailAddress.Text = "E-Mail Address";
        colEmailAddress.Width = 380;
        lstUsers.BackColor = Color.White;
        lstUsers.CheckBoxes = true;
        lstUsers.Columns.AddRange(new ColumnHeader[]
        {
            colEmailAddress,
            colDisplayName
        });
        lstUsers.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        lstUsers.FullRowSelect = true;
        lstUsers.GridLines = true;
        lstUsers.HideSelection = false;
        lstUsers.Location = new Point(11, 119);
        lstUsers.Margin = new Padding(4, 4, 4, 4);
        lstUsers.MultiSelect = false;
        lstUsers.Name = "lstusers";
        lstUsers.Size = new Size(659, 158);
        lstUsers.TabIndex = 33;
        lstUsers.UseCompatibleStateImageBehavior = false;
        lstUsers.View = View.Details;
        lstUsers.SelectedIndexChanged += LstUsers_SelectedIndexChanged;
        openFileDialog.FileName = "openFileDialog1";
        openFileDialog.Filter = "CSV File|*.csv";
        btnClose.BackColor = Color.FromArgb(38, 114, 236);
        btnClose.FlatStyle = FlatStyle.Flat;
        btnClose.Font = new Font("Microsoft Sans Serif", 11f);
        btnClose.ForeColor = Color.White;
        btnClose.Location = new Point(435, 567);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(88, 33);
        btnClose.TabIndex = 32;
        btnClose.Text = "Close";
        btnClose.UseVisualStyleBackColor = false;
        btnClose.Click += BtnClose_Click;
        btnMigrate.BackColor = Color.FromArgb(38, 114, 236);
        btnMigrate.FlatStyle = FlatStyle.Flat;
        btnMigrate.Font = new Font("Microsoft Sans Serif", 11f);
        btnMigrate.ForeColor = Color.White;
        btnMigrate.Location = new Point(582, 567);
        btnMigrate.Name = "btnMigrate";
        btnMigrate.Size = new Size(88, 33);
        btnMigrate.TabIndex = 31;
        btnMigrate.Text = "Migrate";
        btnMigrate.UseVisualStyleBackColor = false;
        btnMigrate.Click += BtnMigrate_Click;
        lnkHowToCreateCsv.AutoSize = true;
        lnkHowToCreateCsv.Font = new Font("Microsoft Sans Serif", 8.25f);
        lnkHowToCreateCsv.Location = new Point(15, 59);
        lnkHowToCreateCsv.Name = "lbllink";
        lnkHowToCreateCsv.Size = new Size(118, 13);
        lnkHowToCreateCsv.TabIndex = 21;
        lnkHowToCreateCsv.TabStop = true;
        lnkHowToCreateCsv.Text = "How to create CSV file?";
        lnkHowToCreateCsv.LinkClicked += LnkHowToCreateCsv_LinkClicked;
        btnBrowse.BackColor = Color.FromArgb(38, 114, 236);
        btnBrowse.FlatStyle = FlatStyle.Flat;
        btnBrowse.Font = new Font("Microsoft Sans Serif", 10f);
        btnBrowse.ForeColor = Color.White;
        btnBrowse.Location = new Point(562, 23);
        btnBrowse.Name = "btnbrowz";
        btnBrowse.Size = new Size(88, 32);
        btnBrowse.TabIndex = 20;
        btnBrowse.Text = "Browse";
        btnBrowse.UseVisualStyleBackColor = false;
        btnBrowse.Click += BtnBrowse_Click;
        txtCsvPath.Font = new Font("Microsoft Sans Serif", 12f);
        txtCsvPath.Location = new Point(16, 28);
        txtCsvPath.Name = "textBox1";
        txtCsvPath.Size = new Size(526, 26);
        txtCsvPath.TabIndex = 4;
        grpCsvFile.Controls.Add(lnkDownloadTemplate);
        grpCsvFile.Controls.Add(lnkHowToCreateCsv);
        grpCsvFile.Controls.Add(btnBrowse);
        grpCsvFile.Controls.Add(txtCsvPath);
        grpCsvFile.Font = new Font("Microsoft Sans Serif", 11f);
        grpCsvFile.Location = new Point(11, 10);
        grpCsvFile.Name = "groupBox1";
        grpCsvFile.Size = new Size(659, 77);
        grpCsvFile.TabIndex = 30;
        grpCsvFile.TabStop = false;
        grpCsvFile.Text = "Enter CSV File:";
        lnkDownloadTemplate.AutoSize = true;
        lnkDownloadTemplate.Font = new Font("Microsoft Sans Serif", 8.25f);
        lnkDownloadTemplate.Location = new Point(146, 59);
        lnkDownloadTemplate.Name = "lbllink2";
        lnkDownloadTemplate.Size = new Size(117, 13);
        lnkDownloadTemplate.TabIndex = 23;
        lnkDownloadTemplate.TabStop = true;
        lnkDownloadTemplate.Text = "Download CSV Template";
        lnkDownloadTemplate.LinkClicked += LnkDownloadTemplate_LinkClicked;
        chkMigrateSpecificData.AutoSize = true;
        chkMigrateSpecificData.Location = new Point(29, 392);
        chkMigrateSpecificData.Name = "chkMigrateSpecificData";
        chkMigrateSpecificData.Size = new Size(15, 14);
        chkMigrateSpecificData.TabIndex = 55;
        chkMigrateSpecificData.UseVisualStyleBackColor = true;
        chkMigrateSpecificData.CheckedChanged += ChkMigrateSpecificData_CheckedChanged;
        grpFilter.Controls.Add(lblToDate);
        grpFilter.Controls.Add(lblFromDate);
        grpFilter.Controls.Add(dtpToDate);
        grpFilter.Controls.Add(dtpFromDate);
        grpFilter.Enabled = false;
        grpFilter.Location = new Point(11, 392);
        grpFilter.Name = "grpFilter";
        grpFilter.Size = new Size(653, 55);
        grpFilter.TabIndex = 54;
        grpFilter.TabStop = false;
        grpFilter.Text = "Select Date Range";
        lblToDate.AutoSize = true;
        lblToDate.Font = new Font("Microsoft Sans Serif", 11f);
        lblToDate.Location = new Point(357, 22);
        lblToDate.Name = "lblToDate";
        lblToDate.Size = new Size(38, 18);
        lblToDate.TabIndex = 30;
        lblToDate.Text = "To: ";
        lblFromDate.AutoSize = true;
        lblFromDate.Font = new Font("Microsoft Sans Serif", 11f);
        lblFromDate.Location = new Point(25, 21);
        lblFromDate.Name = "lblFromDate";
        lblFromDate.Size = new Size(56, 18);
        lblFromDate.TabIndex = 29;
        lblFromDate.Text = "From:";
        dtpToDate.Location = new Point(400, 20);
        dtpToDate.Name = "dtpToDate";
        dtpToDate.Size = new Size(187, 20);
        dtpToDate.TabIndex = 2;
        dtpFromDate.Location = new Point(89, 20);
        dtpFromDate.Name = "dtpfromDate";
        dtpFromDate.Size = new Size(185, 20);
        dtpFromDate.TabIndex = 1;
        grpLogFile.Controls.Add(chkLogFailures);
        grpLogFile.Controls.Add(chkLogSuccesses);
        grpLogFile.Controls.Add(picBrowseLog);
        grpLogFile.Controls.Add(txtLogPath);
        grpLogFile.Controls.Add(lblLogPath);
        grpLogFile.Controls.Add(chkLogFile);
        grpLogFile.Location = new Point(13, 461);
        grpLogFile.Name = "groupBox3";
        grpLogFile.Size = new Size(653, 95);
        grpLogFile.TabIndex = 53;
        grpLogFile.TabStop = false;
        grpLogFile.Text = "Log File";
        chkLogFailures.AutoSize = true;
        chkLogFailures.Font = new Font("Microsoft Sans Serif", 9f);
        chkLogFailures.Location = new Point(203, 61);
        chkLogFailures.Name = "chkLogFilesOfFailures";
        chkLogFailures.Size = new Size(138, 19);
        chkLogFailures.TabIndex = 33;
        chkLogFailures.Text = "Log Files of Failures";
        chkLogFailures.UseVisualStyleBackColor = true;
        chkLogSuccesses.AutoSize = true;
        chkLogSuccesses.Font = new Font("Microsoft Sans Serif", 9f);
        chkLogSuccesses.Location = new Point(19, 61);
        chkLogSuccesses.Name = "chkLogFileOfSuccesses";
        chkLogSuccesses.Size = new Size(141, 19);
        chkLogSuccesses.TabIndex = 32;
        chkLogSuccesses.Text = "Log Files of Success";
        chkLogSuccesses.UseVisualStyleBackColor = true;
        chkLogSuccesses.CheckedChanged += ChkLogSuccesses_CheckedChanged;
        picBrowseLog.Image = (Image)resources.GetObject("btnlog.Image");
        picBrowseLog.Location = new Point(596, 15);
        picBrowseLog.Margin = new Padding(4, 3, 4, 3);
        picBrowseLog.Name = "btnlog";
        picBrowseLog.Size = new Size(49, 46);
        picBrowseLog.TabIndex = 31;
        picBrowseLog.TabStop = false;
        picBrowseLog.Click += PicBrowseLog_Click;
        txtLogPath.BackColor = Color.White;
        txtLogPath.Font = new Font("Microsoft Sans Serif", 10f);
        txtLogPath.Location = new Point(264, 28);
        txtLogPath.Margin = new Padding(4, 3, 4, 3);
        txtLogPath.Name = "txtlog";
        txtLogPath.ReadOnly = true;
        txtLogPath.Size = new Size(323, 23);
        txtLogPath.TabIndex = 30;
        lblLogPath.AutoSize = true;
        lblLogPath.Font = new Font("Microsoft Sans Serif", 9f);
        lblLogPath.Location = new Point(145, 31);
        lblLogPath.Name = "lbllogpath";
        lblLogPath.Size = new Size(100, 15);
        lblLogPath.TabIndex = 29;
        lblLogPath.Text = "(Select a folder path)";
        chkLogFile.AutoSize = true;
        chkLogFile.Checked = true;
        chkLogFile.CheckState = CheckState.Checked;
        chkLogFile.Font = new Font("Microsoft Sans Serif", 9f);
        chkLogFile.Location = new Point(19, 31);
        chkLogFile.Name = "chklogfile";
        chkLogFile.Size = new Size(95, 19);
        chkLogFile.TabIndex = 5;
        chkLogFile.Text = "Log File Path:";
        chkLogFile.UseVisualStyleBackColor = true;
        chkLogFile.CheckedChanged += ChkLogFile_CheckedChanged;
        grpOptions.Controls.Add(chkEmailAttribute);
        grpOptions.Controls.Add(txtEmailAttribute);
        grpOptions.Controls.Add(chkNickName);
        grpOptions.Controls.Add(chkItemNotFound);
        grpOptions.Controls.Add(rdoEmail);
        grpOptions.Controls.Add(rdoNickName);
        grpOptions.Controls.Add(txtNickName);
        grpOptions.Location = new Point(11, 289);
        grpOptions.Name = "chkBoxOptions";
        grpOptions.Size = new Size(659, 90);
        grpOptions.TabIndex = 56;
        grpOptions.TabStop = false;
        grpOptions.Text = "Options Migration Criteria";
        chkEmailAttribute.AutoSize = true;
        chkEmailAttribute.Location = new Point(58, 123);
        chkEmailAttribute.Name = "rdBtnEmail";
        chkEmailAttribute.Size = new Size(220, 17);
        chkEmailAttribute.TabIndex = 35;
        chkEmailAttribute.Text = "Display Name (exact case sensitive match)";
        chkEmailAttribute.UseVisualStyleBackColor = true;
        chkEmailAttribute.CheckedChanged += ChkEmailAttribute_CheckedChanged;
        txtEmailAttribute.Enabled = false;
        txtEmailAttribute.Font = new Font("Microsoft Sans Serif", 12f);
        txtEmailAttribute.Location = new Point(322, 116);
        txtEmailAttribute.Name = "txtEmail2";
        txtEmailAttribute.Size = new Size(204, 26);
        txtEmailAttribute.TabIndex = 34;
        chkNickName.AutoSize = true;
        chkNickName.Location = new Point(58, 56);
        chkNickName.Name = "rdBtnNickName2";
        chkNickName.Size = new Size(220, 17);
        chkNickName.TabIndex = 33;
        chkNickName.Text = "Display Name (exact case sensitive match)";
        chkNickName.UseVisualStyleBackColor = true;
        chkNickName.CheckedChanged += ChkNickName_CheckedChanged;
        chkItemNotFound.AutoSize = true;
        chkItemNotFound.Enabled = false;
        chkItemNotFound.Location = new Point(322, 20);
        chkItemNotFound.Name = "itemNotFoundOnMailbox";
        chkItemNotFound.Size = new Size(189, 17);
        chkItemNotFound.TabIndex = 31;
        chkItemNotFound.Text = "Item Not Found on Mailbox";
        chkItemNotFound.UseVisualStyleBackColor = true;
        rdoEmail.AutoSize = true;
        rdoEmail.Font = new Font("Microsoft Sans Serif", 9f);
        rdoEmail.Location = new Point(35, 89);
        rdoEmail.Name = "KeepFollowingItem";
        rdoEmail.Size = new Size(341, 19);
        rdoEmail.TabIndex = 30;
        rdoEmail.Text = "Skip Matched User if No Item Found on Mailbox";
        rdoEmail.UseVisualStyleBackColor = true;
        rdoEmail.Visible = false;
        rdoEmail.CheckedChanged += RdoEmail_CheckedChanged;
        rdoNickName.AutoSize = true;
        rdoNickName.Checked = true;
        rdoNickName.Font = new Font("Microsoft Sans Serif", 9f);
        rdoNickName.Location = new Point(35, 23);
        rdoNickName.Name = "rdBtnNickName1";
        rdoNickName.Size = new Size(169, 19);
        rdoNickName.TabIndex = 29;
        rdoNickName.TabStop = true;
        rdoNickName.Text = "NickName Attribute";
        rdoNickName.UseVisualStyleBackColor = true;
        rdoNickName.CheckedChanged += RdoNickName_CheckedChanged;
        txtNickName.Enabled = false;
        txtNickName.Font = new Font("Microsoft Sans Serif", 12f);
        txtNickName.Location = new Point(322, 51);
        txtNickName.Name = "txtEmail";
        txtNickName.Size = new Size(204, 26);
        txtNickName.TabIndex = 5;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        AutoSize = true;
        ClientSize = new Size(682, 609);
        Controls.Add(grpOptions);
        Controls.Add(chkMigrateSpecificData);
        Controls.Add(grpFilter);
        Controls.Add(grpLogFile);
        Controls.Add(chkSelectAll);
        Controls.Add(lblAvailableUsers);
        Controls.Add(lstUsers);
        Controls.Add(btnClose);
        Controls.Add(btnMigrate);
        Controls.Add(grpCsvFile);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = (Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "MigrateUsersForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Migrate Outlook/PST Mailbox to Exchange Server";
        grpCsvFile.ResumeLayout(false);
        grpCsvFile.PerformLayout();
        grpFilter.ResumeLayout(false);
        grpFilter.PerformLayout();
        grpLogFile.ResumeLayout(false);
        grpLogFile.PerformLayout();
        ((ISupportInitialize)picBrowseLog).EndInit();
        grpOptions.ResumeLayout(false);
        grpOptions.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
