/*
 * Runs one migration from an open PersonalStorage on a worker thread: the tree's checked or all
 * folders are copied into a new PST file, split into size-limited files, or uploaded through an
 * IEWSClient into a hosted mailbox. A constructor stores the settings, Load starts the worker, and
 * the worker walks the TreeView recursively. Each folder step writes the node's Name and Tag into
 * shared fields, GetSubFolder turns them into _sourceFolderInfo, and the message loop and UI
 * callbacks read that state. The worker changes controls only through Invoke, and Pause, Cancel
 * and network changes suspend, resume or abort that same worker.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TreeksLicensingLibrary2.EasyIntegration;

#endregion

public sealed partial class MailboxExportForm : Form
{
    private readonly TLLInterface TlIInterface = new TLLInterface(ImageResources.GetBinary(), "General", false);
    /// <summary>
    /// When true, every per-folder loop stops after 20 items and the reading steps cap the bar at
    /// 20; in the unattended PST split path it shows a message box instead of splitting.
    /// </summary>
    private bool _convert = false;
    /// <summary>
    /// _importToRoot and _importToInbox pick the mailbox destination for non-PST output; only the
    /// mailbox constructor sets them, so a file run leaves both false.
    /// </summary>
    private bool _importToRoot;
    /// <summary>
    /// Names a folder to find or create under the mailbox root or the Inbox; string.Empty means the
    /// folders go straight under the root or the Inbox itself.
    /// </summary>
    private string _destFolder;
    private bool _importToInbox;
    /// <summary>
    /// Every log write below is guarded by this flag, and each one opens, appends to and closes the
    /// file at _logFilePath.
    /// </summary>
    private bool _createLog;
    /// <summary>
    /// With _doRange set, only items whose date part lies between _fromDate.Date and _toDate.Date
    /// inclusive are written; the time of day is ignored, so an item at 23:59 on the end day still
    /// counts.
    /// </summary>
    private bool _doRange;
    private DateTime _fromDate;
    private DateTime _toDate;
    /// <summary>
    /// Compared against StringDecoder results to choose PST output or one of the mailbox upload
    /// kinds.
    /// </summary>
    private string _outputType;
    private string _sourcePath;
    /// <summary>
    /// Exact, case-sensitive text that ThreadProcess compares to choose between the checked-folder
    /// run and the all-folder run.
    /// </summary>
    private string _processType;
    /// <summary>
    /// _splitPst, _sizeInGb and _sizeOption are read only by the unattended PST path; _sizeInGb is
    /// multiplied by 1024³ to get a byte limit.
    /// </summary>
    private bool _splitPst;
    private decimal _sizeInGb;
    private string _sizeOption;
    /// <summary>
    /// Read only as the dividend of the _fileCount estimate before a split.
    /// </summary>
    private long _dataSize;
    /// <summary>
    /// Estimated number of split files; it starts at 1, is overwritten just before SplitInto, and
    /// OnStorageProcessed divides 100 by it.
    /// </summary>
    private int _fileCount = 1;
    /// <summary>
    /// Holds the base folder passed to the constructor until logging is on, then the full path of
    /// the log file.
    /// </summary>
    private string _logFilePath;
    /// <summary>
    /// Set only by the mailbox constructor; after the file constructor it stays null.
    /// </summary>
    private IEWSClient ewsClient;
    /// <summary>
    /// Receives the named destination folder found or created in ExportCheckedFolders when
    /// uploading under the mailbox root.
    /// </summary>
    private ExchangeFolderInfo _targetFolder = new ExchangeFolderInfo();
    private List<MailMessage> _messages = new List<MailMessage>();
    /// <summary>
    /// The source store; GetSubFolder always searches from its RootFolder, and the split path calls
    /// SplitInto on it directly.
    /// </summary>
    private PersonalStorage _personalStorage;
    /// <summary>
    /// Nodes[0] is the tree's root and its children are the top-level source folders; a node's Name
    /// must equal a source folder's DisplayName and its Tag must give that folder's EntryIdString,
    /// or GetSubFolder finds nothing for it.
    /// </summary>
    private TreeView _folders;
    /// <summary>
    /// Null until ProcessFormLoad runs; the button and network handlers all act on this one thread.
    /// </summary>
    private Thread _threadProcess;
    /// <summary>
    /// Current-folder state shared by the recursive methods, GetSubFolder and the UI callbacks.
    /// Each recursive call overwrites it, so it must be set right before GetSubFolder and the
    /// Invoke calls that read it.
    /// </summary>
    private string _directoryName;
    private string _entryIdString;
    /// <summary>
    /// Set by GetSubFolder; when no folder matches, it keeps the folder found for the previous
    /// node, or null before the first match.
    /// </summary>
    private FolderInfo _sourceFolderInfo;
    /// <summary>
    /// Set only by the file constructor; the new PST files and split files are written under it.
    /// </summary>
    private string _outputPath;
    /// <summary>
    /// Each of these characters is replaced by '-' before a name is used as a file or directory
    /// name.
    /// </summary>
    private char[] _invalidChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
    private char[] _numberChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };
    /// <summary>
    /// Shown modally from the worker thread when the Inbox lookup fails; the worker waits until it
    /// is dismissed.
    /// </summary>
    private ErrorDialog _failedToConnect = new ErrorDialog();
    private IContainer components = null;
    private ProgressBar _progressBar;
    private Button _buttonCancel;
    private Label _labelCurrent;
    private Button _buttonPause;

    #region Constructors

    /// <summary>
    /// File-output setup: fills the settings fields and prepares the logs folders but opens no
    /// connection, so ewsClient stays null.
    /// </summary>
    public MailboxExportForm(PersonalStorage personalStorage, TreeView folders, String outputPath, String sourcePath,
                             String processType, String outputType, bool convert, bool splitPst, decimal sizeInGb,
                             string sizeOption, bool doRange, DateTime fromDate, DateTime toDate, bool createLog,
                             String logPath)
    {
        // Creates the controls and hooks Load to ProcessFormLoad, so the worker starts only once
        // the form is shown.
        InitializeComponent();

        _personalStorage = personalStorage;
        _folders = folders;
        _sourcePath = sourcePath;
        _processType = processType;
        _outputType = outputType;
        _convert = convert;
        _splitPst = splitPst;
        _sizeInGb = sizeInGb;
        _sizeOption = sizeOption;
        _doRange = doRange;
        _fromDate = fromDate;
        _toDate = toDate;
        _createLog = createLog;
        // logPath is a folder at this point; when logging is on it is replaced below by a file
        // path inside that folder.
        SetLogFilePath(logPath);
        _outputPath = outputPath;

        // A logs folder under the output path is created on every run, whether or not logging is
        // enabled; CreateDirectory does nothing when it already exists.
        Directory.CreateDirectory(outputPath + "\\logs");
        if (_createLog)
        {
            // The logs folder under the log base is created before the file name is built from
            // that same base.
            Directory.CreateDirectory(GetLogFilePath() + "\\logs");
            // The name comes from the long time string with ':' and '\' removed, so a time shown
            // as 14:05:09 gives <base>\logs\Logs140509.txt; GetLogFilePath is read before
            // SetLogFilePath replaces it, and the time format follows the current culture.
            SetLogFilePath(GetLogFilePath() + "\\logs\\Logs" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("\\", "") + ".txt");
        }
    }

    /// <summary>
    /// Mailbox setup: keeps the IEWSClient used by every upload; no output path is taken, so
    /// _outputPath stays null in this mode.
    /// </summary>
    public MailboxExportForm(IEWSClient client, PersonalStorage personalStorage, TreeView folders, String sourcePath,
                             String processType, String outputType, bool convert, bool importToRoot, String destFolder,
                             bool doRange, DateTime fromDate, DateTime toDate, bool createLog, String logPath,
                             bool importToInbox)
    {
        InitializeComponent();

        ewsClient = client;
        _personalStorage = personalStorage;
        _folders = folders;
        _sourcePath = sourcePath;
        _processType = processType;
        _outputType = outputType;
        _convert = convert;
        _importToRoot = importToRoot;
        _destFolder = destFolder;
        _doRange = doRange;
        _fromDate = fromDate;
        _toDate = toDate;
        _createLog = createLog;
        SetLogFilePath(logPath);
        _importToInbox = importToInbox;

        // Makes the client treat '/' in folder paths as the separator for the rest of the run.
        ewsClient.UseSlashAsFolderSeparator = true;
        if (_createLog)
        {
            // Same log file naming as the file constructor, except that no logs folder is made
            // under an output path.
            Directory.CreateDirectory(GetLogFilePath() + "\\logs");
            SetLogFilePath(GetLogFilePath() + "\\logs\\Logs" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("\\", "") + ".txt");
        }

        // Only hosted-mailbox runs react to network changes; the file constructor does not
        // subscribe. The handler uses _threadProcess, which is created only when the form loads.
        // Dispose removes the subscription.
        NetworkChange.NetworkAvailabilityChanged += ChangeNetworkAvailability;
    }

    #endregion

    #region Log File

    public string GetLogFilePath()
    {
        return _logFilePath;
    }

    public void SetLogFilePath(string logFilePath)
    {
        _logFilePath = logFilePath;
    }

    #endregion

    #region Events

    /// <summary>
    /// Runs for each NetworkAvailabilityChanged event while subscribed, on a thread other than the
    /// UI thread; each change is logged with its direction.
    /// </summary>
    private void ChangeNetworkAvailability(object sender, NetworkAvailabilityEventArgs e)
    {
        if (e.IsAvailable)
        {
            Invoke(new MethodInvoker(SetResumedButtonText));
            // NetworkAvailabilityChanged is raised off the UI thread, so the button text goes
            // through Invoke. After resuming, the pause button reads "Cancel" again, which is the
            // running state PauseButtonClick expects. Only a suspended worker is resumed, since
            // availability can also come without a loss or after Continue has resumed it.
            if ((_threadProcess.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                _threadProcess.Resume();
            }
            if (_createLog)
            {
                using (var file = new StreamWriter(GetLogFilePath(), true))
                {
                    file.WriteLine(DateTime.Now + " - Connection Restored");
                }
            }
        }
        else
        {
            // Invoke blocks this event thread until the UI thread has changed the text, so the
            // button reads Continue before the worker is suspended.
            Invoke(new MethodInvoker(SetPausedButtonText));
            // The worker is frozen wherever it is until availability returns or the user presses
            // Continue. The message box is shown from the event's thread after the suspend, so the
            // worker is already stopped while it is up. A worker that has ended is left alone.
            if (_threadProcess != null && _threadProcess.IsAlive)
            {
                _threadProcess.Suspend();
            }
            if (_createLog)
            {
                using (var file = new StreamWriter(GetLogFilePath(), true))
                {
                    file.WriteLine(DateTime.Now + " - Connection Lost");
                }
            }
            // MessageBox.Show blocks this event thread, not the UI thread, until the user presses
            // OK.
            MessageBox.Show(@"Chance of Network disruption detected. Suspending the process. Please check your network connectivity and then resume the process.", @"Network Connection Lost Unexpectedly",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }

    /// <summary>
    /// Starts the worker when the form loads. The Thread is created with default settings, so it is
    /// a foreground thread and keeps the process running until it ends or is aborted.
    /// </summary>
    private void ProcessFormLoad(object sender, EventArgs e)
    {
        _threadProcess = new Thread(ThreadProcess);
        _threadProcess.Start();
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
        // A live worker is aborted whether it is running, blocked in WaitSleepJoin (for example
        // inside Invoke) or suspended (after Pause or a network drop). A suspended one is resumed
        // first, because Abort throws on a suspended thread.
        if (_threadProcess != null && _threadProcess.IsAlive)
        {
            if ((_threadProcess.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                _threadProcess.Resume();
            }
            // Abort raises ThreadAbortException in the worker. The runtime re-raises it at the end
            // of every catch block, so the worker's catch-all handlers cannot stop it from
            // unwinding.
            _threadProcess.Abort();
            if (_createLog)
            {
                using (var file = new StreamWriter(GetLogFilePath(), true))
                {
                    file.WriteLine(DateTime.Now + " - Process has been Cancel");
                }
            }
            // Abort lets the caller of ShowDialog tell a cancelled run from one the worker closed
            // with OK.
            DialogResult = DialogResult.Abort;
            Close();
        }
    }

    private void PauseButtonClick(object sender, EventArgs e)
    {
        // The button text doubles as the pause state: "Cancel" means running and "Continue" means
        // suspended. The network handler sets the same two texts, so both paths stay in step.
        // Only a live worker is suspended and only a suspended one resumed, because Suspend and
        // Resume otherwise throw ThreadStateException.
        if (_buttonPause.Text == @"Cancel")
        {
            if (_createLog)
            {
                using (var file = new StreamWriter(GetLogFilePath(), true))
                {
                    file.WriteLine(DateTime.Now + " - Paused the Process to Import to Office 365");
                }
            }
            // The text is changed before Suspend, so the button already offers Continue while the
            // worker is being stopped.
            _buttonPause.Text = @"Continue";
            if (_threadProcess != null && _threadProcess.IsAlive)
            {
                _threadProcess.Suspend();
            }
        }
        else
        {
            if (_createLog)
            {
                using (var file = new StreamWriter(GetLogFilePath(), true))
                {
                    file.WriteLine(DateTime.Now + " - Continued the Process to Import to Office 365");
                }
            }
            _buttonPause.Text = @"Cancel";
            if ((_threadProcess.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                _threadProcess.Resume();
            }
        }
    }

    #endregion

    #region Main Region

    /// <summary>
    /// Worker entry point started by ProcessFormLoad; it logs a start line and a finish line around
    /// the chosen run.
    /// </summary>
    private void ThreadProcess()
    {
        if (_createLog)
        {
            using (var file = new StreamWriter(GetLogFilePath(), true))
            {
                file.WriteLine(DateTime.Now + " - Started Process to Migrate the Data");
            }
        }

        // "Manually" (the checked folders) and "Unattended" (every folder) start work; any other
        // process type just writes the start and finish log lines. After ExportCheckedFolders the form is
        // closed here through FillBarAndClose, while ExportAllFolders closes it itself.
        if (_processType == "Manually")
        {
            ExportCheckedFolders();
            // Invoke returns only after FillBarAndClose has run on the UI thread, so the finish
            // log line below is written after the form was told to close.
            Invoke(new MethodInvoker(FillBarAndClose));
        }
        else if (_processType == "Unattended")
        {
            ExportAllFolders();
        }

        if (_createLog)
        {
            using (var file = new StreamWriter(GetLogFilePath(), true))
            {
                file.WriteLine(DateTime.Now + " - Finished Process to Migrate the Data");
            }
        }
    }

    /// <summary>
    /// Depth-first search below node for the folder whose DisplayName equals _directoryName and
    /// whose EntryIdString equals _entryIdString; node itself is not compared. A match is stored in
    /// _sourceFolderInfo and its own subfolders are not searched, but its siblings still are, so
    /// with two matches the later one in enumeration order wins.
    /// </summary>
    private void GetSubFolder(FolderInfo node)
    {
        if (node.HasSubFolders)
        {
            foreach (FolderInfo folderInfo in node.GetSubFolders())
            {
                if (folderInfo.DisplayName == _directoryName && folderInfo.EntryIdString == _entryIdString)
                {
                    _sourceFolderInfo = folderInfo;
                }
                else
                {
                    GetSubFolder(folderInfo);
                }
            }
        }
    }

    /// <summary>
    /// Manual-run dispatcher: writes the checked folders into a new PST file, or uploads them under
    /// the mailbox root or the Inbox, depending on _outputType and the import flags. The branches
    /// exclude each other and are tested in that order.
    /// </summary>
    private void ExportCheckedFolders()
    {
        // Sets the bar to 1 and shows the saving text before any branch starts.
        Invoke(new MethodInvoker(ShowSavingPst));
        if (_outputType == StringDecoder.Decode(1391280574))
        {
            // The new file sits in the output folder and is named after the source file plus the
            // time: source archive.pst at 14:05:09 gives archive_140509.pst, in Unicode format.
            PersonalStorage desPst = PersonalStorage.Create(_outputPath + "\\" + Path.GetFileNameWithoutExtension(_sourcePath) + "_" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("\\", "") + ".pst", FileFormatVersion.Unicode);
            try
            {
                // Starts at the root node itself rather than its children, so the root's own check
                // state decides whether a folder for it is made under the new store's root.
                CopyCheckedFolder(desPst, _folders.Nodes[0], desPst.RootFolder);
            }
            finally
            {
                // Disposing in finally closes the new file even when the copy throws.
                if (desPst != null) desPst.Dispose();
            }
        }
        else if (_importToRoot)
        {
            // Looked up once and shared by all top-level nodes.
            ExchangeFolderInfo rootFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.RootUri);
            // An empty destination name uploads the checked folders straight into the mailbox
            // root, where UploadCheckedFolderToMailbox maps well-known names to the mailbox's own
            // folders.
            if (_destFolder == string.Empty)
            {
                foreach (TreeNode node in _folders.Nodes[0].Nodes)
                {
                    UploadCheckedFolderToMailbox(node, rootFolder);
                }
            }
            else
            {
                var folder = new ExchangeFolderInfo();
                // FolderExists fills folder when the name is found under the root; otherwise a
                // folder of that name is created there.
                if (!ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _destFolder, out folder))
                {
                    folder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri, _destFolder);
                }
                _targetFolder = folder;
                foreach (TreeNode node in _folders.Nodes[0].Nodes)
                {
                    // UploadCheckedFolder makes or reuses a same-named subfolder for each checked
                    // node, without the well-known-name mapping.
                    UploadCheckedFolder(node, folder);
                }
            }
        }
        else if (_importToInbox)
        {
            if (_destFolder == string.Empty)
            {
                try
                {
                    // The Inbox is looked up by name; a null result or any exception shows
                    // _failedToConnect and ends the branch.
                    var exchangeFolderInfo = ewsClient.GetFolderInfo("Inbox");
                    if (exchangeFolderInfo != null)
                    {
                        foreach (TreeNode node in _folders.Nodes[0].Nodes)
                        {
                            // UploadCheckedFolderItems puts a same-named subfolder for each
                            // checked node under the Inbox.
                            UploadCheckedFolderItems(node, exchangeFolderInfo);
                        }
                    }
                    else
                    {
                        // ShowDialog runs on the worker thread and blocks it until the dialog is
                        // dismissed.
                        _failedToConnect.ShowDialog();
                        return;
                    }
                }
                catch (Exception)
                {
                    _failedToConnect.ShowDialog();
                }
            }
            else
            {
                try
                {
                    var exchangeFolderInfo = ewsClient.GetFolderInfo("Inbox");
                    var folder = new ExchangeFolderInfo();
                    if (exchangeFolderInfo != null)
                    {
                        // The destination folder is found or created under the Inbox, then
                        // receives one subfolder per checked node.
                        if (!ewsClient.FolderExists(exchangeFolderInfo.Uri, _destFolder, out folder))
                        {
                            folder = ewsClient.CreateFolder(exchangeFolderInfo.Uri, _destFolder);
                        }
                        foreach (TreeNode node in _folders.Nodes[0].Nodes)
                        {
                            UploadCheckedFolderItems(node, folder);
                        }
                    }
                    else
                    {
                        _failedToConnect.ShowDialog();
                        return;
                    }
                }
                catch (Exception)
                {
                    _failedToConnect.ShowDialog();
                }
            }
        }
    }

    /// <summary>
    /// Unattended-run dispatcher. The first block handles PST output, split or full copy; the
    /// second chain runs on every call and uploads to the mailbox when _outputType or the import
    /// flags ask for it. With the file constructor both flags are false, so when _outputType
    /// matches neither upload kind only the closing call follows.
    /// </summary>
    private void ExportAllFolders()
    {
        if (_outputType == StringDecoder.Decode(1391280574))
        {
            if (_splitPst)
            {
                if (_convert)
                {
                    // No split happens when _convert is on: only this message box is shown, and
                    // the run then goes on to the upload chain and the closing call.
                    MessageBox.Show(StringDecoder.Decode(1391286531), StringDecoder.Decode(1391291520),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // StartSplitProgress and FillProgress bracket the split. The bar is primed before any file
                    // is written and forced full afterwards. When SplitInto throws, the form closes
                    // with Abort instead, so the split is not reported as done.
                    Invoke(new MethodInvoker(StartSplitProgress));
                    try
                    {
                        // The option text must match this string exactly; any other value takes
                        // the else branch. Both pass SplitInto the limit _sizeInGb × 1024³; here
                        // the files go straight into the output folder.
                        if (_sizeOption == "Size of each .pst file in GB")
                        {
                            // Estimated file count: _dataSize divided by the limit in bytes,
                            // rounded by Convert.ToInt32 to the nearest integer with halves going
                            // to the even number, so 5 GiB over 2 GiB gives 2.5 and then 2. A
                            // _sizeInGb of 0 throws DivideByZeroException, which the catch below
                            // turns into an Abort close.
                            _fileCount = Convert.ToInt32(_dataSize / (_sizeInGb * 1024 * 1024 * 1024));
                            // Both handlers are attached before SplitInto so its events for each
                            // written file reach this form; StorageProcessed uses Invoke, so the
                            // split waits each time until the bar has moved.
                            _personalStorage.StorageProcessed += OnStorageProcessed;
                            _personalStorage.ItemMoved += OnItemMoved;
                            // The limit is converted to bytes and truncated to long: a _sizeInGb
                            // of 1.5 gives 1.5 × 1073741824 = 1610612736 bytes.
                            _personalStorage.SplitInto((long)(_sizeInGb * 1024 * 1024 * 1024), _outputPath + "\\");
                        }
                        else
                        {
                            _fileCount = Convert.ToInt32(_dataSize / (_sizeInGb * 1024 * 1024 * 1024));
                            _personalStorage.StorageProcessed += OnStorageProcessed;
                            _personalStorage.ItemMoved += OnItemMoved;
                            // Same limit, but the target string is _outputPath followed by \split
                            // with no trailing separator.
                            _personalStorage.SplitInto((long)(_sizeInGb * 1024 * 1024 * 1024), _outputPath + "\\split");
                        }
                    }
                    catch (Exception)
                    {
                        // Closing goes through Invoke because this runs on the worker; the return
                        // skips FillProgress and the final OK close.
                        Invoke(new MethodInvoker(delegate { DialogResult = DialogResult.Abort; Close(); }));
                        return;
                    }
                    Invoke(new MethodInvoker(FillProgress));
                }
            }
            else
            {
                // Full copy into one new file. The path joins _outputPath, \split, the source name
                // and the time with no separator between them, so archive.pst at 14:05:09 becomes
                // splitarchive140509.pst inside the output folder.
                PersonalStorage desPst = PersonalStorage.Create(_outputPath + "\\split" + Path.GetFileNameWithoutExtension(_sourcePath) + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("\\", "") + ".pst", FileFormatVersion.Unicode);
                try
                {
                    // Gives the new store the source file's name without extension as its display
                    // name.
                    desPst.Store.ChangeDisplayName(Path.GetFileNameWithoutExtension(_sourcePath));
                    foreach (TreeNode node in _folders.Nodes[0].Nodes)
                    {
                        // CopyFolder ignores check boxes, so every top-level folder and all its
                        // descendants are copied.
                        CopyFolder(desPst, node, desPst.RootFolder);
                    }
                }
                finally
                {
                    if (desPst != null) desPst.Dispose();
                }
            }
        }

        if (_outputType == StringDecoder.Decode(1391286739))
        {
            // Makes a fresh folder under the mailbox root whose name puts the current UTC long
            // time string, with ':' and '/' turned into '-', between two decoded strings; each run
            // gets its own folder as long as the time differs.
            ExchangeFolderInfo uploadFolder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri,
                StringDecoder.Decode(1391286779) + DateTime.UtcNow.ToLongTimeString().Replace(':', '-').Replace('/', '-') + StringDecoder.Decode(1391286665));
            foreach (TreeNode node in _folders.Nodes[0].Nodes)
            {
                // UploadMailFolder processes only nodes whose text contains Outbox, and only
                // descendants of those.
                UploadMailFolder(node, uploadFolder);
            }
        }
        else if (_outputType == StringDecoder.Decode(1391286656))
        {
            // Same naming as the mail upload folder, with a different decoded prefix.
            ExchangeFolderInfo uploadFolder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri,
                StringDecoder.Decode(1391286696) + DateTime.UtcNow.ToLongTimeString().Replace(':', '-').Replace('/', '-') + StringDecoder.Decode(1391286665));
            foreach (TreeNode node in _folders.Nodes[0].Nodes)
            {
                // UploadCalendarFolder processes nodes whose text contains Sent Items and passes
                // their children to UploadMailFolder.
                UploadCalendarFolder(node, uploadFolder);
            }
        }
        else
        {
            // Reached for every output type other than the two upload kinds above, PST output
            // included.
            if (_importToRoot)
            {
                if (_destFolder == string.Empty)
                {
                    try
                    {
                        foreach (TreeNode node in _folders.Nodes[0].Nodes)
                        {
                            // The root folder info is fetched again for each node. Any exception
                            // ends the loop for the remaining nodes and is neither logged nor
                            // shown.
                            UploadFolder(node, ewsClient.GetFolderInfo(ewsClient.MailboxInfo.RootUri));
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        var folder = new ExchangeFolderInfo();
                        if (!ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _destFolder, out folder))
                        {
                            folder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri, _destFolder);
                        }
                        foreach (TreeNode node in _folders.Nodes[0].Nodes)
                        {
                            // Only checked nodes are uploaded into the named folder, through
                            // UploadCheckedFolder.
                            UploadCheckedFolder(node, folder);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // An if rather than else-if: with both flags set, the root upload runs first and the
            // checked folders are then uploaded into the Inbox as well.
            if (_importToInbox)
            {
                if (_destFolder == string.Empty)
                {
                    try
                    {
                        var exchangeFolderInfo = ewsClient.GetFolderInfo("Inbox");
                        if (exchangeFolderInfo != null)
                        {
                            foreach (TreeNode node in _folders.Nodes[0].Nodes)
                            {
                                // UploadCheckedFolder is used here, so only checked nodes are
                                // uploaded even in an unattended run.
                                UploadCheckedFolder(node, exchangeFolderInfo);
                            }
                        }
                        else
                        {
                            _failedToConnect.ShowDialog();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception whose message equals this decoded text ends the branch
                        // silently; any other message shows _failedToConnect first.
                        if (ex.Message != StringDecoder.Decode(1391286718))
                        {
                            _failedToConnect.ShowDialog();
                        }
                        return;
                    }
                }
                else
                {
                    try
                    {
                        var exchangeFolderInfo = ewsClient.GetFolderInfo("Inbox");
                        var folder = new ExchangeFolderInfo();
                        if (exchangeFolderInfo != null)
                        {
                            if (!ewsClient.FolderExists(exchangeFolderInfo.Uri, _destFolder, out folder))
                            {
                                folder = ewsClient.CreateFolder(exchangeFolderInfo.Uri, _destFolder);
                            }
                            foreach (TreeNode node in _folders.Nodes[0].Nodes)
                            {
                                UploadCheckedFolder(node, folder);
                            }
                        }
                        else
                        {
                            _failedToConnect.ShowDialog();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message != StringDecoder.Decode(1391286718))
                        {
                            _failedToConnect.ShowDialog();
                        }
                        return;
                    }
                }
            }
        }

        try
        {
            // Invoke throws once the form's handle is gone, for example after Cancel closed it
            // while the worker was finishing, so the closing call is guarded. The early returns
            // above, after a failed split or a connection error, skip this call.
            Invoke(new MethodInvoker(CloseWithOk));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Uploads one node's messages into folder, then its children into the same folder, without
    /// making subfolders. A node whose text lacks Outbox is skipped together with its whole
    /// subtree.
    /// </summary>
    private void UploadMailFolder(TreeNode node, ExchangeFolderInfo folder)
    {
        if (node.Text.Contains("Outbox"))
        {
            try
            {
                int currentIndexFile = 0;
                _directoryName = node.Name;
                // A node with a null Tag throws here; the outer catch then skips this node and its
                // children.
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));
                GetSubFolder(_personalStorage.RootFolder);
                Invoke(new MethodInvoker(ShowReadingDirectory));

                // Reads the folder GetSubFolder just stored; if none matched, this is the previous
                // node's folder or null, and null ends the node in the outer catch.
                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    // A new context per message hands the status delegate this iteration's
                    // message; Invoke blocks until the UI thread has run it.
                    var context = new ExchangeMailUploadContext { Owner = this, Message = mapiMessage };
                    Invoke(new MethodInvoker(context.ShowMessageStatus));
                    // The limit is checked after the status update, so with _convert the 21st
                    // message is shown before the loop breaks. The counter also counts failed
                    // items, so failures use up the 20.
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        // Each item is converted with ConvertAsTnef on and appended to folder.Uri;
                        // a failed item is skipped without logging and without moving the bar.
                        MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        ewsClient.AppendMessage(folder.Uri, mailMessage);
                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception)
                    {
                    }
                    currentIndexFile++;
                }
                // The bar goes back to 0 before the children, whose reading step sets a new
                // maximum.
                Invoke(new MethodInvoker(ResetProgress));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        UploadMailFolder(child, folder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Same upload loop as UploadMailFolder for nodes whose text contains Sent Items; their
    /// children go to UploadMailFolder, so a child is uploaded only when its text contains Outbox.
    /// </summary>
    private void UploadCalendarFolder(TreeNode node, ExchangeFolderInfo folder)
    {
        if (node.Text.Contains("Sent Items"))
        {
            try
            {
                int currentIndexFile = 0;
                _directoryName = node.Name;
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));
                GetSubFolder(_personalStorage.RootFolder);
                Invoke(new MethodInvoker(ShowReadingDirectory));

                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    var context = new ExchangeCalendarUploadContext { Owner = this, Message = mapiMessage };
                    Invoke(new MethodInvoker(context.ShowCalendarMessageStatus));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        ewsClient.AppendMessage(folder.Uri, mailMessage);
                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception)
                    {
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        UploadMailFolder(child, folder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Writes a folder tree to disk: each visited folder gets a directory named after it under
    /// path, with invalid characters replaced. Only folders whose display name contains Outbox have
    /// their items saved, as vCard files; other folders only make their directory and recurse.
    /// </summary>
    private void ExportFolderToDisk(FolderInfo folder, String path)
    {
        var context = new FolderExportContext { Owner = this, Folder = folder };
        int currentIndexFile = 0;
        // ReplaceInvalidChars turns a name such as A/B:C into A-B-C, so each folder stays a single
        // path segment.
        String finalDataPath = path + @"\" + ReplaceInvalidChars(context.Folder.DisplayName);
        Directory.CreateDirectory(finalDataPath);
        Invoke(new MethodInvoker(context.ShowFolderLabel));

        if (context.Folder.DisplayName == @"Outbox" || context.Folder.DisplayName.Contains(@"Outbox"))
        {
            if (context.Folder.ContentCount > 0)
            {
                Invoke(new MethodInvoker(context.InitFolderItemCount));
                foreach (MapiMessage mapiMessage in context.Folder.EnumerateMapiMessages())
                {
                    try
                    {
                        if (_convert && (currentIndexFile >= 20)) break;
                        // SaveContact casts each item to MapiContact; an item of another kind
                        // throws, is skipped silently, and does not advance the counter, because
                        // the increment sits inside the try.
                        SaveContact(mapiMessage, finalDataPath + @"\");
                        // The progress delegate is made on the first saved item and kept in the
                        // context, so later items reuse the same instance.
                        Invoke(context.ProgressInvoker ?? (context.ProgressInvoker = new MethodInvoker(context.AdvanceFolderProgress)));
                        currentIndexFile++;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Subfolders of a matching folder are visited after its items; the else branch below
            // visits them for all other folders.
            if (context.Folder.HasSubFolders)
            {
                foreach (FolderInfo subFolder in context.Folder.GetSubFolders())
                {
                    ExportFolderToDisk(subFolder, finalDataPath);
                }
            }
        }
        else if (context.Folder.HasSubFolders)
        {
            foreach (FolderInfo subFolder in context.Folder.GetSubFolders())
            {
                ExportFolderToDisk(subFolder, finalDataPath);
            }
        }
    }

    /// <summary>
    /// Writes one message under path plus the extension for format, moving to a free numbered name
    /// if needed. The format text must match exactly; unknown values, null included, save as MSG.
    /// </summary>
    private void Save(MailMessage mailMessage, String path, String format)
    {
        switch (format)
        {
            case "MSG":
                mailMessage.Save(ReturnAvailableFileName(path + ".msg", ".msg"), SaveOptions.DefaultMsg);
                break;
            case "EML":
                mailMessage.Save(ReturnAvailableFileName(path + ".eml", ".eml"), SaveOptions.DefaultEml);
                break;
            case "HTML":
                mailMessage.Save(ReturnAvailableFileName(path + ".html", ".html"), SaveOptions.DefaultHtml);
                break;
            case "MHTML":
                // The MHTML extension comes from StringDecoder and is used both for the path and
                // as the extension for numbering.
                mailMessage.Save(ReturnAvailableFileName(path + StringDecoder.Decode(1391286302), StringDecoder.Decode(1391286302)), SaveOptions.DefaultMhtml);
                break;
            case "Text":
            {
                // Text output writes only the message body; FileMode.Create would replace a file,
                // but ReturnAvailableFileName has already picked a name that does not exist.
                using (var stream = new FileStream(ReturnAvailableFileName(path + ".txt", ".txt"), FileMode.Create))
                using (TextWriter tw = new StreamWriter(stream))
                {
                    tw.Write(mailMessage.Body);
                    tw.Flush();
                }
                break;
            }
            default:
                mailMessage.Save(ReturnAvailableFileName(path + ".msg", ".msg"), SaveOptions.DefaultMsg);
                break;
        }
    }

    /// <summary>
    /// Saves the item as a vCard named after the contact's display name with invalid characters
    /// replaced; a null name gives the file .vcf. The name is not passed through
    /// ReturnAvailableFileName.
    /// </summary>
    private void SaveContact(MapiMessage mapiMessage, String path)
    {
        var contact = (MapiContact)mapiMessage.ToMapiMessageItem();
        contact.Save(path + ReplaceInvalidChars(contact.NameInfo.DisplayName) + ".vcf", ContactSaveFormat.VCard);
    }

    /// <summary>
    /// Null becomes an empty string, then each character in _invalidChars is replaced by '-', one
    /// pass per character.
    /// </summary>
    private string ReplaceInvalidChars(string name)
    {
        name = name ?? String.Empty;
        foreach (char invalidChar in _invalidChars)
        {
            name = name.Replace(invalidChar, '-');
        }
        return name;
    }

    /// <summary>
    /// Saves a calendar item as .ics named after its subject, or No Subject when the subject is
    /// null or empty; a name already taken becomes Subject (1).ics, then Subject (2).ics and so on.
    /// </summary>
    private void SaveCalendar(MapiMessage mapiMessage, String path)
    {
        var calendar = (MapiCalendar)mapiMessage.ToMapiMessageItem();
        String fileName = calendar.Subject;
        if (fileName == String.Empty || fileName == null)
        {
            fileName = @"No Subject";
        }
        else
        {
            foreach (char invalidChar in _invalidChars)
            {
                fileName = fileName.Replace(invalidChar, '-');
            }
        }
        calendar.Save(ReturnAvailableFileName(path + fileName + ".ics", ".ics"), AppointmentSaveFormat.Ics);
    }

    /// <summary>
    /// Copies one tree node and all its descendants into destPst under folder, whatever their check
    /// state. Messages come from the source folder GetSubFolder finds for the node.
    /// </summary>
    private void CopyFolder(PersonalStorage destPst, TreeNode node, FolderInfo folder)
    {
        var targetFolder = new FolderInfo();
        try
        {
            int currentIndexFile = 0;
            _directoryName = node.Name;
            _entryIdString = node.Tag.ToString();
            Invoke(new MethodInvoker(ShowProcessingDirectory));
            // Well-known names are mapped onto the destination's predefined folders instead of
            // plain subfolders, wherever they sit in the tree. Inbox is taken from the new file's
            // root, and made there when the file has none. A name that already exists under the
            // destination parent reuses that folder.
            if (_directoryName == "Inbox")
            {
                targetFolder = destPst.RootFolder.GetSubFolder(_directoryName) ?? destPst.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
            }
            else if (_directoryName == "Sent Items")
            {
                targetFolder = destPst.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
            }
            else if (_directoryName == "Outbox")
            {
                targetFolder = destPst.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
            }
            else if (_directoryName == "Drafts")
            {
                targetFolder = destPst.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts);
            }
            else if (_directoryName == "Journal")
            {
                targetFolder = destPst.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
            }
            else if (_directoryName == "Junk Email")
            {
                targetFolder = destPst.CreatePredefinedFolder("Junk Email", StandardIpmFolder.JunkEmail);
            }
            else
            {
                try
                {
                    targetFolder = folder.AddSubFolder(_directoryName);
                }
                catch (Exception)
                {
                    targetFolder = folder.GetSubFolder(_directoryName);
                }
            }

            // This call sets _sourceFolderInfo to the source folder.
            // Everything below reads messages from the folder found here, and ShowReadingDirectory
            // sizes the bar from it.
            GetSubFolder(_personalStorage.RootFolder);

            Invoke(new MethodInvoker(ShowReadingDirectory));

            foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
            {
                var context = new PstMessageCopyContext { Owner = this, Message = mapiMessage };
                Invoke(new MethodInvoker(context.ShowPstMessageStatus));
                // With _convert, at most 20 messages are examined per folder; the 21st's status is
                // shown before the break.
                if (_convert && (currentIndexFile >= 20)) break;
                try
                {
                    if (_doRange)
                    {
                        // Only the date parts of DeliveryTime and the range ends are compared,
                        // both ends inclusive; a message outside the range is skipped without an
                        // error.
                        if ((mapiMessage.DeliveryTime.Date >= _fromDate.Date) && (mapiMessage.DeliveryTime.Date <= _toDate.Date))
                            targetFolder.AddMessage(mapiMessage);
                    }
                    else
                    {
                        targetFolder.AddMessage(mapiMessage);
                    }
                    // The bar moves for every examined message that did not throw, including ones
                    // the range filter left out, so it tracks messages read rather than copied.
                    Invoke(new MethodInvoker(StepProgress));
                }
                catch (Exception ex)
                {
                    // A failed message is logged with the folder name, its subject and its index
                    // in the folder, then the loop continues.
                    if (_createLog)
                    {
                        using (var file = new StreamWriter(GetLogFilePath(), true))
                        {
                            file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                           mapiMessage.Subject + "\" on index \"" + currentIndexFile + "\" has this message: " +
                                           ex.Message);
                        }
                    }
                }
                currentIndexFile++;
            }
            Invoke(new MethodInvoker(ResetProgress));

            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    // Children are copied into this node's destination folder, so the nesting
                    // follows the tree.
                    CopyFolder(destPst, child, targetFolder);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Like CopyFolder, but only checked nodes are copied. An unchecked node makes no folder and
    /// passes its parent's destination down, so a checked grandchild under an unchecked child lands
    /// one level higher.
    /// </summary>
    private void CopyCheckedFolder(PersonalStorage destPst, TreeNode node, FolderInfo folder)
    {
        if (node.Checked)
        {
            var targetFolder = new FolderInfo();
            try
            {
                int currentIndexFile = 0;
                _directoryName = node.Name;
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));
                if (_directoryName == "Inbox")
                {
                    targetFolder = destPst.RootFolder.GetSubFolder(_directoryName) ?? destPst.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                }
                else if (_directoryName == "Sent Items")
                {
                    targetFolder = destPst.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                }
                else if (_directoryName == "Outbox")
                {
                    targetFolder = destPst.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                }
                else if (_directoryName == "Drafts")
                {
                    targetFolder = destPst.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts);
                }
                else if (_directoryName == "Journal")
                {
                    targetFolder = destPst.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                }
                else if (_directoryName == "Junk Email")
                {
                    targetFolder = destPst.CreatePredefinedFolder("Junk Email", StandardIpmFolder.JunkEmail);
                }
                else
                {
                    try
                    {
                        targetFolder = folder.AddSubFolder(_directoryName);
                    }
                    catch (Exception)
                    {
                        targetFolder = folder.GetSubFolder(_directoryName);
                    }
                }

                GetSubFolder(_personalStorage.RootFolder);

                Invoke(new MethodInvoker(ShowReadingDirectory));

                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    var context = new PstCheckedFolderCopyContext { Owner = this, Message = mapiMessage };
                    Invoke(new MethodInvoker(context.ShowCheckedMessageStatus));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        if (_doRange)
                        {
                            if ((mapiMessage.DeliveryTime.Date >= _fromDate.Date) && (mapiMessage.DeliveryTime.Date <= _toDate.Date))
                                targetFolder.AddMessage(mapiMessage);
                        }
                        else
                        {
                            targetFolder.AddMessage(mapiMessage);
                        }

                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception ex)
                    {
                        if (_createLog)
                        {
                            using (var file = new StreamWriter(GetLogFilePath(), true))
                            {
                                file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                               mapiMessage.Subject + "\" on index \"" + currentIndexFile +
                                               "\" has this message: " + ex.Message);
                            }
                        }
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        CopyCheckedFolder(destPst, child, targetFolder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else if (node.Nodes.Count > 0)
        {
            foreach (TreeNode child in node.Nodes)
            {
                CopyCheckedFolder(destPst, child, folder);
            }
        }
    }

    /// <summary>
    /// Uploads each checked node into a same-named subfolder of folder, made if missing, and
    /// recurses; unchecked nodes pass folder to their children. Each item becomes a MailMessage by
    /// a route chosen from the source folder's ContainerClass.
    /// </summary>
    private void UploadCheckedFolder(TreeNode node, ExchangeFolderInfo folder)
    {
        if (node.Checked)
        {
            var targetFolder = new ExchangeFolderInfo();
            try
            {
                int currentIndexFile = 0;
                _directoryName = node.Name;
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));

                // FolderExists fills targetFolder when the name already exists under folder.Uri,
                // so a rerun reuses folders instead of adding new ones.
                if (!ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder))
                {
                    targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                }

                GetSubFolder(_personalStorage.RootFolder);

                Invoke(new MethodInvoker(ShowReadingDirectory));

                // Declared outside the loop so the catch can log a subject; when converting the
                // current item throws, the subject logged is the previous item's, or this empty
                // message's for the first item.
                var mailMessage = new MailMessage();

                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    var context = new PstFolderItemExportContext { Owner = this, Message = mapiMessage };
                    Invoke(new MethodInvoker(context.ShowExchangeItemStatus));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        // calendar receives a converted item only in the first branch; in every
                        // other case the filter below reads the EndDate of this new MapiCalendar.
                        var calendar = new MapiCalendar();
                        if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286406))
                        {
                            calendar = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                            var calendarItem = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                            var calendarStream = new MemoryStream();
                            calendarItem.Save(calendarStream, AppointmentSaveFormat.Msg);
                            // Position is reset to 0 so Load reads the stream from its start
                            // rather than from the end where Save left it.
                            calendarStream.Position = 0;
                            mailMessage = MailMessage.Load(calendarStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286440))
                        {
                            var contact = (MapiContact)mapiMessage.ToMapiMessageItem();
                            var contactStream = new MemoryStream();
                            // Contacts take the same memory-stream route, saved as MHT before
                            // loading.
                            contact.Save(contactStream, ContactSaveFormat.Mht);
                            contactStream.Position = 0;
                            mailMessage = MailMessage.Load(contactStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286462))
                        {
                            var journal = (MapiJournal)mapiMessage.ToMapiMessageItem();
                            var journalStream = new MemoryStream();
                            // Journal items are saved with the default format of that Save
                            // overload.
                            journal.Save(journalStream);
                            journalStream.Position = 0;
                            mailMessage = MailMessage.Load(journalStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287116))
                        {
                            var note = (MapiNote)mapiMessage.ToMapiMessageItem();
                            var noteStream = new MemoryStream();
                            note.Save(noteStream, NoteSaveFormat.Msg);
                            noteStream.Position = 0;
                            mailMessage = MailMessage.Load(noteStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287127))
                        {
                            // This class and every unmatched one use the direct conversion with
                            // ConvertAsTnef on.
                            mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }
                        else
                        {
                            mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }

                        // For this container class the range filter reads calendar.EndDate and the
                        // read flag is not copied; for all others it reads mailMessage.Date.
                        if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287136))
                        {
                            if (_doRange)
                            {
                                if ((calendar.EndDate.Date >= _fromDate.Date) && (calendar.EndDate.Date <= _toDate.Date))
                                {
                                    ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            if (_doRange)
                            {
                                if ((mailMessage.Date.Date >= _fromDate.Date) && (mailMessage.Date.Date <= _toDate.Date))
                                {
                                    string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                    // The source's MAPI read flag is tested bitwise and, when set,
                                    // copied to the uploaded item through the id AppendMessage
                                    // returned.
                                    if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                    {
                                        ewsClient.SetReadFlag(uniqueId, true);
                                    }
                                }
                            }
                            else
                            {
                                string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                {
                                    ewsClient.SetReadFlag(uniqueId, true);
                                }
                            }
                        }

                        // As in the PST copy, the bar steps for each item that did not throw,
                        // whether or not the range filter uploaded it.
                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception ex)
                    {
                        if (_createLog)
                        {
                            using (var file = new StreamWriter(GetLogFilePath(), true))
                            {
                                file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                               mailMessage.Subject + "\" on index \"" + currentIndexFile +
                                               "\" has this message: " + ex.Message);
                            }
                        }
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        // Children of a checked node go under its new mailbox folder.
                        UploadCheckedFolder(child, targetFolder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    UploadCheckedFolder(child, folder);
                }
            }
        }
    }

    /// <summary>
    /// Uploads one top-level node whatever its check state, choosing the mailbox target from the
    /// source folder's ContainerClass or the node name, then hands the children to
    /// UploadCheckedFolder.
    /// </summary>
    private void UploadFolder(TreeNode node, ExchangeFolderInfo folder)
    {
        var targetFolder = new ExchangeFolderInfo();
        try
        {
            int currentIndexFile = 0;
            _directoryName = node.Name;
            _entryIdString = node.Tag.ToString();
            Invoke(new MethodInvoker(ShowProcessingDirectory));
            // Errors inside this lookup are swallowed, and the message loop below still runs
            // against whatever targetFolder then holds.
            try
            {
                GetSubFolder(_personalStorage.RootFolder);
                // Contact and calendar folders are handed off whole and return at once, so this
                // node's tree children are not visited here; UploadContacts and UploadCalendar
                // walk the source subfolders themselves.
                if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286440))
                {
                    UploadContacts(ewsClient, _sourceFolderInfo);
                    return;
                }
                if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286406))
                {
                    UploadCalendar(ewsClient, _sourceFolderInfo);
                    return;
                }
                // A name containing this decoded text goes to UploadCalendarSubFolder, and the
                // return again skips the children.
                if (_directoryName.Contains(StringDecoder.Decode(1391294701)))
                {
                    UploadCalendarSubFolder(ewsClient, _sourceFolderInfo);
                    return;
                }

                if (_directoryName == StringDecoder.Decode(1391290171))
                {
                    // This first name maps to the mailbox's InboxUri only when the parent is the
                    // mailbox root; deeper down it becomes a same-named subfolder of the parent,
                    // made if missing.
                    if (folder.Uri == ewsClient.MailboxInfo.RootUri)
                    {
                        targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.InboxUri);
                    }
                    else if (!ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder))
                    {
                        targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                    }
                }
                else if (_directoryName == StringDecoder.Decode(1391290306))
                {
                    // The next names map to fixed well-known folders through MailboxInfo, ignoring
                    // the parent folder.
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.DraftsUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391290167))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.OutboxUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391290333))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.SentItemsUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391290352))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.JunkeMailsUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391287049))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.DeletedItemsUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287116))
                {
                    // Past the name tests, the container class picks the notes, tasks or journal
                    // folder.
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.NotesUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287127))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.TasksUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286462))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.JournalUri);
                }
                else if (folder.Uri == null)
                {
                    // A parent without a Uri falls back to the mailbox root. The two-argument
                    // FolderExists only tests, and the out overload is then called to fetch the
                    // folder.
                    if (ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _directoryName))
                    {
                        ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _directoryName, out targetFolder);
                    }
                    else
                    {
                        targetFolder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri, _directoryName);
                    }
                }
                else
                {
                    // Otherwise a same-named subfolder of the parent is found or created.
                    if (ewsClient.FolderExists(folder.Uri, _directoryName))
                    {
                        ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder);
                    }
                    else
                    {
                        targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Unlike ShowReadingDirectory this also sets the bar value to 0 before the loop.
            Invoke(new MethodInvoker(ShowReadingDirectoryFromStart));

            var mailMessage = new MailMessage();

            foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
            {
                var context = new ExchangeFolderMessageContext { Owner = this, Message = mapiMessage };
                Invoke(new MethodInvoker(context.ShowExchangeMessageStatus));
                if (_convert && (currentIndexFile >= 20)) break;
                try
                {
                    mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    if (_doRange)
                    {
                        if ((mailMessage.Date.Date >= _fromDate.Date) && (mailMessage.Date.Date <= _toDate.Date))
                        {
                            string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                            if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                ewsClient.SetReadFlag(uniqueId, true);
                            }
                        }
                    }
                    else
                    {
                        string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                        if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                        {
                            ewsClient.SetReadFlag(uniqueId, true);
                        }
                    }

                    Invoke(new MethodInvoker(StepProgress));
                }
                catch (Exception ex)
                {
                    if (_createLog)
                    {
                        using (var file = new StreamWriter(GetLogFilePath(), true))
                        {
                            file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                           mailMessage.Subject + "\" on index \"" + currentIndexFile +
                                           "\" has this message: " + ex.Message);
                        }
                    }
                }
                currentIndexFile++;
            }
            Invoke(new MethodInvoker(ResetProgress));

            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    // Children go through UploadCheckedFolder, so below the top level only checked
                    // nodes are uploaded, into targetFolder.
                    UploadCheckedFolder(child, targetFolder);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Inbox variant of UploadCheckedFolder with the same conversion and upload rules; it shows the
    /// message status with an inline delegate instead of a context object.
    /// </summary>
    private void UploadCheckedFolderItems(TreeNode node, ExchangeFolderInfo folder)
    {
        var targetFolder = new ExchangeFolderInfo();
        // _directoryName is set before the check, so visiting an unchecked node also changes it.
        _directoryName = node.Name;
        if (node.Checked)
        {
            try
            {
                int currentIndexFile = 0;
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));
                if (!ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder))
                {
                    targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                }

                GetSubFolder(_personalStorage.RootFolder);

                Invoke(new MethodInvoker(ShowReadingDirectory));

                var mailMessage = new MailMessage();

                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    // The anonymous delegate captures this iteration's mapiMessage, and Invoke
                    // runs it before the loop moves on, so the label shows the current subject.
                    Invoke(new MethodInvoker(delegate { _labelCurrent.Text = @"Processing Message #" + _directoryName + @": " + mapiMessage.Subject + @" "; }));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        var calendar = new MapiCalendar();
                        if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286406))
                        {
                            calendar = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                            var calendarItem = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                            var calendarStream = new MemoryStream();
                            calendarItem.Save(calendarStream, AppointmentSaveFormat.Msg);
                            calendarStream.Position = 0;
                            mailMessage = MailMessage.Load(calendarStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286440))
                        {
                            var contact = (MapiContact)mapiMessage.ToMapiMessageItem();
                            var contactStream = new MemoryStream();
                            contact.Save(contactStream, ContactSaveFormat.Mht);
                            contactStream.Position = 0;
                            mailMessage = MailMessage.Load(contactStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286462))
                        {
                            var journal = (MapiJournal)mapiMessage.ToMapiMessageItem();
                            var journalStream = new MemoryStream();
                            journal.Save(journalStream);
                            journalStream.Position = 0;
                            mailMessage = MailMessage.Load(journalStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287116))
                        {
                            var note = (MapiNote)mapiMessage.ToMapiMessageItem();
                            var noteStream = new MemoryStream();
                            note.Save(noteStream, NoteSaveFormat.Msg);
                            noteStream.Position = 0;
                            mailMessage = MailMessage.Load(noteStream);
                        }
                        else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287127))
                        {
                            mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }
                        else
                        {
                            mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }

                        if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287136))
                        {
                            if (_doRange)
                            {
                                if ((calendar.EndDate.Date >= _fromDate.Date) && (calendar.EndDate.Date <= _toDate.Date))
                                {
                                    ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                }
                            }
                            else
                            {
                                ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            if (_doRange)
                            {
                                if ((mailMessage.Date.Date >= _fromDate.Date) && (mailMessage.Date.Date <= _toDate.Date))
                                {
                                    string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                    if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                    {
                                        ewsClient.SetReadFlag(uniqueId, true);
                                    }
                                }
                            }
                            else
                            {
                                string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                {
                                    ewsClient.SetReadFlag(uniqueId, true);
                                }
                            }
                        }

                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception ex)
                    {
                        if (_createLog)
                        {
                            using (var file = new StreamWriter(GetLogFilePath(), true))
                            {
                                file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                               mailMessage.Subject + "\" on index \"" + currentIndexFile +
                                               "\" has this message: " + ex.Message);
                            }
                        }
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));

                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        UploadCheckedFolderItems(child, targetFolder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    UploadCheckedFolderItems(child, folder);
                }
            }
        }
    }

    /// <summary>
    /// Root-level upload for checked nodes with the well-known-name mapping of UploadFolder. The
    /// child recursion sits outside the checked test, so every node is visited, and children of an
    /// unchecked node get the unfilled ExchangeFolderInfo made at the top.
    /// </summary>
    private void UploadCheckedFolderToMailbox(TreeNode node, ExchangeFolderInfo folder)
    {
        var targetFolder = new ExchangeFolderInfo();
        if (node.Checked)
        {
            try
            {
                int currentIndexFile = 0;
                _directoryName = node.Name;
                _entryIdString = node.Tag.ToString();
                Invoke(new MethodInvoker(ShowProcessingDirectory));
                GetSubFolder(_personalStorage.RootFolder);
                if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286440))
                {
                    UploadContacts(ewsClient, _sourceFolderInfo);
                    // The return leaves the method before the child loop at its end, so a contact
                    // folder's tree children are not visited; UploadContacts walks its source
                    // subfolders instead.
                    return;
                }
                if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286406))
                {
                    UploadCalendar(ewsClient, _sourceFolderInfo);
                    return;
                }

                if (_directoryName == StringDecoder.Decode(1391290171))
                {
                    if (folder.Uri == ewsClient.MailboxInfo.RootUri)
                    {
                        targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.InboxUri);
                    }
                    else if (!ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder))
                    {
                        targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                    }
                }
                else if (_directoryName == StringDecoder.Decode(1391290306))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.DraftsUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391290167))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.OutboxUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391290333))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.SentItemsUri);
                }
                else if (_directoryName.Contains(StringDecoder.Decode(1391290352)))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.JunkeMailsUri);
                }
                else if (_directoryName == StringDecoder.Decode(1391287049))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.DeletedItemsUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287116))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.NotesUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391287127))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.TasksUri);
                }
                else if (_sourceFolderInfo.ContainerClass == StringDecoder.Decode(1391286462))
                {
                    targetFolder = ewsClient.GetFolderInfo(ewsClient.MailboxInfo.JournalUri);
                }
                else if (folder.Uri == null)
                {
                    // When the parent's Uri is null, as it can be for the unfilled folder passed
                    // below an unchecked node, the folder is found or made under the mailbox root.
                    if (ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _directoryName))
                    {
                        ewsClient.FolderExists(ewsClient.MailboxInfo.RootUri, _directoryName, out targetFolder);
                    }
                    else
                    {
                        targetFolder = ewsClient.CreateFolder(ewsClient.MailboxInfo.RootUri, _directoryName);
                    }
                }
                else
                {
                    if (ewsClient.FolderExists(folder.Uri, _directoryName))
                    {
                        ewsClient.FolderExists(folder.Uri, _directoryName, out targetFolder);
                    }
                    else
                    {
                        targetFolder = ewsClient.CreateFolder(folder.Uri, _directoryName);
                    }
                }

                Invoke(new MethodInvoker(ShowReadingDirectory));

                var mailMessage = new MailMessage();

                foreach (MapiMessage mapiMessage in _sourceFolderInfo.EnumerateMapiMessages())
                {
                    Invoke(new MethodInvoker(delegate { _labelCurrent.Text = @"Processing Message #" + _directoryName + @": " + mapiMessage.Subject + @" "; }));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        if (_doRange)
                        {
                            if ((mailMessage.Date.Date >= _fromDate.Date) && (mailMessage.Date.Date <= _toDate.Date))
                            {
                                string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                                if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                {
                                    ewsClient.SetReadFlag(uniqueId, true);
                                }
                            }
                        }
                        else
                        {
                            string uniqueId = ewsClient.AppendMessage(targetFolder.Uri, mailMessage);
                            if ((mapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                ewsClient.SetReadFlag(uniqueId, true);
                            }
                        }

                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception ex)
                    {
                        if (_createLog)
                        {
                            using (var file = new StreamWriter(GetLogFilePath(), true))
                            {
                                file.WriteLine(DateTime.Now + " - Exception occured in Directory \"" + _directoryName + "\" because mapiMessage named: \"" +
                                               mailMessage.Subject + "\" on index \"" + currentIndexFile +
                                               "\" has this message: " + ex.Message);
                            }
                        }
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));
            }
            catch (Exception)
            {
            }
        }

        // Runs for checked and unchecked nodes alike, outside the try, so an error in this node's
        // upload does not stop its children.
        if (node.Nodes.Count > 0)
        {
            foreach (TreeNode child in node.Nodes)
            {
                UploadCheckedFolderToMailbox(child, targetFolder);
            }
        }
    }

    /// <summary>
    ///     Return the output path
    /// </summary>
    /// <param name="file">
    ///     The file path
    /// </param>
    /// <param name="extension">
    ///     The file extension
    /// </param>
    /// <returns>
    ///     The next available file path
    /// </returns>
    private string ReturnAvailableFileName(string file, string extension)
    {
        // A path that does not exist yet is returned unchanged; only a taken path is renumbered.
        if (File.Exists(file))
        {
            string dirPath = Path.GetDirectoryName(file);
            string fileName = Path.GetFileNameWithoutExtension(file);
            string fileExtension = string.Empty;
            // An empty extension argument keeps the file's own extension.
            if (extension == string.Empty)
            {
                fileExtension = Path.GetExtension(file);
            }
            else
            {
                fileExtension = extension;
            }

            // Check if the file name already contains number and align the number respectively. E.g: if file name is File(1).txt then the if the file already exists then rename it as (1+n)
            int tryCount = 0;
            // Matches a trailing group of digits in brackets in the base name. Report(3) gives
            // tryCount 3 and base Report, so the first candidate is Report (4); a plain Report
            // starts at Report (1). Replace removes every (3) in the name, not only the last one.
            Regex pattern = new Regex(@"\((\d*?)\)$");
            Match numberPattern = pattern.Match(fileName);
            string lastBrackets = "";
            if (numberPattern.Success)
            {
                lastBrackets = String.Empty;
                string numberValue = numberPattern.Groups[1].Captures[0].Value;
                tryCount = int.Parse(numberValue);
                fileName = fileName.Replace("(" + numberValue + ")", String.Empty);
            }
            do
            {
                // The counter is raised before each try, and the loop stops at the first name for
                // which File.Exists is false.
                tryCount++;
                file = Path.Combine(dirPath, string.Format("{0} ({1}){2}{3}", fileName, tryCount, fileExtension, lastBrackets));
            }
            while (File.Exists(file));
        }
        return file;
    }

    #endregion

    #region Import Methods

    /// <summary>
    /// Uploads every item of a source folder and, recursively, of its subfolders into the mailbox's
    /// ContactsUri, all in one flat folder, with no date filter and no read-flag copy. The bar
    /// maximum is set per folder from ContentCount, or 20 with _convert.
    /// </summary>
    private void UploadContacts(IEWSClient client, FolderInfo folder)
    {
        try
        {
            int currentIndexFile = 0;
            Invoke(new MethodInvoker(delegate
            {
                if (_convert)
                {
                    _progressBar.Maximum = 20;
                }
                else
                {
                    _progressBar.Maximum = folder.ContentCount;
                }
                _labelCurrent.Text = @"Reading Directory: " + folder.DisplayName + @" ";
            }));

            foreach (MapiMessage mapiMessage in folder.EnumerateMapiMessages())
            {
                Invoke(new MethodInvoker(delegate { _labelCurrent.Text = @"Processing Message #" + folder.DisplayName + @": " + mapiMessage.Subject + @" "; }));
                if (_convert && (currentIndexFile >= 20)) break;
                try
                {
                    // Each item is converted with ConvertAsTnef and appended directly; a failure
                    // is logged with its subject and index when logging is on.
                    client.AppendMessage(client.MailboxInfo.ContactsUri, mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }));
                    Invoke(new MethodInvoker(StepProgress));
                }
                catch (Exception ex)
                {
                    if (_createLog)
                    {
                        using (var file = new StreamWriter(GetLogFilePath(), true))
                        {
                            file.WriteLine(DateTime.Now + StringDecoder.Decode(1391287244) + mapiMessage.Subject +
                                           "\" on index \"" + currentIndexFile + "\" has this message: " + ex.Message);
                        }
                    }
                }
                currentIndexFile++;
            }
            Invoke(new MethodInvoker(ResetProgress));

            if (folder.HasSubFolders)
            {
                // EnumerateFolders yields the direct subfolders, and each is handled by a full
                // recursive call, progress setup included.
                foreach (FolderInfo subFolder in folder.EnumerateFolders())
                {
                    UploadContacts(client, subFolder);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Calendar upload into CalendarUri with the same loop as UploadContacts; a folder whose
    /// display name contains the decoded text is handed to UploadCalendarSubFolder instead, and
    /// that hand-off also skips its subfolders.
    /// </summary>
    private void UploadCalendar(IEWSClient client, FolderInfo folder)
    {
        if (folder.DisplayName.Contains(StringDecoder.Decode(1391294701)))
        {
            UploadCalendarSubFolder(client, folder);
        }
        else
        {
            try
            {
                int currentIndexFile = 0;
                Invoke(new MethodInvoker(delegate
                {
                    if (_convert)
                    {
                        _progressBar.Maximum = 20;
                    }
                    else
                    {
                        _progressBar.Maximum = folder.ContentCount;
                    }
                    _labelCurrent.Text = @"Reading Directory: " + folder.DisplayName + @" ";
                }));

                var mailMessage = new MailMessage();
                foreach (MapiMessage mapiMessage in folder.EnumerateMapiMessages())
                {
                    Invoke(new MethodInvoker(delegate { _labelCurrent.Text = @"Processing Message #" + folder.DisplayName + @": " + mapiMessage.Subject + @" "; }));
                    if (_convert && (currentIndexFile >= 20)) break;
                    try
                    {
                        mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        client.AppendMessage(client.MailboxInfo.CalendarUri, mailMessage);
                        Invoke(new MethodInvoker(StepProgress));
                    }
                    catch (Exception ex)
                    {
                        if (_createLog)
                        {
                            using (var file = new StreamWriter(GetLogFilePath(), true))
                            {
                                file.WriteLine(DateTime.Now + StringDecoder.Decode(1391287288) + mailMessage.Subject +
                                               "\" on index \"" + currentIndexFile + "\" has this message: " + ex.Message);
                            }
                        }
                    }
                    currentIndexFile++;
                }
                Invoke(new MethodInvoker(ResetProgress));

                if (folder.HasSubFolders)
                {
                    foreach (FolderInfo subFolder in folder.EnumerateFolders())
                    {
                        UploadCalendar(client, subFolder);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Uploads one folder's items, without its subfolders, into the calendar subfolder whose
    /// display name equals the decoded text.
    /// </summary>
    private void UploadCalendarSubFolder(IEWSClient client, FolderInfo folder)
    {
        try
        {
            int currentIndexFile = 0;
            Invoke(new MethodInvoker(delegate
            {
                if (_convert)
                {
                    _progressBar.Maximum = 20;
                }
                else
                {
                    _progressBar.Maximum = folder.ContentCount;
                }
                _labelCurrent.Text = @"Reading Directory: " + folder.DisplayName + @" ";
            }));

            foreach (MapiMessage mapiMessage in folder.EnumerateMapiMessages())
            {
                Invoke(new MethodInvoker(delegate { _labelCurrent.Text = @"Processing Message #" + folder.DisplayName + @": " + mapiMessage.Subject + @" "; }));
                if (_convert && (currentIndexFile >= 20)) break;
                try
                {
                    var calendarFolder = new ExchangeFolderInfo();
                    // The subfolder list is fetched again for every message, one extra server call
                    // per item; the last match wins, and with no match calendarFolder stays the
                    // unfilled instance made above.
                    ExchangeFolderInfoCollection exchangeFolderInfoCollection = client.ListSubFolders(client.MailboxInfo.CalendarUri);
                    foreach (ExchangeFolderInfo exchangeFolderInfo in exchangeFolderInfoCollection)
                    {
                        if (exchangeFolderInfo.DisplayName == StringDecoder.Decode(1391294701))
                        {
                            calendarFolder = exchangeFolderInfo;
                        }
                    }
                    MailMessage mailMessage = mapiMessage.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    client.AppendMessage(calendarFolder.Uri, mailMessage);
                    Invoke(new MethodInvoker(StepProgress));
                }
                catch (Exception)
                {
                }
                currentIndexFile++;
            }
            Invoke(new MethodInvoker(ResetProgress));
        }
        catch (Exception)
        {
        }
    }

    #endregion

    #region PST Storage Events

    /// <summary>
    /// Raised by SplitInto for each file it finishes; it runs on the splitting thread, so the label
    /// and bar changes go through Invoke.
    /// </summary>
    public void OnStorageProcessed(object sender, StorageProcessedEventArgs e)
    {
        Invoke(new MethodInvoker(delegate
        {
            // Shows only the file name part of the path the event reports.
            _labelCurrent.Text = @"Creating " + Path.GetFileName(e.FileName) + @" ";

            // Each finished split file adds an equal share of 100 to a bar that StartSplitProgress set to 2
            // out of 102. With _fileCount 4, each file adds 25: 2, 27, 52, 77, 102. Math.Max keeps
            // the divisor at least 1, so an estimate of 0 adds the whole 100 on the first file
            // instead of dividing by zero. Integer division drops the remainder, so 3 files add 33
            // each and end at 101. A split can give more files than the estimate, so the value
            // stops at the maximum.
            if (_progressBar.Value < _progressBar.Maximum)
            {
                _progressBar.Value = Math.Min(_progressBar.Value + 100 / Math.Max(_fileCount, 1), _progressBar.Maximum);
            }
        }));
    }

    /// <summary>
    /// Attached next to OnStorageProcessed; the body is empty, so item moves change nothing on the
    /// form.
    /// </summary>
    public void OnItemMoved(object sender, ItemMovedEventArgs e)
    {
    }

    #endregion

    #region Functions

    /// <summary>
    /// Sets the running-state text; called through Invoke when the network returns.
    /// </summary>
    private void SetResumedButtonText()
    {
        _buttonPause.Text = @"Cancel";
    }

    /// <summary>
    /// Sets the paused-state text; called through Invoke when the network is lost.
    /// </summary>
    private void SetPausedButtonText()
    {
        _buttonPause.Text = @"Continue";
    }

    /// <summary>
    /// Called through Invoke after a manual run: fills the bar, sets OK and closes the form.
    /// </summary>
    private void FillBarAndClose()
    {
        _labelCurrent.Text = @"If you see this Please Contact Support";
        _progressBar.Value = _progressBar.Maximum;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Runs before any folder step, while the bar keeps its default Maximum, since the designer
    /// sets none.
    /// </summary>
    private void ShowSavingPst()
    {
        _progressBar.Value = 1;
        _labelCurrent.Text = @"Saving Data As PST Please Wait.";
    }

    /// <summary>
    /// A maximum of 102 leaves 2 for the start and 100 for OnStorageProcessed to share among the
    /// files.
    /// </summary>
    private void StartSplitProgress()
    {
        _progressBar.Maximum = 102;
        _progressBar.Value = 2;
    }

    /// <summary>
    /// Forces the bar full once SplitInto returns, whatever the per-file steps added.
    /// </summary>
    private void FillProgress()
    {
        _progressBar.Value = _progressBar.Maximum;
    }

    /// <summary>
    /// Sets OK so the caller of ShowDialog sees a finished run, then closes; called through the
    /// guarded Invoke at the end of ExportAllFolders.
    /// </summary>
    private void CloseWithOk()
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Reads _directoryName, so callers set it before invoking this.
    /// </summary>
    private void ShowProcessingDirectory()
    {
        _labelCurrent.Text = @"Processing Directory: " + _directoryName + @" ";
    }

    /// <summary>
    /// Sets the bar maximum for the folder in _sourceFolderInfo: 20 with _convert, else its
    /// ContentCount. A null _sourceFolderInfo throws here, and Invoke passes the exception back to
    /// the worker's catch.
    /// </summary>
    private void ShowReadingDirectory()
    {
        if (_convert)
        {
            _progressBar.Maximum = 20;
        }
        else
        {
            _progressBar.Maximum = _sourceFolderInfo.ContentCount;
        }
        _labelCurrent.Text = @"Reading Directory: " + _directoryName + @" ";
    }

    private void ShowReadingDirectoryFromStart()
    {
        if (_convert)
        {
            _progressBar.Maximum = 20;
        }
        else
        {
            _progressBar.Maximum = _sourceFolderInfo.ContentCount;
        }
        _progressBar.Value = 0;
        _labelCurrent.Text = @"Reading Directory: " + _directoryName + @" ";
    }

    /// <summary>
    /// Steps by one but never past Maximum, so a folder with more items than its ContentCount
    /// leaves the bar full.
    /// </summary>
    private void StepProgress()
    {
        if (_progressBar.Value < _progressBar.Maximum)
        {
            _progressBar.Value++;
        }
    }

    /// <summary>
    /// Only the value is reset; the next folder's reading step sets a new Maximum.
    /// </summary>
    private void ResetProgress()
    {
        _progressBar.Value = 0;
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Also detaches the network handler unconditionally; for a file run that never attached it,
    /// the removal has no effect.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        NetworkChange.NetworkAvailabilityChanged -= ChangeNetworkAvailability;
        base.Dispose(disposing);
    }

    #endregion

    #region Designer

    /// <summary>
    /// _buttonPause starts as "Cancel", which PauseButtonClick reads as the running state.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(MailboxExportForm));
        _progressBar = new ProgressBar();
        _buttonCancel = new Button();
        _labelCurrent = new Label();
        _buttonPause = new Button();
        SuspendLayout();
        // 
        // _progressBar
        // 
        _progressBar.Location = new Point(12, 57);
        _progressBar.Name = "v3";
        _progressBar.Size = new Size(491, 23);
        _progressBar.TabIndex = 0;
        // 
        // _buttonCancel
        // 
        _buttonCancel.BackColor = Color.White;
        _buttonCancel.FlatStyle = FlatStyle.Flat;
        _buttonCancel.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        _buttonCancel.ForeColor = Color.FromArgb(67, 130, 197);
        _buttonCancel.Location = new Point(114, 94);
        _buttonCancel.Name = "button1";
        _buttonCancel.Size = new Size(105, 31);
        _buttonCancel.TabIndex = 17;
        _buttonCancel.Text = "Cancel";
        _buttonCancel.UseVisualStyleBackColor = false;
        _buttonCancel.Click += CancelButtonClick;
        // 
        // _labelCurrent
        // 
        _labelCurrent.AutoSize = true;
        _labelCurrent.Font = new Font("Segoe UI Light", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        _labelCurrent.Location = new Point(16, 16);
        _labelCurrent.MaximumSize = new Size(485, 38);
        _labelCurrent.MinimumSize = new Size(485, 38);
        _labelCurrent.Name = "_labelCurrent";
        _labelCurrent.Size = new Size(485, 38);
        _labelCurrent.TabIndex = 18;
        _labelCurrent.Text = @"Connecting...";
        // 
        // _buttonPause
        // 
        _buttonPause.BackColor = Color.White;
        _buttonPause.FlatStyle = FlatStyle.Flat;
        _buttonPause.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        _buttonPause.ForeColor = Color.FromArgb(67, 130, 197);
        _buttonPause.Location = new Point(305, 94);
        _buttonPause.Name = "v4";
        _buttonPause.Size = new Size(105, 31);
        _buttonPause.TabIndex = 29;
        _buttonPause.Text = @"Cancel";
        _buttonPause.UseVisualStyleBackColor = false;
        _buttonPause.Click += PauseButtonClick;
        // 
        // MailboxExportForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(515, 137);
        Controls.Add(_buttonPause);
        Controls.Add(_labelCurrent);
        Controls.Add(_buttonCancel);
        Controls.Add(_progressBar);
        Icon = ((Icon)(resources.GetObject("$this.Icon")));
        MaximizeBox = false;
        MaximumSize = new Size(531, 176);
        MinimizeBox = false;
        MinimumSize = new Size(531, 176);
        Name = "ProcessForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = @"Conversion Window";
        Load += new EventHandler(ProcessFormLoad);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    #region Status Contexts

    private sealed partial class ExchangeMailUploadContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        /// <summary>
        /// The form that created this context.
        /// </summary>
        public MailboxExportForm Owner;
    }

    private sealed partial class ExchangeCalendarUploadContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        public MailboxExportForm Owner;
    }

    private sealed partial class FolderExportContext
    {
        /// <summary>
        /// The form that created this context.
        /// </summary>
        public MailboxExportForm Owner;
        /// <summary>
        /// The folder being exported; ExportFolderToDisk reads the folder only through this field.
        /// </summary>
        public FolderInfo Folder;
        /// <summary>
        /// Null until the first saved item; ExportFolderToDisk then creates the progress delegate
        /// once and reuses it.
        /// </summary>
        public MethodInvoker ProgressInvoker;
    }

    private sealed partial class PstCheckedFolderCopyContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        public MailboxExportForm Owner;
    }

    private sealed partial class PstMessageCopyContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        public MailboxExportForm Owner;
    }

    private sealed partial class PstFolderItemExportContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        public MailboxExportForm Owner;
    }

    private sealed partial class ExchangeFolderMessageContext
    {
        /// <summary>
        /// The item of the current iteration; each loop pass makes a new context holding it.
        /// </summary>
        public MapiMessage Message;
        public MailboxExportForm Owner;
    }

    #endregion
}
