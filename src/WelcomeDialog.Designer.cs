using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class WelcomeDialog
{
    private IContainer components = null;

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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(WelcomeDialog));
        this.continueButton = new System.Windows.Forms.Button();
        this.activateButton = new System.Windows.Forms.Button();
        this.infoPictureBox = new System.Windows.Forms.PictureBox();
        this.secondLineLabel = new System.Windows.Forms.Label();
        this.firstLineLabel = new System.Windows.Forms.Label();
        this.headerPanel = new System.Windows.Forms.Panel();
        this.logoPictureBox = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
        this.headerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
        base.SuspendLayout();
        this.continueButton.BackColor = System.Drawing.Color.White;
        this.continueButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.continueButton.Font = new Font(StringDecoder.auj(1391290526), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.continueButton.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
        this.continueButton.Location = new System.Drawing.Point(340, 166);
        this.continueButton.Name = StringDecoder.auj(1391283746);
        this.continueButton.Size = new System.Drawing.Size(116, 31);
        this.continueButton.TabIndex = 34;
        this.continueButton.Text = StringDecoder.auj(1391283772);
        this.continueButton.UseVisualStyleBackColor = false;
        this.continueButton.Click += new System.EventHandler(this.ContinueButton_Click);
        this.continueButton.MouseEnter += new System.EventHandler(this.ContinueButton_MouseEnter);
        this.continueButton.MouseLeave += new System.EventHandler(this.ContinueButton_MouseLeave);
        this.activateButton.BackColor = System.Drawing.Color.White;
        this.activateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.activateButton.Font = new Font(StringDecoder.auj(1391290526), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.activateButton.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
        this.activateButton.Location = new System.Drawing.Point(506, 165);
        this.activateButton.Name = StringDecoder.auj(1391283904);
        this.activateButton.Size = new System.Drawing.Size(105, 31);
        this.activateButton.TabIndex = 35;
        this.activateButton.Text = StringDecoder.auj(1391283926);
        this.activateButton.UseVisualStyleBackColor = false;
        this.activateButton.Click += new System.EventHandler(this.ActivateButton_Click);
        this.activateButton.MouseEnter += new System.EventHandler(this.ActivateButton_MouseEnter);
        this.activateButton.MouseLeave += new System.EventHandler(this.ActivateButton_MouseLeave);
        this.infoPictureBox.Image = ImageResources.GetImage048();
        this.infoPictureBox.Location = new System.Drawing.Point(6, 104);
        this.infoPictureBox.Name = StringDecoder.auj(1391283963);
        this.infoPictureBox.Size = new System.Drawing.Size(43, 37);
        this.infoPictureBox.TabIndex = 33;
        this.infoPictureBox.TabStop = false;
        this.infoPictureBox.Click += new System.EventHandler(this.InfoPictureBox_Click);
        this.secondLineLabel.AutoSize = true;
        this.secondLineLabel.Font = new Font(StringDecoder.auj(1391290526), 11f);
        this.secondLineLabel.Location = new System.Drawing.Point(55, 123);
        this.secondLineLabel.Name = StringDecoder.auj(1391283849);
        this.secondLineLabel.Size = new System.Drawing.Size(508, 18);
        this.secondLineLabel.TabIndex = 31;
        this.secondLineLabel.Text = StringDecoder.auj(1391283844);
        this.secondLineLabel.Click += new System.EventHandler(this.SecondLineLabel_Click);
        this.firstLineLabel.AutoSize = true;
        this.firstLineLabel.Font = new Font(StringDecoder.auj(1391290526), 11f);
        this.firstLineLabel.Location = new System.Drawing.Point(58, 101);
        this.firstLineLabel.Name = StringDecoder.auj(1391292204);
        this.firstLineLabel.Size = new System.Drawing.Size(563, 18);
        this.firstLineLabel.TabIndex = 32;
        this.firstLineLabel.Text = StringDecoder.auj(1391280489);
        this.firstLineLabel.Click += new System.EventHandler(this.FirstLineLabel_Click);
        this.headerPanel.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
        this.headerPanel.Controls.Add(this.logoPictureBox);
        this.headerPanel.Location = new System.Drawing.Point(-1, -2);
        this.headerPanel.Name = StringDecoder.auj(1391290775);
        this.headerPanel.Size = new System.Drawing.Size(641, 88);
        this.headerPanel.TabIndex = 54;
        this.logoPictureBox.Image = (Image)resources.GetObject(StringDecoder.auj(1391290873));
        this.logoPictureBox.Location = new System.Drawing.Point(165, 13);
        this.logoPictureBox.Name = StringDecoder.auj(1391290753);
        this.logoPictureBox.Size = new System.Drawing.Size(345, 60);
        this.logoPictureBox.TabIndex = 42;
        this.logoPictureBox.TabStop = false;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        base.ClientSize = new System.Drawing.Size(635, 208);
        base.Controls.Add(this.headerPanel);
        base.Controls.Add(this.continueButton);
        base.Controls.Add(this.activateButton);
        base.Controls.Add(this.infoPictureBox);
        base.Controls.Add(this.secondLineLabel);
        base.Controls.Add(this.firstLineLabel);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        base.Icon = (Icon)resources.GetObject(StringDecoder.auj(1391291340));
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = StringDecoder.auj(1391280432);
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.auj(1391280601);
        ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
        this.headerPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
