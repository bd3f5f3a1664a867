/*
 * Lets the user pick folders from a copy of a PST folder tree and choose export options, then
 * validates them and opens MailboxExportForm. That form gets either the PST storage and a
 * destination folder, or, after ExchangeLoginForm returns OK, the client it supplies. The
 * constructor clones the caller's tree and checks its root, which cascades through
 * trPstFolders_AfterCheck. The Process button runs validation, then a licence check through tll,
 * then the parameterless FolderNode_Publish. Radio and check handlers keep dependent controls
 * enabled or visible in step with one another, while _folderChecked and _bCheckHasPST carry
 * results from the validation and licence steps into the export call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

public sealed class PstExportForm : Form
{
    #region Designer stuff

    private ImageList imageList1;
    private ToolStripMenuItem iconToolStripMenuItem;
    private ToolStripMenuItem tcpL_MTAToolStripMenuItem;
    private ToolStripMenuItem newWindowToolStripMenuItem;
    private ToolStripMenuItem propertiesToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private ToolStripMenuItem editToolStripMenuItem;
    private ToolStripMenuItem newFolderToolStripMenuItem;
    private ContextMenuStrip contextMenuStrip1;
    private FolderBrowserDialog folderBrowserDialog1;
    private ImageList ILsurrogate;
    private Panel panel1;
    private RadioButton rbManual;
    private RadioButton rbAuto;
    private SplitContainer splitContainer1;
    private TreeView trPstFolders;
    private SaveFileDialog saveFileDialog1;
    private Button btnCancel;
    private Button btnPublish;
    private GroupBox grpFilterPublish;
    private Label labelToItem;
    private CheckBox chkLog;
    private CheckBox chkFilterDate;
    private GroupBox grpDate;
    private Label lblStart;
    private Label lblEnd;
    private DateTimePicker dtpToDate;
    private DateTimePicker dtpFromDate;
    private PictureBox pcbLogPath;
    private TextBox txtLogPath;
    private GroupBox groupBoxZip;
    private RadioButton rbMailbox;
    private RadioButton rbNewPst;
    private GroupBox grpSaveAttachments;
    private CheckBox chkEML;
    private TextBox txtFilePath;
    private CheckBox chkMsg;
    private RadioButton rdbEml;
    private RadioButton rdbMsg;
    private TextBox txtEML;
    private CheckBox chkSubFolders;
    private GroupBox grpSubFolder;
    private ComboBox cboDayType;
    private NumericUpDown nudDay;
    private Label lblEveryrun;
    private GroupBox groupBoxOutlookVersion;
    private PictureBox pictureBox1;
    private TextBox txtCreateFolderPath;
    private Label labelFolderPath;
    /// <summary>
    /// Set to true by FolderNode_CheckNodeRecursive when some node has a checked child; the Process
    /// click handler resets it before each scan.
    /// </summary>
    private bool _folderChecked = false;
    /// <summary>
    /// Becomes true once the licence dialog is answered with OK and is never reset, so every later
    /// export from this form instance passes true to MailboxExportForm.
    /// </summary>
    private bool _bCheckHasPST = false;
    /// <summary>
    /// Receives the Name of every node whose check state changes, repeats and cascaded changes
    /// included.
    /// </summary>
    private List<string> _checkedNodeNames = new List<string>();
    private List<MessageInfo> _messageInfos = new List<MessageInfo>();
    private List<MapiMessage> _mapiMessages = new List<MapiMessage>();
    private char[] _numberChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };
    /// <summary>
    /// Licence interface built with the form and queried for MyLicense when Process is clicked.
    /// </summary>
    private TreeksLicensingLibrary2.EasyIntegration.TLLInterface tll = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(ImageResources.GetBinary(), "YOUR_PRODUCT_ID", false);
    /// <summary>
    /// Owns the image lists and context menu created with it in InitializeComponent; Dispose
    /// releases it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool disposing)
    {
        // Only a disposing call releases the container; the finalizer path goes straight to the
        // base.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion


    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PstExportForm));
        this.ILsurrogate = new System.Windows.Forms.ImageList(this.components);
        this.iconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.tcpL_MTAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.newWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.newFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
        this.panel1 = new System.Windows.Forms.Panel();
        this.rbManual = new System.Windows.Forms.RadioButton();
        this.rbAuto = new System.Windows.Forms.RadioButton();
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.trPstFolders = new System.Windows.Forms.TreeView();
        this.groupBoxOutlookVersion = new System.Windows.Forms.GroupBox();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.txtCreateFolderPath = new System.Windows.Forms.TextBox();
        this.labelFolderPath = new System.Windows.Forms.Label();
        this.grpSaveAttachments = new System.Windows.Forms.GroupBox();
        this.chkEML = new System.Windows.Forms.CheckBox();
        this.txtFilePath = new System.Windows.Forms.TextBox();
        this.chkMsg = new System.Windows.Forms.CheckBox();
        this.rdbEml = new System.Windows.Forms.RadioButton();
        this.rdbMsg = new System.Windows.Forms.RadioButton();
        this.txtEML = new System.Windows.Forms.TextBox();
        this.chkSubFolders = new System.Windows.Forms.CheckBox();
        this.grpSubFolder = new System.Windows.Forms.GroupBox();
        this.cboDayType = new System.Windows.Forms.ComboBox();
        this.nudDay = new System.Windows.Forms.NumericUpDown();
        this.lblEveryrun = new System.Windows.Forms.Label();
        this.groupBoxZip = new System.Windows.Forms.GroupBox();
        this.rbMailbox = new System.Windows.Forms.RadioButton();
        this.rbNewPst = new System.Windows.Forms.RadioButton();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnPublish = new System.Windows.Forms.Button();
        this.grpFilterPublish = new System.Windows.Forms.GroupBox();
        this.pcbLogPath = new System.Windows.Forms.PictureBox();
        this.txtLogPath = new System.Windows.Forms.TextBox();
        this.labelToItem = new System.Windows.Forms.Label();
        this.chkLog = new System.Windows.Forms.CheckBox();
        this.chkFilterDate = new System.Windows.Forms.CheckBox();
        this.grpDate = new System.Windows.Forms.GroupBox();
        this.lblStart = new System.Windows.Forms.Label();
        this.lblEnd = new System.Windows.Forms.Label();
        this.dtpToDate = new System.Windows.Forms.DateTimePicker();
        this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
        this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
        this.contextMenuStrip1.SuspendLayout();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.groupBoxOutlookVersion.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.grpSaveAttachments.SuspendLayout();
        this.grpSubFolder.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
        this.groupBoxZip.SuspendLayout();
        this.grpFilterPublish.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pcbLogPath)).BeginInit();
        this.grpDate.SuspendLayout();
        this.SuspendLayout();
        // 
        // ILsurrogate
        // 
        this.ILsurrogate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILsurrogate.ImageStream")));
        this.ILsurrogate.TransparentColor = System.Drawing.Color.Transparent;
        this.ILsurrogate.Images.SetKeyName(0, "");
        this.ILsurrogate.Images.SetKeyName(1, "");
        this.ILsurrogate.Images.SetKeyName(2, "folder_blue.png");
        this.ILsurrogate.Images.SetKeyName(3, "documents_files_blue.png");
        // 
        // iconToolStripMenuItem
        // 
        this.iconToolStripMenuItem.Name = "iconToolStripMenuItem";
        this.iconToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.iconToolStripMenuItem.Text = "Icon";
        // 
        // tcpL_MTAToolStripMenuItem
        // 
        this.tcpL_MTAToolStripMenuItem.Name = "tcpL_MTAToolStripMenuItem";
        this.tcpL_MTAToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.tcpL_MTAToolStripMenuItem.Text = "tcpL MTA";
        // 
        // newWindowToolStripMenuItem
        // 
        this.newWindowToolStripMenuItem.Name = "newWindowToolStripMenuItem";
        this.newWindowToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.newWindowToolStripMenuItem.Text = "New Window";
        // 
        // propertiesToolStripMenuItem
        // 
        this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
        this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.propertiesToolStripMenuItem.Text = "Properties";
        // 
        // deleteToolStripMenuItem
        // 
        this.deleteToolStripMenuItem.Name = "servernameReceivingHoursToolStripMenuItem";
        this.deleteToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.deleteToolStripMenuItem.Text = "Delete";
        // 
        // editToolStripMenuItem
        // 
        this.editToolStripMenuItem.Name = "mSExchangeTransportServiceRemotingToolStripMenuItem";
        this.editToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.editToolStripMenuItem.Text = "Edit";
        // 
        // newFolderToolStripMenuItem
        // 
        this.newFolderToolStripMenuItem.Name = "parentfolderToolStripMenuItem";
        this.newFolderToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
        this.newFolderToolStripMenuItem.Text = "New Folder";
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.newFolderToolStripMenuItem,
        this.editToolStripMenuItem,
        this.deleteToolStripMenuItem,
        this.propertiesToolStripMenuItem,
        this.newWindowToolStripMenuItem,
        this.tcpL_MTAToolStripMenuItem,
        this.iconToolStripMenuItem});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.Size = new System.Drawing.Size(161, 158);
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "mail_pst.png");
        this.imageList1.Images.SetKeyName(1, "mail_blue.png");
        this.imageList1.Images.SetKeyName(2, "folder_blue.png");
        this.imageList1.Images.SetKeyName(3, "folderb_blue.png");
        this.imageList1.Images.SetKeyName(4, "folderbw_blue.png");
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.rbManual);
        this.panel1.Controls.Add(this.rbAuto);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(938, 39);
        this.panel1.TabIndex = 1;
        // 
        // rbManual
        // 
        this.rbManual.AutoSize = true;
        this.rbManual.Location = new System.Drawing.Point(141, 13);
        this.rbManual.Name = "rbManual";
        this.rbManual.Size = new System.Drawing.Size(137, 17);
        this.rbManual.TabIndex = 0;
        this.rbManual.Text = "Manually select folders";
        this.rbManual.UseVisualStyleBackColor = true;
        this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
        // 
        // rbAuto
        // 
        this.rbAuto.AutoSize = true;
        this.rbAuto.Checked = true;
        this.rbAuto.Location = new System.Drawing.Point(22, 13);
        this.rbAuto.Name = "rbAuto";
        this.rbAuto.Size = new System.Drawing.Size(106, 17);
        this.rbAuto.TabIndex = 0;
        this.rbAuto.TabStop = true;
        this.rbAuto.Text = "Auto-select folders";
        this.rbAuto.UseVisualStyleBackColor = true;
        this.rbAuto.CheckedChanged += new System.EventHandler(this.rbAuto_CheckedChanged);
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(0, 39);
        this.splitContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.splitContainer1.Name = "splitContainer1";
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.trPstFolders);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
        this.splitContainer1.Panel2.Controls.Add(this.groupBoxOutlookVersion);
        this.splitContainer1.Panel2.Controls.Add(this.grpSaveAttachments);
        this.splitContainer1.Panel2.Controls.Add(this.chkSubFolders);
        this.splitContainer1.Panel2.Controls.Add(this.grpSubFolder);
        this.splitContainer1.Panel2.Controls.Add(this.groupBoxZip);
        this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
        this.splitContainer1.Panel2.Controls.Add(this.btnPublish);
        this.splitContainer1.Panel2.Controls.Add(this.grpFilterPublish);
        this.splitContainer1.Panel2.Controls.Add(this.chkFilterDate);
        this.splitContainer1.Panel2.Controls.Add(this.grpDate);
        this.splitContainer1.Size = new System.Drawing.Size(938, 594);
        this.splitContainer1.SplitterDistance = 279;
        this.splitContainer1.TabIndex = 2;
        // 
        // trPstFolders
        // 
        this.trPstFolders.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.trPstFolders.CheckBoxes = true;
        this.trPstFolders.Dock = System.Windows.Forms.DockStyle.Fill;
        this.trPstFolders.Enabled = false;
        this.trPstFolders.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.trPstFolders.ImageIndex = 2;
        this.trPstFolders.ImageList = this.imageList1;
        this.trPstFolders.Location = new System.Drawing.Point(0, 0);
        this.trPstFolders.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.trPstFolders.Name = "trPstFolders";
        this.trPstFolders.SelectedImageIndex = 1;
        this.trPstFolders.ShowNodeToolTips = true;
        this.trPstFolders.Size = new System.Drawing.Size(279, 594);
        this.trPstFolders.TabIndex = 0;
        this.trPstFolders.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trPstFolders_AfterCheck);
        // 
        // groupBoxOutlookVersion
        // 
        this.groupBoxOutlookVersion.Controls.Add(this.pictureBox1);
        this.groupBoxOutlookVersion.Controls.Add(this.txtCreateFolderPath);
        this.groupBoxOutlookVersion.Controls.Add(this.labelFolderPath);
        this.groupBoxOutlookVersion.Enabled = false;
        this.groupBoxOutlookVersion.Location = new System.Drawing.Point(15, 468);
        this.groupBoxOutlookVersion.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBoxOutlookVersion.Name = "groupBoxOutlookVersion";
        this.groupBoxOutlookVersion.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBoxOutlookVersion.Size = new System.Drawing.Size(627, 68);
        this.groupBoxOutlookVersion.TabIndex = 58;
        this.groupBoxOutlookVersion.TabStop = false;
        this.groupBoxOutlookVersion.Text = "Destination PST Folder";
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
        this.pictureBox1.Location = new System.Drawing.Point(565, 15);
        this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(48, 46);
        this.pictureBox1.TabIndex = 2;
        this.pictureBox1.TabStop = false;
        this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
        // 
        // txtCreateFolderPath
        // 
        this.txtCreateFolderPath.BackColor = System.Drawing.Color.White;
        this.txtCreateFolderPath.Font = new System.Drawing.Font("Segoe UI", 10F);
        this.txtCreateFolderPath.Location = new System.Drawing.Point(134, 28);
        this.txtCreateFolderPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtCreateFolderPath.Name = "txtCreateFolderPath";
        this.txtCreateFolderPath.ReadOnly = true;
        this.txtCreateFolderPath.Size = new System.Drawing.Size(421, 23);
        this.txtCreateFolderPath.TabIndex = 1;
        // 
        // labelFolderPath
        // 
        this.labelFolderPath.AutoSize = true;
        this.labelFolderPath.Location = new System.Drawing.Point(11, 33);
        this.labelFolderPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelFolderPath.Name = "labelFolderPath";
        this.labelFolderPath.Size = new System.Drawing.Size(118, 13);
        this.labelFolderPath.TabIndex = 0;
        this.labelFolderPath.Text = "Folder Path:";
        // 
        // grpSaveAttachments
        // 
        this.grpSaveAttachments.Controls.Add(this.chkEML);
        this.grpSaveAttachments.Controls.Add(this.txtFilePath);
        this.grpSaveAttachments.Controls.Add(this.chkMsg);
        this.grpSaveAttachments.Controls.Add(this.rdbEml);
        this.grpSaveAttachments.Controls.Add(this.rdbMsg);
        this.grpSaveAttachments.Controls.Add(this.txtEML);
        this.grpSaveAttachments.Location = new System.Drawing.Point(15, 104);
        this.grpSaveAttachments.Name = "grpSaveAttachments";
        this.grpSaveAttachments.Size = new System.Drawing.Size(630, 141);
        this.grpSaveAttachments.TabIndex = 30;
        this.grpSaveAttachments.TabStop = false;
        this.grpSaveAttachments.Text = "Attachments";
        // 
        // chkEML
        // 
        this.chkEML.AutoSize = true;
        this.chkEML.Location = new System.Drawing.Point(37, 107);
        this.chkEML.Name = "chkEML";
        this.chkEML.Size = new System.Drawing.Size(220, 17);
        this.chkEML.TabIndex = 34;
        this.chkEML.Text = "Enter File Path to save Attachments In ";
        this.chkEML.UseVisualStyleBackColor = true;
        this.chkEML.CheckedChanged += new System.EventHandler(this.chkEML_CheckedChanged);
        // 
        // txtFilePath
        // 
        this.txtFilePath.Enabled = false;
        this.txtFilePath.Font = new System.Drawing.Font("Segoe UI", 12F);
        this.txtFilePath.Location = new System.Drawing.Point(273, 102);
        this.txtFilePath.Name = "txtFilePath";
        this.txtFilePath.Size = new System.Drawing.Size(177, 26);
        this.txtFilePath.TabIndex = 33;
        // 
        // chkMsg
        // 
        this.chkMsg.AutoSize = true;
        this.chkMsg.Location = new System.Drawing.Point(37, 51);
        this.chkMsg.Name = "chkMsg";
        this.chkMsg.Size = new System.Drawing.Size(220, 17);
        this.chkMsg.TabIndex = 32;
        this.chkMsg.Text = "Enter File Path to save Attachments In ";
        this.chkMsg.UseVisualStyleBackColor = true;
        this.chkMsg.CheckedChanged += new System.EventHandler(this.chkMsg_CheckedChanged);
        // 
        // rdbEml
        // 
        this.rdbEml.AutoSize = true;
        this.rdbEml.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.rdbEml.Location = new System.Drawing.Point(18, 77);
        this.rdbEml.Name = "rdbEml";
        this.rdbEml.Size = new System.Drawing.Size(341, 19);
        this.rdbEml.TabIndex = 31;
        this.rdbEml.Text = "Save Attachments in EML/MSG File (as Separate file) in ";
        this.rdbEml.UseVisualStyleBackColor = true;
        this.rdbEml.CheckedChanged += new System.EventHandler(this.rdbEml_CheckedChanged);
        // 
        // rdbMsg
        // 
        this.rdbMsg.AutoSize = true;
        this.rdbMsg.Checked = true;
        this.rdbMsg.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.rdbMsg.Location = new System.Drawing.Point(19, 25);
        this.rdbMsg.Name = "rdbMsg";
        this.rdbMsg.Size = new System.Drawing.Size(169, 19);
        this.rdbMsg.TabIndex = 29;
        this.rdbMsg.TabStop = true;
        this.rdbMsg.Text = "Save Attachments in Original";
        this.rdbMsg.UseVisualStyleBackColor = true;
        this.rdbMsg.CheckedChanged += new System.EventHandler(this.rdbMsg_CheckedChanged);
        // 
        // txtEML
        // 
        this.txtEML.Enabled = false;
        this.txtEML.Font = new System.Drawing.Font("Segoe UI", 12F);
        this.txtEML.Location = new System.Drawing.Point(273, 45);
        this.txtEML.Name = "txtEML";
        this.txtEML.Size = new System.Drawing.Size(177, 26);
        this.txtEML.TabIndex = 5;
        // 
        // chkSubFolders
        // 
        this.chkSubFolders.AutoSize = true;
        this.chkSubFolders.Location = new System.Drawing.Point(38, 124);
        this.chkSubFolders.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.chkSubFolders.Name = "chkSubFolders";
        this.chkSubFolders.Size = new System.Drawing.Size(64, 17);
        this.chkSubFolders.TabIndex = 57;
        this.chkSubFolders.Text = "Enable";
        this.chkSubFolders.UseVisualStyleBackColor = true;
        this.chkSubFolders.CheckedChanged += new System.EventHandler(this.chkSubFolders_CheckedChanged);
        // 
        // grpSubFolder
        // 
        this.grpSubFolder.Controls.Add(this.cboDayType);
        this.grpSubFolder.Controls.Add(this.nudDay);
        this.grpSubFolder.Controls.Add(this.lblEveryrun);
        this.grpSubFolder.Enabled = false;
        this.grpSubFolder.Location = new System.Drawing.Point(14, 124);
        this.grpSubFolder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpSubFolder.Name = "grpSubFolder";
        this.grpSubFolder.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.grpSubFolder.Size = new System.Drawing.Size(628, 90);
        this.grpSubFolder.TabIndex = 56;
        this.grpSubFolder.TabStop = false;
        this.grpSubFolder.Text = "Sub Folder Setting:";
        this.grpSubFolder.Visible = false;
        // 
        // cboDayType
        // 
        this.cboDayType.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.cboDayType.FormattingEnabled = true;
        this.cboDayType.Items.AddRange(new object[] {
        "Minutes",
        "Hours"});
        this.cboDayType.Location = new System.Drawing.Point(269, 36);
        this.cboDayType.Name = "cboDayType";
        this.cboDayType.Size = new System.Drawing.Size(42, 25);
        this.cboDayType.TabIndex = 12;
        this.cboDayType.Text = "Minutes";
        // 
        // nudDay
        // 
        this.nudDay.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.nudDay.Location = new System.Drawing.Point(131, 37);
        this.nudDay.Name = "nudDay";
        this.nudDay.Size = new System.Drawing.Size(118, 23);
        this.nudDay.TabIndex = 11;
        // 
        // lblEveryrun
        // 
        this.lblEveryrun.AutoSize = true;
        this.lblEveryrun.Location = new System.Drawing.Point(42, 40);
        this.lblEveryrun.Name = "lblEveryrun";
        this.lblEveryrun.Size = new System.Drawing.Size(52, 13);
        this.lblEveryrun.TabIndex = 10;
        this.lblEveryrun.Text = "Open in :";
        // 
        // groupBoxZip
        // 
        this.groupBoxZip.Controls.Add(this.rbMailbox);
        this.groupBoxZip.Controls.Add(this.rbNewPst);
        this.groupBoxZip.Location = new System.Drawing.Point(14, 20);
        this.groupBoxZip.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBoxZip.Name = "groupBoxZip";
        this.groupBoxZip.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.groupBoxZip.Size = new System.Drawing.Size(628, 63);
        this.groupBoxZip.TabIndex = 53;
        this.groupBoxZip.TabStop = false;
        this.groupBoxZip.Text = "Save as ";
        // 
        // rbMailbox
        // 
        this.rbMailbox.AutoSize = true;
        this.rbMailbox.Checked = true;
        this.rbMailbox.Location = new System.Drawing.Point(16, 28);
        this.rbMailbox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbMailbox.Name = "radioBtnZipEML";
        this.rbMailbox.Size = new System.Drawing.Size(74, 17);
        this.rbMailbox.TabIndex = 0;
        this.rbMailbox.TabStop = true;
        this.rbMailbox.Text = "OFT to EML";
        this.rbMailbox.UseVisualStyleBackColor = true;
        this.rbMailbox.CheckedChanged += new System.EventHandler(this.rbMailbox_CheckedChanged);
        // 
        // rbNewPst
        // 
        this.rbNewPst.AutoSize = true;
        this.rbNewPst.Location = new System.Drawing.Point(286, 28);
        this.rbNewPst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.rbNewPst.Name = "radioBtnNewLog";
        this.rbNewPst.Size = new System.Drawing.Size(170, 17);
        this.rbNewPst.TabIndex = 0;
        this.rbNewPst.Text = "Log.year.monthenabled Zip files";
        this.rbNewPst.UseVisualStyleBackColor = true;
        this.rbNewPst.CheckedChanged += new System.EventHandler(this.rbNewPst_CheckedChanged);
        // 
        // btnCancel
        // 
        this.btnCancel.BackColor = System.Drawing.Color.White;
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnCancel.Location = new System.Drawing.Point(384, 554);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(105, 31);
        this.btnCancel.TabIndex = 50;
        this.btnCancel.Text = "Go Back";
        this.btnCancel.UseVisualStyleBackColor = false;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // btnPublish
        // 
        this.btnPublish.BackColor = System.Drawing.Color.White;
        this.btnPublish.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnPublish.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPublish.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnPublish.Image = ((System.Drawing.Image)(resources.GetObject("btnPublish.Image")));
        this.btnPublish.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.btnPublish.Location = new System.Drawing.Point(538, 553);
        this.btnPublish.Name = "btnPublish";
        this.btnPublish.Size = new System.Drawing.Size(105, 31);
        this.btnPublish.TabIndex = 51;
        this.btnPublish.Text = "Process     ";
        this.btnPublish.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.btnPublish.UseVisualStyleBackColor = false;
        this.btnPublish.Click += new System.EventHandler(this.FolderNode_Publish);
        // 
        // grpFilterPublish
        // 
        this.grpFilterPublish.Controls.Add(this.pcbLogPath);
        this.grpFilterPublish.Controls.Add(this.txtLogPath);
        this.grpFilterPublish.Controls.Add(this.labelToItem);
        this.grpFilterPublish.Controls.Add(this.chkLog);
        this.grpFilterPublish.Location = new System.Drawing.Point(15, 366);
        this.grpFilterPublish.Name = "grpFilterPublish";
        this.grpFilterPublish.Size = new System.Drawing.Size(628, 71);
        this.grpFilterPublish.TabIndex = 49;
        this.grpFilterPublish.TabStop = false;
        this.grpFilterPublish.Text = "Folder Location";
        // 
        // pcbLogPath
        // 
        this.pcbLogPath.Image = ((System.Drawing.Image)(resources.GetObject("pcbAttachmentsPath.Image")));
        this.pcbLogPath.Location = new System.Drawing.Point(562, 17);
        this.pcbLogPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.pcbLogPath.Name = "pcbAttachmentsPath";
        this.pcbLogPath.Size = new System.Drawing.Size(49, 46);
        this.pcbLogPath.TabIndex = 31;
        this.pcbLogPath.TabStop = false;
        this.pcbLogPath.Click += new System.EventHandler(this.pcbLogPath_Click);
        // 
        // txtLogPath
        // 
        this.txtLogPath.BackColor = System.Drawing.Color.White;
        this.txtLogPath.Font = new System.Drawing.Font("Segoe UI", 10F);
        this.txtLogPath.Location = new System.Drawing.Point(221, 30);
        this.txtLogPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.txtLogPath.Name = "txtAttachmentsPath";
        this.txtLogPath.ReadOnly = true;
        this.txtLogPath.Size = new System.Drawing.Size(334, 23);
        this.txtLogPath.TabIndex = 30;
        // 
        // labelToItem
        // 
        this.labelToItem.AutoSize = true;
        this.labelToItem.Font = new System.Drawing.Font("Segoe UI", 8.25F);
        this.labelToItem.Location = new System.Drawing.Point(121, 34);
        this.labelToItem.Name = "labelToItem";
        this.labelToItem.Size = new System.Drawing.Size(90, 13);
        this.labelToItem.TabIndex = 29;
        this.labelToItem.Text = "Save As Folder :";
        // 
        // chkLog
        // 
        this.chkLog.AutoSize = true;
        this.chkLog.Checked = true;
        this.chkLog.CheckState = System.Windows.Forms.CheckState.Checked;
        this.chkLog.Location = new System.Drawing.Point(19, 33);
        this.chkLog.Name = "chkFilterMail";
        this.chkLog.Size = new System.Drawing.Size(86, 17);
        this.chkLog.TabIndex = 5;
        this.chkLog.Text = "Enter File Path";
        this.chkLog.UseVisualStyleBackColor = true;
        this.chkLog.CheckedChanged += new System.EventHandler(this.chkLog_CheckedChanged);
        // 
        // chkFilterDate
        // 
        this.chkFilterDate.AutoSize = true;
        this.chkFilterDate.Location = new System.Drawing.Point(31, 267);
        this.chkFilterDate.Name = "chkFilterDate";
        this.chkFilterDate.Size = new System.Drawing.Size(15, 14);
        this.chkFilterDate.TabIndex = 48;
        this.chkFilterDate.UseVisualStyleBackColor = true;
        this.chkFilterDate.CheckedChanged += new System.EventHandler(this.chkFilterDate_CheckedChanged);
        // 
        // grpDate
        // 
        this.grpDate.Controls.Add(this.lblStart);
        this.grpDate.Controls.Add(this.lblEnd);
        this.grpDate.Controls.Add(this.dtpToDate);
        this.grpDate.Controls.Add(this.dtpFromDate);
        this.grpDate.Enabled = false;
        this.grpDate.Location = new System.Drawing.Point(15, 266);
        this.grpDate.Name = "grpDate";
        this.grpDate.Size = new System.Drawing.Size(628, 75);
        this.grpDate.TabIndex = 47;
        this.grpDate.TabStop = false;
        this.grpDate.Text = "Filter date";
        // 
        // lblStart
        // 
        this.lblStart.AutoSize = true;
        this.lblStart.Font = new System.Drawing.Font("Segoe UI", 11F);
        this.lblStart.Location = new System.Drawing.Point(333, 32);
        this.lblStart.Name = "lblStart";
        this.lblStart.Size = new System.Drawing.Size(38, 18);
        this.lblStart.TabIndex = 30;
        this.lblStart.Text = "Start";
        // 
        // lblEnd
        // 
        this.lblEnd.AutoSize = true;
        this.lblEnd.Font = new System.Drawing.Font("Segoe UI", 11F);
        this.lblEnd.Location = new System.Drawing.Point(15, 32);
        this.lblEnd.Name = "lblEnd";
        this.lblEnd.Size = new System.Drawing.Size(56, 18);
        this.lblEnd.TabIndex = 29;
        this.lblEnd.Text = "End :";
        // 
        // dtpToDate
        // 
        this.dtpToDate.Location = new System.Drawing.Point(376, 30);
        this.dtpToDate.Name = "dateTimePicker3";
        this.dtpToDate.Size = new System.Drawing.Size(238, 20);
        this.dtpToDate.TabIndex = 2;
        // 
        // dtpFromDate
        // 
        this.dtpFromDate.Location = new System.Drawing.Point(79, 31);
        this.dtpFromDate.Name = "dateTimePicker2";
        this.dtpFromDate.Size = new System.Drawing.Size(235, 20);
        this.dtpFromDate.TabIndex = 1;
        // 
        // saveFileDialog1
        // 
        this.saveFileDialog1.Filter = "OutLook Express(*.dbx)|*.dbx";
        // 
        // FrmImportSetting
        // 
        this.AcceptButton = this.btnPublish;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.ClientSize = new System.Drawing.Size(938, 633);
        this.Controls.Add(this.splitContainer1);
        this.Controls.Add(this.panel1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(836, 428);
        this.Name = "FrmImportSetting";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Migration from OST to Office 365";
        this.contextMenuStrip1.ResumeLayout(false);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        this.splitContainer1.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.groupBoxOutlookVersion.ResumeLayout(false);
        this.groupBoxOutlookVersion.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.grpSaveAttachments.ResumeLayout(false);
        this.grpSaveAttachments.PerformLayout();
        this.grpSubFolder.ResumeLayout(false);
        this.grpSubFolder.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
        this.groupBoxZip.ResumeLayout(false);
        this.groupBoxZip.PerformLayout();
        this.grpFilterPublish.ResumeLayout(false);
        this.grpFilterPublish.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pcbLogPath)).EndInit();
        this.grpDate.ResumeLayout(false);
        this.grpDate.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion

    FolderInfo _currentFolder;
    string _sourcePath;
    PersonalStorage _storage;

    /// <summary>
    /// folderTree must have at least one root node, because Nodes[0] is read without a check; only
    /// that first root and its subtree are cloned, so checking nodes here leaves the caller's tree
    /// untouched.
    /// </summary>
    public PstExportForm(TreeView folderTree, FolderInfo currentFolder, string sourcePath, PersonalStorage pstFile)
    {
        InitializeComponent();
        _currentFolder = currentFolder;
        _sourcePath = sourcePath;
        _storage = pstFile;

        trPstFolders.Nodes.Clear();
        trPstFolders.Nodes.Add((TreeNode)folderTree.Nodes[0].Clone());

        // Index 0 of imageList1 is keyed mail_pst.png, which gives the root a different icon from
        // the folder default at index 2.
        trPstFolders.Nodes[0].ImageIndex = 0;
        trPstFolders.Nodes[0].SelectedImageIndex = 0;
        trPstFolders.Nodes[0].Expand();
        try
        {
            // Throws ArgumentOutOfRangeException when the root has fewer than two children; the
            // empty catch lets construction go on regardless.
            trPstFolders.Nodes[0].Nodes[1].ExpandAll();
        }
        catch (Exception)
        {
        }
        // Raises AfterCheck, which checks every child and so the whole copied tree, matching the
        // default Auto choice with the tree disabled.
        trPstFolders.Nodes[0].Checked = true;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Setting DialogResult closes a modally shown form and returns Cancel to its caller.
        this.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Sets _folderChecked to true when any node in the subtree has at least one checked child, and
    /// never sets it back to false, so callers reset it first. A node's own state is not counted:
    /// for a root with children A (checked) and B (unchecked), the root counts 1 and sets the flag,
    /// while a lone checked root with no children leaves it unchanged.
    /// </summary>
    private void FolderNode_CheckNodeRecursive(TreeNode node)
    {
        int checkedCount = 0;
        if (node.Nodes.Count > 0)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Checked == true)
                    checkedCount++;
            }
        }

        // Visits every descendant, so a checked grandchild under an unchecked child still sets the
        // flag.
        if (node.Nodes.Count > 0)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                FolderNode_CheckNodeRecursive(subNode);
            }
        }

        if (checkedCount > 0)
        {
            _folderChecked = true;
        }
    }

    /// <summary>
    /// Each child assignment raises AfterCheck again for that child, so the new state spreads down
    /// the whole subtree; a parent is not updated when its child changes.
    /// </summary>
    private void trPstFolders_AfterCheck(object sender, TreeViewEventArgs e)
    {
        foreach (TreeNode node in e.Node.Nodes)
        {
            node.Checked = e.Node.Checked;
        }
        _checkedNodeNames.Add(e.Node.Name);
    }

    /// <summary>
    /// Also runs when rbManual is picked, because rbAuto then clears. Auto checks and locks the
    /// whole tree, while Manual unchecks everything through the cascade and unlocks the tree for
    /// picking.
    /// </summary>
    private void rbAuto_CheckedChanged(object sender, EventArgs e)
    {
        trPstFolders.Nodes[0].Checked = rbAuto.Checked;
        trPstFolders.Enabled = !rbAuto.Checked;
    }

    private void rbManual_CheckedChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Validates in a fixed order and stops with a message at the first failure: the attachment
    /// folder for the Original option, the attachment folder for the separate-file option, the log
    /// folder, and then at least one checked folder. The licence is checked only after all of these
    /// pass.
    /// </summary>
    private void FolderNode_Publish(object sender, EventArgs e)
    {
        _folderChecked = false;
        FolderNode_CheckNodeRecursive(trPstFolders.Nodes[0]);
        // Each attachment box is required only when both its check box and its radio are on; for
        // example, with rdbEml selected this test is skipped even if chkMsg is checked.
        if (chkMsg.Checked && rdbMsg.Checked && txtEML.Text == string.Empty)
        {
            MessageBox.Show("Please select Local Files to Save Attachments.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            txtEML.Focus();
            return;
        }

        if (chkEML.Checked && rdbEml.Checked && txtFilePath.Text == string.Empty)
        {
            MessageBox.Show("Please select Local Files to Save Attachments.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            txtFilePath.Focus();
            return;
        }

        // txtLogPath is read-only and filled only by the picker, so an empty value means no folder
        // has been chosen yet.
        if (chkLog.Checked && (this.txtLogPath.Text == string.Empty || this.txtLogPath.Text == null))
        {
            MessageBox.Show("Please select Local Storage to save PST files.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }

        if (!_folderChecked)
        {
            MessageBox.Show("Please select folder to export.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }

        // With no licence or a demo one, the welcome dialog must return OK: if accepted, the
        // export runs; otherwise ActivationForm opens and nothing is exported. Any other result
        // does nothing. With a full licence, the export runs with _bCheckHasPST as it currently
        // stands.
        if ((this.tll.MyLicense == null) || this.tll.MyLicense.IsDemo)
        {
            using (WelcomeDialog confirmation = new WelcomeDialog())
            if (confirmation.ShowDialog() == DialogResult.OK)
            {

                if (confirmation.GetAccepted())
                {
                    _bCheckHasPST = true;
                    FolderNode_Publish();
                }
                else
                {
                    _bCheckHasPST = true;
                    using (ActivationForm key = new ActivationForm())
                    key.ShowDialog();
                }
            }
        }
        else
        {
            FolderNode_Publish();
        }
    }

    /// <summary>
    /// Shows MailboxExportForm modally and reports success only when it returns OK; any other
    /// result is reported as cancelled. The new-PST choice passes txtCreateFolderPath and the
    /// sub-folder settings, while the other choice needs ExchangeLoginForm to return OK and passes
    /// the attachment options and destFolder instead.
    /// </summary>
    private void FolderNode_Publish()
    {
        MailboxExportForm exportForm = null;
        string destFolder = string.Empty;
        // destFolder stays empty unless one attachment-folder option is fully on, in which case it
        // comes from txtEML for rdbMsg and from txtFilePath otherwise; for example, rdbEml and
        // chkEML on with txtFilePath holding Att gives Att.
        if ((chkMsg.Checked && rdbMsg.Checked) || (chkEML.Checked && rdbEml.Checked))
        {
            destFolder = rdbMsg.Checked ? txtEML.Text : txtFilePath.Text;
        }

        // The Auto and Manual branches differ only in the mode string passed, "Unattended" or
        // "Manually", and in the rescan Manual performs.
        if (rbAuto.Checked)
        {
            if (rbNewPst.Checked)
            {
                using (exportForm = new MailboxExportForm(_storage, trPstFolders, txtCreateFolderPath.Text, _sourcePath, "Unattended", StringDecoder.Decode(1391280574), _bCheckHasPST, chkSubFolders.Checked, nudDay.Value, cboDayType.Text, chkFilterDate.Checked, dtpFromDate.Value, dtpToDate.Value, chkLog.Checked, txtLogPath.Text))
                if (exportForm.ShowDialog() == DialogResult.OK)
                {
                    MessageBox.Show("The process completed successfully.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    MessageBox.Show("The process is canceled.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                // When the login dialog does not return OK, nothing further happens and no message
                // is shown.
                using (ExchangeLoginForm loginForm = new ExchangeLoginForm())
                if (loginForm.ShowDialog() == DialogResult.OK)
                {
                    using (exportForm = new MailboxExportForm(loginForm.GetEwsClient(), _storage, trPstFolders, _sourcePath, "Unattended", "Migration from OST to Office 365", _bCheckHasPST, rdbMsg.Checked, destFolder, chkFilterDate.Checked, dtpFromDate.Value, dtpToDate.Value, chkLog.Checked, txtLogPath.Text, rdbEml.Checked))
                    if (exportForm.ShowDialog() == DialogResult.OK)
                    {
                        MessageBox.Show("The process completed successfully.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("The process is canceled.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }
        else
        {
            if (rbManual.Checked)
            {
                // _folderChecked is not reset before this rescan, so the value from the Process
                // click's scan carries into the test below.
                FolderNode_CheckNodeRecursive(trPstFolders.Nodes[0]);

                if (_folderChecked)
                {
                    if (rbNewPst.Checked)
                    {
                        using (exportForm = new MailboxExportForm(_storage, trPstFolders, txtCreateFolderPath.Text, _sourcePath, "Manually", StringDecoder.Decode(1391280574), _bCheckHasPST, chkSubFolders.Checked, nudDay.Value, cboDayType.Text, chkFilterDate.Checked, dtpFromDate.Value, dtpToDate.Value, chkLog.Checked, txtLogPath.Text))
                        if (exportForm.ShowDialog() == DialogResult.OK)
                        {
                            MessageBox.Show("The process completed successfully.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show("The process is canceled.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        using (ExchangeLoginForm loginForm = new ExchangeLoginForm())
                        if (loginForm.ShowDialog() == DialogResult.OK)
                        {
                            using (exportForm = new MailboxExportForm(loginForm.GetEwsClient(), _storage, trPstFolders, _sourcePath, "Manually", "Migration from OST to Office 365", _bCheckHasPST, rdbMsg.Checked, destFolder, chkFilterDate.Checked, dtpFromDate.Value, dtpToDate.Value, chkLog.Checked, txtLogPath.Text, rdbEml.Checked))
                            if (exportForm.ShowDialog() == DialogResult.OK)
                            {
                                MessageBox.Show("The process completed successfully.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                MessageBox.Show("The process is canceled.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please select at least one folder to export.", "User Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }

    /// <summary>
    /// Only enables the group; its visibility follows rbNewPst through the Save-as handlers.
    /// </summary>
    private void chkSubFolders_CheckedChanged(object sender, EventArgs e)
    {
        this.grpSubFolder.Enabled = this.chkSubFolders.Checked;
    }

    /// <summary>
    /// Both attachment radios share this logic and recompute all four controls, so the result is
    /// the same whichever radio fired; each text box is enabled only when both its radio and its
    /// check box are on.
    /// </summary>
    private void rdbEml_CheckedChanged(object sender, EventArgs e)
    {
        this.chkMsg.Enabled = this.rdbMsg.Checked;
        this.chkEML.Enabled = this.rdbEml.Checked;
        this.txtEML.Enabled = this.rdbMsg.Checked && this.chkMsg.Checked;
        this.txtFilePath.Enabled = this.rdbEml.Checked && this.chkEML.Checked;
    }

    /// <summary>
    /// Must stay identical to rdbEml_CheckedChanged, since either radio's change alone leaves the
    /// group's state to the handler that fired.
    /// </summary>
    private void rdbMsg_CheckedChanged(object sender, EventArgs e)
    {
        this.chkMsg.Enabled = this.rdbMsg.Checked;
        this.chkEML.Enabled = this.rdbEml.Checked;
        this.txtEML.Enabled = this.rdbMsg.Checked && this.chkMsg.Checked;
        this.txtFilePath.Enabled = this.rdbEml.Checked && this.chkEML.Checked;
    }

    /// <summary>
    /// Both Save-as radios share this logic: the attachments group is shown only for rbMailbox,
    /// while the sub-folder group's visibility and the destination-folder group's enabled state
    /// follow rbNewPst.
    /// </summary>
    private void rbMailbox_CheckedChanged(object sender, EventArgs e)
    {
        this.grpSaveAttachments.Visible = this.rbMailbox.Checked;
        this.grpSubFolder.Visible = this.rbNewPst.Checked;
        this.groupBoxOutlookVersion.Enabled = this.rbNewPst.Checked;
    }

    private void rbNewPst_CheckedChanged(object sender, EventArgs e)
    {
        this.grpSaveAttachments.Visible = this.rbMailbox.Checked;
        this.grpSubFolder.Visible = this.rbNewPst.Checked;
        this.groupBoxOutlookVersion.Enabled = this.rbNewPst.Checked;
    }

    /// <summary>
    /// Applies the same rule as the radio handlers, so txtEML is enabled only when rdbMsg is also
    /// on.
    /// </summary>
    private void chkMsg_CheckedChanged(object sender, EventArgs e)
    {
        this.txtEML.Enabled = this.chkMsg.Checked && this.rdbMsg.Checked;
    }

    private void chkEML_CheckedChanged(object sender, EventArgs e)
    {
        this.txtFilePath.Enabled = this.chkEML.Checked && this.rdbEml.Checked;
    }

    /// <summary>
    /// Shares folderBrowserDialog1 with pictureBox1_Click, so the dialog opens on whichever folder
    /// either picker chose last; cancelling leaves the text unchanged.
    /// </summary>
    private void pcbLogPath_Click(object sender, EventArgs e)
    {
        if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
        {
            this.txtLogPath.Text = this.folderBrowserDialog1.SelectedPath;
        }
    }

    /// <summary>
    /// The path box is read-only, so the picker is its only input, and both are switched on and off
    /// together with chkLog.
    /// </summary>
    private void chkLog_CheckedChanged(object sender, EventArgs e)
    {
        this.txtLogPath.Enabled = this.chkLog.Checked;
        this.pcbLogPath.Enabled = this.chkLog.Checked;
    }

    /// <summary>
    /// Only the pickers' enabled state changes here; their values and chkFilterDate.Checked are
    /// always passed to MailboxExportForm.
    /// </summary>
    private void chkFilterDate_CheckedChanged(object sender, EventArgs e)
    {
        this.grpDate.Enabled = this.chkFilterDate.Checked;
    }

    /// <summary>
    /// Fills the read-only destination path that the new-PST export receives.
    /// </summary>
    private void pictureBox1_Click(object sender, EventArgs e)
    {
        if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
        {
            this.txtCreateFolderPath.Text = this.folderBrowserDialog1.SelectedPath;
        }
    }
}
