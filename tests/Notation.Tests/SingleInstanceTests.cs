/*
 * Checks that only one instance may hold the lock: a second Start is refused, ShowFirstInstance
 * reveals the first hidden form, and after Stop, Start succeeds again.
 */
using Xunit;

namespace Notation.Tests
{
    public class SingleInstanceTests : TestFolder
    {
        [Fact]
        public void SecondStartIsRefusedAndShowsTheHiddenFirstWindow()
        {
            Assert.True(SingleInstance.Start());
            try
            {
                Assert.False(SingleInstance.Start());
                using (MainForm form = new MainForm(false))
                {
                    form.Show();
                    // Built with false, the form stays hidden after Show.
                    Assert.False(form.Visible);
                    SingleInstance.ShowFirstInstance();
                    WaitFor(() => form.Visible);
                }
            }
            finally
            {
                SingleInstance.Stop();
            }
            Assert.True(SingleInstance.Start());
            SingleInstance.Stop();
        }
    }
}
