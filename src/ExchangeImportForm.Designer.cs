partial class ExchangeImportForm
{
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExchangeImportForm));
        this.btnhide = new System.Windows.Forms.Button();
        this.lblcurrent = new System.Windows.Forms.Label();
        this.btnstop = new System.Windows.Forms.Button();
        this.prb = new System.Windows.Forms.ProgressBar();
        this.SuspendLayout();
        // 
        // btnhide
        // 
        this.btnhide.BackColor = System.Drawing.Color.White;
        this.btnhide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnhide.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnhide.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnhide.Location = new System.Drawing.Point(311, 94);
        this.btnhide.Name = "btnhide";
        this.btnhide.Size = new System.Drawing.Size(105, 31);
        this.btnhide.TabIndex = 34;
        this.btnhide.Text = "Hide";
        this.btnhide.UseVisualStyleBackColor = false;
        this.btnhide.Click += new System.EventHandler(this.btnhide_Click);
        // 
        // lblcurrent
        // 
        this.lblcurrent.AutoSize = true;
        this.lblcurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblcurrent.Location = new System.Drawing.Point(14, 12);
        this.lblcurrent.MaximumSize = new System.Drawing.Size(485, 38);
        this.lblcurrent.MinimumSize = new System.Drawing.Size(485, 38);
        this.lblcurrent.Name = "lblcurrent";
        this.lblcurrent.Size = new System.Drawing.Size(485, 38);
        this.lblcurrent.TabIndex = 33;
        this.lblcurrent.Text = "--";
        // 
        // btnstop
        // 
        this.btnstop.BackColor = System.Drawing.Color.White;
        this.btnstop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnstop.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnstop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnstop.Location = new System.Drawing.Point(120, 94);
        this.btnstop.Name = "btnstop";
        this.btnstop.Size = new System.Drawing.Size(105, 31);
        this.btnstop.TabIndex = 32;
        this.btnstop.Text = "Cancel";
        this.btnstop.UseVisualStyleBackColor = false;
        this.btnstop.Click += new System.EventHandler(this.btnstop_Click);
        // 
        // prb
        // 
        this.prb.Location = new System.Drawing.Point(11, 57);
        this.prb.Name = "prb";
        this.prb.Size = new System.Drawing.Size(491, 23);
        this.prb.TabIndex = 31;
        // 
        // ExchangeImportForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(512, 137);
        this.Controls.Add(this.btnhide);
        this.Controls.Add(this.lblcurrent);
        this.Controls.Add(this.btnstop);
        this.Controls.Add(this.prb);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(528, 176);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(528, 176);
        this.Name = "FrmProgressBar";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Progress Bar";
        this.Load += new System.EventHandler(this.ExchangeImportForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button btnhide;
    private System.Windows.Forms.Label lblcurrent;
    private System.Windows.Forms.Button btnstop;
    private System.Windows.Forms.ProgressBar prb;
    private void ShowResumeCaption()
    {
        btnhide.Text = "Resume";
    }

    private void ShowHideCaption()
    {
        btnhide.Text = "Hide";
    }
}
