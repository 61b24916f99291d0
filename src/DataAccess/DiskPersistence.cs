/*
 * Stores each Note as its own XML file in a Notation\Notes folder under the user's application
 * data, reading and writing through one XmlSerializer. File opens go through two retry helpers,
 * one for reading and one for writing, which wait out short-lived IOExceptions. Insert picks a new
 * file name from the note's creation time and records it on the note. Update, Delete and
 * MaskAsDeleted then depend on that stored FileName. GetAll reads every .xml file in the folder
 * and returns them sorted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Notation.DataAccess
{
    class DiskPersistence
    {
        private XmlSerializer _serializer;
        private string pathNotes = string.Format(@"{0}\Notation\Notes", (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));

        public DiskPersistence()
        {
            _serializer = new XmlSerializer(typeof(Note));

            // The folder is created up front, and the public methods check it again so that a
            // folder removed while the program runs is recreated before use.
            CheckNotesPath();
        }

        private void CheckNotesPath()
        {
            if (!Directory.Exists(pathNotes))
                Directory.CreateDirectory(pathNotes);
        }

        private static string GetPathNameBasedOnEmail()
        {
            // Every character that appears in either invalid-character set is removed from the
            // setting, so a value such as "a/b" becomes "ab".
            string result = Properties.Settings.Default.SimplenoteUser;
            string invalidFileNameChars = new string(Path.GetInvalidFileNameChars())
                                          + new string(Path.GetInvalidPathChars());
            foreach (char c in invalidFileNameChars) result = result.Replace(c.ToString(), string.Empty);
            return result;
        }

        public List<Note> GetAll()
        {
            CheckNotesPath();

            string[] fileNames = Directory.GetFiles(pathNotes, "*.xml");
            List<Note> notes = new List<Note>();
            for (int i = 0; i < fileNames.Length; i++)
            {
                using (FileStream fileStream = GetStreamReader(fileNames[i], FileMode.Open, FileAccess.Read))
                {
                    // With CheckCharacters off, the reader does not reject characters outside the
                    // XML character range, so a note whose text holds such characters still loads.
                    XmlReaderSettings settings = new XmlReaderSettings() { CheckCharacters = false };
                    XmlReader xmlReader = XmlReader.Create(fileStream, settings);
                    Note newNote = (Note)_serializer.Deserialize(xmlReader);
                    // Setting the source path on the note lets a later Update or Delete act on
                    // this same file.
                    newNote.FileName = fileNames[i];
                    notes.Add(newNote);
                    fileStream.Close();
                }
            }
            // The order comes from Note's own comparison.
            notes.Sort();
            return notes;
        }


        public Note GetByFileName(string fileName)
        {
            Note note = null;
            using (FileStream fileStream = GetStreamReader(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlReaderSettings settings = new XmlReaderSettings() { CheckCharacters = false };
                XmlReader xmlReader = XmlReader.Create(fileStream, settings);
                note = (Note)_serializer.Deserialize(xmlReader);
                note.FileName = fileName;
                fileStream.Close();
            }
            return note;
        }

        /// <summary>
        /// The file is tried up to eleven times. Failures one to ten each sleep 50 ms, about 500 ms
        /// in all, and the eleventh rethrows the IOException.
        /// </summary>
        private FileStream GetStreamReader(string fileName, FileMode mode, FileAccess access)
        {
            FileStream stream = null;
            int tries = 0;
            while (true)
            {
                try
                {
                    stream = File.Open(fileName, mode, access);
                    break;
                }
                catch (IOException)
                {
                    if (++tries > 10)
                        throw;
                    Thread.Sleep(50);
                }
            }
            return stream;
        }

        public void Update(Note note)
        {
            CheckNotesPath();

            // The note must already have a FileName from GetAll, GetByFileName or Insert.
            using (StreamWriter sw = GetStreamWriter(note.FileName))
            {
                _serializer.Serialize(sw, note);
                sw.Close();
            }
        }

        private StreamWriter GetStreamWriter(string fileName)
        {
            StreamWriter stream = null;
            int tries = 0;
            while (true)
            {
                try
                {
                    // Overwrites the whole file as UTF-8, so every character survives a save.
                    stream = new StreamWriter(fileName, false, Encoding.UTF8);
                    break;
                }
                catch (IOException)
                {
                    if (++tries > 10)
                        throw;
                    Thread.Sleep(50);
                }
            }
            return stream;
        }

        public Note Insert(Note note)
        {
            CheckNotesPath();

            // The file is written before FileName is set, so if serialization throws, the note
            // keeps no path.
            string fileName = GetFileName(note);

            using (StreamWriter sw = GetStreamWriter(fileName))
            {
                _serializer.Serialize(sw, note);
                sw.Close();
            }

            note.FileName = fileName;

            return note;
        }

        public void Delete(Note note)
        {
            CheckNotesPath();

            // A missing file does not make File.Delete throw.
            File.Delete(note.FileName);
        }

        public void MaskAsDeleted(Note note)
        {
            note.Deleted = true;
            // Unlike Delete, the file stays on disk: it is rewritten with the flag set and the
            // version raised by one.
            note.Version = note.Version + 1;
            Update(note);
        }

        private string GetFileName(Note note)
        {
            int tries = 0;

            // Created.ToString() follows the current culture. Only ':', '/' and spaces are
            // stripped, so any other separator stays in the name.
            string fileNameBase = note.Created.ToString().Replace(":", "").Replace(@"/", "").Replace(" ", "");
            string fileName = string.Format(@"{0}\{1}{2}", pathNotes, fileNameBase, ".xml");

            // Suffixes 1, 2, 3 and so on are appended to the base until a name is free, giving
            // base.xml, then base1.xml, then base2.xml.
            while (File.Exists(fileName))
            {
                tries++;

                string fileTry = fileNameBase + tries.ToString();

                fileName = string.Format(@"{0}\{1}{2}", pathNotes, fileTry, ".xml");
            }

            return fileName;
        }
    }
}
