/*
 * Main window that lists the notes on disk, shows the selected note in an editor and writes each
 * edit to disk at once. A SimplenoteSync starts once the window handle exists and reports cloud
 * changes through NewData on its worker thread. The form marshals each change with Invoke, saves
 * it to disk and reloads the list. While the form itself changes the list box or editor, the
 * updating flag is set so their change handlers neither save nor reload. The window can start
 * hidden and is shown when SingleInstance reports another launch.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Notation.DataAccess;
using Notation.Localization;

namespace Notation
{
	public class MainForm : FormBase
	{
		/// <summary>
		/// False keeps the window hidden; it becomes true when a show is requested.
		/// </summary>
		private bool showWindow;
		/// <summary>
		/// True while the form fills the list or editor itself; the change handlers then return at
		/// once.
		/// </summary>
		private bool updating;
		private DiskPersistence diskPersistence = new DiskPersistence();
		private SimplenoteSync simplenoteSync = new SimplenoteSync();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.FlowLayoutPanel panelButtons;
		private System.Windows.Forms.Button btnNewNote;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAbout;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.ListBox listNotes;
		private Notation.Controls.TextBox txtNote;
		private System.Windows.Forms.Label lblStatus;

		/// <summary>
		/// With showWindow false the window stays hidden until SingleInstance asks for it.
		/// </summary>
		public MainForm(bool showWindow)
		{
			this.showWindow = showWindow;
			InitializeComponent();
			btnNewNote.Text = CommonResource.NewNoteTitle;
			simplenoteSync.NewData += new EventHandler<SimplenoteSyncEventArgs>(simplenoteSync_NewData);
			SingleInstance.ShowRequested += new EventHandler(SingleInstance_ShowRequested);
			// The notes load before the handle exists; the sync starts only in OnHandleCreated.
			LoadNotes();
		}

		protected override void SetVisibleCore(bool value)
		{
			// A hidden window still gets its handle, so the sync's events can be marshalled to it.
			if (!showWindow && !IsHandleCreated)
			{
				CreateHandle();
			}
			// The window is visible only when the caller asks for it and showWindow allows it.
			base.SetVisibleCore(showWindow && value);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Starting here ensures a handle exists for the first NewData to be invoked on.
			simplenoteSync.Start();
		}

		private void SingleInstance_ShowRequested(object sender, EventArgs e)
		{
			Invoke((MethodInvoker)delegate
			{
				// This is set before Show, because SetVisibleCore would otherwise keep the window
				// hidden.
				showWindow = true;
				Show();
				if (WindowState == FormWindowState.Minimized)
				{
					WindowState = FormWindowState.Normal;
				}
				Activate();
			});
		}

		private void simplenoteSync_NewData(object sender, SimplenoteSyncEventArgs e)
		{
			// Raised on the sync's worker thread, which reads the disk again right after the event:
			// Invoke returns only when the note is written.
			Invoke((MethodInvoker)delegate { SaveSyncedNote(e); });
		}

		private void SaveSyncedNote(SimplenoteSyncEventArgs e)
		{
			// The status is empty on success, the server-connection text with the message for a
			// WebException, and the bare message for any other error.
			lblStatus.Text = e.Error == null ? string.Empty : e.Error is WebException ? string.Format(CommonResource.ServerConnectionError, e.Error.Message) : e.Error.Message;
			if (e.NewNote != null)
			{
				// A note from the cloud is synced, so it is never sent again as new.
				e.NewNote.IsSynced = true;
				if (e.OldNote != null)
				{
					// The incoming note takes over the file of the local note it replaces.
					e.NewNote.FileName = e.OldNote.FileName;
					diskPersistence.Update(e.NewNote);
				}
				else
				{
					diskPersistence.Insert(e.NewNote);
				}
			}
			else if (e.OldNote != null)
			{
				// Deleted online.
				diskPersistence.Delete(e.OldNote);
			}
			// An error carries no notes, and after a disk error a new read would empty the list.
			if (e.Error == null)
			{
				LoadNotes();
			}
		}

		private void LoadNotes()
		{
			// Across the reload the old selection is found again by file name, not by object.
			Note selected = listNotes.SelectedItem as Note;
			updating = true;
			listNotes.BeginUpdate();
			listNotes.Items.Clear();
			foreach (Note note in diskPersistence.GetAll())
			{
				// Notes flagged as deleted stay on disk so the sync can send them, but they are
				// left out of the list.
				if (note.Deleted != true)
				{
					listNotes.Items.Add(note);
					if (selected != null && Path.GetFileName(note.FileName) == Path.GetFileName(selected.FileName))
					{
						listNotes.SelectedItem = note;
					}
				}
			}
			listNotes.EndUpdate();
			updating = false;
			// If no note matched, nothing is selected, and ShowSelectedNote empties and disables
			// the editor.
			ShowSelectedNote();
		}

		private void ShowSelectedNote()
		{
			Note note = listNotes.SelectedItem as Note;
			string content = note == null || note.Content == null ? string.Empty : note.Content;
			txtNote.Enabled = note != null;
			btnDelete.Enabled = note != null;
			// Text is set only when it differs, so a reload during typing does not reset the
			// caret.
			if (txtNote.Text != content)
			{
				updating = true;
				txtNote.Text = content;
				updating = false;
			}
		}

		private void listNotes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				ShowSelectedNote();
			}
		}

		private void listNotes_Format(object sender, ListControlConvertEventArgs e)
		{
			string content = ((Note)e.ListItem).Content;
			// Only the first line is shown: "Milk\r\nEggs" appears as "Milk", and empty or null
			// content appears as the new-note title.
			e.Value = string.IsNullOrEmpty(content) ? CommonResource.NewNoteTitle : content.Split('\n')[0].TrimEnd('\r');
		}

		private void txtNote_TextChanged(object sender, EventArgs e)
		{
			Note note = listNotes.SelectedItem as Note;
			if (updating || note == null)
			{
				return;
			}
			note.Content = txtNote.Text;
			note.Modified = DateTime.Now;
			// One version more, as MaskAsDeleted does, so that the sync sees a newer local note.
			note.Version = note.Version + 1;
			diskPersistence.Update(note);
			updating = true;
			// Putting the item back at its index makes the list box format it again, so its title
			// follows the first line. The updating flag keeps the selection handler out meanwhile.
			listNotes.Items[listNotes.SelectedIndex] = note;
			updating = false;
		}

		private void btnNewNote_Click(object sender, EventArgs e)
		{
			Note note = new Note();
			note.Created = DateTime.Now;
			note.Modified = note.Created;
			// Marked unsynced so that DeleteNote removes its file outright. The note goes to the
			// top of the list without a reload.
			note.IsSynced = false;
			diskPersistence.Insert(note);
			listNotes.Items.Insert(0, note);
			listNotes.SelectedItem = note;
			ShowSelectedNote();
			txtNote.Focus();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			Note note = listNotes.SelectedItem as Note;
			if (note != null && MessageBox.Show(this, CommonResource.ConfirmToDeleteNoteDialogText, CommonResource.ConfirmToDeleteNoteDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				DeleteNote(note);
			}
		}

		/// <summary>
		/// A note that was never synced is removed; a synced one is flagged, so the sync sends it.
		/// </summary>
		internal void DeleteNote(Note note)
		{
			if (note.IsSynced)
			{
				diskPersistence.MaskAsDeleted(note);
			}
			else
			{
				diskPersistence.Delete(note);
			}
			// The list is reloaded, so a flagged note leaves the list as well.
			LoadNotes();
		}

		private void btnAbout_Click(object sender, EventArgs e)
		{
			using (FormAbout formAbout = new FormAbout())
			{
				formAbout.ShowDialog(this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// This removes the form from the static event, so SingleInstance keeps no
				// reference to the disposed form.
				SingleInstance.ShowRequested -= new EventHandler(SingleInstance_ShowRequested);
				simplenoteSync.Stop();
				simplenoteSync.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The fill-docked split container is added before the status label and button panel, so
		/// those bars take their edges first and the split gets the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.btnNewNote = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAbout = new System.Windows.Forms.Button();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.listNotes = new System.Windows.Forms.ListBox();
			this.txtNote = new Notation.Controls.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.panelButtons.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.AutoSize = true;
			this.panelButtons.Controls.Add(this.btnNewNote);
			this.panelButtons.Controls.Add(this.btnDelete);
			this.panelButtons.Controls.Add(this.btnAbout);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelButtons.Name = "panelButtons";
			// 
			// btnNewNote
			// 
			this.btnNewNote.AutoSize = true;
			this.btnNewNote.Name = "btnNewNote";
			this.btnNewNote.TabIndex = 0;
			this.btnNewNote.Click += new System.EventHandler(this.btnNewNote_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.AutoSize = true;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.TabIndex = 1;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAbout
			// 
			this.btnAbout.AutoSize = true;
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.TabIndex = 2;
			this.btnAbout.Text = "About";
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.listNotes);
			this.splitContainer.Panel2.Controls.Add(this.txtNote);
			this.splitContainer.Size = new System.Drawing.Size(784, 500);
			this.splitContainer.SplitterDistance = 250;
			this.splitContainer.TabIndex = 1;
			// 
			// listNotes
			// 
			this.listNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listNotes.FormattingEnabled = true;
			this.listNotes.IntegralHeight = false;
			this.listNotes.Name = "listNotes";
			this.listNotes.TabIndex = 0;
			this.listNotes.SelectedIndexChanged += new System.EventHandler(this.listNotes_SelectedIndexChanged);
			this.listNotes.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.listNotes_Format);
			// 
			// txtNote
			// 
			this.txtNote.AcceptsTab = true;
			this.txtNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.TabIndex = 0;
			this.txtNote.TextChanged += new System.EventHandler(this.txtNote_TextChanged);
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblStatus.Name = "lblStatus";
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.panelButtons);
			this.Name = "MainForm";
			this.Text = "Notation";
			this.panelButtons.ResumeLayout(false);
			this.panelButtons.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
