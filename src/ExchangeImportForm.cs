/*
 * Imports PST files into Exchange mailboxes on a background thread while this form shows progress
 * and lets the user pause, resume or cancel. Load starts the worker in CheckLicenseAndMigrate, and
 * after the license check that method runs MigrateMailboxes. MigrateMailboxes opens each record's
 * PST and, going by the calendar, contacts and default-folder flags, hands its folders to
 * MigrateContacts, MigrateCalendar or one of the MigrateFolders overloads, which recurse through
 * subfolders and write items through the shared IEWSClient. The worker changes prb, lblcurrent and
 * the button caption only through Invoke, while the Hide and Cancel buttons and the
 * network-availability handler suspend, resume or abort that same thread. When logging is on,
 * progress and per-item errors are appended to the file in outputPath, and a trial run stops each
 * folder's item loop after 20 items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using System.Net.NetworkInformation;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.Cache;
using TreeksLicensingLibrary2.EasyIntegration;
using TreeksLicensingLibrary2.EasyIntegration.Models;
using System.Diagnostics;

public sealed partial class ExchangeImportForm : Form
{
    /// <summary>
    /// License object read by CheckLicenseAndMigrate. A null MyLicense or one flagged IsDemo sends
    /// the run through the welcome dialog instead of straight into migration.
    /// </summary>
    private TLLInterface TLL = new TLLInterface(ImageResources.GetBinary(), StringDecoder.auj(1391290703), false);
    /// <summary>
    /// One entry per import job. GetKey is the path of the PST file that PersonalStorage reads, and
    /// GetValue is the mailbox identity passed to GetMailboxInfo. An entry with either part null or
    /// empty is reported and skipped.
    /// </summary>
    private List<ImportRecord> MailBoxConfigurations = new List<ImportRecord>();
    /// <summary>
    /// Number of records that have reached the end of a migration branch so far. MigrateMailboxes
    /// updates it after every record, so a caller polling GetProcessedCount sees the running total
    /// rather than only the final one.
    /// </summary>
    private int processedCount;
    /// <summary>
    /// Name of the top-level folder created, or reused, under the mailbox root when default folders
    /// are not used. MigrateMailboxes, MigrateContacts and MigrateCalendar all look it up by this
    /// name, so their output shares one parent folder.
    /// </summary>
    private string rootFolderName;
    /// <summary>
    /// Single client shared by every migration method on the worker thread. When it is null,
    /// MigrateMailboxes shows a message for each record and migrates nothing.
    /// </summary>
    private IEWSClient exchangeClient;
    /// <summary>
    /// Set in Load and then suspended, resumed or aborted from the UI thread and from the network
    /// handler. Some of those handlers test it for null and liveness before acting on it.
    /// </summary>
    private Thread workerThread;
    /// <summary>
    /// Caps every per-folder item loop at 20 and sets the progress maximum to 20.
    /// CheckLicenseAndMigrate forces it to true on the demo path, whatever the constructor was
    /// given.
    /// </summary>
    private bool isTrial;
    private bool useDefaultFolders;
    private bool calendarSelected;
    private bool contactsSelected;
    /// <summary>
    /// Read only by the MigrateFolders overload that takes a parent folder. For calendar-class
    /// folders it sends items to the mailbox calendar and creates no mirrored folder.
    /// </summary>
    private bool calendarToDefault;
    private bool loggingEnabled;
    /// <summary>
    /// When set, items are kept only if a chosen date falls on or between filterFrom and filterTo.
    /// Both ends are compared by calendar date, so the time of day is ignored and the range is
    /// inclusive.
    /// </summary>
    private bool dateFilterEnabled;
    private DateTime filterFrom;
    private DateTime filterTo;
    /// <summary>
    /// Holds the log folder until the constructor turns it into a log file path. Every writer opens
    /// that path in append mode, so lines from all methods collect in one file.
    /// </summary>
    private string outputPath;
    private ExchangeFolderInfo CreatedFolder = new ExchangeFolderInfo();
    /// <summary>
    /// Accessors for the counters and paths. The migration methods go through them instead of
    /// reading the fields directly.
    /// </summary>
    public int GetProcessedCount()
    {
        return processedCount;
    }
    public void SetProcessedCount(int count)
    {
        processedCount = count;
    }
    public IEWSClient GetExchangeClient()
    {
        return exchangeClient;
    }
    public void SetExchangeClient(IEWSClient client)
    {
        exchangeClient = client;
    }
    public string GetOutputPath()
    {
        return outputPath;
    }
    public void SetOutputPath(string path) { outputPath = path; }
    /// <summary>
    /// Stores the import options and does not start any work. Migration begins only when Load
    /// starts the worker thread. The network subscription made here is a static event, and Dispose
    /// removes it.
    /// </summary>
    public ExchangeImportForm(IEWSClient client, List<ImportRecord> records, bool trial, bool defaultFolders, string folderName, bool dateFilter, DateTime dateFrom, DateTime dateTo, bool logging, string logFolder, bool calendar, bool contacts, bool calendarDefault)
    {
        InitializeComponent();
        SetExchangeClient(client);
        MailBoxConfigurations = records;
        useDefaultFolders = defaultFolders;
        rootFolderName = folderName;
        isTrial = trial;
        SetProcessedCount(0);
        calendarSelected = calendar;
        contactsSelected = contacts;
        calendarToDefault = calendarDefault;
        dateFilterEnabled = dateFilter;
        filterFrom = dateFrom;
        filterTo = dateTo;
        loggingEnabled = logging;
        SetOutputPath(logFolder);

        // The log file is created lazily by the first append. These lines only create a subfolder
        // and build the file name.
        if (loggingEnabled)
        {
            // CreateDirectory succeeds when the folder already exists, so reopening the form with
            // the same log folder does not throw.
            Directory.CreateDirectory(GetOutputPath() + StringDecoder.auj(1391281968));
            // The file name comes from the current long time string with two substrings removed,
            // plus a fixed suffix. Two runs that start in the same second would produce the same
            // name and append to the same file.
            SetOutputPath(GetOutputPath() + StringDecoder.auj(1391282139) + DateTime.Now.ToLongTimeString().Replace(StringDecoder.auj(1391291906), string.Empty).Replace(StringDecoder.auj(1391282151), string.Empty) + StringDecoder.auj(1391282175));
        }
        // The handler changes the caption through Invoke because this event can be raised off the
        // UI thread.
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
    }
    /// <summary>
    /// Starting the worker here rather than in the constructor means the window handle exists
    /// before the worker's first Invoke, which needs a handle to marshal onto.
    /// </summary>
    private void ExchangeImportForm_Load(object sender, EventArgs e)
    {
        workerThread = new Thread(CheckLicenseAndMigrate);
        workerThread.Start();
    }
    /// <summary>
    /// Pauses the worker when the network drops and resumes it when the network returns. The
    /// caption is kept in step: Resume while paused, Hide while running. This matches the caption
    /// check in btnhide_Click, so a later click does the right thing.
    /// </summary>
    private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
        if (e.IsAvailable)
        {
            this.Invoke(new MethodInvoker(ShowHideCaption));
            // Both flags are tested because a Suspend that has been requested but not yet taken
            // effect still needs a Resume.
            if ((workerThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0)
            {
                workerThread.Resume();
            }
            if (loggingEnabled)
            {
                StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                writer.WriteLine(DateTime.Now + StringDecoder.auj(1391282058));
                writer.Dispose();
            }
        }
        else
        {
            // The caption is switched before the thread is suspended. A click on the button during
            // the outage then takes the resume branch of btnhide_Click.
            this.Invoke(new MethodInvoker(ShowResumeCaption));
            if ((workerThread != null) && workerThread.IsAlive)
            {
                workerThread.Suspend();
            }

            if (loggingEnabled)
            {
                StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                writer.WriteLine(DateTime.Now + StringDecoder.auj(1391281743));
                writer.Dispose();
            }

            // The message box is shown on the thread that raised the event, after the worker has
            // already been told to suspend.
            MessageBox.Show(StringDecoder.auj(1391281666), StringDecoder.auj(1391281898), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);


        }
    }

    private void btnstop_Click(object sender, EventArgs e)
    {
        // Cancel stops the worker whenever it is alive. A paused worker is resumed first, as Abort
        // cannot stop a suspended thread.
        if ((workerThread != null) && workerThread.IsAlive)
        {
            if ((workerThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0)
            {
                workerThread.Resume();
            }

            workerThread.Abort();
            // Abort tells the caller the run was cancelled. Any counts reached before this can
            // still be read through GetProcessedCount.
            this.DialogResult = DialogResult.Abort;
            this.Close();

        }
    }

    private void btnhide_Click(object sender, EventArgs e)
    {
        // The button caption doubles as the pause flag. The caption from auj(1391287208) means
        // running, and a click pauses the worker. Any other caption means paused, and a click
        // resumes it. The caption is switched together with Suspend or Resume so the two stay in
        // step. A worker that has already ended is left alone.
        if (btnhide.Text == StringDecoder.auj(1391287208))
        {
            // The log line is written before the caption changes and before the thread is
            // suspended. The log therefore records the request even if the worker has already
            // finished.
            if (loggingEnabled)
            {
                StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                writer.WriteLine(DateTime.Now + StringDecoder.auj(1391287204));
                writer.Dispose();
            }
            btnhide.Text = StringDecoder.auj(1391286851);
            if ((workerThread != null) && workerThread.IsAlive)
            {
                workerThread.Suspend();
            }
        }
        else
        {
            if (loggingEnabled)
            {
                StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                writer.WriteLine(DateTime.Now + StringDecoder.auj(1391286878));
                writer.Dispose();
            }
            btnhide.Text = StringDecoder.auj(1391287208);
            // Resume is called only when the thread is suspended or a suspend is pending. Clicking
            // while it runs normally only changes the caption.
            if ((workerThread.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0)
            {
                workerThread.Resume();
            }
        }
    }
    /// <summary>
    /// Runs on the worker thread, so both dialogs here are shown modally from that thread. With no
    /// license or a demo license, OK plus acceptance starts a trial migration. OK without
    /// acceptance opens the activation dialog and migrates nothing. Any other result from the
    /// welcome dialog ends the thread without work. A full license migrates with the trial flag the
    /// constructor was given.
    /// </summary>
    private void CheckLicenseAndMigrate()
    {
        if ((TLL.MyLicense == null) || (TLL.MyLicense.IsDemo))
        {
            WelcomeDialog welcome = new WelcomeDialog(); // Create a new instance of the form.

            if (welcome.ShowDialog() == DialogResult.OK)
            {
                if (welcome.GetAccepted())
                {
                    isTrial = true;
                    MigrateMailboxes();
                }
                else
                {
                    // The trial flag is set even though no migration follows on this path.
                    isTrial = true;
                    ActivationForm activation = new ActivationForm();
                    activation.ShowDialog();
                }
            }
        }
        else
        {
            MigrateMailboxes();
        }


    }
    /// <summary>
    /// Processes the records in order, opening one PST at a time. A failure inside one record is
    /// shown or logged and the loop moves on to the next record. The final DialogResult reports
    /// whether any record completed.
    /// </summary>
    private void MigrateMailboxes()
    {
        if (loggingEnabled)
        {
            StreamWriter writer = new StreamWriter(GetOutputPath(), true);
            writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273342));
            writer.Dispose();
        }

        // Counts records, not items. Each record adds at most one, even when both contacts and
        // calendar are migrated for it.
        int docounter = 0;

        foreach (var record in MailBoxConfigurations)
        {
            // Key and value are both required. A record missing either is reported but does not
            // end the loop and does not count.
            if ((record.GetKey() == null) || (record.GetKey() == string.Empty))
            {
                MessageBox.Show(StringDecoder.auj(1391287646), StringDecoder.auj(1391292126), MessageBoxButtons.OK, MessageBoxIcon.Error);
                continue;
            }

            if ((record.GetValue() == null) || (record.GetValue() == string.Empty))
            {
                MessageBox.Show(StringDecoder.auj(1391287646), StringDecoder.auj(1391292126), MessageBoxButtons.OK, MessageBoxIcon.Error);
                continue;
            }


            // Exceptions from GetMailboxInfo, opening the PST or creating folders land in the
            // catches below. The per-folder methods catch their own errors, so those errors do not
            // reach here.
            try
            {

                // Each record starts with an empty progress bar and the running caption.
                this.Invoke(new MethodInvoker(() =>
                {
                    prb.Value = 0;
                    btnhide.Text = StringDecoder.auj(1391287208);
                }));

                if (GetExchangeClient() != null)
                {
                    // Mailbox info is fetched once here for the contacts and calendar branches.
                    // The default-folder and custom-root branches fetch it again at each use.
                    ExchangeMailboxInfo em = GetExchangeClient().GetMailboxInfo(record.GetValue());
                    // Opened for reading with shared read access, so another reader can keep the
                    // PST open. PersonalStorage reads the file from this stream, and the using
                    // block disposes the storage when the record is done.
                    FileStream fs = new FileStream(record.GetKey(), FileMode.Open, FileAccess.Read, FileShare.Read);
                    using (PersonalStorage pst = PersonalStorage.FromStream(fs))
                    {
                        // The branches are tried in this order. Calendar or contacts selection
                        // wins over the folder options, and only with neither selected does
                        // useDefaultFolders pick between the last two branches. MigrateContacts
                        // and MigrateCalendar still read useDefaultFolders themselves to choose
                        // their target.
                        if (calendarSelected && !contactsSelected)
                        {
                            MigrateCalendar(em, pst.GetPredefinedFolder(StandardIpmFolder.Appointments));
                            docounter++;
                        }
                        else if (contactsSelected && !calendarSelected)
                        {
                            MigrateContacts(em, pst.GetPredefinedFolder(StandardIpmFolder.Contacts));
                            docounter++;
                        }
                        else if (contactsSelected && calendarSelected)
                        {
                            // Contacts run before calendar. Each resets the progress bar to its
                            // own folder's size.
                            MigrateContacts(em, pst.GetPredefinedFolder(StandardIpmFolder.Contacts));
                            MigrateCalendar(em, pst.GetPredefinedFolder(StandardIpmFolder.Appointments));
                            docounter++;
                        }
                        else if (useDefaultFolders)
                        {
                            // Only the top-level folders of the PST are handed over here. The
                            // two-argument MigrateFolders picks a handler by display name, and the
                            // handlers recurse into subfolders themselves.
                            foreach (var folder in pst.RootFolder.EnumerateFolders())
                            {
                                MigrateFolders(GetExchangeClient().GetMailboxInfo(record.GetValue()), folder);
                            }
                            docounter++;
                        }
                        else
                        {
                            // Builds the tree rootFolderName, then a per-file subfolder, under the
                            // mailbox root. Each top-level PST folder is then mirrored beneath
                            // that subfolder.
                            ExchangeFolderInfo ExchangeRootFolder = new ExchangeFolderInfo();
                            ExchangeFolderInfo created = new ExchangeFolderInfo();
                            if (!GetExchangeClient().FolderExists(GetExchangeClient().GetMailboxInfo(record.GetValue()).RootUri, rootFolderName))
                            {
                                ExchangeRootFolder = GetExchangeClient().CreateFolder(GetExchangeClient().GetMailboxInfo(record.GetValue()).RootUri, rootFolderName);
                            }
                            else
                            {
                                // The out overload of FolderExists is used only to fetch the
                                // folder info once the folder is known to exist.
                                GetExchangeClient().FolderExists(GetExchangeClient().GetMailboxInfo(record.GetValue()).RootUri, rootFolderName, out ExchangeRootFolder);
                            }
                            // The PST file name without its extension is joined with the current
                            // UTC long date. For a key ending in archive.pst, the folder name
                            // begins with archive, so the same file imported again on the same UTC
                            // day reuses the folder found below, while a later day gets a new one.
                            string folderName = Path.GetFileNameWithoutExtension(record.GetKey()) + StringDecoder.auj(1391294902) + DateTime.UtcNow.ToLongDateString() + StringDecoder.auj(1391294541);
                            {
                                if (!GetExchangeClient().FolderExists(ExchangeRootFolder.Uri, folderName))
                                {
                                    created = GetExchangeClient().CreateFolder(ExchangeRootFolder.Uri, folderName);
                                }
                                else
                                {
                                    GetExchangeClient().FolderExists(ExchangeRootFolder.Uri, folderName, out created);
                                }
                                foreach (var folder in pst.RootFolder.EnumerateFolders())
                                {
                                    // Calls the three-argument MigrateFolders overload, which
                                    // mirrors folders under created and picks the conversion by
                                    // ContainerClass rather than by name.
                                    MigrateFolders(GetExchangeClient().GetMailboxInfo(record.GetValue()), folder, created);
                                }
                                docounter++;
                            }

                        }

                    }
                }
                else
                {
                    // DialogResult is set to None here, and the loop then continues with the next
                    // record.
                    MessageBox.Show(StringDecoder.auj(1391287784), StringDecoder.auj(1391273256) + record.GetValue(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.DialogResult = DialogResult.None;
                }

            }
            catch (WebException ex)
            {
                // Web errors are shown with their own message. Other exceptions are shown unless
                // their message equals one fixed string from StringDecoder.auj.
                MessageBox.Show(ex.Message, StringDecoder.auj(1391285793), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                if (ex.Message != StringDecoder.auj(1391286718))
                {
                    MessageBox.Show(StringDecoder.auj(1391287784), ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            // Updated inside the loop, so the count is current after every record, including
            // skipped or failed ones that left it unchanged.
            SetProcessedCount(docounter);
        }

        // OK when at least one record completed a branch, None otherwise. A run where every record
        // failed or was skipped ends with None.
        if (docounter > 0)
        {
            this.DialogResult = DialogResult.OK;
        }
        else
        {
            this.DialogResult = DialogResult.None;
        }

        if (loggingEnabled)
        {
            StreamWriter writer = new StreamWriter(GetOutputPath(), true);
            writer.WriteLine(DateTime.Now + StringDecoder.auj(1391281852));
            writer.Dispose();
        }

    }

    /// <summary>
    /// Top-level dispatcher for the default-folder mode. It uses substring matches on the display
    /// name: three names go to the contacts, calendar and tasks migrations, which write into the
    /// mailbox's built-in folders, and everything else is mirrored from the mailbox root by
    /// MigrateFirstTimeFolders.
    /// </summary>
    private void MigrateFolders(ExchangeMailboxInfo em, FolderInfo folder)
    {
        if (folder.DisplayName.Contains(StringDecoder.auj(1391294533)))
        {
            MigrateFirstTimeContacts(em, folder);
        }
        else if (folder.DisplayName.Contains(StringDecoder.auj(1391294659)))
        {
            MigrateFirstTimeCalendar(em, folder);
        }
        else if (folder.DisplayName.Contains(StringDecoder.auj(1391295320)))
        {
            MigrateFirstTimeTasks(em, folder);
        }
        else
        {
            MigrateFirstTimeFolders(em, folder, GetExchangeClient().GetFolderInfo(em.RootUri));
        }

    }

    /// <summary>
    /// Creates each PST contact as an Exchange contact and moves it into the mailbox's contacts
    /// folder, then recurses into subfolders. It never sets the progress maximum, so the bar keeps
    /// whatever maximum an earlier folder left. An exception outside the per-item try ends this
    /// folder and its subfolders without a message.
    /// </summary>
    private void MigrateFirstTimeContacts(ExchangeMailboxInfo em, FolderInfo folder)
    {
        ExchangeFolderInfo contacts = new ExchangeFolderInfo();

        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                lblcurrent.Text = StringDecoder.auj(1391286961) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            // Declared outside the loop so the catch block can still reach the contact when
            // logging an error.
            MapiContact contact = new MapiContact();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                // The label is updated before this check, so in a trial it shows the subject of
                // the first item that will not be migrated. Failed items also count toward the 20.
                // For a trial folder of 50 items, items 0 to 19 are tried and the loop stops when
                // the counter reaches 20.
                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    contact = (MapiContact)item.ToMapiMessageItem();
                    // CreateContact returns the new item's id, and MoveItem uses that id to put
                    // the contact into the mailbox's contacts folder.
                    string ContactLink = GetExchangeClient().CreateContact(contact);
                    GetExchangeClient().MoveItem(ContactLink, em.ContactsUri);
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // ProgressBar throws when Value is set above Maximum, so the increment
                        // stops at the maximum even if the folder has more items than the bar
                        // allows.
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273264) + contact.NameInfo.DisplayName + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            // The bar is emptied before subfolders are processed, so each subfolder starts
            // counting from zero.
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            // Subfolders are walked depth-first with the same mailbox, so contacts from nested
            // folders also end up in the single contacts folder.
            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateFirstTimeContacts(em, item);
                }
            }
        }
        catch (Exception ex)
        {

        }
    }
    /// <summary>
    /// Appends each PST appointment to the mailbox calendar, converted with TNEF. With date
    /// filtering on, an appointment is kept only if its end date lies in the range. The bar
    /// advances for filtered-out items too, so it tracks items examined rather than items written.
    /// </summary>
    private void MigrateFirstTimeCalendar(ExchangeMailboxInfo em, FolderInfo folder)
    {
        ExchangeFolderInfo calendar = new ExchangeFolderInfo();

        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                lblcurrent.Text = StringDecoder.auj(1391286961) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            MapiCalendar appointment = new MapiCalendar();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    if (dateFilterEnabled)
                    {
                        appointment = (MapiCalendar)item.ToMapiMessageItem();
                        // Example: with a range from 1 March to 31 March, an appointment ending 31
                        // March at 23:00 passes because only its date is compared, while one
                        // ending 1 April is skipped.
                        if ((appointment.EndDate.Date >= filterFrom.Date) && (appointment.EndDate.Date <= filterTo.Date))
                        {
                            GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                    }
                    else
                    {
                        GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273441) + appointment.Subject + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateFirstTimeCalendar(em, item);
                }
            }
        }
        catch (Exception ex)
        {

        }
    }
    /// <summary>
    /// Rebuilds each PST task as an ExchangeTask field by field and creates it in the mailbox's
    /// tasks folder. With date filtering on, the task's due date decides whether it is kept.
    /// Subfolders are processed recursively into the same tasks folder.
    /// </summary>
    private void MigrateFirstTimeTasks(ExchangeMailboxInfo em, FolderInfo folder)
    {
        ExchangeFolderInfo tasks = new ExchangeFolderInfo();

        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                lblcurrent.Text = StringDecoder.auj(1391286961) + folder.DisplayName + StringDecoder.auj(1391282043);
            }));
            MapiTask task = new MapiTask();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    task = (MapiTask)item.ToMapiMessageItem();
                    ExchangeTask exchangeTask = new ExchangeTask();
                    exchangeTask.Subject = task.Subject;
                    exchangeTask.Status = task.Status;
                    exchangeTask.StartDate = task.StartDate;
                    // PercentComplete is converted to float by way of its string form, which
                    // parses under the current culture.
                    exchangeTask.PercentComplete = float.Parse(task.PercentComplete.ToString());
                    exchangeTask.Body = task.Body;
                    exchangeTask.DueDate = task.DueDate;
                    exchangeTask.CompletionDate = task.DateCompleted;
                    foreach (var attachment in task.Attachments)
                    {
                        // Each attachment is written to the temp folder under its own file name,
                        // added to the task from that path, and the temp file is deleted right
                        // after.
                        string attachmentPath = Path.GetTempPath() + StringDecoder.auj(1391282151) + Path.GetFileName(attachment.FileName);
                        attachment.Save(attachmentPath);
                        exchangeTask.Attachments.Add(new Attachment(attachmentPath));
                        File.Delete(attachmentPath);
                    }
                    exchangeTask.ActualWork = task.ActualEffort;
                    foreach (var attendee in task.Recipients)
                    {
                        exchangeTask.Attendees.Add(attendee.EmailAddress);
                    }
                    exchangeTask.BillingInformation = task.Billing;
                    // Companies is checked for null before enumerating. Recipients and Attachments
                    // are enumerated without such a check.
                    if (task.Companies != null)
                    {
                        foreach (var company in task.Companies)
                        {
                            exchangeTask.Companies.Add(company);
                        }
                    }
                    exchangeTask.Mileage = task.Mileage;
                    exchangeTask.ReminderDate = task.ReminderTime;
                    if (dateFilterEnabled)
                    {
                        // The filter reads the due date copied onto exchangeTask, so it matches
                        // task.DueDate as read from the PST.
                        if ((exchangeTask.DueDate.Date >= filterFrom.Date) && (exchangeTask.DueDate.Date <= filterTo.Date))
                        {
                            GetExchangeClient().CreateTask(em.TasksUri, exchangeTask);
                        }
                    }
                    else
                    {
                        GetExchangeClient().CreateTask(em.TasksUri, exchangeTask);
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273362) + task.Subject + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;
            }
            LoopCounter = 0;

            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateFirstTimeTasks(em, item);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Names are matched exactly. Each well-known name below is mapped onto the mailbox's built-in
    /// folder of the matching URI instead of creating a new folder. Any other name is looked up or
    /// created under parentFolder.
    /// </summary>
    private void MigrateFirstTimeFolders(ExchangeMailboxInfo em, FolderInfo folder, ExchangeFolderInfo parentFolder)
    {
        ExchangeFolderInfo targetFolder = new ExchangeFolderInfo();
        // The name is compared exactly below, unlike the substring test in the two-argument
        // MigrateFolders. A nested folder is therefore handed to a special handler only when its
        // name is an exact match.
        string folderName = folder.DisplayName;
        if (folderName == StringDecoder.auj(1391294533))
        {
            // The three special names return at once, so no mirrored folder is created for them,
            // and their items go into the mailbox's built-in folders.
            MigrateFirstTimeContacts(em, folder);
            return;
        }
        else if (folderName == StringDecoder.auj(1391294659))
        {
            MigrateFirstTimeCalendar(em, folder);
            return;
        }
        else if (folderName == StringDecoder.auj(1391295320))
        {
            MigrateFirstTimeTasks(em, folder);
            return;
        }
        else if (folderName == StringDecoder.auj(1391290171))
        {
            // This name maps to the mailbox inbox only for a direct child of the mailbox root.
            // Deeper down, a folder of the same name is looked up or created under its parent like
            // any other.
            if (parentFolder.Uri == em.RootUri)
            {
                targetFolder = GetExchangeClient().GetFolderInfo(em.InboxUri);
            }
            else
            {
                if (!GetExchangeClient().FolderExists(parentFolder.Uri, folderName, out targetFolder))
                {
                    targetFolder = GetExchangeClient().CreateFolder(parentFolder.Uri, folderName);
                }
            }
        }
        else if (folderName == StringDecoder.auj(1391290306))
        {
            // The remaining well-known names map to built-in mailbox folders at any depth, so a
            // nested folder with one of these names also writes into the mailbox's own folder.
            targetFolder = GetExchangeClient().GetFolderInfo(em.DraftsUri);
        }
        else if (folderName == StringDecoder.auj(1391290167))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.OutboxUri);
        }
        else if (folderName == StringDecoder.auj(1391290333))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.SentItemsUri);
        }
        else if (folderName == StringDecoder.auj(1391273038))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.JunkeMailsUri);
        }
        else if (folderName == StringDecoder.auj(1391287049))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.DeletedItemsUri);
        }
        else if (folderName == StringDecoder.auj(1391294648))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.NotesUri);
        }
        else if (folderName == StringDecoder.auj(1391295243))
        {
            targetFolder = GetExchangeClient().GetFolderInfo(em.JournalUri);
        }
        else
        {
            // The plain FolderExists call decides the branch, and the out overload then fetches
            // the existing folder's info.
            if (GetExchangeClient().FolderExists(parentFolder.Uri, folderName))
            {
                GetExchangeClient().FolderExists(parentFolder.Uri, folderName, out targetFolder);
            }
            else
            {
                targetFolder = GetExchangeClient().CreateFolder(parentFolder.Uri, folderName);
            }
        }

        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                lblcurrent.Text = StringDecoder.auj(1391286961) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            try
            {
                // A folder that a branch above already mapped is kept.
                if ((targetFolder.Uri == null) && GetExchangeClient().FolderExists(parentFolder.Uri, folder.DisplayName))
                {
                    GetExchangeClient().FolderExists(parentFolder.Uri, folder.DisplayName, out targetFolder);
                }
                else if (targetFolder.Uri == null)
                {
                    targetFolder = GetExchangeClient().CreateFolder(parentFolder.Uri, folder.DisplayName);
                }
            }
            catch
            {

            }

            // Example: a 150-item folder sets the maximum to 150, while a trial run sets it to 20
            // whatever the folder holds. This matches the trial loop cap.
            this.Invoke(new MethodInvoker(() =>
            {
                if (isTrial)
                {
                    prb.Maximum = 20;
                }
                else
                {
                    prb.Maximum = folder.ContentCount;
                }
                prb.Value = 0;
                lblcurrent.Text = StringDecoder.auj(1391272629) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            // Declared outside the loop so the catch can log a subject. If conversion fails, the
            // subject logged is that of the previous message.
            MailMessage mailMessage = new MailMessage();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    mailMessage = item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                    // Filtering here uses the Date of the converted message, not a date read from
                    // the MAPI item.
                    if (dateFilterEnabled)
                    {
                        if ((mailMessage.Date.Date >= filterFrom.Date) && (mailMessage.Date.Date <= filterTo.Date))
                        {
                            GetExchangeClient().AppendMessage(targetFolder.Uri, mailMessage);
                        }
                    }
                    else
                    {
                        GetExchangeClient().AppendMessage(targetFolder.Uri, mailMessage);
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter store = new StreamWriter(GetOutputPath(), true);
                        // The log line names the source folder by the name captured at entry.
                        store.WriteLine(DateTime.Now + StringDecoder.auj(1391286334) + folderName + StringDecoder.auj(1391286466) + mailMessage.Subject + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        store.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            // Subfolders are mirrored under this folder's target. A subfolder of a folder mapped
            // to a built-in mailbox folder is therefore created beneath that built-in folder.
            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateFirstTimeFolders(em, item, targetFolder);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// This overload rebuilds the source tree under parentFolder and picks the conversion by
    /// ContainerClass. A calendar-class folder creates no target folder when calendarToDefault is
    /// set. targetFolder then stays the blank instance, and its items go to the calendar instead.
    /// </summary>
    private void MigrateFolders(ExchangeMailboxInfo em, FolderInfo folder, ExchangeFolderInfo parentFolder)
    {
        ExchangeFolderInfo targetFolder = new ExchangeFolderInfo();
        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                lblcurrent.Text = StringDecoder.auj(1391286961) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            try
            {

                // A folder is created unless it is calendar-class and calendarToDefault is set.
                // Lookup or creation errors are swallowed. Appends to the blank targetFolder then
                // fail per item and land in the log.
                if ((folder.ContainerClass != StringDecoder.auj(1391286406)) || !calendarToDefault)
                {
                    // The out overload both tests for the folder and returns its info, so one call
                    // covers the existing case.
                    if (!GetExchangeClient().FolderExists(parentFolder.Uri, folder.DisplayName, out targetFolder))
                    {
                        targetFolder = GetExchangeClient().CreateFolder(parentFolder.Uri, folder.DisplayName);
                    }
                }

            }
            catch
            {

            }

            // The maximum is set but Value is not reset here. Each folder's run still starts from
            // zero because the previous folder reset the bar when it finished.
            this.Invoke(new MethodInvoker(() =>
            {
                if (isTrial)
                {
                    prb.Maximum = 20;
                }
                else
                {
                    prb.Maximum = folder.ContentCount;
                }
                lblcurrent.Text = StringDecoder.auj(1391272629) + folder.DisplayName + StringDecoder.auj(1391282043);
            }));

            MailMessage mailMessage = new MailMessage();
            // Declared outside the loop because the calendar-to-default branch below reads the
            // appointment converted in the calendar case.
            MapiCalendar appointment = new MapiCalendar();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    // Calendar, contact, journal, note and task folders are cast to their MAPI
                    // type and saved as Msg into memory, then loaded back as a MailMessage. Any
                    // other container class is converted directly with TNEF. A cast throws when an
                    // item does not match its folder's class, and that item is then logged and
                    // skipped.
                    if (folder.ContainerClass == StringDecoder.auj(1391286406))
                    {
                        appointment = (MapiCalendar)item.ToMapiMessageItem();
                        MemoryStream memory = new MemoryStream();
                        appointment.Save(memory, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                        // Save leaves the stream positioned at its end. Rewinding to zero lets
                        // Load read the message just written instead of finding nothing.
                        memory.Position = 0;
                        mailMessage = MailMessage.Load(memory);
                    }
                    else if (folder.ContainerClass == StringDecoder.auj(1391286440))
                    {
                        MapiContact contact = (MapiContact)item.ToMapiMessageItem();
                        MemoryStream memory = new MemoryStream();
                        contact.Save(memory, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                        memory.Position = 0;
                        mailMessage = MailMessage.Load(memory);
                    }
                    else if (folder.ContainerClass == StringDecoder.auj(1391286462))
                    {
                        MapiJournal journal = (MapiJournal)item.ToMapiMessageItem();
                        MemoryStream memory = new MemoryStream();
                        journal.Save(memory);
                        memory.Position = 0;
                        mailMessage = MailMessage.Load(memory);
                    }
                    else if (folder.ContainerClass == StringDecoder.auj(1391287116))
                    {
                        MapiNote note = (MapiNote)item.ToMapiMessageItem();
                        MemoryStream memory = new MemoryStream();
                        note.Save(memory, NoteSaveFormat.Msg);
                        memory.Position = 0;
                        mailMessage = MailMessage.Load(memory);
                    }
                    else if (folder.ContainerClass == StringDecoder.auj(1391287127))
                    {
                        MapiTask task = (MapiTask)item.ToMapiMessageItem();
                        MemoryStream memory = new MemoryStream();
                        task.Save(memory, TaskSaveFormat.Msg);
                        memory.Position = 0;
                        mailMessage = MailMessage.Load(memory);
                    }
                    else
                    {
                        mailMessage = item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                    }
                    // Calendar-to-default items are filtered on the appointment EndDate and sent to
                    // em's calendar. All other items are filtered on the converted message Date and
                    // go to targetFolder.
                    if ((folder.ContainerClass == StringDecoder.auj(1391286406)) && calendarToDefault)
                    {
                        if (dateFilterEnabled)
                        {
                            if ((appointment.EndDate.Date >= filterFrom.Date) && (appointment.EndDate.Date <= filterTo.Date))
                            {
                                // Items sent to the mailbox calendar use a fresh TNEF conversion
                                // of the source item, not the Msg round trip built above.
                                GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                            }
                        }
                        else
                        {
                            GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                    }
                    else
                    {
                        if (dateFilterEnabled)
                        {
                            if ((mailMessage.Date.Date >= filterFrom.Date) && (mailMessage.Date.Date <= filterTo.Date))
                            {
                                GetExchangeClient().AppendMessage(targetFolder.Uri, mailMessage);
                            }
                        }
                        else
                        {
                            GetExchangeClient().AppendMessage(targetFolder.Uri, mailMessage);
                        }
                    }
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        // An error line holds the folder name, the subject of the last converted
                        // message, the item index and the exception message.
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391286334) + folder.DisplayName + StringDecoder.auj(1391286466) + mailMessage.Subject + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            // Recursion passes this folder's target as the next parent, so the source tree is
            // rebuilt level by level in the mailbox.
            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateFolders(em, item, targetFolder);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Copies contacts from a PST folder and its subfolders. With default folders, each contact is
    /// appended to the mailbox's contacts folder as a TNEF message. Otherwise a contacts-named
    /// folder under rootFolderName is found or created, and each contact goes there by way of a Msg
    /// round trip. Each recursive call finds the same folders again, so nested contacts are
    /// flattened into one target.
    /// </summary>
    private void MigrateContacts(ExchangeMailboxInfo em, FolderInfo folder)
    {
        ExchangeFolderInfo rootpath = new ExchangeFolderInfo();
        ExchangeFolderInfo contactpath = new ExchangeFolderInfo();

        try
        {
            int LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                if (isTrial)
                {
                    prb.Maximum = 20;
                }
                else
                {
                    prb.Maximum = folder.ContentCount;
                }
                prb.Value = 0;
                lblcurrent.Text = StringDecoder.auj(1391272629) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));


            try
            {
                // The folder name created here comes from the same StringDecoder.auj value that
                // the dispatchers match on as a contacts folder name.
                if (!useDefaultFolders)
                {
                    if (!GetExchangeClient().FolderExists(em.RootUri, rootFolderName, out rootpath))
                    {
                        rootpath = GetExchangeClient().CreateFolder(em.RootUri, rootFolderName);
                    }
                    if (!GetExchangeClient().FolderExists(rootpath.Uri, StringDecoder.auj(1391294533), out contactpath))
                    {
                        contactpath = GetExchangeClient().CreateFolder(rootpath.Uri, StringDecoder.auj(1391294533));
                    }
                }
            }
            catch { }

            MapiContact contact = new MapiContact();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {

                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);
                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    // The cast runs in both modes, so an item that is not a contact is logged and
                    // skipped even when the TNEF path would not need the cast.
                    contact = (MapiContact)item.ToMapiMessageItem();
                    if (useDefaultFolders)
                    {
                        GetExchangeClient().AppendMessage(em.ContactsUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                    }
                    else
                    {
                        MemoryStream memory = new MemoryStream();
                        contact.Save(memory, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                        // The stream is rewound so MailMessage.Load reads the contact that Save
                        // just wrote.
                        memory.Position = 0;
                        MailMessage mailMessage = MailMessage.Load(memory);
                        GetExchangeClient().AppendMessage(contactpath.Uri, mailMessage);
                    }

                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Increment(1);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273264) + contact.NameInfo.DisplayName + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateContacts(em, item);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Copies appointments from a PST folder and its subfolders, either to the mailbox calendar or
    /// to a calendar-named folder under rootFolderName. The date filter, when on, tests each
    /// appointment's end date before either target is chosen. Recursive calls find the same target
    /// folders again, so nested calendars are merged into one.
    /// </summary>
    private void MigrateCalendar(ExchangeMailboxInfo em, FolderInfo folder)
    {

        ExchangeFolderInfo rootpath = new ExchangeFolderInfo();
        ExchangeFolderInfo calendarpath = new ExchangeFolderInfo();

        try
        {
            int LoopCounter = 0;

            this.Invoke(new MethodInvoker(() =>
            {
                if (isTrial)
                {
                    prb.Maximum = 20;
                }
                else
                {
                    prb.Maximum = folder.ContentCount;
                }
                prb.Value = 0;
                lblcurrent.Text = StringDecoder.auj(1391272629) + folder.DisplayName + StringDecoder.auj(1391282043);

            }));

            try
            {
                if (!useDefaultFolders)
                {
                    if (!GetExchangeClient().FolderExists(em.RootUri, rootFolderName, out rootpath))
                    {
                        rootpath = GetExchangeClient().CreateFolder(em.RootUri, rootFolderName);
                    }
                    // The folder name created here comes from the same StringDecoder.auj value
                    // that the dispatchers match on as a calendar folder name.
                    if (!GetExchangeClient().FolderExists(rootpath.Uri, StringDecoder.auj(1391294659), out calendarpath))
                    {
                        calendarpath = GetExchangeClient().CreateFolder(rootpath.Uri, StringDecoder.auj(1391294659));
                    }
                }
            }
            catch { }


            MapiCalendar appointment = new MapiCalendar();
            foreach (MapiMessage item in folder.EnumerateMapiMessages())
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    lblcurrent.Text = StringDecoder.auj(1391273323) + folder.DisplayName + StringDecoder.auj(1391282029) + item.Subject + StringDecoder.auj(1391282043);

                }));

                if (isTrial && LoopCounter >= 20)
                {
                    break;
                }

                try
                {
                    appointment = (MapiCalendar)item.ToMapiMessageItem();
                    MemoryStream memory = new MemoryStream();
                    // The Msg copy is made for every item but is read only on the custom-folder
                    // path. The default-folder path converts the source item with TNEF instead.
                    appointment.Save(memory, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                    memory.Position = 0;
                    if (dateFilterEnabled)
                    {
                        if ((appointment.EndDate.Date >= filterFrom.Date) && (appointment.EndDate.Date <= filterTo.Date))
                        {
                            if (useDefaultFolders)
                            {
                                GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                            }
                            else
                            {
                                // Load reads from the position set just after Save, so it picks up
                                // the full Msg content.
                                GetExchangeClient().AppendMessage(calendarpath.Uri, MailMessage.Load(memory));

                            }
                        }
                    }
                    else
                    {
                        if (useDefaultFolders)
                        {
                            GetExchangeClient().AppendMessage(em.CalendarUri, item.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                        }
                        else
                        {
                            GetExchangeClient().AppendMessage(calendarpath.Uri, MailMessage.Load(memory));
                        }
                    }


                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (prb.Value < prb.Maximum)
                        {
                            prb.Value += 1;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    if (loggingEnabled)
                    {
                        StreamWriter writer = new StreamWriter(GetOutputPath(), true);
                        writer.WriteLine(DateTime.Now + StringDecoder.auj(1391273441) + appointment.Subject + StringDecoder.auj(1391286504) + LoopCounter + StringDecoder.auj(1391286519) + ex.Message);
                        writer.Dispose();
                    }
                }
                LoopCounter++;

            }
            LoopCounter = 0;
            this.Invoke(new MethodInvoker(() =>
            {
                prb.Value = 0;
            }));

            if (folder.HasSubFolders)
            {
                foreach (var item in folder.EnumerateFolders())
                {
                    MigrateCalendar(em, item);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Disposes the designer container along with the form and stops listening for network changes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // NetworkChange is a static event, so unsubscribing is what stops it from keeping this
        // form alive and calling into it after disposal. A new delegate for the same instance
        // method matches the one added in the constructor.
        NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Stays null unless designer components are added, which is why Dispose checks it before
    /// disposing.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
}
