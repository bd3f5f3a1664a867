using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using System.Threading;
using Aspose.Email.Mapi;
using System.IO;
using Aspose.Email;
using TreeksLicensingLibrary2.EasyIntegration;


public sealed partial class PstMailSearchForm : Form
{
    #region Fields

    private FolderInfo f_;
    private string _fn;

    private FolderInfo _tar;
    private string _ft;
    private PersonalStorage _pst;
    private Thread _th;
    bool del = false;
    char[] prohibitedChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };

    /// <summary>
    /// Licensing interface. MyLicense being null means no licence is loaded, and every export and
    /// upload path checks this.
    /// </summary>
    TLLInterface libInt = new TLLInterface(ImageResources.GetBinary(),
                             StringDecoder.auj(1391290703), false);
    /// <summary>
    /// Despite the name, this is scratch state for ChecksSelectedNodes ("some node is checked"). It
    /// is not a licence flag. Both the UI thread and the search thread reset and read it.
    /// </summary>
    bool isRegistered = false ;
    List<MapiMessage> messages = new List<MapiMessage>();
    #endregion
    /// <summary>
    /// Works on a clone of the caller's first root node, so checking and expanding here leaves the
    /// caller's tree unchanged.
    /// </summary>
    public PstMailSearchForm(TreeView trv, FolderInfo f, string fn, PersonalStorage pst)
    {
        InitializeComponent();

        f_ = f;
        _fn = fn;
        _pst = pst;

        treeView1.Nodes.Clear();
        treeView1.Nodes.Add((TreeNode)trv.Nodes[0].Clone());
        treeView1.Nodes[0].ImageIndex = 0;
        treeView1.Nodes[0].SelectedImageIndex = 0;
        treeView1.Nodes[0].Expand();

        try
        {
            // Wrapped in try because the root may have fewer than two children. When it does, the
            // expand is skipped without error.
            treeView1.Nodes[0].Nodes[1].ExpandAll();
        }
        catch (Exception)
        {
        }
      
    }
    #region DetailedMail
    private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        if (listView.SelectedItems.Count > 0)
        {
            // Finds the selected row's position, which is the same position in messages.
            int ind = listView.Items.IndexOf(listView.SelectedItems[0]);
            if (ind <= messages.Count)
            {
                MessageViewerForm f4 = new MessageViewerForm(messages[ind]);
                f4.ShowDialog();
            }
        }
        else
        {
            MessageBox.Show(StringDecoder.auj(1391296113), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
    #endregion

 #region Searching
    private void search_Click(object sender, EventArgs e)
    {
        if (_th != null && _th.IsAlive)
            return;
        button4.Enabled = false;
     isRegistered= false;
        // The search only goes ahead if at least one folder node in the tree is checked.
        ChecksSelectedNodes(treeView1.Nodes[0]);
      

        _th = new Thread(SearchMessages);
        if (isRegistered)
        {
             button5.Enabled = true;
        // The search is refused only when all three text boxes are empty and no date or attachment
        // option is chosen. The text radio buttons themselves are not part of this test.
        if (txt_Receiver.Text == string.Empty && txt_Sender.Text == string.Empty && txt_Subject.Text == string.Empty
            && !rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
            {
                button4.Enabled = true;
                MessageBox.Show(StringDecoder.auj(1391272029), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        // The search runs in the background, so the button is enabled again right away, while
        // results are still arriving; a click before the search ends or is stopped does nothing.
        _th.Start();
            button4.Enabled = true;
        }
        else
        {
             MessageBox.Show(StringDecoder.auj(1391272054), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
            button4.Enabled = true;
        }

    }
    /// <summary>
    /// Runs on the worker thread started by search_Click. Every control change goes through Invoke.
    /// Exceptions, including the one raised by Abort from stop_Click or reset_Click, end the search
    /// without a message.
    /// </summary>
    public void SearchMessages()
    {
        try
        {
            this.Invoke(new MethodInvoker(search_To_be_searching));
            // This runs after the Invoke above has emptied listView. Both lists therefore start
            // empty together, and the index match holds for the new search.
            messages.Clear();
            foreach (TreeNode node in treeView1.Nodes[0].Nodes)
            {
                isRegistered = false;
                ChecksSelectedNodes(node);
                if (isRegistered)
                {
                    // A top-level node with a Tag stands for a folder and is searched itself. A
                    // node without a Tag only groups folders, so its children are searched
                    // instead.
                    if (node.Tag != null)
                    {
                        searching(node);
                    }
                    else
                    {
                        foreach (TreeNode child in node.Nodes)
                        {
                            searching(child);
                        }
                    }
                }
            }
            this.Invoke(new MethodInvoker(search_To_be_searched));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Call only on the UI thread. Adding to messages and then to listView in the same Invoke keeps
    /// messages[i] matched to listView.Items[i], which the export, viewer and upload code all index
    /// by. The message is added before the try, so a half-filled item still keeps the two lists in
    /// step.
    /// </summary>
    public ListViewItem CreateListItem(MapiMessage mes)
    {
        messages.Add(mes);
        ListViewItem n_ = new ListViewItem();
        try
        {
            // Image index by flags: 0 = read with no attachment, 1 = read with attachment, 2 =
            // unread with no attachment, 3 = unread with attachment.
            if (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH)))
            {
                n_.ImageIndex = 0;
            }
            else if (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH)))
            {
                n_.ImageIndex = 1;
            }
            else if ((!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))))
            {
                n_.ImageIndex = 2;
            }
            else if ((!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))))
            {
                n_.ImageIndex = 3;
            }

            // SubItems already holds the item's own text, which fills the first column. These four
            // fill the following columns in order: sender shown as "Name<address>", recipients,
            // subject, delivery date and time.
            n_.SubItems.Add(mes.SenderName + "<" + mes.SenderEmailAddress + ">");
            n_.SubItems.Add(mes.DisplayTo);
            n_.SubItems.Add(mes.Subject);
            n_.SubItems.Add(mes.DeliveryTime.ToLongDateString() + " " + mes.DeliveryTime.ToLongTimeString());
        }
        catch (Exception)
        {
        }
        return n_;
    }

    private void searching(TreeNode nd)
    {
        try
        {
            if (nd.Checked)
            {
                // Tag holds the folder id string copied from the source tree by Clone in the
                // constructor.
                FolderInfo fo = _pst.GetFolderById((string)nd.Tag);
                if (fo != null && fo.ContentCount > 0)
                {
                    foreach (MapiMessage message in fo.EnumerateMapiMessages())
                    {
                        // Each branch requires exactly one option to be checked. With no option
                        // checked, or more than one, a message matches nothing.
                        if (rdo_SendTo.Checked && !rdo_Sender.Checked && !rateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // An empty search text matches every message, because Contains("") is
                            // always true.
                            if ((message.DisplayTo ?? string.Empty).ToLower().Contains(txt_Receiver.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && rdo_Sender.Checked && !rateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // When SenderName is null, the sender's e-mail address is matched
                            // instead.
                            if (message.SenderName == null ? (message.SenderEmailAddress ?? string.Empty).ToLower().Contains(txt_Sender.Text.ToLower()) : message.SenderName.ToLower().Contains(txt_Sender.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            if ((message.Subject ?? string.Empty).ToLower().Contains(txt_Subject.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // DateTimePicker.Value carries the time of day as well as the date, so
                            // this compares full timestamps and not whole days.
                            if (message.DeliveryTime < DateBefore.Value)
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            if (message.DeliveryTime > DateAfter.Value)
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // Comparing the long-date strings matches the calendar day and ignores
                            // the time. For example, 10:00 and 23:59 on the same day both match.
                            if (message.DeliveryTime.ToLongDateString() == DateIs.Value.ToLongDateString())
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && rdo_Attach.Checked)
                        {
                            if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                    }

                    // Only the direct subfolders' messages are read here, and only those whose
                    // node is unchecked: checked ones and deeper folders are reached through the
                    // child-node recursion below.
                    if (fo.HasSubFolders)
                    {
                        foreach (FolderInfo fin in fo.GetSubFolders())
                        {
                            if (nd.Nodes.Cast<TreeNode>().Any(child => child.Checked && (string)child.Tag == fin.EntryIdString))
                                continue;
                            foreach (MapiMessage message in fin.EnumerateMapiMessages())
                            {
                                if (rdo_SendTo.Checked && !rdo_Sender.Checked && !rateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if ((message.DisplayTo ?? string.Empty).ToLower().Contains(txt_Receiver.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && rdo_Sender.Checked && !rateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.SenderName == null ? (message.SenderEmailAddress ?? string.Empty).ToLower().Contains(txt_Sender.Text.ToLower()) : message.SenderName.ToLower().Contains(txt_Sender.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if ((message.Subject ?? string.Empty).ToLower().Contains(txt_Subject.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime < DateBefore.Value)
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime > DateAfter.Value)
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime.ToLongDateString() == DateIs.Value.ToLongDateString())
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && rdo_Attach.Checked)
                                {
                                    if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                            }
                        }
                    }
                }
            }
            // The check flag is cleared before each child so that a result left over from an
            // earlier node does not carry over.
            if (nd.Nodes.Count > 0)
            {
                foreach (TreeNode nod in nd.Nodes)
                {
                    isRegistered = false;
                    ChecksSelectedNodes(nd);
                    if (isRegistered)
                        searching(nod);
                }
            }
        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// Depth-first search by display name. The loop does not stop on a hit, so the last match found
    /// wins. The subfolders of a matching folder are not searched. If nothing matches, _tar keeps
    /// its old value.
    /// </summary>
    private void FindTargetFolder(FolderInfo folder)
    {
        try
        {
            if (folder.HasSubFolders)
            {
                foreach (FolderInfo sub in folder.GetSubFolders())
                {
                    if (sub.DisplayName == _ft)
                        _tar = sub;
                    else
                        FindTargetFolder(sub);
                }
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion
    #region Searching Objects

    private void button4_MouseEnter(object sender, EventArgs e)
    {
        button4.BackColor = Color.FromArgb(67, 130, 197);
        button4.ForeColor = Color.White;
    }

    private void button4_MouseLeave(object sender, EventArgs e)
    {
        button4.BackColor = Color.White;
        button4.ForeColor = Color.FromArgb(67, 130, 197);
    }

    /// <summary>
    /// Aborting the worker keeps whatever hits were already listed. The count reported is those
    /// partial results.
    /// </summary>
    private void stop_Click(object sender, EventArgs e)
    {
        pictureBox1.Visible = false;
        if (_th != null)
            _th.Abort();
        if (messages.Count > 0)
        {
            MessageBox.Show(this, messages.Count + StringDecoder.auj(1391272129), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            MessageBox.Show(this, StringDecoder.auj(1391272170), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void search_To_be_searching()
    {
        listView.Items.Clear();
        pictureBox1.Visible = true;
    }

    private void search_To_be_searched()
    {
        pictureBox1.Visible = false;
        if (messages.Count > 0)
        {
            MessageBox.Show(this, messages.Count + StringDecoder.auj(1391272129), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            MessageBox.Show(this, StringDecoder.auj(1391272170), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // The search has finished, so there is nothing left to stop.
        button5.Enabled = false;
    }

    private void button5_MouseEnter(object sender, EventArgs e)
    {
        button5.BackColor = Color.FromArgb(67, 130, 197);
        button5.ForeColor = Color.White;
    }

    private void button5_MouseLeave(object sender, EventArgs e)
    {
        button5.BackColor = Color.White;
        button5.ForeColor = Color.FromArgb(67, 130, 197);
    }

    private void reset_Click(object sender, EventArgs e)
    {
        isRegistered = false;
        txt_Receiver.Text = string.Empty;
        txt_Sender.Text = string.Empty;
        txt_Subject.Text = string.Empty;
        // ResetText returns each picker to its default value, normally the current date and time.
        DateBefore.ResetText();
        DateAfter.ResetText();
        DateIs.ResetText();
        listView.Items.Clear();
        if (_th != null)
            _th.Abort();
        foreach (TreeNode n_ in treeView1.Nodes)
        {
            n_.Checked = false;
        }
        button4.Enabled = true;
    }

    private void button6_MouseEnter(object sender, EventArgs e)
    {
        button6.BackColor = Color.FromArgb(67, 130, 197);
        button6.ForeColor = Color.White;
    }

    private void button6_MouseLeave(object sender, EventArgs e)
    {
        button6.BackColor = Color.White;
        button6.ForeColor = Color.FromArgb(67, 130, 197);
    }
    private void radioButton4_CheckedChanged(object sender, EventArgs e)
    {
        txt_Receiver.Enabled = rdo_SendTo.Checked;
    }

    private void radioButton3_CheckedChanged(object sender, EventArgs e)
    {
        txt_Sender.Enabled = rdo_Sender.Checked;
    }

    private void radioButton2_CheckedChanged(object sender, EventArgs e)
    {
        txt_Subject.Enabled = rdo_Subject.Checked;
    }

    private void radioButton7_CheckedChanged(object sender, EventArgs e)
    {
        DateBefore.Enabled = rateStart.Checked;
    }

    private void radioButton6_CheckedChanged(object sender, EventArgs e)
    {
        DateAfter.Enabled = rdo_DateEnd.Checked;
    }

    private void radioButton5_CheckedChanged(object sender, EventArgs e)
    {
        DateIs.Enabled = rdo_DateEq.Checked;
    }
    
    #endregion
    #region MailBoxSaveing

    private void As_MSG_Format_Click(object sender, EventArgs e)
    {
        // With no licence loaded, or a demo licence, the activation dialog is shown and nothing is
        // exported.
        if (libInt.MyLicense ==null || (libInt.MyLicense.IsDemo))
        {
            ActivationForm dlg5 = new ActivationForm();
            dlg5.ShowDialog();
        }
        else if (listView.SelectedItems.Count > 0)
        {
            // The selected row's position in listView is also its position in messages.
            MapiMessage m = messages[listView.Items.IndexOf(listView.SelectedItems[0])];
            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296486);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {
                m.Save(FileSaveDialog.FileName);
            }
        }
    }

    private void As_EML_Click(object sender, EventArgs e)
    {
        if (libInt.MyLicense == null || (libInt.MyLicense.IsDemo))
        {
            ActivationForm dlg5 = new ActivationForm();
            dlg5.ShowDialog();
        }
        else if (listView.SelectedItems.Count > 0)
        {
            MapiMessage m = messages[listView.Items.IndexOf(listView.SelectedItems[0])];
            // The conversion happens before the dialog here, so it also runs when the user
            // cancels.
            MailMessage mmsg = m.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });


            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296501);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {

                mmsg.Save(FileSaveDialog.FileName, SaveOptions.DefaultEml);
            }
        }
    }

    private void As_TXT_Click(object sender, EventArgs e)
    {
        if (libInt.MyLicense == null || (libInt.MyLicense.IsDemo))
        {
            ActivationForm dlg5 = new ActivationForm();
            dlg5.ShowDialog();
        }
        else if (listView.SelectedItems.Count > 0)
        {
            MapiMessage m = messages[listView.Items.IndexOf(listView.SelectedItems[0])];
            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296388);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {

                // FileMode.Create overwrites any existing file at the chosen path.
                using (FileStream f_s = new FileStream(FileSaveDialog.FileName, FileMode.Create))
                using (TextWriter tw = new StreamWriter(f_s))
                {
                    tw.Write(m.Body);
                    tw.Flush();
                }
            }
        }
    }

    private void As_HTML_Click(object sender, EventArgs e)
    {
        if (libInt.MyLicense == null || (libInt.MyLicense.IsDemo))
        {
            ActivationForm dlg5 = new ActivationForm();
            dlg5.ShowDialog();
        }
        else if (listView.SelectedItems.Count > 0)
        {
            MapiMessage m = messages[listView.Items.IndexOf(listView.SelectedItems[0])];

            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296427);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {
                MailMessage mmsg = m.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                mmsg.Save(FileSaveDialog.FileName, SaveOptions.DefaultHtml);
            }
        }
    }

    private void As_MHTML_Click(object sender, EventArgs e)
    {
        if (libInt.MyLicense == null || (libInt.MyLicense.IsDemo))
        {
            ActivationForm dlg5 = new ActivationForm();
            dlg5.ShowDialog();
        }
        else if (listView.SelectedItems.Count > 0)
        {
            MapiMessage m = messages[listView.Items.IndexOf(listView.SelectedItems[0])];

            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296440);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {
                MailMessage mmsg = m.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                mmsg.Save(FileSaveDialog.FileName, SaveOptions.DefaultMhtml);
            }
        }
    }


    // Sets isRegistered when the node or one of its descendants is checked
    private void ChecksSelectedNodes(TreeNode treeNode)
    {
        // This only ever sets the flag to true and never clears it, so callers reset isRegistered
        // first. Descent stops at the first checked node.
        if (treeNode.Checked)
        {
            isRegistered = true;
        }
        else
        {
            if (treeNode.Nodes.Count > 0)
            {
                foreach (TreeNode nod in treeNode.Nodes)
                {
                    ChecksSelectedNodes(nod);
                }
            }
        }
    }
    #endregion

    private void button9_MouseEnter(object sender, EventArgs e)
    {
        cancelBtn.BackColor = Color.FromArgb(67, 130, 197);
        cancelBtn.ForeColor = Color.White;
    }

    private void button9_MouseLeave(object sender, EventArgs e)
    {
        cancelBtn.BackColor = Color.White;
        cancelBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    private void button9_Click(object sender, EventArgs e)
    {
        // Setting DialogResult on a modal form closes it.
        DialogResult = DialogResult.Cancel;
    }


    private void button8_MouseEnter(object sender, EventArgs e)
    {
        convertBtn.BackColor = Color.FromArgb(67, 130, 197);
        convertBtn.ForeColor = Color.White;
    }

    private void button8_MouseLeave(object sender, EventArgs e)
    {
        convertBtn.BackColor = Color.White;
        convertBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    private void convertBtn_Click(object sender, EventArgs e)
    {
        convertBtn.Enabled = false;
        try
        {
            if (listView.CheckedItems.Count <= 0)
            {
                MessageBox.Show(StringDecoder.auj(1391272178), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (messages.Count <= 0)
                {
                    MessageBox.Show(StringDecoder.auj(1391272103), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Trial users first see the welcome dialog. If they accept, the checked
                    // messages are uploaded with del set. Otherwise they are sent to activation.
                    // del is never reset to false afterwards.
                    if (libInt.MyLicense == null || libInt.MyLicense.IsDemo)
                    {
                        WelcomeDialog f2 = new WelcomeDialog();
                        if (f2.ShowDialog() == DialogResult.OK)
                        {

                            if (f2.GetAccepted())
                            {
                                del = true;
                                Convert_PST();

                            }

                            else
                            {
                                del = true;
                                ActivationForm dlg5 = new ActivationForm();
                                dlg5.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        Convert_PST();
                    }
                }

            }
        }
        catch (Exception)
        {
        }
      
        convertBtn.Enabled = true;
    }
    /// <summary>
    /// This repeats the checks in convertBtn_Click, so it stays correct when called on its own. The
    /// button is disabled while the modal login form is open.
    /// </summary>
    private void Convert_PST()
    {
        convertBtn.Enabled = false;
        try
        {
            if (listView.CheckedItems.Count <= 0)
            {
                MessageBox.Show(StringDecoder.auj(1391272178), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (messages.Count <= 0)
                {
                    MessageBox.Show(StringDecoder.auj(1391272103), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    List<MapiMessage> listMessages = new List<MapiMessage>();
                    // CheckedIndices are listView positions. They can index messages only while
                    // both lists are kept in step by CreateListItem.
                    foreach (int ix in listView.CheckedIndices)
                    {
                        listMessages.Add(messages[ix]);

                    }
                    EwsLoginForm frm = new EwsLoginForm(del, listMessages);
                    frm.ShowDialog();
                }
            }
        }
        catch (Exception)
        {
        }
        convertBtn.Enabled = true;
    }

    /// <summary>
    /// Applies the header checkbox to every listed hit, which sets which messages the upload takes.
    /// </summary>
    private void searchAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (ListViewItem itm in listView.Items)
        {
            itm.Checked = searchAll.Checked;
        }
    }

    /// <summary>
    /// Setting each child's Checked raises AfterCheck for that child in turn. The check state
    /// therefore spreads down the whole subtree, which reset_Click relies on when it clears only
    /// the top-level nodes.
    /// </summary>
    private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
    {
        foreach (TreeNode node in e.Node.Nodes)
        {
            node.Checked = e.Node.Checked;
        }
    }


}
