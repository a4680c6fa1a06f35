// Stand-in for DAO, Microsoft's COM library for the Jet/Access engine, which runs on Windows
// alone. It keeps a database as an SQLite file and runs the SQL through Mono.Data.Sqlite. Only the
// members that SciFi's DBLoader calls are here.
using System.Data;
using Mono.Data.Sqlite;

namespace DAO
{
    public class DBEngine
    {
        /// <summary>
        /// A file that does not exist is an error, not a new database.
        /// </summary>
        public Database OpenDatabase(string name, bool exclusive, bool readOnly, string connect)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = name;
            builder.FailIfMissing = true;
            builder.ReadOnly = readOnly;
            SqliteConnection connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            return new Database(connection);
        }
    }

    public class Database
    {
        private readonly SqliteConnection connection;

        internal Database(SqliteConnection connection)
        {
            this.connection = connection;
        }

        public Recordset OpenRecordset(string sql)
        {
            DataTable rows = new DataTable();
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                rows.Load(reader);
            }
            return new Recordset(rows);
        }
    }

    /// <summary>
    /// A cursor over the rows that the query returned.
    /// </summary>
    public class Recordset
    {
        private readonly DataTable rows;
        private int position;

        internal Recordset(DataTable rows)
        {
            this.rows = rows;
        }

        public bool EOF
        {
            get { return position >= rows.Rows.Count; }
        }

        public Fields Fields
        {
            get { return new Fields(rows.Rows[position]); }
        }

        public void MoveNext()
        {
            position++;
        }

        public void MoveFirst()
        {
            position = 0;
        }

        public void Close()
        {
            rows.Dispose();
        }
    }

    public class Fields
    {
        private readonly DataRow row;

        internal Fields(DataRow row)
        {
            this.row = row;
        }

        public Field this[string name]
        {
            get { return new Field(row[name]); }
        }
    }

    public class Field
    {
        public readonly object Value;

        internal Field(object value)
        {
            Value = value;
        }
    }
}
