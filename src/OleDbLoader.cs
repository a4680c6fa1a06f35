using System;
using System.Collections.Generic;

using System.Data.OleDb;
using System.Data;

namespace SciFi
{
    /// <summary>
    /// Keeps Jet connections keyed by file name; lookups use the first connection added under a
    /// name.
    /// </summary>
    public class OleDbLoader
    {
              // To keep life simple, let's *assume* all DBs are Access DBs
                private const string Provider = "Microsoft.Jet.OLEDB.4.0";   

                /// <summary>
                /// The constructor sets it; later methods only overwrite it on failure, so it keeps
                /// the latest message.
                /// </summary>
                public string errorcondition; // Empty string=no error

        private List<OleDbConnection> dbs;
        private List<string> dbsnames;



        public OleDbLoader()
        {
            bool ok = false;

             dbs = new List<OleDbConnection>();
             dbsnames = new List<string>();
             

          // Provider check only: each row's first column holds a provider name, compared exactly.
          OleDbDataReader dr = OleDbEnumerator.GetRootEnumerator();
          while (dr.Read())
          {           // Listing 1-5: Retrieving Provider Names
             if ( ((string)dr[0]) == Provider)  // This will return a name string like:
                                                // "Microsoft.Jet.OLEDB.4.0"
           {    
                ok=true;
           }
          }
          dr.Close();

          if (!ok)
          {
              errorcondition = "Could not find Provider.";
          }
          else
          {
            errorcondition = "";
          }

        }

        OleDbConnection DBbyName(string fn)
        {
            int idx = dbsnames.IndexOf(fn);
            // IndexOf returns the first match, so reopening a name keeps using its earlier entry.
            if(idx >=0)
            {
                return dbs[idx];
            }
            return null;
        }


    public bool OpenDB(string fn, string pw)
    {
        // We'll assume for now that *ALL* DBs are Access DBs
        OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder();
        csb.Provider = Provider; // We need to state what Provider we need to use
        // to use Properties like "Data Source" and "Jet OLEDB:Database Password"
        csb.DataSource = fn ?? "";
        csb["Jet OLEDB:Database Password"] = pw ?? "";
        string cs = csb.ConnectionString;
        bool success = true;
        OleDbConnection conn=null;
        try // Listing 1-4: Connecting with Error Handling
        {
            // Only parses the string; a wrong password or missing file shows up later at Open.
            conn = new OleDbConnection(cs);
        }
        catch (Exception e)
        {// An error could have many causes - but here mainly the provider
            // or password incompatibility
            errorcondition = e.Message;
            success= false;
        }
        finally
        {
            // Runs on failure too, so a failed name maps to null and later lookups report it
            // missing.
            dbs.Add(conn);
            dbsnames.Add(fn);
        }

        return success;
    }



        public string []  RetrieveStringTable(string dbname, string tablename, string columnname)
        {
            string [] strarray = null;

            OleDbConnection conn = DBbyName(dbname);
            if (conn!=null)
            {
                string sql =
                "SELECT * FROM [" + (tablename ?? "").Replace("]", "]]") + "]";

                OleDbDataAdapter da = new OleDbDataAdapter(
                    new OleDbCommand(sql, conn));

                DataSet pds = new DataSet();
                // DataSets are the C# way to store data from an SQL query/response
                // Tables can be extracted and treated as arrays.

                try // Listing P1-1: Opening a Connection (Using the Open Method) with Error Handling
                {
                    conn.Open();

                    // columnname names the DataSet table and the column read from each row.
                    da.Fill(pds, columnname);
                }
                catch (Exception e)
                {
                    errorcondition = e.Message;
                }
                finally
                {
                    // Closing before reading is fine because Fill has already copied rows into the
                    // DataSet; if Open failed there is no table and null is returned.
                    conn.Close();

                    DataTableCollection dtc = pds.Tables;
                    if (dtc.Count > 0)
                    {
                        DataTable dt = dtc[0];

                        strarray = new string[dt.Rows.Count];
                        for (int i = 0; i < dt.Rows.Count; ++i)
                        {
                            DataRow dr = dt.Rows[i];

                            // A null field becomes an empty string through DBNull.ToString.
                            strarray[i] = dr[columnname].ToString();
                        }
                    }
                }
            }
            else
            {
                errorcondition = "Couldn't find DB named " + dbname;
            }
            return strarray;
        }

        public int[] RetrieveIntTable(string dbname, string tablename, string columnname)
        {
            int[] iarray = null;

            OleDbConnection conn = DBbyName(dbname);
            if (conn != null)
            {
                string sql =
                "SELECT * FROM [" + (tablename ?? "").Replace("]", "]]") + "]";

                OleDbDataAdapter da = new OleDbDataAdapter(
                    new OleDbCommand(sql, conn));


                DataSet pds = new DataSet();
                // DataSets are the C# way to store data from an SQL query/response
                // Tables can be extracted and treated as arrays.

                try // Listing P1-1: Opening a Connection (Using the Open Method) with Error Handling
                {
                    conn.Open();

                    da.Fill(pds, columnname);

                 }
                catch (Exception e)
                {
                    errorcondition = e.Message;
                }
                finally
                {
                    conn.Close();

                    if (pds.Tables.Count > 0)
                    {
                    // Fill all the variables with DB values
                    DataTable dt = pds.Tables[0];


                    iarray = new int[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        DataRow dr = dt.Rows[i];
                        try
                        {
                            // Any value that fails to parse leaves 0: "12a", an empty field or
                            // "99999999999" all yield 0, since new int arrays start at zero.
                            iarray[i] = int.Parse(dr[columnname].ToString());
                        }
                        catch (Exception e)
                        {
                            if (e.GetType().IsAssignableFrom(typeof(System.FormatException)))
                            {
                                iarray[i] = 0;
                            }
                        }

                    }
                    }
                }
            }
            else
            {
                errorcondition = "Couldn't find DB named " + dbname;
            }
            return iarray;
        }
    }
}
