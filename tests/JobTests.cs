using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SciFi.Tests
{
    public class JobTests
    {
        [Fact]
        public void StartBuildsToolbarFromDatabaseAndShowsTitle()
        {
            using (var app = new App())
            {
                Assert.Equal(22, app.Control<GroupBox>("groupBox1").Controls.Count);
                Assert.Equal(255, app.Control<GroupBox>("groupBox2").Controls.Count);
                string chars = (string)app.Get("chars");
                Assert.Equal('A', chars[65]);
                Assert.Equal('0', chars[48]);
                Assert.Equal(2, app.Form.inputmode);
                Assert.Equal("Ascii Edit 1.1", app.Get("bigtextstring"));
                Assert.Equal(100, app.Get("imagex"));
                Assert.Equal(31, app.Get("imagey"));
                Assert.Equal("100", app.Control<TextBox>("textBox1").Text);
            }
        }
    }
}
