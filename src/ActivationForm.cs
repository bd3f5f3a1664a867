/*
 * Offers three licensing routes (trial, hardware ID and typed serial) plus a website link. Each
 * licensing request runs on its own STA worker thread and reports back to the UI thread. Every
 * request builds a fresh TLLInterface from the same embedded binary and key, then marshals a
 * connecting update with Invoke. It then compares the returned string: one exact value means
 * activated, one prefix means ActivationDialog must finish, and anything else is a failure. One
 * button serves both the hardware and serial routes, and the serial text box's visibility chooses
 * between them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TreeksLicensingLibrary2.EasyIntegration;

public sealed partial class ActivationForm : Form
{
	internal GroupBox HeaderGroup;

	internal Label HeaderLabel;

	internal Button TrialButton;

	internal GroupBox SerialGroup;

	internal TextBox SerialTextBox;

	internal Label SerialStatusLabel;

	internal Button SerialButton;

	internal GroupBox WebsiteGroup;

	internal Label WebsiteLabel;

	internal Button WebsiteButton;

	internal GroupBox TrialGroup;

	internal Label TrialStatusLabel;


	private IContainer components = null;

	public ActivationForm()
	{
		this.InitializeComponent();
	}

	private void TrialButton_Click(object sender, EventArgs e)
	{
		this.StartTrialActivation();
	}

	/// <summary>
	/// Hands the decoded string to the shell, which opens it with its default handler.
	/// </summary>
	private void WebsiteButton_Click(object sender, EventArgs e)
	{
		Process.Start(StringDecoder.Decode(1391291078));
	}

	private void SerialButton_Click(object sender, EventArgs e)
	{
		// The text box's visibility selects the mode: hidden means the first click tries
		// hardware-ID activation, and a failed hardware attempt shows the box so the next click
		// sends the typed serial.
		bool serialVisible = this.SerialTextBox.Visible;
		if (serialVisible)
		{
			this.StartSerialActivation();
		}
		else
		{
			this.StartHardwareActivation();
		}
	}

	private void StartTrialActivation()
	{
		// Activation blocks on the licensing service, so it runs on a worker thread to keep the
		// form responsive.
		Thread thread = new Thread(new ThreadStart(this.ActivateTrial));
		// The apartment can only be set before Start; TrySetApartmentState returns false instead
		// of throwing when it cannot be applied.
		thread.TrySetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	private void ActivateTrial()
	{
		TLLInterface tLLInterface = new TLLInterface(ImageResources.GetBinary(), StringDecoder.Decode(1391290703), false);
		// Invoke marshals onto the UI thread and waits, so the button is disabled before the
		// request starts.
		Invoke(new MethodInvoker(this.ShowTrialConnecting));
		string text = tLLInterface.ActivateTrial(string.Empty);
		try
		{
			// An exact match means activated. A result starting with the other prefix means the
			// service wants the user to finish in a dialog. Anything else is an error text, which
			// is appended to the message.
			if (text == StringDecoder.Decode(1391291758))
			{
				Invoke(new MethodInvoker(this.OnTrialActivated));
			}
			else
			{
				if (text.StartsWith(StringDecoder.Decode(1391291749)))
				{
					Invoke(new MethodInvoker(this.ShowTrialActivationDialog));
				}
				else
				{
					MessageBox.Show(this, StringDecoder.Decode(1391288109) + text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				// Reached after the dialog or the failure message; because Invoke waits, this runs
				// only once the dialog has closed, and it leaves the trial controls ready for
				// another try.
				this.TrialStatusLabel.Text = StringDecoder.Decode(1391288272);
				this.TrialButton.Enabled = true;
				this.UseWaitCursor = false;
			}
		}
		catch (Exception)
		{
		}
	}

	private void StartHardwareActivation()
	{
		Thread thread = new Thread(new ThreadStart(this.ActivateHardware));
		thread.TrySetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	private void ActivateHardware()
	{
		TLLInterface tLLInterface = new TLLInterface(ImageResources.GetBinary(), StringDecoder.Decode(1391290703), false);
		Invoke(new MethodInvoker(this.ShowHardwareConnecting));
		// Uses the same result rules as trial activation: an exact match means success, and the
		// prefix means a dialog is needed.
		string text = tLLInterface.ActivateHWID();
		if (text == StringDecoder.Decode(1391291758))
		{
			Invoke(new MethodInvoker(this.OnHardwareActivated));
		}
		else
		{
			if (text.StartsWith(StringDecoder.Decode(1391291749)))
			{
				Invoke(new MethodInvoker(this.ShowHardwareActivationDialog));
			}
			else
			{
				// On failure the status changes and the serial box appears, switching the same
				// button to serial mode for its next click.
				this.SerialStatusLabel.Text = StringDecoder.Decode(1391291760);
				this.UseWaitCursor = false;
				this.SerialButton.Enabled = true;
				// This runs on the worker thread, so InvokeRequired is normally true here. The
				// direct call covers the case where the method runs on the UI thread.
				bool invokeRequired = this.InvokeRequired;
				if (invokeRequired)
				{
					Invoke(new MethodInvoker(this.ShowSerialTextBox));
				}
				else
				{
					this.ShowSerialTextBox();
				}
			}
		}
	}

	private void StartSerialActivation()
	{
		Thread thread = new Thread(new ThreadStart(this.ActivateSerial));
		thread.TrySetApartmentState(ApartmentState.STA);
		thread.Start();
		// Hidden right after the worker starts, so a later click while nothing is visible falls
		// into hardware activation.
		this.SerialTextBox.Visible = false;
	}

	private void ActivateSerial()
	{
		// The context carries the form and the raw service result into the UI-thread callbacks.
		SerialActivationContext context = new SerialActivationContext();
		context.OwnerForm = this;
		TLLInterface tLLInterface = new TLLInterface(ImageResources.GetBinary(), StringDecoder.Decode(1391290703), false);
		Invoke(new MethodInvoker(context.ShowConnecting));
		// Only the serial is sent; the other three fields go as empty strings.
		context.ActivationResult = tLLInterface.ActivateSerial(this.SerialTextBox.Text, string.Empty, string.Empty, string.Empty);

		// Same three-way check as the other routes, but every outcome, failure included, is
		// marshalled through Invoke using the context.
		if (context.ActivationResult == StringDecoder.Decode(1391291758))
		{
			Invoke(new MethodInvoker(context.OnActivated));
		}
		else
		{
			if (context.ActivationResult.StartsWith(StringDecoder.Decode(1391291749)))
			{
				Invoke(new MethodInvoker(context.ShowActivationDialog));
			}
			else
			{
				Invoke(new MethodInvoker(context.OnActivationFailed));
			}
		}
	}

	/// <summary>
	/// Focus puts the caret in the box so the serial can be typed at once.
	/// </summary>
	private void ShowSerialTextBox()
	{
		this.SerialTextBox.Visible = true;
		this.SerialTextBox.Focus();
	}


	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Groups are stacked by Location: header at 10, trial at 76, website at 138 and serial at 200.
	/// The trial button is created early but is parented to the trial group. Equal minimum and
	/// maximum sizes fix the window at 480 by 305.
	/// </summary>
	private void InitializeComponent()
	{

		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ActivationForm));

		this.HeaderGroup = new GroupBox();
		this.HeaderLabel = new Label();
		this.TrialButton = new Button();
		this.SerialGroup = new GroupBox();
		this.SerialTextBox = new TextBox();
		this.SerialStatusLabel = new Label();
		this.SerialButton = new Button();
		this.WebsiteGroup = new GroupBox();
		this.WebsiteLabel = new Label();
		this.WebsiteButton = new Button();
		this.TrialGroup = new GroupBox();
		this.TrialStatusLabel = new Label();

		this.HeaderGroup.SuspendLayout();
		this.SerialGroup.SuspendLayout();
		this.WebsiteGroup.SuspendLayout();
		this.TrialGroup.SuspendLayout();
		this.SuspendLayout();

		this.HeaderGroup.BackColor = Color.White;
		this.HeaderGroup.Controls.Add(this.HeaderLabel);
		this.HeaderGroup.Location = new Point(10, 10);
		this.HeaderGroup.Margin = new Padding(1);
		this.HeaderGroup.Name = StringDecoder.Decode(1391288204);
		this.HeaderGroup.Padding = new Padding(1);
		this.HeaderGroup.Size = new Size(444, 62);
		this.HeaderGroup.TabIndex = 18;
		this.HeaderGroup.TabStop = false;
		this.HeaderGroup.Text = StringDecoder.Decode(1391288220);

		this.HeaderLabel.Cursor = Cursors.Arrow;
		this.HeaderLabel.Font = new Font(StringDecoder.Decode(1391290526), 11f, FontStyle.Bold);
		this.HeaderLabel.Location = new Point(2, 14);
		this.HeaderLabel.Margin = new Padding(1, 0, 1, 0);
		this.HeaderLabel.Name = StringDecoder.Decode(1391288226);
		this.HeaderLabel.Size = new Size(397, 38);
		this.HeaderLabel.TabIndex = 0;
		this.HeaderLabel.Text = StringDecoder.Decode(1391288253);
		this.HeaderLabel.TextAlign = ContentAlignment.MiddleCenter;

		this.TrialButton.Location = new Point(348, 15);
		this.TrialButton.Name = StringDecoder.Decode(1391287814);
		this.TrialButton.Size = new Size(83, 31);
		this.TrialButton.TabIndex = 0;
		this.TrialButton.Text = StringDecoder.Decode(1391287824);
		this.TrialButton.UseVisualStyleBackColor = true;
		this.TrialButton.Click += new EventHandler(this.TrialButton_Click);

		this.SerialGroup.BackColor = Color.White;
		this.SerialGroup.Controls.Add(this.SerialTextBox);
		this.SerialGroup.Controls.Add(this.SerialStatusLabel);
		this.SerialGroup.Controls.Add(this.SerialButton);
		this.SerialGroup.Location = new Point(10, 200);
		this.SerialGroup.Name = StringDecoder.Decode(1391291675);
		this.SerialGroup.Size = new Size(442, 56);
		this.SerialGroup.TabIndex = 21;
		this.SerialGroup.TabStop = false;
		this.SerialGroup.Text = StringDecoder.Decode(1391291691);

		this.SerialTextBox.Location = new Point(190, 21);
		this.SerialTextBox.Name = StringDecoder.Decode(1391291708);
		this.SerialTextBox.Size = new Size(154, 20);
		this.SerialTextBox.TabIndex = 2;

		this.SerialStatusLabel.AutoSize = true;
		this.SerialStatusLabel.Font = new Font(StringDecoder.Decode(1391290526), 11f);
		this.SerialStatusLabel.Location = new Point(6, 20);
		this.SerialStatusLabel.Name = StringDecoder.Decode(1391291853);
		this.SerialStatusLabel.Size = new Size(182, 18);
		this.SerialStatusLabel.TabIndex = 1;
		this.SerialStatusLabel.Text = StringDecoder.Decode(1391291864);

		this.SerialButton.Location = new Point(348, 15);
		this.SerialButton.Name = StringDecoder.Decode(1391291903);
		this.SerialButton.Size = new Size(83, 31);
		this.SerialButton.TabIndex = 0;
		this.SerialButton.Text = StringDecoder.Decode(1391291785);
		this.SerialButton.UseVisualStyleBackColor = true;
		this.SerialButton.Click += new EventHandler(this.SerialButton_Click);

		this.WebsiteGroup.BackColor = Color.White;
		this.WebsiteGroup.Controls.Add(this.WebsiteLabel);
		this.WebsiteGroup.Controls.Add(this.WebsiteButton);
		this.WebsiteGroup.Location = new Point(10, 138);
		this.WebsiteGroup.Name = StringDecoder.Decode(1391291802);
		this.WebsiteGroup.Size = new Size(442, 56);
		this.WebsiteGroup.TabIndex = 20;
		this.WebsiteGroup.TabStop = false;
		this.WebsiteGroup.Text = StringDecoder.Decode(1391291818);

		this.WebsiteLabel.AutoSize = true;
		this.WebsiteLabel.Font = new Font(StringDecoder.Decode(1391290526), 11f);
		this.WebsiteLabel.Location = new Point(6, 23);
		this.WebsiteLabel.Name = StringDecoder.Decode(1391291832);
		this.WebsiteLabel.Size = new Size(158, 18);
		this.WebsiteLabel.TabIndex = 1;
		this.WebsiteLabel.Text = StringDecoder.Decode(1391291467);

		this.WebsiteButton.Location = new Point(348, 15);
		this.WebsiteButton.Name = StringDecoder.Decode(1391291478);
		this.WebsiteButton.Size = new Size(83, 31);
		this.WebsiteButton.TabIndex = 0;
		this.WebsiteButton.Text = StringDecoder.Decode(1391291488);
		this.WebsiteButton.UseVisualStyleBackColor = true;
		this.WebsiteButton.Click += new EventHandler(this.WebsiteButton_Click);

		this.TrialGroup.BackColor = Color.White;
		this.TrialGroup.Controls.Add(this.TrialStatusLabel);
		this.TrialGroup.Controls.Add(this.TrialButton);
		this.TrialGroup.Location = new Point(10, 76);
		this.TrialGroup.Name = StringDecoder.Decode(1391287841);
		this.TrialGroup.Size = new Size(442, 56);
		this.TrialGroup.TabIndex = 19;
		this.TrialGroup.TabStop = false;
		this.TrialGroup.Text = StringDecoder.Decode(1391287857);

		this.TrialStatusLabel.AutoSize = true;
		this.TrialStatusLabel.Font = new Font(StringDecoder.Decode(1391290526), 11f);
		this.TrialStatusLabel.Location = new Point(6, 24);
		this.TrialStatusLabel.Name = StringDecoder.Decode(1391288014);
		this.TrialStatusLabel.Size = new Size(252, 18);
		this.TrialStatusLabel.TabIndex = 1;
		this.TrialStatusLabel.Text = StringDecoder.Decode(1391288272);

		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.AutoSize = true;
		this.BackColor = Color.White;
		this.ClientSize = new Size(464, 266);
		this.Controls.Add(this.HeaderGroup);
		this.Controls.Add(this.SerialGroup);
		this.Controls.Add(this.WebsiteGroup);
		this.Controls.Add(this.TrialGroup);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Icon = (Icon)componentResourceManager.GetObject(StringDecoder.Decode(1391291340));
		this.MaximizeBox = false;
		this.MaximumSize = new Size(480, 305);
		this.MinimizeBox = false;
		this.MinimumSize = new Size(480, 305);
		this.Name = StringDecoder.Decode(1391288025);
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = StringDecoder.Decode(1391291375);
		this.HeaderGroup.ResumeLayout(false);
		this.SerialGroup.ResumeLayout(false);
		this.SerialGroup.PerformLayout();
		this.WebsiteGroup.ResumeLayout(false);
		this.WebsiteGroup.PerformLayout();
		this.TrialGroup.ResumeLayout(false);
		this.TrialGroup.PerformLayout();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Disables the button so a second trial request cannot start while one is running.
	/// </summary>
	private void ShowTrialConnecting()
	{
		this.TrialButton.Enabled = false;
		this.TrialStatusLabel.Text = StringDecoder.Decode(1391288040);
		this.UseWaitCursor = true;
	}

	private void OnTrialActivated()
	{

		MessageBox.Show(this, StringDecoder.Decode(1391287958), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		// Restarts the process so the newly granted trial licence is read at startup.
		Application.Restart();
	}

	/// <summary>
	/// Unlike the hardware handler, nothing is reset here on cancel; ActivateTrial resets the trial
	/// controls after this returns.
	/// </summary>
	private void ShowTrialActivationDialog()
	{

		ActivationDialog activationDialog = new ActivationDialog();
		activationDialog.Owner = this;
		// Modal and owned by this form. The licence form closes only when the dialog reports OK.
		bool flag = activationDialog.ShowDialog() == DialogResult.OK;
		if (flag)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}

	/// <summary>
	/// Shared by the hardware and serial routes, since both use the serial group's button and
	/// label.
	/// </summary>
	private void ShowHardwareConnecting()
	{
		this.SerialButton.Enabled = false;
		this.UseWaitCursor = true;
		this.SerialStatusLabel.Text = StringDecoder.Decode(1391291029);
	}

	private void OnHardwareActivated()
	{

		MessageBox.Show(this, StringDecoder.Decode(1391287958), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		this.DialogResult = DialogResult.OK;
		this.Close();
		// Close ends the modal loop with OK before Restart relaunches the application.
		Application.Restart();
	}

	/// <summary>
	/// Also reached from the serial route through its context.
	/// </summary>
	private void ShowHardwareActivationDialog()
	{
		ActivationDialog activationDialog = new ActivationDialog();
		activationDialog.Owner = this;
		bool flag = activationDialog.ShowDialog() == DialogResult.OK;
		if (flag)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		// Runs whether or not the dialog succeeded, so a cancelled dialog leaves the button usable
		// for another attempt.
		this.UseWaitCursor = false;
		this.SerialButton.Enabled = true;
		this.SerialStatusLabel.Text = StringDecoder.Decode(1391291001);
	}

	private sealed partial class SerialActivationContext
	{
		/// <summary>
		/// Set by ActivateSerial before any callback is invoked; the callbacks reach the form's
		/// controls through it.
		/// </summary>
		public ActivationForm OwnerForm;

		/// <summary>
		/// The raw string returned by ActivateSerial; the failure callback appends it to its
		/// message.
		/// </summary>
		public string ActivationResult;
	}
}
