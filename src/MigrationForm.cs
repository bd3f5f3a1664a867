/*
 * Copies the items of one or more PST files into Exchange mailboxes through an IEWSClient, on a
 * worker thread behind a small progress window. The constructor stores the run options, the Load
 * event starts mainthread_process, and that method walks BatchList, opens each PST file and hands
 * its folders to the recursive Convert methods, which append items to Exchange folders one at a
 * time. Those methods touch the label and progress bar only through Invoke. The network-change
 * handler, the Start/Pause button and Cancel all act on the same worker thread, and the worker's
 * result reaches callers through migratedCount and DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;

/// <summary>
/// Represents the Main
/// window to do Exchange
/// migration process 
/// </summary>
public sealed class MigrationForm : Form
{
    /// <summary>
    /// Number of batch records that finished a conversion branch. The worker writes it after each
    /// record, and callers read it through GetMigratedCount.
    /// </summary>
    private int migratedCount;

    /// <summary>
    /// The constructor swaps in the caller's list, so the worker iterates that same list object.
    /// Each record's GetKey is the PST file path that gets opened, and GetValue is the value passed
    /// to GetMailboxInfo.
    /// </summary>
    private List<ImportRecord> BatchList = new List<ImportRecord>();
    private ExchangeFolderInfo pstImportedFolderInfo = new ExchangeFolderInfo();
    /// <summary>
    /// Name of the Exchange folder to import into. The branches in mainthread_process test it for
    /// equality with string.Empty, so a null name takes the named-folder branches, not the
    /// empty-name ones.
    /// </summary>
    private string FolderName;

    /// <summary>
    /// May be null. mainthread_process checks it for each record and shows a credentials message
    /// instead of converting. Every Convert method reads this field at each call, so SetEwsClient
    /// during a run changes the client for all later calls.
    /// </summary>
    private IEWSClient EwsClient;

    /// <summary>
    /// Created and started in MainWindow_Load. The network handler, btnStart_Click and
    /// btnCancel_Click suspend, resume or abort this thread, and each first checks it for null
    /// because it stays null until the form has loaded.
    /// </summary>
    private Thread mainthread;

    /// <summary>
    /// When true, each Convert method stops a folder after 20 items and sets the progress bar
    /// maximum to 20. The count is local to each folder call, so every subfolder gets its own 20.
    /// </summary>
    private bool DemoVersion;
    /// <summary>
    /// Chooses the whole-PST branches in mainthread_process. ConvertContactFolder and
    /// ConvertCalendarFolder also read it to choose between the mailbox's own Contacts or Calendar
    /// folder and a folder created under FolderName.
    /// </summary>
    private bool ConvertFolders;
    /// <summary>
    /// Together with ConvertCont, this selects the contacts/calendar-only modes. If either flag is
    /// true, no mail folders are converted for a record.
    /// </summary>
    private bool ConvertCal;
    private bool ConvertCont;
    /// <summary>
    /// Read only in ConvertAllPSTFolder. When true, folders of class IPF.Appointment get no
    /// Exchange folder of their own, and their items go to the mailbox's CalendarUri.
    /// </summary>
    private bool SplitCal;
    /// <summary>
    /// When true, each step appends a line to LogFile.
    /// </summary>
    private bool LogEnabled;
    /// <summary>
    /// Turns on the inclusive FromDate..ToDate filter. Calendar items are tested by EndDate in some
    /// paths, and mail items by their Date. Contacts and tasks are never filtered.
    /// </summary>
    private bool DateBasedCalConvert;
    /// <summary>
    /// Only the .Date part of FromDate and ToDate is compared, so their time of day has no effect.
    /// An item whose date falls on ToDate's day is included.
    /// </summary>
    private DateTime FromDate;
    private DateTime ToDate;
    /// <summary>
    /// Holds the folder passed to the constructor. When logging is on, the constructor replaces it
    /// with the full path of a text file under a Logs subfolder, and every log write opens that
    /// file in append mode.
    /// </summary>
    private string LogFile;

    /// <summary>
    /// Shown modally by the worker thread when an error other than the 401 text ends a run in the
    /// mailbox-folder modes.
    /// </summary>
    private ErrorDialog errorDialog = new ErrorDialog();

    /// <summary>
    /// Status text, written only through Invoke, at the start of each record, each folder and each
    /// item.
    /// </summary>
    private Label lbstatus;
    private Button btnCancel;
    /// <summary>
    /// Each Convert method resets Maximum for its folder, and Value goes back to 0 when a folder
    /// finishes, so the bar shows progress within one folder at a time.
    /// </summary>
    private ProgressBar ConvProgress;
    /// <summary>
    /// Its label also records the pause state; btnStart_Click and the network handler both read and
    /// set it.
    /// </summary>
    private Button btnStart;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Display-name fragments for folders that the folder walks in mainthread_process leave out.
    /// The constructor fills it with eleven entries.
    /// </summary>
    List<string> lstSystemFolder = new List<string>();

    #region Constructor

    /// <summary>
    /// Initializes the instance of
    /// Main Window to do Exchange
    /// migration process
    /// </summary>
    public MigrationForm(IEWSClient client, List<ImportRecord> BatchData, bool demoVersion, bool wholeConvert, string FolderName, bool DateBasedConvert, DateTime enteredFromDate, DateTime enteredToDate, bool logEnabled, string logFile, bool CalConvert, bool ContConvert, bool splitCalendar)
    {
        // Must run first: it creates the controls and wires MainWindow_Load, which starts the
        // worker.
        InitializeComponent();

        this.EwsClient = client;
        BatchList = BatchData;

        this.ConvertFolders = wholeConvert;
        this.FolderName = FolderName;
        this.DemoVersion = demoVersion;
        SetMigratedCount(0);
        this.ConvertCal = CalConvert;
        this.ConvertCont = ContConvert;
        this.SplitCal = splitCalendar;
        this.DateBasedCalConvert = DateBasedConvert;
        this.FromDate = enteredFromDate;
        this.ToDate = enteredToDate;
        this.LogEnabled = logEnabled;
        LogFile = logFile;
        // CreateDirectory does nothing if the Logs folder already exists. The log file itself is
        // created by the first append.
        if (LogEnabled)
        {
            Directory.CreateDirectory(this.LogFile + @"\Logs");
            // The name is built from the current long time string, with the two StringDecoder.auj
            // results removed. Only the time of day goes into it, so runs started at the same
            // clock time, on any day, append to the same file.
            LogFile = this.LogFile + @"\Logs\PST_to_Office365_Logs_" + DateTime.Now.ToLongTimeString().Replace(StringDecoder.auj(1391291906), string.Empty).Replace(StringDecoder.auj(1391282151), string.Empty) + ".txt";
        }

        // The static NetworkChange event keeps a reference to this form until Dispose removes the
        // handler. The handler is not called on the UI thread, which is why it uses Invoke for its
        // UI changes.
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

        lstSystemFolder.AddRange(new string[] { StringDecoder.auj(1391290023), StringDecoder.auj(1391294794), StringDecoder.auj(1391294800), StringDecoder.auj(1391294816), StringDecoder.auj(1391294838), StringDecoder.auj(1391294724), StringDecoder.auj(1391294740), StringDecoder.auj(1391294782), StringDecoder.auj(1391294920), StringDecoder.auj(1391294957), StringDecoder.auj(1391294969) });
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read by the caller after the form closes. The worker sets it to the running file count after
    /// every batch record, skipped records included.
    /// </summary>
    public int GetMigratedCount()
    {
        return migratedCount;
    }

    /// <summary>
    /// The constructor also calls this with 0 before the worker starts.
    /// </summary>
    public void SetMigratedCount(int count)
    {
        migratedCount = count;
    }

    public IEWSClient GetEwsClient()
    {
        return EwsClient;
    }

    public void SetEwsClient(IEWSClient client)
    {
        EwsClient = client;
    }

    /// <summary>
    /// Returns the full log file path when logging is on. Otherwise it returns the folder path
    /// given to the constructor unchanged.
    /// </summary>
    public string GetLogPath()
    {
        return LogFile;
    }

    public void SetLogPath(string path)
    {
        LogFile = path;
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// Handles the Network Availability Changed
    /// </summary>
    private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
        // When the network comes back, the button label returns to "Start", which in this form
        // means running. A worker left suspended, either by the branch below or by a Pause click,
        // is resumed.
        if (e.IsAvailable)
        {
            this.Invoke(new MethodInvoker(OnAvailable));
            // Resume throws ThreadStateException on a thread that is not suspended, so the state
            // is checked first.
            if (mainthread != null && (mainthread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                mainthread.Resume();
            }
            if (LogEnabled)
            {
                using (StreamWriter outfile = new StreamWriter(LogFile, true))
                {
                    outfile.WriteLine(DateTime.Now + "   Connection Re-Established. Continuing Migration Process.     ");
                }
            }
        }
        else
        {
            // Invoke blocks until OnNotAvailable has run on the UI thread, so the label reads
            // "Pause" before the worker is suspended.
            this.Invoke(new MethodInvoker(OnNotAvailable));
            // While the network is down a live worker is suspended here, and the handler branch
            // above resumes it. The Start/Pause button drives the same Suspend/Resume pair.
            if (mainthread != null && mainthread.IsAlive)
            {
                mainthread.Suspend();
            }
            if (LogEnabled)
            {
                using (StreamWriter outfile = new StreamWriter(LogFile, true))
                {
                    outfile.WriteLine(DateTime.Now + "   Network Connection is Slow.                                                                     ");
                }
            }
            // This MessageBox blocks the event's thread until it is dismissed. The worker stays
            // suspended until the network returns or the Start/Pause button is clicked.
            MessageBox.Show("Network Connection is Slow. PST to Exchange Server Migration process suspended.", StringDecoder.auj(1391281898), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Handles the Load event of the form.
    /// </summary>
    private void MainWindow_Load(object sender, EventArgs e)
    {
        // A new Thread is a foreground thread by default, so it keeps the process alive after the
        // form closes until it returns or is aborted.
        mainthread = new Thread(mainthread_process);
        mainthread.Start();
    }

    /// <summary>
    /// Handles the Click event of the btnCancel control.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        // A live worker is aborted whether it runs, is blocked (for example inside Invoke or a
        // MessageBox) or is paused; a paused one is resumed first, as Abort throws on a suspended
        // thread. The form closes in every case.
        if (mainthread != null && mainthread.IsAlive)
        {
            if ((mainthread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                mainthread.Resume();
            }
            // Abort raises ThreadAbortException in the worker. The worker's catch (Exception)
            // blocks still run, but the runtime raises the exception again at the end of each one,
            // so the worker still ends.
            mainthread.Abort();
        }
        this.DialogResult = DialogResult.Abort;
        this.Close();
    }

    /// <summary>
    /// Empty handlers that the designer code wires to clicks on the label and the progress bar.
    /// </summary>
    private void lbstatus_Click(object sender, EventArgs e)
    {
    }

    private void ConvProgress_Click(object sender, EventArgs e)
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Process the Thread
    /// </summary>
    private void mainthread_process()
    {
        // Runs on the worker thread. For each record it checks the path and mailbox values, opens
        // the PST, picks one of seven modes from ConvertCal, ConvertCont, ConvertFolders and
        // FolderName, and counts the file if that mode finishes. Errors are shown per record and
        // the loop moves on, except where a branch returns.
        if (LogEnabled)
        {
            using (StreamWriter outfile = new StreamWriter(LogFile, true))
            {
                outfile.WriteLine(DateTime.Now + "   Migration Process Started.");
            }
        }
        // Counts PST files, not folders. Each mode adds one per record, even the mode that
        // converts both contacts and calendar.
        int folderCount = 0;
        foreach (ImportRecord Batch in BatchList)
        {
            // An empty or null key means there is no PST path. A message is shown from the worker
            // thread, and the record is skipped without being counted.
            if (Batch.GetKey() == null || Batch.GetKey() == string.Empty)
            {
                MessageBox.Show("Kindly Add PST File for Migration.", "DrabeVo PST to Exchange Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The same check applies to the mailbox value.
                if (Batch.GetValue() == null || Batch.GetValue() == string.Empty)
                {
                    MessageBox.Show("Kindly Add PST File for Migration.", "DrabeVo PST to Exchange Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    try
                    {
                        // Invoke blocks the worker until the UI thread has set the status text.
                        this.Invoke(new MethodInvoker(updatestatus));

                        if (EwsClient != null)
                        {
                            //Get the Mailbox of EWSClient
                            ExchangeMailboxInfo MailboxInfo = EwsClient.GetMailboxInfo(Batch.GetValue());

                            // The file is opened read-only with FileShare.Read. Both using blocks
                            // release the PST file before the next record is opened.
                            using (FileStream filestream = new FileStream(Batch.GetKey(), FileMode.Open, FileAccess.Read, FileShare.Read))// Input PST File Path
                            //Create PersonalStorage object by passing stream as parameter
                            using (PersonalStorage pstStorage = PersonalStorage.FromStream(filestream))
                            {

                                //Get the Main folder of PST file
                                FolderInfo pstInbox = pstStorage.RootFolder.GetSubFolders()[1].GetSubFolder(StringDecoder.auj(1391294880));

                                // The contact and calendar modes take the PST's predefined folders
                                // through GetPredefinedFolder, not pstInbox, and convert nothing
                                // else from the file.
                                if (ConvertCal && !ConvertCont)
                                {
                                    ConvertCalendarFolder(MailboxInfo, pstStorage.GetPredefinedFolder(StandardIpmFolder.Appointments));
                                    ++folderCount;
                                }
                                else if (ConvertCont && !ConvertCal)
                                {
                                    ConvertContactFolder(MailboxInfo, pstStorage.GetPredefinedFolder(StandardIpmFolder.Contacts));
                                    ++folderCount;
                                }
                                else if (ConvertCal && ConvertCont)
                                {
                                    // Contacts are converted before the calendar, and the file is
                                    // counted once.
                                    ConvertContactFolder(MailboxInfo, pstStorage.GetPredefinedFolder(StandardIpmFolder.Contacts));
                                    ConvertCalendarFolder(MailboxInfo, pstStorage.GetPredefinedFolder(StandardIpmFolder.Appointments));
                                    ++folderCount;
                                }
                                else { 
                                if (ConvertFolders)//if we export whole PST file
                                {
                                    // Whole PST with no folder name: each user folder goes to the
                                    // two-argument ConvertFolder, which writes under the mailbox
                                    // root.
                                    if (FolderName == string.Empty)//if Folder name is empty then
                                    {//we bind PST folder all subfolders in FolderList
                                        try
                                        {
                                            foreach (FolderInfo pstFolder in pstInbox.EnumerateFolders())
                                            {
                                                bool IsUserFolder = true;

                                                foreach (string systemFolder in lstSystemFolder)
                                                {
                                                    // IsUserFolder ends true only
                                                    // when no entry of lstSystemFolder occurs in the
                                                    // display name, and true means the folder is
                                                    // migrated. The test is a case-sensitive substring
                                                    // match, so any folder whose name merely contains an
                                                    // entry is skipped too.
                                                    if (pstFolder.DisplayName.Contains(systemFolder))
                                                    {
                                                        IsUserFolder = false;
                                                        break;
                                                    }
                                                }

                                                if (IsUserFolder)
                                                {
                                                    // GetMailboxInfo is called again for every folder,
                                                    // instead of reusing MailboxInfo.
                                                    ConvertFolder(EwsClient.GetMailboxInfo(Batch.GetValue()), pstFolder);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        { throw; }
                                    }
                                    else//else if the Folder name is not empty
                                    {
                                        // Whole PST with a folder name: the FolderName folder at
                                        // the mailbox root is found or created, then a per-file
                                        // folder inside it, and then each user folder goes through
                                        // ConvertAllPSTFolder.
                                        try
                                        {
                                            // These placeholder objects are replaced by the out
                                            // argument of FolderExists or by CreateFolder below.
                                            ExchangeFolderInfo TopFolder = new ExchangeFolderInfo();
                                            ExchangeFolderInfo ParentFolder = new ExchangeFolderInfo();
                                            //we check the folder already exists or not in exchange server

                                            if (!EwsClient.FolderExists(EwsClient.GetMailboxInfo(Batch.GetValue()).RootUri, FolderName, out TopFolder))
                                            {
                                                TopFolder = EwsClient.CreateFolder(EwsClient.GetMailboxInfo(Batch.GetValue()).RootUri, FolderName);
                                                // Create the FolderName if not exisits
                                            }

                                            // Per-file folder name: the file name without
                                            // extension, "_", the current UTC long date and the
                                            // StringDecoder.auj(1391294541) suffix. For example, a
                                            // key ending in "archive.pst" gives a name starting
                                            // "archive_". Running the same file again on the same
                                            // UTC day finds this folder and adds into it.
                                            string TempFolderName = Path.GetFileNameWithoutExtension(Batch.GetKey()) + "_" + DateTime.UtcNow.ToLongDateString() + StringDecoder.auj(1391294541);

                                            // FolderExists fills ParentFolder when the folder is
                                            // already there; only a missing folder is created.
                                            if (!EwsClient.FolderExists(TopFolder.Uri, TempFolderName, out ParentFolder))
                                            {
                                                ParentFolder = EwsClient.CreateFolder(TopFolder.Uri, TempFolderName);
                                                // Create the FolderName if not exisits
                                            }

                                            foreach (FolderInfo pstFolder in pstInbox.EnumerateFolders())
                                            {
                                                bool IsUserFolder = true;

                                                foreach (string systemFolder in lstSystemFolder)
                                                {
                                                    if (pstFolder.DisplayName.Contains(systemFolder))
                                                    {
                                                        IsUserFolder = false;
                                                        break;
                                                    }
                                                }

                                                if (IsUserFolder)
                                                {
                                                    // As in the other walks, the mailbox info is fetched
                                                    // again for each folder.
                                                    ConvertAllPSTFolder(EwsClient.GetMailboxInfo(Batch.GetValue()), pstFolder, ParentFolder);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            throw;
                                        }
                                    }
                                    // An error above goes on to the record's handler below, which
                                    // shows it, and the file is not counted.
                                    ++folderCount;
                                }
                                else
                                {
                                    // Not whole PST: the top folder comes from GetFolderInfo with
                                    // the fixed StringDecoder.auj(1391286630) string, not from the
                                    // record's mailbox value.
                                    if (FolderName == string.Empty)//if Folder name is empty then
                                    {//we convert into INBOX directly

                                        try
                                        {
                                            ExchangeFolderInfo TopFolder = EwsClient.GetFolderInfo(StringDecoder.auj(1391286630));
                                            ExchangeFolderInfo ParentFolder = new ExchangeFolderInfo();

                                            // A null TopFolder shows a message, and the return
                                            // then leaves mainthread_process entirely. Later
                                            // records are not processed, and the DialogResult and
                                            // completion-log steps after the loop are skipped.
                                            if (TopFolder != null)
                                            {
                                                // Same per-file folder name as in the whole-PST
                                                // branch.
                                                string TempFolderName = Path.GetFileNameWithoutExtension(Batch.GetKey()) + "_" + DateTime.UtcNow.ToLongDateString() + StringDecoder.auj(1391294541);

                                                if (!EwsClient.FolderExists(TopFolder.Uri, TempFolderName, out ParentFolder))
                                                {
                                                    ParentFolder = EwsClient.CreateFolder(TopFolder.Uri, TempFolderName);
                                                    // Create the FolderName if not exisits
                                                }

                                                foreach (FolderInfo pstFolder in pstInbox.EnumerateFolders())
                                                {
                                                    bool IsUserFolder = true;

                                                    foreach (string systemFolder in lstSystemFolder)
                                                    {
                                                        if (pstFolder.DisplayName.Contains(systemFolder))
                                                        {
                                                            IsUserFolder = false;
                                                            break;
                                                        }
                                                    }

                                                    if (IsUserFolder)
                                                    {
                                                        // The target mailbox's MailboxInfo is passed.
                                                        // ConvertAllPSTFolder uses it only for CalendarUri
                                                        // in split-calendar mode.
                                                        ConvertAllPSTFolder(MailboxInfo, pstFolder, ParentFolder);
                                                    }
                                                }
                                                
                                            }
                                            else
                                            {
                                                MessageBox.Show("Kindly enter Valid FolderName.", "DrabeVo PST to Exchange Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A 401 is recognised only by this exact message text;
                                            // it goes on to the record's handler below, which shows
                                            // it and moves on to the next record. Every other error
                                            // shows errorDialog and ends the run here.
                                            if (ex.Message != "The remote server returned an error: (401) Unauthorized.")
                                                errorDialog.ShowDialog();
                                            else
                                                throw;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Named folder, not whole PST: FolderName is found or
                                        // created directly under the top folder, with no per-file
                                        // folder, so every file of the batch lands in the same
                                        // folder tree.
                                        try
                                        {
                                            ExchangeFolderInfo TopFolder = EwsClient.GetFolderInfo(StringDecoder.auj(1391286630));
                                            ExchangeFolderInfo ParentFolder = new ExchangeFolderInfo();

                                            if (TopFolder != null)
                                            {
                                                if (!EwsClient.FolderExists(TopFolder.Uri, FolderName, out ParentFolder))
                                                {
                                                    ParentFolder = EwsClient.CreateFolder(TopFolder.Uri, FolderName);
                                                    // Create the FolderName if not exisits
                                                }

                                                foreach (FolderInfo pstFolder in pstInbox.EnumerateFolders())
                                                {
                                                    bool IsUserFolder = true;

                                                    foreach (string systemFolder in lstSystemFolder)
                                                    {
                                                        if (pstFolder.DisplayName.Contains(systemFolder))
                                                        {
                                                            IsUserFolder = false;
                                                            break;
                                                        }
                                                    }

                                                    if (IsUserFolder)
                                                    {
                                                        ConvertAllPSTFolder(MailboxInfo, pstFolder, ParentFolder);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show("Kindly enter Valid FolderName.", "DrabeVo PST to Exchange Server Migration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The same 401 test as in the empty-name branch above:
                                            // any other error shows errorDialog and returns, which
                                            // ends the whole run.
                                            if (ex.Message != "The remote server returned an error: (401) Unauthorized.")
                                                errorDialog.ShowDialog();
                                            else
                                                throw;
                                            return;
                                        }
                                    }
                                    // Reached only when no catch and no null top folder has
                                    // returned early.
                                    ++folderCount;
                                }
                                }
                            }
                        }
                        else
                        {
                            // The caption is StringDecoder.auj(1391273256) followed by the mailbox
                            // value. Nothing is counted for this record.
                            MessageBox.Show("Kindly Check the Credential Details i.e. Email and Password.", StringDecoder.auj(1391273256) + Batch.GetValue(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // The block after the loop assigns DialogResult again, so this value
                            // does not outlast the run.
                            this.DialogResult = DialogResult.None;

                        }
                    }
                    catch (System.Net.WebException webEx)
                    {
                        MessageBox.Show(webEx.Message, StringDecoder.auj(1391285793), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        // An exception whose message is exactly the 401 text is dropped here with
                        // no message. Any other message is shown under the caption
                        // StringDecoder.auj(1391273100).
                        if (ex.Message != "The remote server returned an error: (401) Unauthorized.")
                            MessageBox.Show(ex.Message, StringDecoder.auj(1391273100), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // This is set after every record, including skipped ones, so it always equals the
            // number of files that went through a conversion branch with no error shown so far.
            SetMigratedCount(folderCount);
        }

        // OK is reported only if at least one file was counted.
        if (folderCount > 0)
        {
            this.DialogResult = DialogResult.OK;
        }
        else
        {
            this.DialogResult = DialogResult.None;
        }

        // Written only when the loop completes. A return from a branch above, or an Abort, skips
        // it.
        if (LogEnabled)
        {
            using (StreamWriter outfile = new StreamWriter(LogFile, true))
            {
                outfile.WriteLine(DateTime.Now + "   Migration Process Completed.                             ");
            }
        }
    }

    /// <summary>
    /// Convert a PST folder in given Exchange Server
    /// </summary>        
    private void ConvertFolder(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        //if the PSTfolder is contact then we pass the PST Folder
        //to ConvertContacts()
        if (PSTFolder.DisplayName.Contains("Contacts"))
        {
            // Dispatch is by case-sensitive substring of the display name, and the first match
            // wins. A folder named "Old Contacts Calendar" goes to ConvertContacts. Contact,
            // calendar and task folders send their items to the mailbox's own folders, whatever
            // their PST nesting.
            ConvertContacts(MailboxInfo, PSTFolder);
        }
        else if (PSTFolder.DisplayName.Contains("Calendar"))
        {
            ConvertCalendar(MailboxInfo, PSTFolder);
        }
        else if (PSTFolder.DisplayName.Contains("Tasks"))
        {
            ConvertTask(MailboxInfo, PSTFolder);
        }
        else
        {
            // Any other folder goes to the three-argument overload with the mailbox root as its
            // parent, which maps an Inbox found there to the mailbox Inbox.
            ConvertFolder(MailboxInfo, PSTFolder, EwsClient.GetFolderInfo(MailboxInfo.RootUri));
        }
    }

    /// <summary>
    /// Convert Contacts to Exchange folders
    /// </summary>
    /// <param name="MailboxInfo">Reference to given MailboxInfo</param>
    /// <param name="PSTFolder">Reference to given PST Folder</param>
    private void ConvertContacts(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        // Appends every item of the folder, and recursively of its subfolders, to the mailbox's
        // ContactsUri, so the PST subfolder structure is flattened. Each item is converted with
        // ToMailMessage and ConvertAsTnef. A failing item is logged and skipped, while a failure
        // outside the per-item try ends this folder and its subfolders silently.
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            // Counts attempts, failed ones included, and drives the demo cap of 20.
            int emailConvertedCounter = 0;
            // Maximum follows ContentCount, so the bar fills once per folder and starts again for
            // each subfolder.
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));

            MapiContact Contact = new MapiContact();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                // The check comes after the status update, so in demo mode the 21st item's subject
                // is shown even though that item is not converted.
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    EwsClient.AppendMessage(MailboxInfo.ContactsUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // The guard keeps Value within Maximum; assigning a Value above Maximum
                        // throws ArgumentOutOfRangeException.
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            // Each log line holds the time, StringDecoder.auj(1391273264), the
                            // subject, the attempts so far and the error text.
                            outfile.WriteLine(DateTime.Now + StringDecoder.auj(1391273264) + PSTMapiMessage.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            // The bar is reset before the subfolders, so each one starts empty.
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    ConvertContacts(MailboxInfo, SubPst);
                }
            }
        }
        catch (Exception)
        { 
        }
    }

    /// <summary>
    /// Convert Calendar to Exchange folders
    /// </summary>
    /// <param name="MailboxInfo">Reference to given MailboxInfo</param>
    /// <param name="PSTFolder">Reference to given PST Folder</param>
    private void ConvertCalendar(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        // Same shape as ConvertContacts, but it targets the mailbox's CalendarUri. In date mode
        // each item is first cast to MapiCalendar and sent only if its EndDate falls within
        // FromDate..ToDate by date part.
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));

            MapiCalendar Calendar = new MapiCalendar();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    if (DateBasedCalConvert)
                    {//date filtering
                        // An item that does not yield a MapiCalendar throws here and is logged as
                        // a failed item.
                        Calendar = (MapiCalendar)PSTMapiMessage.ToMapiMessageItem();
                        // For example, with FromDate and ToDate on the same day, only appointments
                        // ending on that day are sent; one ending the next day is skipped without
                        // being logged.
                        if (Calendar.EndDate.Date >= FromDate.Date && Calendar.EndDate.Date <= ToDate.Date)
                        {
                            EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                    }
                    else
                    {
                        EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    }
                    // Progress also advances for filtered-out items, so the bar counts items
                    // looked at, not items sent.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + StringDecoder.auj(1391273441) + Calendar.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    ConvertCalendar(MailboxInfo, SubPst);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Convert Task to Exchange folders
    /// </summary>
    /// <param name="MailboxInfo">Reference to given MailboxInfo</param>
    /// <param name="PSTFolder">Reference to given PST Folder</param>
    private void ConvertTask(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        // Same shape as ConvertContacts, with the mailbox's TasksUri as the target and no date
        // filter.
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));

            MapiTask task = new MapiTask();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    EwsClient.AppendMessage(MailboxInfo.TasksUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + StringDecoder.auj(1391273362) + task.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    ConvertTask(MailboxInfo, SubPst);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Convert Folders to Exchange Folder
    /// </summary>
    /// <param name="MailboxInfo">Reference to ExchangeMailboxInfo</param>
    /// <param name="PSTFolder">Reference to input PST Folder</param>
    /// <param name="pstImportedFolderInfo">Exchange folder that receives the PST folder</param>
    private void ConvertFolder(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder, ExchangeFolderInfo pstImportedFolderInfo)
    {
        // Picks or creates the Exchange folder for one PST folder, copies its items there with
        // their read state, then recurses with that folder as the parent, so the PST hierarchy is
        // rebuilt under pstImportedFolderInfo. The tests run top to bottom and the first match
        // wins. Three container classes hand off to the item-type converters, well-known names map
        // to the mailbox's special folders, and any other name is found or created under the
        // parent.
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        // This local hides the FolderName field throughout the method, including in the log line.
        string FolderName = PSTFolder.DisplayName;

        // Class and name tests here are exact, case-sensitive string equality, unlike the
        // substring tests in the two-argument overload.
        if (PSTFolder.ContainerClass == "IPF.Contact")
        {
            ConvertContacts(MailboxInfo, PSTFolder);
        }
        else if (PSTFolder.ContainerClass == "IPF.Appointment")
        {
            ConvertCalendar(MailboxInfo, PSTFolder);
        }
        else if (PSTFolder.ContainerClass == StringDecoder.auj(1391287127))
        {
            ConvertTask(MailboxInfo, PSTFolder);
        }
        else if (FolderName == "Inbox")
        {
            // Only an Inbox directly under the mailbox root maps to the mailbox Inbox. A deeper
            // one becomes an ordinary "Inbox" folder under its parent.
            if (pstImportedFolderInfo.Uri == MailboxInfo.RootUri)
            {
                SubFolder = EwsClient.GetFolderInfo(MailboxInfo.InboxUri);
            }
            else
            {
                if (!EwsClient.FolderExists(pstImportedFolderInfo.Uri, FolderName, out SubFolder))
                {
                    SubFolder = EwsClient.CreateFolder(pstImportedFolderInfo.Uri, FolderName);// Create the FolderName if not exisits
                }
            }
        }
        else if (FolderName == StringDecoder.auj(1391290306))
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.DraftsUri);
        }
        else if (FolderName == "Outbox")
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.OutboxUri);
        }
        else if (FolderName == "Sent Items")
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.SentItemsUri);
        }
        else if (FolderName == "Junk E-mail")
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.JunkeMailsUri);
        }
        else if (FolderName == "Deleted Items")
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.DeletedItemsUri);
        }
        else if (PSTFolder.ContainerClass == StringDecoder.auj(1391287116))
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.NotesUri);
        }
        else if (PSTFolder.ContainerClass == StringDecoder.auj(1391286462))
        {
            SubFolder = EwsClient.GetFolderInfo(MailboxInfo.JournalUri);
        }
        else if (EwsClient.FolderExists(pstImportedFolderInfo.Uri, FolderName))
        {
            EwsClient.FolderExists(pstImportedFolderInfo.Uri, FolderName, out SubFolder);
        }
        else
        {
            SubFolder = EwsClient.CreateFolder(pstImportedFolderInfo.Uri, FolderName);
        }

        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                lbstatus.Text = StringDecoder.auj(1391286961) + PSTFolder.DisplayName + "...";
            }));
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));

            // When a conversion throws, MailMsg still holds the previous item, or this empty
            // message for the first item, and that is the subject the log line shows.
            MailMessage MailMsg = new MailMessage();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    MailMsg = PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                    // Date mode uses the converted message's Date, date part only, inclusive at
                    // both ends.
                    if (DateBasedCalConvert)
                    {
                        if (MailMsg.Date.Date >= FromDate.Date && MailMsg.Date.Date <= ToDate.Date)
                        {
                            string uid = EwsClient.AppendMessage(SubFolder.Uri, MailMsg);
                            // The PST read flag is copied by calling SetReadFlag on the uid that
                            // AppendMessage returned. Unread items stay as they were appended.
                            if ((PSTMapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                EwsClient.SetReadFlag(uid, true);
                            }

                        }
                    }
                    else
                    {
                        string uid = EwsClient.AppendMessage(SubFolder.Uri, MailMsg);

                        if ((PSTMapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                        {
                            EwsClient.SetReadFlag(uid, true);
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + "   Folder: " + FolderName + "   MailSub: " + MailMsg.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo pstSubFolder in PSTFolder.EnumerateFolders())
                {
                    // Subfolders get SubFolder as their parent. The contact, calendar and task
                    // converters flatten their subfolders instead.
                    ConvertFolder(MailboxInfo, pstSubFolder, SubFolder);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Convert PST folders to Exchange folders below the given folder
    /// </summary>
    /// <param name="MailboxInfo">Reference of ExchangeMailboxInfo</param>
    /// <param name="PSTFolder">Reference to Input PST folder</param>
    /// <param name="pstImportedFolderInfo">Exchange folder that receives the PST folder</param>
    private void ConvertAllPSTFolder(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder, ExchangeFolderInfo pstImportedFolderInfo)
    {
        // Rebuilds one PST folder and its subfolders under pstImportedFolderInfo. It finds or
        // creates a folder with the same display name, converts each item by the folder's
        // container class into a MailMessage, and appends it there. Appointment folders in split
        // mode send their items to MailboxInfo.CalendarUri and get no folder. Unlike the
        // three-argument ConvertFolder, nothing is mapped to the mailbox's special folders.
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                lbstatus.Text = StringDecoder.auj(1391286961) + PSTFolder.DisplayName + "...";
            }));
            MailMessage MailMsg;
            MapiCalendar Calendar;
            try
            {
                // Folder creation is skipped only for appointment folders in split mode. Errors
                // here are swallowed, so SubFolder keeps the empty info created above and the
                // appends below use its Uri.
                if (PSTFolder.ContainerClass != "IPF.Appointment" || !SplitCal)
                {
                    if (!EwsClient.FolderExists(pstImportedFolderInfo.Uri, PSTFolder.DisplayName, out SubFolder))
                    {
                        SubFolder = EwsClient.CreateFolder(pstImportedFolderInfo.Uri, PSTFolder.DisplayName);// Create the FolderName if not exisits
                    }
                }
            }
            catch (Exception)
            {
            }
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));
            MailMsg = new MailMessage();
            Calendar = new MapiCalendar();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    if (PSTFolder.ContainerClass == "IPF.Appointment")
                    {
                        // Each typed item is saved to a MemoryStream and read back with
                        // MailMessage.Load. Position is reset because Save leaves it at the end of
                        // the written data, and Load reads from the current position.
                        Calendar = (MapiCalendar)PSTMapiMessage.ToMapiMessageItem();
                        MemoryStream mem = new MemoryStream();
                        Calendar.Save(mem, AppointmentSaveFormat.Msg);
                        mem.Position = 0;
                        MailMsg = MailMessage.Load(mem);
                    }
                    else if (PSTFolder.ContainerClass == "IPF.Contact")
                    {
                        MapiContact Contact = (MapiContact)PSTMapiMessage.ToMapiMessageItem();
                        MemoryStream mem = new MemoryStream();
                        // Contacts are saved as MHT, and appointments, notes and tasks as MSG. The
                        // class compared with StringDecoder.auj(1391286462) is cast to MapiJournal
                        // and saved with no format argument.
                        Contact.Save(mem, ContactSaveFormat.Mht);
                        mem.Position = 0;
                        MailMsg = MailMessage.Load(mem);
                    }
                    else if (PSTFolder.ContainerClass == StringDecoder.auj(1391286462))
                    {
                        MapiJournal journal = (MapiJournal)PSTMapiMessage.ToMapiMessageItem();
                        MemoryStream mem = new MemoryStream();
                        journal.Save(mem);
                        mem.Position = 0;
                        MailMsg = MailMessage.Load(mem);
                    }
                    else if (PSTFolder.ContainerClass == StringDecoder.auj(1391287116))
                    {
                        MapiNote note = (MapiNote)PSTMapiMessage.ToMapiMessageItem();
                        MemoryStream mem = new MemoryStream();
                        note.Save(mem, NoteSaveFormat.Msg);
                        mem.Position = 0;
                        MailMsg = MailMessage.Load(mem);
                    }
                    else if (PSTFolder.ContainerClass == StringDecoder.auj(1391287127))
                    {
                        MapiTask task = (MapiTask)PSTMapiMessage.ToMapiMessageItem();
                        MemoryStream mem = new MemoryStream();
                        task.Save(mem, TaskSaveFormat.Msg);
                        mem.Position = 0;
                        MailMsg = MailMessage.Load(mem);
                    }
                    else
                    {
                        // Every other class, mail included, is converted directly with TNEF.
                        MailMsg = PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                    }

                    // In split mode the MailMsg built above is not sent. A fresh TNEF conversion
                    // of the PST item goes to the mailbox calendar, filtered by EndDate.
                    if (PSTFolder.ContainerClass == "IPF.Appointment" && SplitCal)
                    {
                        if (DateBasedCalConvert)
                        {//date filtering
                            if (Calendar.EndDate.Date >= FromDate.Date && Calendar.EndDate.Date <= ToDate.Date)
                            {
                                EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                            }
                        }
                        else
                        {
                            EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                    }
                    else if (PSTFolder.ContainerClass == "IPF.Contact")
                    {
                        // Contacts are appended with no date filter and no read-flag copy.
                        EwsClient.AppendMessage(SubFolder.Uri, MailMsg);
                    }
                    else
                    {
                        // Everything else, including appointments when split mode is off, is
                        // filtered by the message Date and has its read flag copied.
                        if (DateBasedCalConvert)
                        {//date filtering
                            if (MailMsg.Date.Date >= FromDate.Date && MailMsg.Date.Date <= ToDate.Date)
                            {
                                string uid = EwsClient.AppendMessage(SubFolder.Uri, MailMsg);

                                if ((PSTMapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                {
                                    EwsClient.SetReadFlag(uid, true);
                                }
                            }
                        }
                        else
                        {
                            string uid = EwsClient.AppendMessage(SubFolder.Uri, MailMsg);
                            if ((PSTMapiMessage.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                EwsClient.SetReadFlag(uid, true);
                            }
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + "   Folder: " + PSTFolder.DisplayName + "   MailSub: " + MailMsg.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    // SubFolder becomes the parent of the subfolders, so the PST nesting is kept.
                    ConvertAllPSTFolder(MailboxInfo, SubPst, SubFolder);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Convert the contacts folder of the PST file
    /// </summary>
    /// <param name="MailboxInfo">Reference to given MailboxInfo</param>
    /// <param name="PSTFolder">Reference to given PST Folder</param>
    private void ConvertContactFolder(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        // Used in the contacts-only and combined modes. Items go either to the mailbox's
        // ContactsUri as TNEF messages (ConvertFolders true) or, saved as MHT, to a "Contacts"
        // folder under the FolderName folder at the mailbox root (ConvertFolders false). Every
        // recursive call finds that same "Contacts" folder again, so items from all levels end up
        // in one folder.
        ExchangeFolderInfo TopFolder = new ExchangeFolderInfo();
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));
            MapiContact Contact;
            try
            {
                // The lookup is needed only when writing under FolderName. Errors are swallowed,
                // leaving SubFolder as the empty info.
                if (!ConvertFolders)
                {
                    if (!EwsClient.FolderExists(MailboxInfo.RootUri, FolderName, out TopFolder))
                    {
                        TopFolder = EwsClient.CreateFolder(MailboxInfo.RootUri, FolderName);
                    }
                    if (!EwsClient.FolderExists(TopFolder.Uri, "Contacts", out SubFolder))
                    {
                        SubFolder = EwsClient.CreateFolder(TopFolder.Uri, "Contacts");
                    }
                }
            }
            catch (Exception)
            {
            }
            Contact = new MapiContact();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    // The cast runs in both modes, so an item that is not a contact fails and is
                    // logged even when ConvertFolders would have sent the raw message.
                    Contact = (MapiContact)PSTMapiMessage.ToMapiMessageItem();
                    if (ConvertFolders)
                    {
                        EwsClient.AppendMessage(MailboxInfo.ContactsUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    }
                    else
                    {
                        // The MHT is read back from the start of the stream as a MailMessage
                        // before it is appended.
                        MemoryStream mem = new MemoryStream();
                        Contact.Save(mem, ContactSaveFormat.Mht);
                        mem.Position = 0;
                        MailMessage ConMail = MailMessage.Load(mem);
                        EwsClient.AppendMessage(SubFolder.Uri, ConMail);
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Increment(1); }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + StringDecoder.auj(1391273264) + Contact.NameInfo.DisplayName + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    ConvertContactFolder(MailboxInfo, SubPst);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Convert the calendar folder of the PST file
    /// </summary>
    /// <param name="MailboxInfo">Reference to given MailboxInfo</param>
    /// <param name="PSTFolder">Reference to given PST Folder</param>
    private void ConvertCalendarFolder(ExchangeMailboxInfo MailboxInfo, FolderInfo PSTFolder)
    {
        // Calendar counterpart of ConvertContactFolder. Items go as TNEF messages to the mailbox's
        // CalendarUri when ConvertFolders is true, or as MSG to a "Calendar" folder under
        // FolderName. In date mode only appointments whose EndDate falls in the range are sent.
        ExchangeFolderInfo TopFolder = new ExchangeFolderInfo();
        ExchangeFolderInfo SubFolder = new ExchangeFolderInfo();
        try
        {
            int emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                if (DemoVersion)
                { ConvProgress.Maximum = 20; }
                else
                { ConvProgress.Maximum = PSTFolder.ContentCount; }
                ConvProgress.Value = 0;
                lbstatus.Text = "Converting Sub-Folder : " + PSTFolder.DisplayName + "...";
            }));
            MapiCalendar Calendar;
            try
            {
                // As in the contacts version, every recursive call resolves the same "Calendar"
                // folder, and lookup errors leave SubFolder as the empty info.
                if (!ConvertFolders)
                {
                    if (!EwsClient.FolderExists(MailboxInfo.RootUri, FolderName, out TopFolder))
                    {
                        TopFolder = EwsClient.CreateFolder(MailboxInfo.RootUri, FolderName);
                    }
                    if (!EwsClient.FolderExists(TopFolder.Uri, "Calendar", out SubFolder))
                    {
                        SubFolder = EwsClient.CreateFolder(TopFolder.Uri, "Calendar");
                    }
                }
            }
            catch (Exception)
            {
            }
            Calendar = new MapiCalendar();

            foreach (MapiMessage PSTMapiMessage in PSTFolder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(delegate() { lbstatus.Text = "Converting Mail: " + PSTFolder.DisplayName + "--->" + PSTMapiMessage.Subject + "..."; }));
                if (DemoVersion && emailConvertedCounter >= 20)
                {
                    break;
                }
                try
                {
                    // Every item is cast and saved as MSG before the date filter and the
                    // ConvertFolders choice, so filtered items and TNEF-mode items are serialized
                    // too. A non-calendar item fails here and is logged.
                    Calendar = (MapiCalendar)PSTMapiMessage.ToMapiMessageItem();
                    MemoryStream mem = new MemoryStream();
                    Calendar.Save(mem, AppointmentSaveFormat.Msg);
                    // Reset so that MailMessage.Load below reads the saved item from its start.
                    mem.Position = 0;
                    if (DateBasedCalConvert)
                    {//date filtering
                        if (Calendar.EndDate.Date >= FromDate.Date && Calendar.EndDate.Date <= ToDate.Date)
                        {
                            if (ConvertFolders)
                            {
                                EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                            }
                            else
                            {
                                EwsClient.AppendMessage(SubFolder.Uri, MailMessage.Load(mem));
                            }
                        }
                    }
                    else
                    {
                        if (ConvertFolders)
                        {
                            EwsClient.AppendMessage(MailboxInfo.CalendarUri, PSTMapiMessage.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                        else
                        {
                            EwsClient.AppendMessage(SubFolder.Uri, MailMessage.Load(mem));
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (ConvProgress.Value < ConvProgress.Maximum)
                        { ConvProgress.Value++; }
                    }));
                }
                catch (Exception ex)
                {
                    if (LogEnabled)
                    {
                        using (StreamWriter outfile = new StreamWriter(LogFile, true))
                        {
                            outfile.WriteLine(DateTime.Now + StringDecoder.auj(1391273441) + Calendar.Subject + "   ItemConverted: " + emailConvertedCounter + "    " + ex.Message);
                        }
                    }
                }
                emailConvertedCounter++;
            }
            emailConvertedCounter = 0;
            this.Invoke(new MethodInvoker(delegate() { ConvProgress.Value = 0; }));
            if (PSTFolder.HasSubFolders)
            {
                foreach (FolderInfo SubPst in PSTFolder.EnumerateFolders())
                {
                    ConvertCalendarFolder(MailboxInfo, SubPst);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    #endregion Private Methods

    private void btnStart_Click(object sender, EventArgs e)
    {
        // The label shows the current state rather than the action: "Start" while the worker runs,
        // and "Pause" while it is suspended. A click flips the label, and the thread too while it
        // is alive.
        if (btnStart.Text == "Start")
        {
            // The "Start" branch pauses the worker, and the other branch resumes it. The network
            // handler sets the same label, so a click after a network drop resumes the worker that
            // the drop suspended.
            if (LogEnabled)
            {
                using (StreamWriter outfile = new StreamWriter(LogFile, true))
                {
                    outfile.WriteLine(DateTime.Now + "   Migration Process Started......        ");
                }
            }
            btnStart.Text = "Pause";
            if (mainthread != null && mainthread.IsAlive)
            {
                // Suspend stops the worker wherever it has reached, and it continues from that
                // point when resumed.
                mainthread.Suspend();
            }
        }
        else
        {
            if (LogEnabled)
            {
                using (StreamWriter outfile = new StreamWriter(LogFile, true))
                {
                    outfile.WriteLine(DateTime.Now + "   Migration Process Paused...        ");
                }
            }
            btnStart.Text = "Start";
            // Resume is valid only on a suspended thread, hence the state check.
            if (mainthread != null && (mainthread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
            {
                mainthread.Resume();
            }
        }
    }

    /// <summary>
    /// Clean up any resources being used
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Designer components are disposed only when Dispose is called from code, not from the
        // finalizer.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        // Removing the handler from the static event lets the form be collected and stops later
        // network events from reaching this form. A new delegate works for removal because
        // delegates compare equal by target and method.
        NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrationForm));
        this.lbstatus = new System.Windows.Forms.Label();
        this.btnCancel = new System.Windows.Forms.Button();
        this.ConvProgress = new System.Windows.Forms.ProgressBar();
        this.btnStart = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // lbstatus
        // 
        this.lbstatus.AutoSize = true;
        this.lbstatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lbstatus.Location = new System.Drawing.Point(14, 12);
        this.lbstatus.MaximumSize = new System.Drawing.Size(485, 38);
        this.lbstatus.MinimumSize = new System.Drawing.Size(485, 38);
        this.lbstatus.Name = "lbstatus";
        this.lbstatus.Size = new System.Drawing.Size(485, 38);
        this.lbstatus.TabIndex = 24;
        this.lbstatus.Text = "Migration Process Is Started...";
        this.lbstatus.Click += new System.EventHandler(this.lbstatus_Click);
        // 
        // btnCancel
        // 
        this.btnCancel.BackColor = System.Drawing.Color.White;
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Font = new System.Drawing.Font("Calibri", 9.75F);
        this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnCancel.Location = new System.Drawing.Point(120, 94);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(105, 31);
        this.btnCancel.TabIndex = 23;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = false;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // ConvProgress
        // 
        this.ConvProgress.Location = new System.Drawing.Point(11, 57);
        this.ConvProgress.Name = "ConvProgress";
        this.ConvProgress.Size = new System.Drawing.Size(491, 23);
        this.ConvProgress.TabIndex = 22;
        this.ConvProgress.Click += new System.EventHandler(this.ConvProgress_Click);
        // 
        // btnStart
        // 
        this.btnStart.BackColor = System.Drawing.Color.White;
        this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnStart.Font = new System.Drawing.Font("Calibri", 9.75F);
        this.btnStart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
        this.btnStart.Location = new System.Drawing.Point(311, 94);
        this.btnStart.Name = "btnStart";
        this.btnStart.Size = new System.Drawing.Size(105, 31);
        this.btnStart.TabIndex = 30;
        this.btnStart.Text = "Start";
        this.btnStart.UseVisualStyleBackColor = false;
        this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
        // 
        // MigrationForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(512, 137);
        this.Controls.Add(this.btnStart);
        this.Controls.Add(this.lbstatus);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.ConvProgress);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(528, 176);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(528, 176);
        this.Name = "MainWindow";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "DrabeVo PST to Office365 Migration Tool";
        this.Load += new System.EventHandler(this.MainWindow_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    #region Main Method
    /// <summary>
    /// Runs on the UI thread through Invoke, at the start of each record in mainthread_process.
    /// </summary>
    private void updatestatus()
    {
        lbstatus.Text = "Migration In Progress...";
    }
    /// <summary>
    /// Called through Invoke by the network handler; "Start" is the label shown while the worker
    /// runs.
    /// </summary>
    private void OnAvailable()
    {
        btnStart.Text = "Start";
    }
    /// <summary>
    /// "Pause" is the label shown while the worker is suspended, matching btnStart_Click.
    /// </summary>
    private void OnNotAvailable()
    {
        btnStart.Text = "Pause";
    }
    #endregion
}
