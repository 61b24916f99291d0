/*
 * Runs the main form against a local Simperium server, with a second cloud client and a direct
 * disk store standing in for another device and the local files. The constructor starts the server
 * on a free loopback port and points the global settings at it before that client connects. The
 * tests cover two-way sync, the 412 path and errors in the status line.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Notation.DataAccess;
using Notation.Localization;
using Notation.Properties;
using Xunit;

namespace Notation.Tests
{
    public class SyncTests : TestFolder, IDisposable
    {
        private readonly SimperiumServer.SimperiumServer server;
        private readonly CloudPersistence otherClient = new CloudPersistence();
        private readonly DiskPersistence disk;

        public SyncTests()
        {
            disk = new DiskPersistence();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            // Port 0 lets the system pick a free port, and the listener is stopped so the server
            // can bind that port.
            string url = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)free.LocalEndpoint).Port);
            free.Stop();
            // Two notes a page, so the index of three or more notes comes in several pages.
            server = new SimperiumServer.SimperiumServer(url, 2);
            server.Start();
            Settings.Default.SimperiumAuthUrl = url + "1/";
            Settings.Default.SimperiumApiUrl = url + "1/";
            Settings.Default.SimperiumAppId = "notation";
            Settings.Default.SimplenoteUser = "me";
            Settings.Default.SimplenotePassword = "secret";
            // Connect comes after the settings, since the client reads the server address and
            // login from them.
            otherClient.Connect();
        }

        public void Dispose()
        {
            server.Stop();
        }

        private Note NewNote(string content)
        {
            return new Note { Content = content, Created = DateTime.Now, Modified = DateTime.Now };
        }

        private static string[] Listed(MainForm form)
        {
            // Sorted, so the checks don't depend on the list's order.
            return ((ListBox)form.Controls.Find("listNotes", true).Single()).Items.Cast<Note>().Select(n => n.Content).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void SyncsBothWaysThroughTheMainForm()
        {
            // Three notes exceed the page size of two, so the form has to read more than one index
            // page.
            Note[] online = new[] { "a", "b", "c" }.Select(c => otherClient.Insert(NewNote(c))).ToArray();
            disk.Insert(NewNote("offline"));

            using (MainForm form = new MainForm(false))
            {
                form.Show();
                // Also waits for every disk note to be marked synced, so the upload of the offline
                // note has finished.
                WaitFor(() => Listed(form).SequenceEqual(new[] { "a", "b", "c", "offline" }) && disk.GetAll().All(n => n.IsSynced));
                Note uploaded = disk.GetAll().Single(n => n.Content == "offline");
                Assert.Equal("offline", otherClient.GetNote(uploaded.Id).Content);

                online[0].Content = "a, edited online";
                otherClient.Update(online[0]);
                otherClient.DeletePermanently(online[1]);
                WaitFor(() => Listed(form).SequenceEqual(new[] { "a, edited online", "c", "offline" }));

                ListBox list = (ListBox)form.Controls.Find("listNotes", true).Single();
                // Selecting c first makes the text box edit that note, and the sync then uploads
                // the new text.
                list.SelectedIndex = list.Items.Cast<Note>().ToList().FindIndex(n => n.Content == "c");
                form.Controls.Find("txtNote", true).Single().Text = "c, edited here";
                WaitFor(() => otherClient.GetNote(online[2].Id).Content == "c, edited here");

                // The server keeps the note but marks it deleted, as the other client still reads
                // it with Deleted set.
                form.DeleteNote(list.Items.Cast<Note>().Single(n => n.Id == uploaded.Id));
                WaitFor(() => otherClient.GetNote(uploaded.Id).Deleted == true);
                Assert.Equal(new[] { "a, edited online", "c, edited here" }, Listed(form));
            }
        }

        [Fact]
        public void UnchangedNoteRefusedWith412TakesTheCloudVersion()
        {
            // Sent as the disk keeps it, so the sync's upload of it would change nothing.
            Note local = disk.GetByFileName(disk.Insert(NewNote("same")).FileName);
            local.Id = otherClient.Insert(local).Id;
            local.IsSynced = true;
            // The cloud note is at version 1, so version 5 is refused with 412; because the
            // content matches, the sync takes the cloud note, bringing the disk version back to 1
            // and leaving the cloud one at 1.
            local.Version = 5;
            disk.Update(local);

            using (MainForm form = new MainForm(false))
            {
                form.Show();
                WaitFor(() => disk.GetAll().Single().Version == 1);
            }
            Assert.Equal(1, otherClient.GetNote(local.Id).Version);
        }

        [Fact]
        public void SyncErrorsShowInTheStatusLine()
        {
            // An empty password gets a 401, shown inside the connection error text while the local
            // note stays listed.
            Settings.Default.SimplenotePassword = string.Empty;
            disk.Insert(NewNote("kept"));
            using (MainForm form = new MainForm(true))
            {
                form.Show();
                Control status = form.Controls.Find("lblStatus", true).Single();
                WaitFor(() => status.Text != string.Empty);
                Assert.Equal(string.Format(CommonResource.ServerConnectionError, "The remote server returned an error: (401) Unauthorized."), status.Text);
                Assert.Equal(new[] { "kept" }, Listed(form));

                // Any other error that ends a run shows too, such as an unreadable note file.
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(disk.GetAll()[0].FileName), "broken.xml"), "not xml");
                // With the password restored, the next run gets past the login and fails on the
                // broken file, and the status shows the same message that disk.GetAll throws.
                Settings.Default.SimplenotePassword = "secret";
                string unreadable = Assert.Throws<InvalidOperationException>(() => disk.GetAll()).Message;
                WaitFor(() => status.Text == unreadable);
                Assert.Equal(new[] { "kept" }, Listed(form));
            }
        }
    }
}
