using System;
using MySql.Data.MySqlClient;
using POSDBSQLFront;

namespace InventoryStockCount
{
    // A vendor or vendor group record and its writes to the vendors and vendorgroup tables.
    // Plain data: the page serializes it to JSON, so it holds no connection.
    public class Vendors
    {
        public int ShopId { get; set; }
        public int VendorGroupId { get; set; }
        public string VendorGroupCode { get; set; }
        public string VendorGroupName { get; set; }
        public int VendorId { get; set; }
        public int InputBy { get; set; }
        public string VendorName { get; set; }
        public string VendorCode { get; set; }
        public string VendorFirstName { get; set; }
        public string VendorLastName { get; set; }
        public string VendorAddress1 { get; set; }
        public string VendorAddress2 { get; set; }
        public string VendorCity { get; set; }
        public int VendorProvice { get; set; }
        public string VendorZipCode { get; set; }
        public string VendorTel { get; set; }
        public string VendorMobile { get; set; }
        public string VendorFax { get; set; }
        public string VendorEmail { get; set; }
        public string VendorAdditional { get; set; }
        public int VendorTermOfPayMent { get; set; }
        public int VendorCreditDay { get; set; }
        public int DefaultTaxType { get; set; }
        public string VendorInvName { get; set; }

        // The next free vendor id: the largest + 1, 1 when there is none.
        public int GetMaxVendorId(CDBUtil dbUtil, MySqlConnection conn)
        {
            return Convert.ToInt32(Command(conn, "SELECT IFNULL(MAX(VendorID), 0) + 1 FROM vendors").ExecuteScalar());
        }

        // The largest vendor group id + 1, 0 when there is none.
        public int GetMaxVendorGroupId(CDBUtil dbUtil, MySqlConnection conn)
        {
            return Convert.ToInt32(Command(conn, "SELECT IFNULL(MAX(VendorGroupID) + 1, 0) FROM vendorgroup").ExecuteScalar());
        }

        // False when the group could not be added, e.g. its id is taken.
        public bool AddVendorGroup(CDBUtil dbUtil, MySqlConnection conn)
        {
            try
            {
                return GroupCommand(conn, "INSERT INTO vendorgroup (VendorGroupID, VendorGroupCode, VendorGroupName, ShopID) " +
                    "VALUES (@id, @code, @name, @shop)").ExecuteNonQuery() > 0;
            }
            catch (MySqlException)
            {
                return false;
            }
        }

        // False when no group has this VendorGroupId.
        public bool UpdateVendorGroup(CDBUtil dbUtil, MySqlConnection conn)
        {
            return GroupCommand(conn, "UPDATE vendorgroup SET VendorGroupCode = @code, VendorGroupName = @name, ShopID = @shop " +
                "WHERE VendorGroupID = @id").ExecuteNonQuery() > 0;
        }

        public void DeleteVendor(CDBUtil dbUtil, MySqlConnection conn, int vendorId)
        {
            Command(conn, "DELETE FROM vendors WHERE VendorID = @id", vendorId).ExecuteNonQuery();
        }

        public void DeleteVendorGroup(CDBUtil dbUtil, MySqlConnection conn, int vendorGroupId)
        {
            Command(conn, "DELETE FROM vendorgroup WHERE VendorGroupID = @id", vendorGroupId).ExecuteNonQuery();
        }

        // The group's shop id, id, code and name, found by its name when one is given, else by its id.
        public Vendors getVendorGroupShopId(MySqlConnection conn, int vendorGroupId, string vendorGroupName)
        {
            Vendors found = new Vendors();
            MySqlCommand cmd = Command(conn, "SELECT ShopID, VendorGroupID, VendorGroupCode, VendorGroupName FROM vendorgroup WHERE " +
                (string.IsNullOrEmpty(vendorGroupName) ? "VendorGroupID = @id" : "VendorGroupName = @name"), vendorGroupId);
            cmd.Parameters.AddWithValue("@name", vendorGroupName);
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    found.ShopId = reader.GetInt32(0);
                    found.VendorGroupId = reader.GetInt32(1);
                    found.VendorGroupCode = reader.GetString(2);
                    found.VendorGroupName = reader.GetString(3);
                }
            }
            return found;
        }

        // A record whose VendorInvName is the name of the shop (inventory) in shop_data.
        public Vendors getEachVendorGroup(MySqlConnection conn, int shopId)
        {
            Vendors found = new Vendors();
            found.ShopId = shopId;
            found.VendorInvName = Convert.ToString(Command(conn, "SELECT ShopName FROM shop_data WHERE ShopID = @id", shopId).ExecuteScalar());
            return found;
        }

        private MySqlCommand GroupCommand(MySqlConnection conn, string sql)
        {
            MySqlCommand cmd = Command(conn, sql, VendorGroupId);
            cmd.Parameters.AddWithValue("@code", VendorGroupCode ?? "");
            cmd.Parameters.AddWithValue("@name", VendorGroupName ?? "");
            cmd.Parameters.AddWithValue("@shop", ShopId);
            return cmd;
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, int id = 0)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@id", id);
            return cmd;
        }
    }
}
