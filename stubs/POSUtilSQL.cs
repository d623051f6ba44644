// Stand-in for the maker's MySQL utility library (POSMySQL.POSControl), not to be had here:
// only the column check the pages call, asked of the connected database's catalogue.
using System;
using MySql.Data.MySqlClient;
using POSDBSQLFront;

namespace POSMySQL.POSControl
{
    public static class POSUtilSQL
    {
        public static bool IsFieldNameExist(CDBUtil dbUtil, MySqlConnection conn, string tableName, string fieldName)
        {
            using (MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM information_schema.COLUMNS " +
                "WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table AND COLUMN_NAME = @field", conn))
            {
                cmd.Parameters.AddWithValue("@table", tableName);
                cmd.Parameters.AddWithValue("@field", fieldName);
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }
    }
}
