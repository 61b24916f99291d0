using System;
using System.Drawing;
using System.Windows.Forms;

namespace Notation.Controls
{
    // A Label that looks and acts like a link: hand cursor, underlined while the mouse is over it.
    public class LinkLabel : Label
    {
        private Color regularColor = Color.Empty;

        public LinkLabel()
        {
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// ForeColor while the mouse is over the link; Color.Empty keeps the ForeColor.
        /// </summary>
        public Color HoverColor { get; set; }

        /// <summary>
        /// ForeColor while the mouse is not over the link; Color.Empty keeps the ForeColor.
        /// </summary>
        public Color RegularColor
        {
            get { return regularColor; }
            set
            {
                regularColor = value;
                SetLook(false);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetLook(true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetLook(false);
            base.OnMouseLeave(e);
        }

        private void SetLook(bool hover)
        {
            Color color = hover ? HoverColor : regularColor;
            if (!color.IsEmpty)
                ForeColor = color;
            Font = new Font(Font, hover ? Font.Style | FontStyle.Underline : Font.Style & ~FontStyle.Underline);
        }
    }
}
