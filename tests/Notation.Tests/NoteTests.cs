/*
 * Checks Note's JSON form and its round trip through DiskPersistence. It also tests the editor's
 * Ctrl+Backspace and Ctrl+A keys, which it triggers by calling ProcessCmdKey directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Notation.DataAccess;
using Xunit;

namespace Notation.Tests
{
    public class NoteTests : TestFolder
    {
        [Fact]
        public void JsonCarriesDatesAsEpochSecondsAndLeavesOutLocalFields()
        {
            // Fractional seconds are read to the millisecond: 1700000000.5 s becomes 1700000000500
            // ms.
            Note note = JsonConvert.DeserializeObject<Note>("{\"content\":\"x\",\"modificationDate\":1700000000.5,\"creationDate\":1600000000,\"tags\":[\"a\"]}");
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1700000000500), note.ModifiedOffset);
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1600000000), note.CreatedOffset);

            note.Id = "id";
            note.IsSynced = true;
            JObject json = JObject.Parse(JsonConvert.SerializeObject(note));
            Assert.Equal(1700000000.5, (double)json["modificationDate"]);
            // Id and IsSynced are set but not written; only the four API fields appear in the
            // JSON.
            Assert.Equal(new[] { "content", "tags", "modificationDate", "creationDate" }.OrderBy(n => n), json.Properties().Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void DiskKeepsEveryFieldAndCountsUpOnFileNameClash()
        {
            DiskPersistence disk = new DiskPersistence();
            DateTime created = new DateTime(2024, 5, 6, 7, 8, 9);
            Note note = new Note { Id = "abc", Version = 3, Content = "a < b & \"c\", Grüße – 日本", Tags = new List<string> { "t" }, SystemTags = new List<string> { "pinned" }, Deleted = true, IsSynced = true, Created = created, Modified = created.AddDays(1) };
            // The same note is inserted three times, and each clash adds a count before .xml:
            // "n.xml", "n1.xml", "n2.xml".
            string[] names = Enumerable.Range(0, 3).Select(i => Path.GetFileName(disk.Insert(note).FileName)).ToArray();
            Assert.Equal(new[] { "", "1", "2" }.Select(n => names[0].Replace(".xml", n + ".xml")), names);

            Note read = disk.GetByFileName(note.FileName);
            // The JSON comparison covers the API fields; the next assertion checks the local
            // fields that JSON leaves out.
            Assert.Equal(JsonConvert.SerializeObject(note), JsonConvert.SerializeObject(read));
            Assert.Equal(new object[] { "abc", 3, true, created.AddDays(1), created }, new object[] { read.Id, read.Version, read.IsSynced, read.Modified, read.Created });
        }

        /// <summary>
        /// Calls the protected ProcessCmdKey with an empty Message, so keys can be tested without a
        /// window.
        /// </summary>
        private class KeyBox : Notation.Controls.TextBox
        {
            public bool Press(Keys keys)
            {
                Message msg = new Message();
                return ProcessCmdKey(ref msg, keys);
            }
        }

        /// <summary>
        /// The | marks the caret before and after. Spaces after a word go with it, a line break is
        /// deleted on its own, " += " is deleted as one run, and at the start nothing changes.
        /// </summary>
        [Theory]
        [InlineData("one two  |", "one |")]
        [InlineData("one\r\n|two", "one|two")]
        [InlineData("a += |b", "a|b")]
        [InlineData("|one", "|one")]
        public void CtrlBackspaceDeletesTheWordBeforeTheCaret(string before, string after)
        {
            using (KeyBox box = new KeyBox { Multiline = true, Text = before.Replace("|", "") })
            {
                box.SelectionStart = before.IndexOf('|');
                // True means the key was handled, even when there is nothing to delete.
                Assert.True(box.Press(Keys.Control | Keys.Back));
                Assert.Equal(after, box.Text.Insert(box.SelectionStart, "|"));
            }
        }

        [Fact]
        public void CtrlASelectsAll()
        {
            using (KeyBox box = new KeyBox { Text = "some text" })
            {
                Assert.True(box.Press(Keys.Control | Keys.A));
                Assert.Equal("some text", box.SelectedText);
            }
        }
    }
}
