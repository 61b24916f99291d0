/*
 * Periodically synchronises locally stored notes with a cloud note service on a background thread.
 * A timer tick starts a BackgroundWorker and stops the timer. When the worker completes, the timer
 * restarts only if the object is still active, so sync runs never overlap. Each run connects,
 * pushes unsynced local notes, pages through the cloud index, reconciles versions note by note,
 * and then fetches cloud notes missing locally. Disk results are not written here: each one is
 * raised through NewData as a pair of cloud note and disk note, and an exception that ends a run
 * is raised the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Timers;
using SimperiumSharp.Objects;

namespace Notation.DataAccess
{
    public class SimplenoteSync : IDisposable
    {
        /// <summary>
        /// Stopped while a sync run is in progress and restarted from the worker's completion
        /// handler, so ticks only count idle time between runs.
        /// </summary>
        private Timer syncTimer;
        private bool disposed = false;
        private BackgroundWorker asyncWorker;
        private CloudPersistence cloudPersistence;
        private DiskPersistence diskPersistence;

        public event EventHandler<SimplenoteSyncEventArgs> NewData;

        /// <summary>
        /// Indicates whether this class is in active mode (Timer is enabled) or not.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Gets or sets the proxy server used for the connection to the cloud service.
        /// Set to null if no proxy should be used.
        /// </summary>
        public WebProxy Proxy
        {
            // The proxy is held by the cloud persistence object, not here, so it applies to every
            // later request that object makes.
            get { return cloudPersistence.Proxy; }
            set { cloudPersistence.Proxy = value; }
        }

        /// <summary>
        /// Gets or sets the time between synchronisation in milliseconds.
        /// </summary>
        public double SyncInterval
        {
            get { return this.syncTimer.Interval; }
            set { this.syncTimer.Interval = value; }
        }

        public SimplenoteSync()
        {
            diskPersistence = new DiskPersistence();
            cloudPersistence = new CloudPersistence();
            // The default interval is 3000 ms, and the timer stays idle until Start is called.
            syncTimer = new Timer(3000);
            syncTimer.Elapsed += new ElapsedEventHandler(syncTimer_Elapsed);
            asyncWorker = new BackgroundWorker();
            asyncWorker.WorkerSupportsCancellation = true;
            asyncWorker.DoWork += new DoWorkEventHandler(asyncWorker_DoWork);
            asyncWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(asyncWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Method, where all the heavy work happens. Invoked by the async ThreadWorker.
        /// </summary>
        private void asyncWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Trace.WriteLine("asyncWorker_DoWork", DateTime.Now.ToString());

            // Notes created offline are pushed before the index is fetched, so the index read next
            // already contains them.
            try
            {
                cloudPersistence.Connect();
                this.SendNewNotes();
                Index cloudNotes = this.GetAllIndex();
                this.UpdateNotes(cloudNotes);
                this.DownloadNewNotes(cloudNotes);
            }
            catch (WebException ex)
            {
                // Connection errors go out as events, and so does any other exception that ends the
                // run.
                OnNewData(new SimplenoteSyncEventArgs(ex));
                // Returning skips only the completion trace; RunWorkerCompleted still fires, so
                // the timer restarts if the object is active.
                return;
            }
            catch (Exception ex)
            {
                OnNewData(new SimplenoteSyncEventArgs(ex));
                return;
            }

            Trace.WriteLine("asyncWorker_WorkCompleted", DateTime.Now.ToString());
        }

        /// <summary>
        /// Gets all the notes from Simplenote.
        /// </summary>
        private Index GetAllIndex()
        {
            // The index is paged: a non-empty Mark means more pages follow. For example, 100 items
            // with mark "m1" and then 40 items with no mark give 140 items in total.
            Index cloudNotes = this.cloudPersistence.GetIndex();
            Trace.WriteLine("Simplenote.GetIndex(null)", DateTime.Now.ToString());
            string mark = cloudNotes.Mark;
            var items = cloudNotes.Items;
            Trace.Indent();
            Trace.WriteLine("items.Count=" + items.Count);
            Trace.Unindent();
            while (!String.IsNullOrEmpty(mark))
            {
                cloudNotes = this.cloudPersistence.GetIndex(mark);
                Trace.WriteLine("Simplenote.GetIndex(" + mark + ")", DateTime.Now.ToString());
                mark = cloudNotes.Mark;
                // Items from each page are appended to the first page's list, so that list
                // collects every page.
                items.AddRange(cloudNotes.Items);
                Trace.Indent();
                Trace.WriteLine("items.Count=" + items.Count);
                Trace.Unindent();
            }
            // The returned object is the last page, so its Mark is empty and only Items covers all
            // pages.
            cloudNotes.Items = items;
            return cloudNotes;
        }

        /// <summary>
        /// If for a new note, which was added during a offline phase, there was no synchronism, do it now.
        /// </summary>
        private void SendNewNotes()
        {
            List<Note> disknotes = this.diskPersistence.GetAll();

            for (int i = 0; i < disknotes.Count; i++)
            {
                // Only local notes never confirmed by the server are sent, and the local list
                // itself is not changed here.
                if (disknotes[i].IsSynced == false)
                {
                    Note cloudNote = this.cloudPersistence.Insert(disknotes[i]);
                    cloudNote.IsSynced = true;
                    Trace.WriteLine("Simplenote.Insert()", DateTime.Now.ToString());
                    // Harsh workaround to save syncetditems.
                    OnNewData(new SimplenoteSyncEventArgs(cloudNote, disknotes[i]));
                }
            }
        }

        /// <summary>
        /// Download all notes from the cloud service, that are not already available offline.
        /// </summary>
        /// <param name="cloudNotes"></param>
        private void DownloadNewNotes(Index cloudNotes)
        {
            List<Note> disknotes = this.diskPersistence.GetAll();

            // Every cloud id is compared with every disk id. Local notes flagged Deleted still
            // count as present, so they are not fetched again.
            for (int i = 0; i < cloudNotes.Items.Count; i++)
            {
                bool found = false;

                for (int j = 0; j < disknotes.Count; j++)
                {
                    if (cloudNotes.Items[i].Id == disknotes[j].Id)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    Note cloudNote = this.cloudPersistence.GetNote(cloudNotes.Items[i].Id);

                    // A null disk note tells the handler that this cloud note is new locally.
                    OnNewData(new SimplenoteSyncEventArgs(cloudNote, null));   
                }
            }
        }

        /// <summary>
        /// Detects local changes sends them to the server and updates other local notes based on the cloud version.
        /// </summary>
        /// <param name="cloudNotes"></param>
        private void UpdateNotes(Index cloudNotes)
        {
            List<Note> disknotes = this.diskPersistence.GetAll();

            for (int i = 0; i < disknotes.Count; i++)
            {
                bool found = false;

                for (int j = 0; j < cloudNotes.Items.Count; j++)
                {
                    // Unsynced notes never match, so they are neither updated nor treated as
                    // deleted below.
                    if (disknotes[i].IsSynced == true && disknotes[i].Id == cloudNotes.Items[j].Id)
                    {
                        found = true;

                        // A local version higher than the cloud's means a local edit. The note is
                        // sent carrying the cloud's version: for example, a local 5 against a
                        // cloud 4 is sent as 4.
                        if (disknotes[i].Version > cloudNotes.Items[j].Version)
                        {
                            Note savedNote;

                            try
                            {
                                disknotes[i].Version = cloudNotes.Items[j].Version;
                                savedNote = cloudPersistence.Update(disknotes[i]);
                                Trace.WriteLine("Simplenote.Update()", DateTime.Now.ToString());
                                OnNewData(new SimplenoteSyncEventArgs(savedNote, disknotes[i]));
                            }
                            catch (WebException webEx)
                            {
                                HttpWebResponse httpResponse = (HttpWebResponse)webEx.Response;
                                // PreconditionFailed from the server produces an event carrying
                                // the local note with the cloud version. Any other WebException is
                                // swallowed here, so the remaining notes are still processed.
                                if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.PreconditionFailed)
                                {
                                    savedNote = disknotes[i];
                                    savedNote.Version = cloudNotes.Items[j].Version;
                                    Trace.WriteLine("Disk.Update()", DateTime.Now.ToString());
                                    OnNewData(new SimplenoteSyncEventArgs(savedNote, disknotes[i]));
                                }
                            }
                        }
                        else if (disknotes[i].Version < cloudNotes.Items[j].Version)
                        {
                            Note savedNote = this.cloudPersistence.GetNote(disknotes[i].Id);
                            Trace.WriteLine("Disk.Update()", DateTime.Now.ToString());
                            OnNewData(new SimplenoteSyncEventArgs(savedNote, disknotes[i]));                         
                        }
                    }
                }
                // A synced local note that is absent from the whole cloud index is flagged Deleted
                // and raised with a null cloud note.
                if (!found && disknotes[i].IsSynced == true)
                {
                    disknotes[i].Deleted = true;
                    OnNewData(new SimplenoteSyncEventArgs(null, disknotes[i]));   
                }
            }
        }

        /// <summary>
        /// If a note was deleted locally and now the update function determined, that there is a local newer version missing, delete it permanently on the server.
        /// </summary>
        private void ClearTrash()
        {
            List<Note> disknotes = diskPersistence.GetAll();

            for (int i = 0; i < disknotes.Count; i++)
            {
                // Every disk note flagged Deleted is removed permanently on the server. Nothing in
                // this class calls this method.
                if(disknotes[i].Deleted == true)
                {
                    cloudPersistence.DeletePermanently(disknotes[i]);
                }
            }
        }

        private void asyncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If Stop ran during the sync, IsActive is false and the timer stays stopped.
            // Otherwise the next run starts one interval later.
            if (this.IsActive)
            {
                this.Start();
            }
        }

        private void syncTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Trace.WriteLine("syncTimer_Elapsed()", DateTime.Now.ToString());

            // The Elapsed event fires on thread-pool threads, so the IsBusy check keeps a second
            // tick from starting a run that overlaps the current one.
            if (!asyncWorker.IsBusy)
            {
                asyncWorker.RunWorkerAsync();
                syncTimer.Stop();
            }
        }

        #region Public Methods

        /// <summary>
        /// The first sync happens after one full interval, not immediately.
        /// </summary>
        public void Start()
        {
            this.IsActive = true;
            this.syncTimer.Start();
        }

        public void Stop()
        {
            // Clearing IsActive first stops the completion handler from restarting the timer.
            // CancelAsync only sets the worker's cancellation request flag.
            this.IsActive = false;
            this.syncTimer.Stop();

            if (this.asyncWorker.IsBusy)
            {
                this.asyncWorker.CancelAsync();
            }
        }

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    if (syncTimer != null)
                        syncTimer.Dispose();
                    if (asyncWorker != null)
                    {
                        asyncWorker.CancelAsync();
                        asyncWorker.Dispose();
                    }
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~SimplenoteSync()
        {
            // The finalizer calls the public Dispose, so it takes the same path as explicit
            // disposal, with disposing set to true.
            Dispose();
        }

        #endregion IDisposable

        #endregion Public Methods

        #region Event Handling

        protected virtual void OnNewData(SimplenoteSyncEventArgs e)
        {
            // During a sync this runs on the worker thread, so handlers that touch UI objects must
            // marshal the call themselves.
            if (NewData != null)
            {
                NewData(this, e);
            }
        }

        #endregion
    }
}
