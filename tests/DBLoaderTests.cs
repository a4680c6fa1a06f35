/*
 * Checks DBLoader against the shipped default.mdb. It reads the TextChars Symbol column into an
 * int array, and reads a value above 255 from a copy of the database changed through
 * Mono.Data.Sqlite. It also checks the errorcondition text left after a bad table name, an unknown
 * table and a missing file. errorcondition stays set on the loader between calls, so the test
 * clears it by hand before the next failing call.
 */
using System.IO;
using Mono.Data.Sqlite;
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
            // Index 64 holds code 65, and the update below shows ID 1 at index 0, so the array
            // index is one below the row ID.
            Assert.Equal(65, symbols[64]);

            string wide = Path.Combine(Path.GetTempPath(), "scifi-wide.mdb");
            File.Copy(Path.Combine(App.Folder, "default.mdb"), wide, true);
            using (var connection = new SqliteConnection("Data Source=" + wide))
            using (var command = new SqliteCommand("UPDATE TextChars SET Symbol = @symbol WHERE ID = @id", connection))
            {
                // 9608 cannot fit in a byte, so reading it back whole shows the column is read as
                // a full int.
                command.Parameters.AddWithValue("@symbol", 9608);
                command.Parameters.AddWithValue("@id", 1);
                connection.Open();
                command.ExecuteNonQuery();
            }
            var wideDb = new DBLoader();
            wideDb.OpenDB(wide, null);
            Assert.Equal(9608, wideDb.RetrieveIntTable(null, "TextChars", "Symbol")[0]);
            Assert.Equal("", wideDb.errorcondition);

            // A semicolon in the table name is refused with a fixed message and an empty array.
            Assert.Empty(db.RetrieveIntTable(null, "TextChars;", "Symbol"));
            Assert.Equal("Invalid table or field name.", db.errorcondition);
            db.errorcondition = "";
            Assert.Empty(db.RetrieveIntTable(null, "NoSuchTable", "Symbol"));
            Assert.NotEqual("", db.errorcondition);

            string missing = Path.Combine(App.Folder, "missing.mdb");
            var absent = new DBLoader();
            absent.OpenDB(missing, null);
            Assert.NotEqual("", absent.errorcondition);
            // Opening a missing path must not create the file.
            Assert.False(File.Exists(missing));
            var named = new DBLoader();
            // A non-null second argument becomes the errorcondition text when the file is absent.
            named.OpenDB(missing, "No database.");
            Assert.Equal("No database.", named.errorcondition);
        }
    }
}
