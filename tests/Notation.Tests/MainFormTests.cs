/*
 * Drives MainForm against notes written to disk first, working through its real controls found by
 * name. It covers listing, new notes, editing and deleting an unsynced note, and then reads the
 * disk again to check the result.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Notation.DataAccess;
using Xunit;

namespace Notation.Tests
{
    public class MainFormTests : TestFolder
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ListsNotesOnDiskAndMakesEditsAndDeletesThem()
        {
            DiskPersistence disk = new DiskPersistence();
            disk.Insert(new Note { Content = "old", Created = new DateTime(2020, 1, 1), Modified = new DateTime(2020, 1, 1) });
            disk.Insert(new Note { Content = "newer", Created = new DateTime(2021, 1, 1), Modified = new DateTime(2021, 1, 1) });
            disk.Insert(new Note { Content = "gone", Deleted = true, Created = new DateTime(2022, 1, 1), Modified = new DateTime(2022, 1, 1) });

            using (MainForm form = new MainForm(true))
            {
                form.Show();
                ListBox list = Find<ListBox>(form, "listNotes");
                System.Windows.Forms.TextBox editor = Find<System.Windows.Forms.TextBox>(form, "txtNote");
                // The flagged "gone" note is not listed, and the list follows GetAll's order,
                // newest first.
                Assert.Equal(new[] { "newer", "old" }, list.Items.Cast<Note>().Select(n => n.Content));

                Find<Button>(form, "btnNewNote").PerformClick();
                editor.Text = "first";
                // Each new note goes to the top and is selected, which empties the editor.
                Find<Button>(form, "btnNewNote").PerformClick();
                Assert.Equal(string.Empty, editor.Text);
                editor.Text = "second";
                Find<Button>(form, "btnNewNote").PerformClick();

                // The list now holds the third new note, "second", "first", "newer" and "old", so
                // index 4 is the old note.
                list.SelectedIndex = 4;
                Assert.Equal("old", editor.Text);
                editor.Text = "old, edited";
                Note edited = disk.GetAll().Single(n => n.Content == "old, edited");
                Assert.Equal(DateTime.Today, edited.Modified.Date);

                // Index 1 is the note typed as "second". New notes are unsynced, so its file is
                // removed rather than flagged.
                Note unsynced = (Note)list.Items[1];
                form.DeleteNote(unsynced);
                Assert.False(File.Exists(unsynced.FileName));
                Assert.DoesNotContain(unsynced, list.Items.Cast<Note>());
            }
            // On disk the edited note leads, because it was modified last. Next comes the third
            // new note, never typed into, with null content. The flagged note is still stored.
            Assert.Equal(new[] { "old, edited", null, "first", "gone", "newer" }, new DiskPersistence().GetAll().Select(n => n.Content));
        }
    }
}
