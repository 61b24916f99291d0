using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Notation.Controls {
    // Adiciona suporte no texto box para ctrl + backspace e ctrl + a
    public class TextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Finds the text to delete before the caret: a trailing line break, a run of symbols or
        /// one word, plus any spaces after it. Lazy quantifiers with the end anchor make the match
        /// start as late as possible.
        /// </summary>
        private Regex regExWholeWord = new Regex(@"(\r\n|[^A-Za-z0-9_\r\n]+?|\w+?) *$", RegexOptions.Compiled);
        private float defaultFontSize = Single.NaN;
        private string cueText = string.Empty;

        public string CueText
        {
            get
            {
                return cueText;
            }
            set
            {
                cueText = value;
                SetCueText(cueText);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Keeps only the first font size seen; later font changes leave it alone.
            if (Single.IsNaN(defaultFontSize))
                defaultFontSize = Font.Size;

            base.OnFontChanged(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // A recreated handle has lost the cue banner, so a set CueText is sent again.
            if (!string.IsNullOrEmpty(cueText))
                SetCueText(cueText);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+Back and Ctrl+A are handled here and return true so the base control never sees
            // them.
            if (keyData == (Keys.Back | Keys.Control))
            {
                // Searches only the text before the caret; with no match the key is still
                // consumed, so no stray character is typed.
                Match match = regExWholeWord.Match(Text, 0, SelectionStart);
                if (match.Success)
                {
                    Select(match.Index, match.Length);
                    SelectedText = string.Empty;
                }
                return true;
            }

            if (keyData == (Keys.A | Keys.Control))
            {
                SelectAll();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Apply or remove a cue text in this control.
        // Routine calls Win32 API EM_SETCUEBANNER = 0x1501 (User Guide: msdn.microsoft.com/library/bb761639(VS.85).aspx)
        //
        // Parameters:
        //			<cueText> : a string to be displayed as a color prompt inside the control where no user text has been entered;
        //						in none specified, any existent cue text will be removed from the control, otherwise will be replaced.
        private void SetCueText(string cueText)
        {
            // Reading Handle creates the window handle if needed, so setting CueText also forces
            // handle creation.
            NativeConstants.SendMessage(this.Handle,NativeConstants.EM_SETCUEBANNER, IntPtr.Zero, cueText);
        }
    }
}
