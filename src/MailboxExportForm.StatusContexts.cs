public sealed partial class MailboxExportForm
{
    // The status callbacks of the contexts declared in MailboxExportForm.cs; Invoke runs each on
    // the UI thread, and each sets the label as the inline delegates of the other loops do.
    private sealed partial class ExchangeMailUploadContext
    {
        public void ShowMessageStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class ExchangeCalendarUploadContext
    {
        public void ShowCalendarMessageStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class PstCheckedFolderCopyContext
    {
        public void ShowCheckedMessageStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class PstMessageCopyContext
    {
        public void ShowPstMessageStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class PstFolderItemExportContext
    {
        public void ShowExchangeItemStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class ExchangeFolderMessageContext
    {
        public void ShowExchangeMessageStatus()
        {
            Owner.ShowMessageStatus(Message);
        }
    }

    private sealed partial class FolderExportContext
    {
        public void ShowFolderLabel()
        {
            Owner._labelCurrent.Text = @"Reading Directory: " + Folder.DisplayName + @" ";
        }

        /// <summary>The bar runs to the folder's item count, or to 20 in trial mode.</summary>
        public void InitFolderItemCount()
        {
            Owner._progressBar.Maximum = Owner._convert ? 20 : Folder.ContentCount;
            Owner._progressBar.Value = 0;
        }

        public void AdvanceFolderProgress()
        {
            Owner.StepProgress();
        }
    }

    private void ShowMessageStatus(Aspose.Email.Mapi.MapiMessage message)
    {
        _labelCurrent.Text = @"Processing Message #" + _directoryName + @": " + message.Subject + @" ";
    }
}
