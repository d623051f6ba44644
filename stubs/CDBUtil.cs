// Stand-in for the maker's database helper library (POSDBSQLFront), not to be had here:
// only the members the pages call, opening real MySQL connections from web.config.
using System.Configuration;
using MySql.Data.MySqlClient;

namespace POSDBSQLFront
{
    public class CDBUtil
    {
        // Opens a connection with web.config's appSettings["DBConnectionString"].
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.AppSettings["DBConnectionString"]);
            conn.Open();
            return conn;
        }

        // Runs one statement and returns the number of rows it touched.
        public int sqlExecute(string sql, MySqlConnection conn)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
