/*
 * Lets the user tick folders of an open personal storage file in a checkbox tree, search their
 * messages on a background thread by one criterion chosen with radio buttons, and list the
 * matches. Each hit is appended to the messages list and then, through Invoke on the UI thread, to
 * listView, so a row's index is also its message's index. Double-clicking a row opens that message
 * in a viewer, the row's context menu saves it in one of five formats, and the convert button
 * hands the messages of the checked rows to a login form. The save and convert paths first check
 * the licence held by libInt. search_Click, SearchMessages and SearchNode share the anyNodeChecked
 * flag and clear it before each ChecksSelectedNodes call.
 */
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

    private FolderInfo _currentFolder;
    private string _folderPath;

    private FolderInfo _targetFolder;
    private string _targetFolderName;
    /// <summary>
    /// The open storage file; SearchNode looks folders up in it by the entry id string kept in each
    /// tree node's Tag.
    /// </summary>
    private PersonalStorage _pst;
    /// <summary>
    /// Background thread that runs SearchMessages. search_Click starts a new one only when no
    /// earlier one is alive, and stop_Click and reset_Click abort it.
    /// </summary>
    private Thread _searchThread;
    /// <summary>
    /// Set to true by convertBtn_Click before converting when there is no full licence, and passed
    /// on to EwsLoginForm; the licensed path leaves it as it is.
    /// </summary>
    bool del = false;
    char[] prohibitedChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };

    /// <summary>
    /// Licence interface built from an embedded binary resource and an encoded string. The save
    /// handlers and convertBtn_Click treat a null MyLicense, or a demo one, as unlicensed.
    /// </summary>
    TLLInterface libInt = new TLLInterface(ImageResources.GetBinary(),
                             StringDecoder.auj(1391290703), false);
    /// <summary>
    /// Scratch state for ChecksSelectedNodes: some node is checked. Both the UI thread and the search thread reset and read it.
    /// </summary>
    bool anyNodeChecked = false ;
    /// <summary>
    /// Matches in the order their rows were added to listView, so entry i belongs to row i. The
    /// viewer, save and convert handlers rely on this pairing, and SearchMessages clears the list
    /// when a search starts.
    /// </summary>
    List<MapiMessage> messages = new List<MapiMessage>();
    #endregion
    /// <summary>
    /// folderTree is the caller's folder tree. Only its first root is used, and its nodes' Tags
    /// must hold folder entry id strings for SearchNode.
    /// </summary>
    public PstMailSearchForm(TreeView folderTree, FolderInfo currentFolder, string folderPath, PersonalStorage pst)
    {
        InitializeComponent();

        _currentFolder = currentFolder;
        _folderPath = folderPath;
        _pst = pst;

        treeView1.Nodes.Clear();
        // Cloning copies the root and its whole subtree, so ticking nodes here leaves the caller's
        // tree unchanged.
        treeView1.Nodes.Add((TreeNode)folderTree.Nodes[0].Clone());
        // The root gets image 0 in both the normal and the selected state; other nodes keep the
        // tree's defaults, 2 and 1.
        treeView1.Nodes[0].ImageIndex = 0;
        treeView1.Nodes[0].SelectedImageIndex = 0;
        treeView1.Nodes[0].Expand();

        try
        {
            // Expands the root's second child fully. A root with fewer than two children throws
            // here, and the empty catch ignores that.
            treeView1.Nodes[0].Nodes[1].ExpandAll();
        }
        catch (Exception)
        {
        }
      
    }
    #region DetailedMail
    /// <summary>
    /// Opens the double-clicked message in a modal viewer, finding it in messages by the selected
    /// row's position in listView.
    /// </summary>
    private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        if (listView.SelectedItems.Count > 0)
        {
            int index = listView.Items.IndexOf(listView.SelectedItems[0]);
            if (index <= messages.Count)
            {
                MessageViewerForm viewer = new MessageViewerForm(messages[index]);
                viewer.ShowDialog();
            }
        }
        else
        {
            // Reached when no row is selected; shows an information box.
            MessageBox.Show(StringDecoder.auj(1391296113), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
    #endregion

 #region Searching
    /// <summary>
    /// Checks that some folder is ticked and that some criterion is given, then starts
    /// SearchMessages on _searchThread.
    /// </summary>
    private void search_Click(object sender, EventArgs e)
    {
        // A search that is still running makes this click do nothing.
        if (_searchThread != null && _searchThread.IsAlive)
            return;
        searchBtn.Enabled = false;
     anyNodeChecked= false;
        // Scans from the root, so a ticked node anywhere in the tree sets anyNodeChecked.
        ChecksSelectedNodes(treeView1.Nodes[0]);
      

        // The thread is created before validation. If validation fails it is never started,
        // IsAlive stays false, and the next click goes ahead.
        _searchThread = new Thread(SearchMessages);
        if (anyNodeChecked)
        {
             stopBtn.Enabled = true;
        // At least one criterion is required: some text in any of the three text boxes, or a date
        // or attachment radio button selected.
        if (txt_Receiver.Text == string.Empty && txt_Sender.Text == string.Empty && txt_Subject.Text == string.Empty
            && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
            {
                searchBtn.Enabled = true;
                MessageBox.Show(StringDecoder.auj(1391272029), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        // The search runs in the background, so the button is enabled again right away, while
        // results are still arriving; a click before the search ends or is stopped does nothing.
        _searchThread.Start();
            searchBtn.Enabled = true;
        }
        else
        {
             // Reached when no folder node is ticked.
             MessageBox.Show(StringDecoder.auj(1391272054), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
            searchBtn.Enabled = true;
        }

    }
    /// <summary>
    /// Thread body for a search. It covers each top-level child of the root that has a ticked node
    /// somewhere below it. A node without a Tag is not itself a folder, so its direct children are
    /// searched instead.
    /// </summary>
    public void SearchMessages()
    {
        try
        {
            // Invoke blocks until the UI thread has cleared the old rows and shown the busy
            // picture, so no new row can arrive before the clear.
            this.Invoke(new MethodInvoker(ShowSearchStarted));
            messages.Clear();
            foreach (TreeNode node in treeView1.Nodes[0].Nodes)
            {
                anyNodeChecked = false;
                ChecksSelectedNodes(node);
                if (anyNodeChecked)
                {
                    if (node.Tag != null)
                    {
                        SearchNode(node);
                    }
                    else
                    {
                        foreach (TreeNode child in node.Nodes)
                        {
                            SearchNode(child);
                        }
                    }
                }
            }
            // Skipped when an exception ends the loop, including the one raised when stop_Click or
            // reset_Click aborts the thread. In that case the finish message never appears from
            // here.
            this.Invoke(new MethodInvoker(ShowSearchFinished));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Called on the UI thread from the Invoke delegates in SearchNode. The message is added to
    /// messages before the row is built, and the caller adds the row to listView right after, which
    /// keeps the two indexes paired.
    /// </summary>
    public ListViewItem CreateListItem(MapiMessage mes)
    {
        messages.Add(mes);
        ListViewItem item = new ListViewItem();
        try
        {
            // Picks the icon from the read and attachment flags: read without attachment gives 0,
            // read with attachment 1, unread without 2, unread with 3. For example, an unread
            // message with an attachment fails the first three tests and gets index 3.
            if (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH)))
            {
                item.ImageIndex = 0;
            }
            else if (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH)))
            {
                item.ImageIndex = 1;
            }
            else if ((!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))))
            {
                item.ImageIndex = 2;
            }
            else if ((!mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && (mes.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))))
            {
                item.ImageIndex = 3;
            }

            // The first column has no text and shows only the icon. The sub-items fill Sender as
            // "name<address>", then DisplayTo, Subject, and the delivery date and time in long
            // formats.
            item.SubItems.Add(mes.SenderName + "<" + mes.SenderEmailAddress + ">");
            item.SubItems.Add(mes.DisplayTo);
            item.SubItems.Add(mes.Subject);
            item.SubItems.Add(mes.DeliveryTime.ToLongDateString() + " " + mes.DeliveryTime.ToLongTimeString());
        }
        catch (Exception)
        {
        }
        // If reading a property throws, the partly filled item is still returned, and its message
        // is already in messages.
        return item;
    }

    /// <summary>
    /// Searches one tree node and then recurses into its children. Messages are read only when the
    /// node itself is ticked and its Tag resolves to a folder with at least one item.
    /// </summary>
    private void SearchNode(TreeNode node)
    {
        try
        {
            if (node.Checked)
            {
                FolderInfo folder = _pst.GetFolderById((string)node.Tag);
                // A folder with no items of its own is skipped, and so is its direct subfolder
                // pass below. The child recursion at the end still runs.
                if (folder != null && folder.ContentCount > 0)
                {
                    foreach (MapiMessage message in folder.EnumerateMapiMessages())
                    {
                        // Exactly one branch applies, the one for the only selected radio button;
                        // all seven share groupBox1, so they exclude each other. Text tests are
                        // case-insensitive substring matches, so an empty box matches every
                        // message, since every string contains "".
                        if (rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_DateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // A null DisplayTo counts as empty, so it matches only an empty search
                            // text.
                            if ((message.DisplayTo ?? string.Empty).ToLower().Contains(txt_Receiver.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && rdo_Sender.Checked && !rdo_DateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // Matches on the sender's display name when it is present, otherwise
                            // on the sender's address.
                            if (message.SenderName == null ? (message.SenderEmailAddress ?? string.Empty).ToLower().Contains(txt_Sender.Text.ToLower()) : message.SenderName.ToLower().Contains(txt_Sender.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            if ((message.Subject ?? string.Empty).ToLower().Contains(txt_Subject.Text.ToLower()))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // The "A specific date" option matches delivery strictly earlier than
                            // DateBefore.Value, and that value includes the picker's time of day.
                            if (message.DeliveryTime < DateBefore.Value)
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // The "Not Received" option matches delivery strictly later than
                            // DateAfter.Value.
                            if (message.DeliveryTime > DateAfter.Value)
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && rdo_DateEq.Checked && !rdo_Attach.Checked)
                        {
                            // Compares whole calendar days through the long date strings, so the
                            // time of day on either side is ignored.
                            if (message.DeliveryTime.ToLongDateString() == DateIs.Value.ToLongDateString())
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                        else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && rdo_Attach.Checked)
                        {
                            if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                        }
                    }

                    // Only the direct subfolders' messages are read here, and only those whose
                    // node is unchecked: checked ones and deeper folders are reached through the
                    // child-node recursion below.
                    if (folder.HasSubFolders)
                    {
                        foreach (FolderInfo subFolder in folder.GetSubFolders())
                        {
                            if (node.Nodes.Cast<TreeNode>().Any(child => child.Checked && (string)child.Tag == subFolder.EntryIdString))
                                continue;
                            // Applies the same criteria chain as above to each unticked direct
                            // subfolder.
                            foreach (MapiMessage message in subFolder.EnumerateMapiMessages())
                            {
                                if (rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_DateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if ((message.DisplayTo ?? string.Empty).ToLower().Contains(txt_Receiver.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && rdo_Sender.Checked && !rdo_DateStart.Checked && !rdo_Subject.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.SenderName == null ? (message.SenderEmailAddress ?? string.Empty).ToLower().Contains(txt_Sender.Text.ToLower()) : message.SenderName.ToLower().Contains(txt_Sender.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if ((message.Subject ?? string.Empty).ToLower().Contains(txt_Subject.Text.ToLower()))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime < DateBefore.Value)
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && rdo_DateEnd.Checked && !rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime > DateAfter.Value)
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && rdo_DateEq.Checked && !rdo_Attach.Checked)
                                {
                                    if (message.DeliveryTime.ToLongDateString() == DateIs.Value.ToLongDateString())
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                                else if (!rdo_SendTo.Checked && !rdo_Sender.Checked && !rdo_Subject.Checked && !rdo_DateStart.Checked && !rdo_DateEnd.Checked && !rdo_DateEq.Checked && rdo_Attach.Checked)
                                {
                                    if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                        this.Invoke(new MethodInvoker(delegate { listView.Items.Add(CreateListItem(message)); }));
                                }
                            }
                        }
                    }
                }
            }
            // Recurses into every child, whether or not this node is ticked. Within the recursion,
            // a child's own messages are read only if that child is ticked.
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    anyNodeChecked = false;
                    ChecksSelectedNodes(node);
                    if (anyNodeChecked)
                        SearchNode(child);
                }
            }
        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// Depth-first search by display name. The loop does not stop on a hit, so the last match found
    /// wins. The subfolders of a matching folder are not searched. If nothing matches, _targetFolder keeps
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
                    if (sub.DisplayName == _targetFolderName)
                        _targetFolder = sub;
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

    /// <summary>
    /// Hover turns the button blue with white text; MouseLeave restores the white and blue colours
    /// set in the designer.
    /// </summary>
    private void searchBtn_MouseEnter(object sender, EventArgs e)
    {
        searchBtn.BackColor = Color.FromArgb(67, 130, 197);
        searchBtn.ForeColor = Color.White;
    }

    private void searchBtn_MouseLeave(object sender, EventArgs e)
    {
        searchBtn.BackColor = Color.White;
        searchBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    /// <summary>
    /// Handles the button labelled "Save Results". Aborting the thread makes SearchMessages skip
    /// ShowSearchFinished, so this handler hides the picture and reports the count itself.
    /// </summary>
    private void stop_Click(object sender, EventArgs e)
    {
        pictureBox1.Visible = false;
        if (_searchThread != null)
            _searchThread.Abort();
        if (messages.Count > 0)
        {
            MessageBox.Show(this, messages.Count + StringDecoder.auj(1391272129), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            MessageBox.Show(this, StringDecoder.auj(1391272170), StringDecoder.auj(1391291520), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Runs on the UI thread through Invoke when a search starts.
    /// </summary>
    private void ShowSearchStarted()
    {
        listView.Items.Clear();
        pictureBox1.Visible = true;
    }

    /// <summary>
    /// Runs on the UI thread after a search finishes normally. It reports how many messages matched
    /// and disables stopBtn until the next search.
    /// </summary>
    private void ShowSearchFinished()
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
        stopBtn.Enabled = false;
    }

    /// <summary>
    /// Same hover colour swap as searchBtn.
    /// </summary>
    private void stopBtn_MouseEnter(object sender, EventArgs e)
    {
        stopBtn.BackColor = Color.FromArgb(67, 130, 197);
        stopBtn.ForeColor = Color.White;
    }

    private void stopBtn_MouseLeave(object sender, EventArgs e)
    {
        stopBtn.BackColor = Color.White;
        stopBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    /// <summary>
    /// Clears the text boxes, resets the date pickers, removes the result rows, aborts a running
    /// search and unticks the tree.
    /// </summary>
    private void reset_Click(object sender, EventArgs e)
    {
        anyNodeChecked = false;
        txt_Receiver.Text = string.Empty;
        txt_Sender.Text = string.Empty;
        txt_Subject.Text = string.Empty;
        DateBefore.ResetText();
        DateAfter.ResetText();
        DateIs.ResetText();
        listView.Items.Clear();
        if (_searchThread != null)
            _searchThread.Abort();
        // Only the root is set here. When its value changes, treeView1_AfterCheck pushes the new
        // state down level by level through the whole tree.
        foreach (TreeNode node in treeView1.Nodes)
        {
            node.Checked = false;
        }
        searchBtn.Enabled = true;
    }

    /// <summary>
    /// Same hover colour swap as searchBtn.
    /// </summary>
    private void resetBtn_MouseEnter(object sender, EventArgs e)
    {
        resetBtn.BackColor = Color.FromArgb(67, 130, 197);
        resetBtn.ForeColor = Color.White;
    }

    private void resetBtn_MouseLeave(object sender, EventArgs e)
    {
        resetBtn.BackColor = Color.White;
        resetBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }
    /// <summary>
    /// Each of these handlers enables only the input that belongs to its radio button. Switching
    /// options raises CheckedChanged on both the old and the new button, so one input ends up
    /// enabled. rdo_Attach has no input and no handler.
    /// </summary>
    private void rdo_SendTo_CheckedChanged(object sender, EventArgs e)
    {
        txt_Receiver.Enabled = rdo_SendTo.Checked;
    }

    private void rdo_Sender_CheckedChanged(object sender, EventArgs e)
    {
        txt_Sender.Enabled = rdo_Sender.Checked;
    }

    private void rdo_Subject_CheckedChanged(object sender, EventArgs e)
    {
        txt_Subject.Enabled = rdo_Subject.Checked;
    }

    private void rdo_DateStart_CheckedChanged(object sender, EventArgs e)
    {
        DateBefore.Enabled = rdo_DateStart.Checked;
    }

    private void rdo_DateEnd_CheckedChanged(object sender, EventArgs e)
    {
        DateAfter.Enabled = rdo_DateEnd.Checked;
    }

    private void rdo_DateEq_CheckedChanged(object sender, EventArgs e)
    {
        DateIs.Enabled = rdo_DateEq.Checked;
    }
    
    #endregion
    #region MailBoxSaveing

    /// <summary>
    /// Without a full licence this opens the activation form instead of saving. Otherwise the
    /// selected message is saved, with its subject offered as the file name.
    /// </summary>
    private void As_MSG_Format_Click(object sender, EventArgs e)
    {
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
                // MapiMessage.Save with only a path writes the message in MSG format.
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
            // Converts the message to a MailMessage before the dialog is shown, so the conversion
            // runs even if the user then cancels.
            MailMessage mmsg = m.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });


            FileSaveDialog.FileName = m.Subject;
            FileSaveDialog.Filter = StringDecoder.auj(1391296501);
            if (FileSaveDialog.ShowDialog() == DialogResult.OK)
            {

                // Writes the converted message as EML.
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

                // FileMode.Create overwrites an existing file. Only the Body text is written,
                // through StreamWriter's default UTF-8 encoding, without the headers.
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
                // Here the conversion happens only after the user confirms a file name.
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


    // Sets anyNodeChecked when the node or one of its descendants is checked
    private void ChecksSelectedNodes(TreeNode treeNode)
    {
        // This only ever sets the flag to true and never clears it, so callers reset anyNodeChecked
        // first. Descent stops at the first checked node.
        if (treeNode.Checked)
        {
            anyNodeChecked = true;
        }
        else
        {
            if (treeNode.Nodes.Count > 0)
            {
                foreach (TreeNode child in treeNode.Nodes)
                {
                    // For example, with the root unticked and its second child ticked, the first
                    // child's subtree is searched first and then the second child sets the flag.
                    // The remaining siblings are still visited, because the loop does not break.
                    ChecksSelectedNodes(child);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Same hover colour swap as searchBtn.
    /// </summary>
    private void cancelBtn_MouseEnter(object sender, EventArgs e)
    {
        cancelBtn.BackColor = Color.FromArgb(67, 130, 197);
        cancelBtn.ForeColor = Color.White;
    }

    private void cancelBtn_MouseLeave(object sender, EventArgs e)
    {
        cancelBtn.BackColor = Color.White;
        cancelBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    /// <summary>
    /// When the form was opened with ShowDialog, setting DialogResult closes it and returns Cancel
    /// to the caller.
    /// </summary>
    private void cancelBtn_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
    }


    /// <summary>
    /// Same hover colour swap as searchBtn.
    /// </summary>
    private void convertBtn_MouseEnter(object sender, EventArgs e)
    {
        convertBtn.BackColor = Color.FromArgb(67, 130, 197);
        convertBtn.ForeColor = Color.White;
    }

    private void convertBtn_MouseLeave(object sender, EventArgs e)
    {
        convertBtn.BackColor = Color.White;
        convertBtn.ForeColor = Color.FromArgb(67, 130, 197);
    }

    /// <summary>
    /// The button is disabled while this runs. The handler needs at least one ticked row and a
    /// non-empty messages list.
    /// </summary>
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
                    // Without a full licence the welcome dialog comes first. Accepting it converts
                    // with del set to true; declining opens the activation form with del set to
                    // true. A licensed user converts with del unchanged.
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
      
        // Runs after any exception is swallowed, so the button is always enabled again.
        convertBtn.Enabled = true;
    }
    /// <summary>
    /// Repeats the same row and message checks, then collects the messages of the ticked rows and
    /// passes them, with del, to a modal EwsLoginForm.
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
                    // Uses row indexes as indexes into messages. For example, with rows 0 and 2
                    // ticked, the list holds messages[0] and messages[2], in that order.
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
    /// Sets every row's tick to match the box. Ticking rows one by one afterwards does not change
    /// the box.
    /// </summary>
    private void searchAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (ListViewItem itm in listView.Items)
        {
            itm.Checked = searchAll.Checked;
        }
    }

    /// <summary>
    /// Copies a node's new tick state to its direct children. Each child's change raises AfterCheck
    /// again, so the state reaches the whole subtree. A parent's state is not updated from its
    /// children.
    /// </summary>
    private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
    {
        foreach (TreeNode node in e.Node.Nodes)
        {
            node.Checked = e.Node.Checked;
        }
    }


}
