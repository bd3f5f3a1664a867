/*
 * A fixed-size welcome dialog that offers two ways forward: continuing, or opening an activation
 * form. Either button sets the accepted flag, which callers read through GetAccepted after the
 * dialog closes. Only Continue also sets DialogResult.OK.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class WelcomeDialog : Form
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool accepted;

    private Button continueButton;

    private Button activateButton;

    private PictureBox infoPictureBox;

    private Label secondLineLabel;

    private Label firstLineLabel;

    private Panel headerPanel;

    private PictureBox logoPictureBox;

    public WelcomeDialog()
    {
        InitializeComponent();
    }

    public bool GetAccepted()
    {
        return accepted;
    }

    public void SetAccepted(bool set)
    {
        accepted = set;
    }

    private void ContinueButton_MouseEnter(object sender, EventArgs e)
    {
        // Swaps the designer's white background and blue text while the pointer is over the
        // button; MouseLeave puts them back.
        continueButton.BackColor = Color.FromArgb(67, 130, 197);
        continueButton.ForeColor = Color.White;
    }

    private void ContinueButton_MouseLeave(object sender, EventArgs e)
    {
        continueButton.BackColor = Color.White;
        continueButton.ForeColor = Color.FromArgb(67, 130, 197);
    }

    private void ContinueButton_Click(object sender, EventArgs e)
    {
        SetAccepted(true);
        base.DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    private void ActivateButton_MouseEnter(object sender, EventArgs e)
    {
        activateButton.BackColor = Color.FromArgb(67, 130, 197);
        activateButton.ForeColor = Color.White;
    }

    private void ActivateButton_MouseLeave(object sender, EventArgs e)
    {
        activateButton.BackColor = Color.White;
        activateButton.ForeColor = Color.FromArgb(67, 130, 197);
    }

    private void ActivateButton_Click(object sender, EventArgs e)
    {
        SetAccepted(true);
        // The activation form is shown modally after Close is called, so this handler returns only
        // when that form is dismissed.
        Close();
        ActivationForm activationForm = new ActivationForm();
        activationForm.ShowDialog();
    }

    private void SecondLineLabel_Click(object sender, EventArgs e) { }

    private void InfoPictureBox_Click(object sender, EventArgs e) { }

    private void FirstLineLabel_Click(object sender, EventArgs e) { }
}
