/*
 * Carries the result of one sync step to event handlers: either a new and old note pair or an
 * exception. Each constructor sets only its own properties and leaves the rest null.
 */
using System;
using System.Net;

namespace Notation.DataAccess
{
    public class SimplenoteSyncEventArgs : EventArgs
    {
        public SimplenoteSyncEventArgs(Note newNote, Note oldNote)
        {
            this.OldNote = oldNote;
            this.NewNote = newNote;
        }
        public SimplenoteSyncEventArgs(Exception ex)
        {
            this.Error = ex;
        }
        public Note NewNote { get; set; }
        public Note OldNote { get; set; }
        public Exception Error { get; set; }
    }
}
