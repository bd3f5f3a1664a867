/*
 * A modal form that shows the machine's hardware ID on load and takes a license key. Clicking
 * register starts a background STA thread. That thread disables the button through Invoke and
 * passes the key text to the licensing library's Register. It then compares the returned string
 * with a fixed decoded value. On a match it reports success, closes with OK and restarts the
 * application; otherwise it shows the returned text and re-enables the button.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

public sealed class ActivationDialog : Form
{
	internal Label TitleLabel;

	internal GroupBox KeyEntryGroup;

	internal TextBox LicenseKeyBox;

	internal GroupBox TitleGroup;

	internal GroupBox InfoGroup;

	internal TextBox ExtraInfoBox;

	internal TextBox HardwareIdBox;

	internal Label ExtraInfoLabel;

	internal Label HardwareIdLabel;

	internal TableLayoutPanel ButtonPanel;

	internal Button RegisterButton;

	internal Button CancelButton;

	private System.ComponentModel.IContainer components;

	public ActivationDialog()
	{
		InitializeComponent();
	}

	private void RegisterButton_Click(object sender, EventArgs e)
	{
		StartRegistration();
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void StartRegistration()
	{
		// Runs registration off the UI thread so the form stays responsive during the library
		// call; the apartment state must be set before Start.
		Thread worker = new Thread(new ThreadStart(RegisterWorker));
		worker.TrySetApartmentState(ApartmentState.STA);
		worker.Start();
	}

	private void RegisterWorker()
	{
		Invoke(new MethodInvoker(DisableRegisterButton));
		UseWaitCursor = true;
		TreeksLicensingLibrary2.EasyIntegration.TLLInterface license = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(ImageResources.GetBinary(), StringDecoder.auj(1391290703), false);
		string result = license.Register(LicenseKeyBox.Text);
		// Success counts only when the result equals the same decoded string used as the register
		// button's caption.
		bool registered = result == StringDecoder.auj(1391291758);
		if (registered)
		{
			Invoke(new MethodInvoker(CompleteRegistration));
		}
		else
		{
			MessageBox.Show(this, StringDecoder.auj(1391290902) + result, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			RegisterButton.Enabled = true;
			UseWaitCursor = false;
		}
	}

	private void ActivationDialog_Load(object sender, EventArgs e)
	{
		TreeksLicensingLibrary2.HardwareID hardwareId = new TreeksLicensingLibrary2.HardwareID();
		// Fills the read-only hardware ID box when the form loads, before any registration can
		// start.
		HardwareIdBox.Text = hardwareId.get_ActualHardwareID(true);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationDialog));
		TitleLabel = new Label();
		KeyEntryGroup = new GroupBox();
		LicenseKeyBox = new TextBox();
		TitleGroup = new GroupBox();
		InfoGroup = new GroupBox();
		ExtraInfoBox = new TextBox();
		HardwareIdBox = new TextBox();
		ExtraInfoLabel = new Label();
		HardwareIdLabel = new Label();
		ButtonPanel = new TableLayoutPanel();
		RegisterButton = new Button();
		CancelButton = new Button();
		KeyEntryGroup.SuspendLayout();
		TitleGroup.SuspendLayout();
		InfoGroup.SuspendLayout();
		ButtonPanel.SuspendLayout();
		SuspendLayout();
		TitleLabel.Cursor = Cursors.Arrow;
		TitleLabel.Font = new Font(StringDecoder.auj(1391290526), 10f, FontStyle.Bold);
		TitleLabel.Location = new Point(-3, 17);
		TitleLabel.Margin = new Padding(1, 0, 1, 0);
		TitleLabel.Name = StringDecoder.auj(1391288226);
		TitleLabel.Size = new Size(376, 38);
		TitleLabel.TabIndex = 1;
		TitleLabel.Text = StringDecoder.auj(1391284543);
		TitleLabel.TextAlign = ContentAlignment.MiddleCenter;
		KeyEntryGroup.BackColor = Color.White;
		KeyEntryGroup.Controls.Add(LicenseKeyBox);
		KeyEntryGroup.Location = new Point(13, 174);
		KeyEntryGroup.Name = StringDecoder.auj(1391291802);
		KeyEntryGroup.Size = new Size(377, 135);
		KeyEntryGroup.TabIndex = 17;
		KeyEntryGroup.TabStop = false;
		KeyEntryGroup.Text = StringDecoder.auj(1391284650);
		LicenseKeyBox.Dock = DockStyle.Fill;
		LicenseKeyBox.Location = new Point(3, 16);
		LicenseKeyBox.Multiline = true;
		LicenseKeyBox.Name = StringDecoder.auj(1391284656);
		LicenseKeyBox.ScrollBars = ScrollBars.Vertical;
		LicenseKeyBox.Size = new Size(371, 116);
		LicenseKeyBox.TabIndex = 0;
		TitleGroup.BackColor = Color.White;
		TitleGroup.Controls.Add(TitleLabel);
		TitleGroup.Location = new Point(13, 12);
		TitleGroup.Name = StringDecoder.auj(1391288204);
		TitleGroup.Size = new Size(377, 69);
		TitleGroup.TabIndex = 16;
		TitleGroup.TabStop = false;
		TitleGroup.Text = StringDecoder.auj(1391288220);
		InfoGroup.BackColor = Color.White;
		InfoGroup.Controls.Add(ExtraInfoBox);
		InfoGroup.Controls.Add(HardwareIdBox);
		InfoGroup.Controls.Add(ExtraInfoLabel);
		InfoGroup.Controls.Add(HardwareIdLabel);
		InfoGroup.Location = new Point(13, 87);
		InfoGroup.Name = StringDecoder.auj(1391287841);
		InfoGroup.Size = new Size(377, 81);
		InfoGroup.TabIndex = 18;
		InfoGroup.TabStop = false;
		InfoGroup.Text = StringDecoder.auj(1391284289);
		ExtraInfoBox.Location = new Point(101, 45);
		ExtraInfoBox.Name = StringDecoder.auj(1391284331);
		ExtraInfoBox.ReadOnly = true;
		ExtraInfoBox.Size = new Size(270, 20);
		ExtraInfoBox.TabIndex = 3;
		ExtraInfoBox.Text = StringDecoder.auj(1391284324);
		ExtraInfoBox.TextAlign = HorizontalAlignment.Center;
		HardwareIdBox.Location = new Point(101, 20);
		HardwareIdBox.Name = StringDecoder.auj(1391291708);
		HardwareIdBox.ReadOnly = true;
		HardwareIdBox.Size = new Size(270, 20);
		HardwareIdBox.TabIndex = 2;
		HardwareIdBox.TextAlign = HorizontalAlignment.Center;
		ExtraInfoLabel.AutoSize = true;
		ExtraInfoLabel.Location = new Point(6, 48);
		ExtraInfoLabel.Name = StringDecoder.auj(1391291832);
		ExtraInfoLabel.Size = new Size(87, 13);
		ExtraInfoLabel.TabIndex = 1;
		ExtraInfoLabel.Text = StringDecoder.auj(1391284230);
		HardwareIdLabel.AutoSize = true;
		HardwareIdLabel.Location = new Point(6, 23);
		HardwareIdLabel.Name = StringDecoder.auj(1391288014);
		HardwareIdLabel.Size = new Size(70, 13);
		HardwareIdLabel.TabIndex = 0;
		HardwareIdLabel.Text = StringDecoder.auj(1391284269);
		ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		ButtonPanel.BackColor = Color.White;
		ButtonPanel.ColumnCount = 2;
		ButtonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
		ButtonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
		ButtonPanel.Controls.Add(RegisterButton, 0, 0);
		ButtonPanel.Controls.Add(CancelButton, 1, 0);
		ButtonPanel.Location = new Point(244, 321);
		ButtonPanel.Name = StringDecoder.auj(1391284274);
		ButtonPanel.RowCount = 1;
		ButtonPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
		ButtonPanel.Size = new Size(146, 29);
		ButtonPanel.TabIndex = 15;
		RegisterButton.Anchor = AnchorStyles.None;
		RegisterButton.Location = new Point(3, 3);
		RegisterButton.Name = StringDecoder.auj(1391284442);
		RegisterButton.Size = new Size(67, 23);
		RegisterButton.TabIndex = 0;
		RegisterButton.Text = StringDecoder.auj(1391291758);
		RegisterButton.Click += RegisterButton_Click;
		CancelButton.Anchor = AnchorStyles.None;
		CancelButton.DialogResult = DialogResult.Cancel;
		CancelButton.Location = new Point(76, 3);
		CancelButton.Name = StringDecoder.auj(1391284458);
		CancelButton.Size = new Size(67, 23);
		CancelButton.TabIndex = 1;
		CancelButton.Text = StringDecoder.auj(1391292409);
		CancelButton.Click += CancelButton_Click;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		BackColor = Color.White;
		ClientSize = new Size(400, 354);
		Controls.Add(KeyEntryGroup);
		Controls.Add(TitleGroup);
		Controls.Add(InfoGroup);
		Controls.Add(ButtonPanel);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		Icon = (Icon)resources.GetObject(StringDecoder.auj(1391291340));
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringDecoder.auj(1391284478);
		StartPosition = FormStartPosition.CenterScreen;
		Text = StringDecoder.auj(1391284358);
		Load += ActivationDialog_Load;
		KeyEntryGroup.ResumeLayout(false);
		KeyEntryGroup.PerformLayout();
		TitleGroup.ResumeLayout(false);
		InfoGroup.ResumeLayout(false);
		InfoGroup.PerformLayout();
		ButtonPanel.ResumeLayout(false);
		ResumeLayout(false);
	}

	private void DisableRegisterButton()
	{
		RegisterButton.Enabled = false;
	}

	private void CompleteRegistration()
	{
		MessageBox.Show(this, StringDecoder.auj(1391291392), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		DialogResult = DialogResult.OK;
		Close();
		// Relaunches the whole application after the dialog has closed with OK.
		Application.Restart();
	}
}
