/*
 * Each callback runs on the UI thread through Invoke from the form's serial worker. The first
 * three forward to the hardware-ID handlers, and only the failure case is handled here.
 */
using System.Windows.Forms;

public sealed partial class ActivationForm
{
	// The serial-activation callbacks; each does what its hardware-ID twin in ActivationForm.cs does.
	private sealed partial class SerialActivationContext
	{
		internal void ShowConnecting()
		{
			OwnerForm.ShowHardwareConnecting();
		}

		internal void OnActivated()
		{
			OwnerForm.OnHardwareActivated();
		}

		internal void ShowActivationDialog()
		{
			OwnerForm.ShowHardwareActivationDialog();
		}

		/// <summary>
		/// Shows the stored service result after the fixed prefix, then restores the idle status
		/// text and re-enables the button so that another serial can be tried.
		/// </summary>
		internal void OnActivationFailed()
		{
			MessageBox.Show(OwnerForm, StringDecoder.Decode(1391288109) + ActivationResult, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			OwnerForm.SerialStatusLabel.Text = StringDecoder.Decode(1391291864);
			OwnerForm.SerialButton.Enabled = true;
			OwnerForm.UseWaitCursor = false;
		}
	}
}
