/*
 * Gives every test an empty notes folder under one temporary config root, and a wait that keeps
 * Windows Forms messages flowing; parallel runs are off because tests share that folder and global
 * settings.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Notation.Tests
{
    /// <summary>
    /// Points the notes folder at a new empty folder for each test, and pumps the UI thread.
    /// </summary>
    public abstract class TestFolder
    {
        private static readonly string Config = Path.Combine(Path.GetTempPath(), "notation-tests-" + Guid.NewGuid().ToString("N"));

        protected TestFolder()
        {
            // The notes path comes from ApplicationData, which on Unix follows XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
            string notesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Notation", "Notes");
            if (Directory.Exists(notesPath))
            {
                Directory.Delete(notesPath, true);
            }
        }

        /// <summary>
        /// Polls every 20 ms, pumping messages so the form's UI-thread work runs, and fails with
        /// "timed out" after 20 seconds.
        /// </summary>
        protected static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
