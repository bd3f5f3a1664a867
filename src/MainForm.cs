/*
 * Holds one opened PersonalStorage at a time, together with its path. It hands both, plus the
 * folder tree, to the export and search windows. Migration and import first sign in through
 * ExchangeLoginForm, and import wraps the open file's path and the mailbox in a single
 * ImportRecord. Export, search and import stay disabled until a file has opened, since they all
 * read the storage and its path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using TreeksLicensingLibrary2.EasyIntegration;

/// <summary>
/// The main window: opens a PST or OST file, shows its folder tree as the other windows read it
/// (Nodes[0] is the root; each node's Name and Text are the folder's DisplayName, its Tag the
/// EntryIdString) and starts the export, search, migration, import and activation windows.
/// </summary>
public sealed class MainForm : Form
{
    private PersonalStorage storage;

    private string storagePath;

    internal TreeView treeFolders;

    internal Button btnOpen;

    internal Button btnExport;

    internal Button btnSearch;

    internal Button btnMigrate;

    internal Button btnImport;

    internal Button btnActivate;

    private OpenFileDialog openFileDialog;

    public MainForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The new file is opened before the old storage is disposed, so a failed open keeps the
    /// current file, tree and title.
    /// </summary>
    public void OpenFile(string path)
    {
        PersonalStorage opened;
        try
        {
            using (FileStream stream = File.OpenRead(path))
            {
                opened = PersonalStorage.FromStream(stream);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        if (storage != null)
        {
            storage.Dispose();
        }
        storage = opened;
        storagePath = path;
        treeFolders.Nodes.Clear();
        AddFolderNode(treeFolders.Nodes, storage.RootFolder);
        // Nodes[0] always exists here because AddFolderNode adds the root first after the clear.
        treeFolders.Nodes[0].Expand();
        Text = "PST Tool - " + Path.GetFileName(path);
        btnExport.Enabled = btnSearch.Enabled = btnImport.Enabled = true;
    }

    /// <summary>
    /// Recurses depth first, keying and labelling each node by DisplayName. Sibling folders with
    /// the same name therefore share a key, and a lookup by that key finds the first one.
    /// </summary>
    private static void AddFolderNode(TreeNodeCollection nodes, FolderInfo folder)
    {
        TreeNode node = nodes.Add(folder.DisplayName, folder.DisplayName);
        node.Tag = folder.EntryIdString;
        foreach (FolderInfo subFolder in folder.GetSubFolders())
        {
            AddFolderNode(node.Nodes, subFolder);
        }
    }

    /// <summary>
    /// A missing licence counts as demo, so the import and migration windows get demo mode unless a
    /// full licence is loaded.
    /// </summary>
    private static bool IsDemo()
    {
        TLLInterface tll = new TLLInterface(ImageResources.GetBinary(), StringDecoder.Decode(1391290703), false);
        return tll.MyLicense == null || tll.MyLicense.IsDemo;
    }

    /// <summary>Signs in through the login window; null when it is cancelled.</summary>
    private IEWSClient SignIn(out string mailbox)
    {
        using (ExchangeLoginForm login = new ExchangeLoginForm())
        {
            bool signedIn = login.ShowDialog(this) == DialogResult.OK;
            // The mailbox text is read even on cancel, so callers must check the returned client
            // for null rather than the mailbox.
            mailbox = login.txtMailbox.Text;
            return signedIn ? login.GetEwsClient() : null;
        }
    }

    private void BtnOpen_Click(object sender, EventArgs e)
    {
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            OpenFile(openFileDialog.FileName);
        }
    }

    private void BtnExport_Click(object sender, EventArgs e)
    {
        // Relies on a file being open, which holds because this button is enabled only after
        // OpenFile succeeds.
        new PstExportForm(treeFolders, storage.RootFolder, storagePath, storage).ShowDialog(this);
    }

    private void BtnSearch_Click(object sender, EventArgs e)
    {
        new PstMailSearchForm(treeFolders, storage.RootFolder, storagePath, storage).ShowDialog(this);
    }

    private void BtnMigrate_Click(object sender, EventArgs e)
    {
        string mailbox;
        IEWSClient client = SignIn(out mailbox);
        if (client != null)
        {
            new ExchangeExportForm(client, IsDemo()).ShowDialog(this);
        }
    }

    private void BtnImport_Click(object sender, EventArgs e)
    {
        string mailbox;
        IEWSClient client = SignIn(out mailbox);
        if (client != null)
        {
            // The key is the open file's path and the value is the target mailbox.
            ImportRecord record = new ImportRecord();
            record.SetKey(storagePath);
            record.SetValue(mailbox);
            List<ImportRecord> records = new List<ImportRecord> { record };
            ExchangeImportForm importForm = new ExchangeImportForm(client, records, IsDemo(), true, string.Empty, false, DateTime.Now, DateTime.Now, false, string.Empty, false, false, false);
            // OK reports the processed count and Abort reports a stop; any other result shows
            // nothing.
            DialogResult result = importForm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                MessageBox.Show(this, importForm.GetProcessedCount() + " file(s) imported into " + mailbox + ".", "Import", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (result == DialogResult.Abort)
            {
                MessageBox.Show(this, "Import stopped.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // Disposed only after GetProcessedCount has been read from it.
            importForm.Dispose();
        }
    }

    private void BtnActivate_Click(object sender, EventArgs e)
    {
        new ActivationForm().ShowDialog(this);
    }

    /// <summary>
    /// Creates a styled button in the right-hand column at the given top and adds it to the form
    /// before returning it, so each call both places and registers the button.
    /// </summary>
    private Button AddButton(string text, int top, EventHandler click)
    {
        Button button = new Button();
        button.BackColor = Color.FromArgb(38, 114, 236);
        button.FlatStyle = FlatStyle.Flat;
        button.Font = new Font("Microsoft Sans Serif", 11f);
        button.ForeColor = Color.White;
        button.Location = new Point(420, top);
        button.Size = new Size(250, 34);
        button.Text = text;
        button.UseVisualStyleBackColor = false;
        button.Click += click;
        Controls.Add(button);
        return button;
    }

    /// <summary>
    /// Buttons stack 44 pixels apart, from 12 to 232, beside the tree; three of them start disabled
    /// until OpenFile succeeds.
    /// </summary>
    private void InitializeComponent()
    {
        treeFolders = new TreeView();
        openFileDialog = new OpenFileDialog();
        SuspendLayout();
        treeFolders.Font = new Font("Microsoft Sans Serif", 9.75f);
        treeFolders.Location = new Point(12, 12);
        treeFolders.Size = new Size(390, 420);
        openFileDialog.Filter = "Outlook data files (*.pst;*.ost)|*.pst;*.ost|All files (*.*)|*.*";
        Controls.Add(treeFolders);
        btnOpen = AddButton("Open...", 12, BtnOpen_Click);
        btnExport = AddButton("Export...", 56, BtnExport_Click);
        btnSearch = AddButton("Search...", 100, BtnSearch_Click);
        btnMigrate = AddButton("Migrate PST files from CSV...", 144, BtnMigrate_Click);
        btnImport = AddButton("Import into mailbox...", 188, BtnImport_Click);
        btnActivate = AddButton("Activate...", 232, BtnActivate_Click);
        btnExport.Enabled = btnSearch.Enabled = btnImport.Enabled = false;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(684, 444);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        Name = "MainForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "PST Tool";
        ResumeLayout(false);
    }
}
