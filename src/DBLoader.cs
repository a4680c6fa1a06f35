/*
 * Reads one integer column from a DAO database: OpenDB opens the file, then RetrieveIntTable
 * selects a table's field and copies every row into an int array. Neither method lets an exception
 * escape. A failure is kept as text in errorcondition, which only a failure sets and a later
 * success never clears, so callers compare it with an empty string.
 */
using System;
using System.Text;

namespace SciFi
{
    public class DBLoader
    {
        //Ascii edit 1.1 style
        public string errorcondition;
        private DAO.Database MyDB;
        private DAO.Recordset MyRecordset;
        public DBLoader()
        {
            errorcondition = "";
        }
        /// <summary>
        /// Opens the file non-exclusive and read-only through DAO. On failure MyDB stays unset and
        /// errorcondition takes errorString, or the exception's message when errorString is null.
        /// </summary>
        public void OpenDB(string directorypath,String errorString)
        {
            try
            {
                DAO.DBEngine dbEngine = new DAO.DBEngine();
                MyDB = dbEngine.OpenDatabase(directorypath, false, true, "");
            }
            catch(Exception ex)
            {
                if (errorString == null)
                {
                    errorcondition = ex.Message;
                }
                else
                {
                    errorcondition = errorString;
                }
            }
        }
        /// <summary>
        /// Counts the rows by walking to EOF, rewinds, then reads that many values with
        /// Convert.ToInt32. Both names pass IsPlainName first because they are joined into the SQL
        /// text. On any failure, including OpenDB never having succeeded, the array built so far is
        /// returned: empty, or sized with zeros where rows went unread.
        /// </summary>
        public int[] RetrieveIntTable(string directorypath, string targtable, string targfield)
        {
            int i;
            string sqlstr;
            int[] ret = new int[0];
            i = 0;
            if ((IsPlainName(targtable) == false) || (IsPlainName(targfield) == false))
            {
                errorcondition = "Invalid table or field name.";
                return ret;
            }
            try
            {
                sqlstr = "SELECT " + targtable + "." + targfield + " FROM " + targtable;
                MyRecordset = MyDB.OpenRecordset(sqlstr);
                while(!MyRecordset.EOF)
                {
                    i = i + 1;
                    MyRecordset.MoveNext();
                }

                MyRecordset.MoveFirst();
                ret = new int[i];
                for(i = 0; i < ret.Length; i++)
                {
                    ret[i] = System.Convert.ToInt32(MyRecordset.Fields[targfield].Value);
                    MyRecordset.MoveNext();
                }
                MyRecordset.Close();
            }
            catch (Exception ex)
            {
                errorcondition = ex.Message;
            }
            return ret;
        }
        private static bool IsPlainName(string name)
        {
            //Table and field names may only hold letters, digits and underscores
            if (string.IsNullOrEmpty(name)) return false;
            foreach (char ch in name)
            {
                if ((char.IsLetterOrDigit(ch) == false) && (ch != '_')) return false;
            }
            return true;
        }
    }
}
