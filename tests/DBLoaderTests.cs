using System.IO;
using Xunit;

namespace SciFi.Tests
{
    public class DBLoaderTests
    {
        [Fact]
        public void ReadsTheCharacterTableAndReportsBadNamesAndMissingFiles()
        {
            var db = new DBLoader();
            db.OpenDB(Path.Combine(App.Folder, "default.mdb"), null);
            Assert.Equal("", db.errorcondition);
            int[] symbols = db.RetrieveIntTable(null, "TextChars", "Symbol");
            Assert.Equal(255, symbols.Length);
            Assert.Equal(65, symbols[64]);

            Assert.Empty(db.RetrieveIntTable(null, "TextChars;", "Symbol"));
            Assert.Equal("Invalid table or field name.", db.errorcondition);
            db.errorcondition = "";
            Assert.Empty(db.RetrieveIntTable(null, "NoSuchTable", "Symbol"));
            Assert.NotEqual("", db.errorcondition);

            string missing = Path.Combine(App.Folder, "missing.mdb");
            var absent = new DBLoader();
            absent.OpenDB(missing, null);
            Assert.NotEqual("", absent.errorcondition);
            Assert.False(File.Exists(missing));
            var named = new DBLoader();
            named.OpenDB(missing, "No database.");
            Assert.Equal("No database.", named.errorcondition);
        }
    }
}
