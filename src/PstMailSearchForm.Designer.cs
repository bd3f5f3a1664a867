partial class PstMailSearchForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PstMailSearchForm));
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.treeView1 = new System.Windows.Forms.TreeView();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.searchAll = new System.Windows.Forms.CheckBox();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.cancelBtn = new System.Windows.Forms.Button();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.rdo_Subject = new System.Windows.Forms.RadioButton();
        this.txt_Receiver = new System.Windows.Forms.TextBox();
        this.txt_Sender = new System.Windows.Forms.TextBox();
        this.txt_Subject = new System.Windows.Forms.TextBox();
        this.rdo_DateStart = new System.Windows.Forms.RadioButton();
        this.rdo_DateEq = new System.Windows.Forms.RadioButton();
        this.DateIs = new System.Windows.Forms.DateTimePicker();
        this.searchBtn = new System.Windows.Forms.Button();
        this.rdo_SendTo = new System.Windows.Forms.RadioButton();
        this.rdo_DateEnd = new System.Windows.Forms.RadioButton();
        this.DateAfter = new System.Windows.Forms.DateTimePicker();
        this.stopBtn = new System.Windows.Forms.Button();
        this.rdo_Sender = new System.Windows.Forms.RadioButton();
        this.resetBtn = new System.Windows.Forms.Button();
        this.DateBefore = new System.Windows.Forms.DateTimePicker();
        this.rdo_Attach = new System.Windows.Forms.RadioButton();
        this.convertBtn = new System.Windows.Forms.Button();
        this.listView = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
        this.imageList2 = new System.Windows.Forms.ImageList(this.components);
        this.FileSaveDialog = new System.Windows.Forms.SaveFileDialog();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        this.splitContainer1.Name = "splitContainer1";
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.treeView1);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
        this.splitContainer1.Panel2.Controls.Add(this.searchAll);
        this.splitContainer1.Panel2.Controls.Add(this.pictureBox1);
        this.splitContainer1.Panel2.Controls.Add(this.cancelBtn);
        this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
        this.splitContainer1.Panel2.Controls.Add(this.convertBtn);
        this.splitContainer1.Panel2.Controls.Add(this.listView);
        this.splitContainer1.Size = new System.Drawing.Size(879, 552);
        this.splitContainer1.SplitterDistance = 254;
        this.splitContainer1.TabIndex = 0;
        // 
        // treeView1
        // 
        this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.treeView1.CheckBoxes = true;
        this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeView1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.treeView1.ImageIndex = 2;
        this.treeView1.ImageList = this.imageList1;
        this.treeView1.Location = new System.Drawing.Point(0, 0);
        this.treeView1.Name = "treeView1";
        this.treeView1.SelectedImageIndex = 1;
        this.treeView1.ShowNodeToolTips = true;
        this.treeView1.Size = new System.Drawing.Size(254, 552);
        this.treeView1.TabIndex = 0;
        this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "private-storage.png");
        this.imageList1.Images.SetKeyName(1, "folder-open-mail.png");
        this.imageList1.Images.SetKeyName(2, "Folder-Closed.png");
        this.imageList1.Images.SetKeyName(3, "calendar.bmp");
        this.imageList1.Images.SetKeyName(4, "contacts.png");
        // 
        // searchAll
        // 
        this.searchAll.AutoSize = true;
        this.searchAll.Location = new System.Drawing.Point(13, 258);
        this.searchAll.Name = "searchAll";
        this.searchAll.Size = new System.Drawing.Size(15, 14);
        this.searchAll.TabIndex = 2;
        this.searchAll.UseVisualStyleBackColor = true;
        this.searchAll.CheckedChanged += new System.EventHandler(this.searchAll_CheckedChanged);
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
        this.pictureBox1.Location = new System.Drawing.Point(5, 500);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(168, 49);
        this.pictureBox1.TabIndex = 34;
        this.pictureBox1.TabStop = false;
        this.pictureBox1.Visible = false;
        // 
        // cancelBtn
        // 
        this.cancelBtn.BackColor = System.Drawing.Color.White;
        this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cancelBtn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.cancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.cancelBtn.Location = new System.Drawing.Point(344, 510);
        this.cancelBtn.Name = "cancelBtn";
        this.cancelBtn.Size = new System.Drawing.Size(105, 31);
        this.cancelBtn.TabIndex = 32;
        this.cancelBtn.Text = "Cancel";
        this.cancelBtn.UseVisualStyleBackColor = false;
        this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
        this.cancelBtn.MouseEnter += new System.EventHandler(this.cancelBtn_MouseEnter);
        this.cancelBtn.MouseLeave += new System.EventHandler(this.cancelBtn_MouseLeave);
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.rdo_Subject);
        this.groupBox1.Controls.Add(this.txt_Receiver);
        this.groupBox1.Controls.Add(this.txt_Sender);
        this.groupBox1.Controls.Add(this.txt_Subject);
        this.groupBox1.Controls.Add(this.rdo_DateStart);
        this.groupBox1.Controls.Add(this.rdo_DateEq);
        this.groupBox1.Controls.Add(this.DateIs);
        this.groupBox1.Controls.Add(this.searchBtn);
        this.groupBox1.Controls.Add(this.rdo_SendTo);
        this.groupBox1.Controls.Add(this.rdo_DateEnd);
        this.groupBox1.Controls.Add(this.DateAfter);
        this.groupBox1.Controls.Add(this.stopBtn);
        this.groupBox1.Controls.Add(this.rdo_Sender);
        this.groupBox1.Controls.Add(this.resetBtn);
        this.groupBox1.Controls.Add(this.DateBefore);
        this.groupBox1.Controls.Add(this.rdo_Attach);
        this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
        this.groupBox1.Location = new System.Drawing.Point(0, 0);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(621, 244);
        this.groupBox1.TabIndex = 18;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Search Options";
        // 
        // rdo_Subject
        // 
        this.rdo_Subject.AutoSize = true;
        this.rdo_Subject.Location = new System.Drawing.Point(8, 129);
        this.rdo_Subject.Name = "rdo_Subject";
        this.rdo_Subject.Size = new System.Drawing.Size(73, 17);
        this.rdo_Subject.TabIndex = 17;
        this.rdo_Subject.Text = "From/To";
        this.rdo_Subject.UseVisualStyleBackColor = true;
        this.rdo_Subject.CheckedChanged += new System.EventHandler(this.rdo_Subject_CheckedChanged);
        // 
        // txt_Sender
        // 
        this.txt_Sender.Enabled = false;
        this.txt_Sender.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txt_Sender.Location = new System.Drawing.Point(84, 73);
        this.txt_Sender.Name = "txt_Sender";
        this.txt_Sender.Size = new System.Drawing.Size(401, 26);
        this.txt_Sender.TabIndex = 1;
        // 
        // txt_Receiver
        // 
        this.txt_Receiver.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txt_Receiver.Location = new System.Drawing.Point(83, 24);
        this.txt_Receiver.Name = "txt_Receiver";
        this.txt_Receiver.Size = new System.Drawing.Size(402, 26);
        this.txt_Receiver.TabIndex = 1;
        // 
        // txt_Subject
        // 
        this.txt_Subject.Enabled = false;
        this.txt_Subject.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txt_Subject.Location = new System.Drawing.Point(83, 124);
        this.txt_Subject.Name = "txt_Subject";
        this.txt_Subject.Size = new System.Drawing.Size(402, 26);
        this.txt_Subject.TabIndex = 1;
        // 
        // rdo_DateStart
        // 
        this.rdo_DateStart.AutoSize = true;
        this.rdo_DateStart.Location = new System.Drawing.Point(8, 165);
        this.rdo_DateStart.Name = "rateStart";
        this.rdo_DateStart.Size = new System.Drawing.Size(105, 17);
        this.rdo_DateStart.TabIndex = 17;
        this.rdo_DateStart.Text = "A specific date";
        this.rdo_DateStart.UseVisualStyleBackColor = true;
        this.rdo_DateStart.CheckedChanged += new System.EventHandler(this.rdo_DateStart_CheckedChanged);
        // 
        // rdo_DateEq
        // 
        this.rdo_DateEq.AutoSize = true;
        this.rdo_DateEq.Location = new System.Drawing.Point(316, 167);
        this.rdo_DateEq.Name = "rdo_DateEq";
        this.rdo_DateEq.Size = new System.Drawing.Size(88, 17);
        this.rdo_DateEq.TabIndex = 15;
        this.rdo_DateEq.Text = "Received on";
        this.rdo_DateEq.UseVisualStyleBackColor = true;
        this.rdo_DateEq.CheckedChanged += new System.EventHandler(this.rdo_DateEq_CheckedChanged);
        // 
        // DateIs
        // 
        this.DateIs.Enabled = false;
        this.DateIs.Location = new System.Drawing.Point(406, 165);
        this.DateIs.Name = "DateIs";
        this.DateIs.Size = new System.Drawing.Size(200, 20);
        this.DateIs.TabIndex = 14;
        // 
        // searchBtn
        // 
        this.searchBtn.BackColor = System.Drawing.Color.White;
        this.searchBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.searchBtn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.searchBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.searchBtn.Location = new System.Drawing.Point(499, 21);
        this.searchBtn.Name = "button4";
        this.searchBtn.Size = new System.Drawing.Size(105, 31);
        this.searchBtn.TabIndex = 12;
        this.searchBtn.Text = "Search";
        this.searchBtn.UseVisualStyleBackColor = false;
        this.searchBtn.Click += new System.EventHandler(this.search_Click);
        this.searchBtn.MouseEnter += new System.EventHandler(this.searchBtn_MouseEnter);
        this.searchBtn.MouseLeave += new System.EventHandler(this.searchBtn_MouseLeave);
        // 
        // rdo_SendTo
        // 
        this.rdo_SendTo.AutoSize = true;
        this.rdo_SendTo.Checked = true;
        this.rdo_SendTo.Location = new System.Drawing.Point(13, 28);
        this.rdo_SendTo.Name = "rdo_SendTo";
        this.rdo_SendTo.Size = new System.Drawing.Size(40, 17);
        this.rdo_SendTo.TabIndex = 15;
        this.rdo_SendTo.TabStop = true;
        this.rdo_SendTo.Text = "Title";
        this.rdo_SendTo.UseVisualStyleBackColor = true;
        this.rdo_SendTo.CheckedChanged += new System.EventHandler(this.rdo_SendTo_CheckedChanged);
        // 
        // rdo_DateEnd
        // 
        this.rdo_DateEnd.AutoSize = true;
        this.rdo_DateEnd.Location = new System.Drawing.Point(9, 204);
        this.rdo_DateEnd.Name = "rdo_DateEnd";
        this.rdo_DateEnd.Size = new System.Drawing.Size(96, 17);
        this.rdo_DateEnd.TabIndex = 15;
        this.rdo_DateEnd.Text = "Not Received ";
        this.rdo_DateEnd.UseVisualStyleBackColor = true;
        this.rdo_DateEnd.CheckedChanged += new System.EventHandler(this.rdo_DateEnd_CheckedChanged);
        // 
        // DateAfter
        // 
        this.DateAfter.Enabled = false;
        this.DateAfter.Location = new System.Drawing.Point(113, 203);
        this.DateAfter.Name = "DateAfter";
        this.DateAfter.Size = new System.Drawing.Size(200, 20);
        this.DateAfter.TabIndex = 14;
        // 
        // stopBtn
        // 
        this.stopBtn.BackColor = System.Drawing.Color.White;
        this.stopBtn.Enabled = false;
        this.stopBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.stopBtn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.stopBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.stopBtn.Location = new System.Drawing.Point(499, 70);
        this.stopBtn.Name = "button5";
        this.stopBtn.Size = new System.Drawing.Size(105, 31);
        this.stopBtn.TabIndex = 12;
        this.stopBtn.Text = "Save Results";
        this.stopBtn.UseVisualStyleBackColor = false;
        this.stopBtn.Click += new System.EventHandler(this.stop_Click);
        this.stopBtn.MouseEnter += new System.EventHandler(this.stopBtn_MouseEnter);
        this.stopBtn.MouseLeave += new System.EventHandler(this.stopBtn_MouseLeave);
        // 
        // rdo_Sender
        // 
        this.rdo_Sender.AutoSize = true;
        this.rdo_Sender.Location = new System.Drawing.Point(12, 77);
        this.rdo_Sender.Name = "rdo_Sender";
        this.rdo_Sender.Size = new System.Drawing.Size(56, 17);
        this.rdo_Sender.TabIndex = 15;
        this.rdo_Sender.Text = "Sender";
        this.rdo_Sender.UseVisualStyleBackColor = true;
        this.rdo_Sender.CheckedChanged += new System.EventHandler(this.rdo_Sender_CheckedChanged);
        // 
        // resetBtn
        // 
        this.resetBtn.BackColor = System.Drawing.Color.White;
        this.resetBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.resetBtn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.resetBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.resetBtn.Location = new System.Drawing.Point(499, 119);
        this.resetBtn.Name = "button6";
        this.resetBtn.Size = new System.Drawing.Size(105, 31);
        this.resetBtn.TabIndex = 12;
        this.resetBtn.Text = "Reset";
        this.resetBtn.UseVisualStyleBackColor = false;
        this.resetBtn.Click += new System.EventHandler(this.reset_Click);
        this.resetBtn.MouseEnter += new System.EventHandler(this.resetBtn_MouseEnter);
        this.resetBtn.MouseLeave += new System.EventHandler(this.resetBtn_MouseLeave);
        // 
        // DateBefore
        // 
        this.DateBefore.Enabled = false;
        this.DateBefore.Location = new System.Drawing.Point(113, 165);
        this.DateBefore.Name = "DateBefore";
        this.DateBefore.Size = new System.Drawing.Size(200, 20);
        this.DateBefore.TabIndex = 14;
        // 
        // rdo_Attach
        // 
        this.rdo_Attach.AutoSize = true;
        this.rdo_Attach.Location = new System.Drawing.Point(318, 204);
        this.rdo_Attach.Name = "rdo_Attach";
        this.rdo_Attach.Size = new System.Drawing.Size(106, 17);
        this.rdo_Attach.TabIndex = 15;
        this.rdo_Attach.Text = "Has Attachement";
        this.rdo_Attach.UseVisualStyleBackColor = true;
        // 
        // convertBtn
        // 
        this.convertBtn.BackColor = System.Drawing.Color.White;
        this.convertBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.convertBtn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.convertBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.convertBtn.Image = ImageResources.GetImage035();
        this.convertBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.convertBtn.Location = new System.Drawing.Point(503, 510);
        this.convertBtn.Name = "convertBtn";
        this.convertBtn.Size = new System.Drawing.Size(105, 31);
        this.convertBtn.TabIndex = 33;
        this.convertBtn.Text = StringDecoder.auj(1391282991);
        this.convertBtn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.convertBtn.UseVisualStyleBackColor = false;
        this.convertBtn.Click += new System.EventHandler(this.convertBtn_Click);
        this.convertBtn.MouseEnter += new System.EventHandler(this.convertBtn_MouseEnter);
        this.convertBtn.MouseLeave += new System.EventHandler(this.convertBtn_MouseLeave);
        // 
        // listView
        // 
        this.listView.AllowColumnReorder = true;
        this.listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.listView.CheckBoxes = true;
        this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.columnHeader1,
        this.columnHeader2,
        this.columnHeader5,
        this.columnHeader4,
        this.columnHeader6});
        this.listView.FullRowSelect = true;
        this.listView.GridLines = true;
        this.listView.HideSelection = false;
        this.listView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.listView.Location = new System.Drawing.Point(8, 250);
        this.listView.MultiSelect = false;
        this.listView.Name = "listView";
        this.listView.ShowItemToolTips = true;
        this.listView.Size = new System.Drawing.Size(603, 248);
        this.listView.SmallImageList = this.imageList2;
        this.listView.TabIndex = 1;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
        this.listView.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.listView.ContextMenuStrip.Items.Add("Save as MSG", null, this.As_MSG_Format_Click);
        this.listView.ContextMenuStrip.Items.Add("Save as EML", null, this.As_EML_Click);
        this.listView.ContextMenuStrip.Items.Add("Save as TXT", null, this.As_TXT_Click);
        this.listView.ContextMenuStrip.Items.Add("Save as HTML", null, this.As_HTML_Click);
        this.listView.ContextMenuStrip.Items.Add("Save as MHTML", null, this.As_MHTML_Click);
        // 
        // columnHeader1
        // 
        this.columnHeader1.Text = "";
        this.columnHeader1.Width = 40;
        // 
        // columnHeader2
        // 
        this.columnHeader2.Text = "Sender";
        this.columnHeader2.Width = 100;
        // 
        // columnHeader5
        // 
        this.columnHeader5.Text = "Sender";
        this.columnHeader5.Width = 130;
        // 
        // columnHeader4
        // 
        this.columnHeader4.Text = "Subject";
        this.columnHeader4.Width = 120;
        // 
        // columnHeader6
        // 
        this.columnHeader6.Text = "Received";
        this.columnHeader6.Width = 220;
        // 
        // imageList2
        // 
        this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
        this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList2.Images.SetKeyName(0, "new-mail.png");
        this.imageList2.Images.SetKeyName(1, "new-upload-outbox.png");
        this.imageList2.Images.SetKeyName(2, "opened-mail.png");
        this.imageList2.Images.SetKeyName(3, "file_attachment.png");
        // 
        // PstMailSearchForm
        // 
        this.AcceptButton = this.searchBtn;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(879, 552);
        this.Controls.Add(this.splitContainer1);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(888, 545);
        this.Name = "PstMailSearchForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "DrabeVo OST to Office 365 Migration Tool";
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        this.splitContainer1.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.DateTimePicker DateBefore;
    private System.Windows.Forms.DateTimePicker DateAfter;
    private System.Windows.Forms.DateTimePicker DateIs;
    private System.Windows.Forms.Button searchBtn;
    private System.Windows.Forms.Button stopBtn;
    private System.Windows.Forms.Button resetBtn;
    private System.Windows.Forms.TextBox txt_Receiver;
    private System.Windows.Forms.TextBox txt_Sender;
    private System.Windows.Forms.TextBox txt_Subject;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.ColumnHeader columnHeader5;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.RadioButton rdo_Sender;
    private System.Windows.Forms.RadioButton rdo_Subject;
    private System.Windows.Forms.RadioButton rdo_SendTo;
    private System.Windows.Forms.RadioButton rdo_DateStart;
    private System.Windows.Forms.RadioButton rdo_DateEnd;
    private System.Windows.Forms.RadioButton rdo_DateEq;
    private System.Windows.Forms.SaveFileDialog FileSaveDialog;
    private System.Windows.Forms.RadioButton rdo_Attach;
    private System.Windows.Forms.ColumnHeader columnHeader6;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button cancelBtn;
    private System.Windows.Forms.Button convertBtn;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.ImageList imageList2;
    private System.Windows.Forms.CheckBox searchAll;
}
