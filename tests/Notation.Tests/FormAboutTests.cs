using System;
using System.Linq;
using Xunit;

namespace Notation.Tests
{
    public class FormAboutTests
    {
        [Fact]
        public void LoadsWithVersionAndCopyright()
        {
            using (FormAbout form = new FormAbout())
            {
                form.Show();
                Assert.Equal("Notation " + typeof(FormAbout).Assembly.GetName().Version, form.Controls.Find("lblProgramNameVersion", false).Single().Text);
                // Compared with the current year when the test runs, so the label has to end with
                // that year.
                Assert.EndsWith("Copyright " + DateTime.Now.Year, form.Controls.Find("lblCopyright", false).Single().Text);
                Assert.Equal("OK", ((System.Windows.Forms.Button)form.AcceptButton).Text);
            }
        }
    }
}
