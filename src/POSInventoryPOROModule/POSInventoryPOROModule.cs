/*
 * Reads one shop's vendors and vendor groups from MySQL into plain field-only objects. Each public
 * method appends rows to a list the caller passes in. On any exception it puts the message in
 * errMesg and keeps the rows already added. The three vendor lists share one joined query prefix
 * and differ only in the condition ReadVendors appends. The group list runs its own query. Every
 * query runs on the connection given to the constructor, which must already be open; a closed one
 * only yields an error message.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSDBSQLFront;

namespace POSInventoryPOROModule
{
    public class VendorFullDetail_Data
    {
        /// <summary>
        /// VendorProvinceID is filled from the VendorProvince column, and CreditDay and
        /// TermOfPayment from VendorCreditDay and VendorTermOfPayment, as ReadVendors maps them.
        /// </summary>
        public int VendorID, VendorGroupID, VendorProvinceID, DefaultTaxType, CreditDay, TermOfPayment, VendorShopID, VendorCompanyType;
        /// <summary>
        /// VendorGroupName and VendorShopName come from the joins and hold "" rather than null when
        /// the vendor's group or shop row is missing.
        /// </summary>
        public string VendorCode, VendorName, VendorGroupName, VendorFirstName, VendorLastName, VendorTelephone, VendorShopName,
            VendorAddress1, VendorAddress2, VendorCity, VendorZipCode, VendorMobile, VendorFax, VendorEMail, VendorTaxID, VendorCompanyBranchNo;
    }

    public class ListVendorGroup_Data
    {
        public int VendorGroupID, VendorShopID;
        public string VendorGroupCode, VendorGroupName;
    }

    // The inventory module's vendor and vendor group lists, read on its connection for its shop.
    public class POSInventoryPOROModule
    {
        /// <summary>
        /// The prefix ends in "AND " so that ReadVendors can append a condition and ORDER BY. The
        /// LEFT JOINs keep vendors whose group or shop row is gone, and IFNULL turns those missing
        /// names into ''. Only the vendor's own ShopID limits the rows; the group's shop is never
        /// checked.
        /// </summary>
        private const string VendorFullDetailSql =
            "SELECT v.*, IFNULL(g.VendorGroupName, '') AS GroupName, IFNULL(s.ShopName, '') AS ShopName FROM vendors v " +
            "LEFT JOIN vendorgroup g ON g.VendorGroupID = v.VendorGroupID " +
            "LEFT JOIN shop_data s ON s.ShopID = v.ShopID WHERE v.ShopID = @shop AND ";

        private readonly CDBUtil dbUtil;
        /// <summary>
        /// The class neither opens nor closes this connection. Each reader is disposed inside its
        /// using block before the method returns, so the next command on the same connection can
        /// run.
        /// </summary>
        private readonly MySqlConnection conn;
        /// <summary>
        /// shopId limits the code and name searches and the group list.
        /// Vendor_ListVendor_FullDetail uses its own argument instead.
        /// </summary>
        private readonly int staffId, shopId, langId;

        public POSInventoryPOROModule(CDBUtil dbUtil, MySqlConnection conn, int staffId, int shopId, int langId)
        {
            this.dbUtil = dbUtil;
            this.conn = conn;
            this.staffId = staffId;
            this.shopId = shopId;
            this.langId = langId;
        }

        // The vendors of one group and shop.
        public void Vendor_ListVendor_FullDetail(int vendorGroupId, int shopId, ref List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
            // Here the shop comes from the argument, not the field. For group 3 and shop 2, the
            // query ends "WHERE v.ShopID = 2 AND v.VendorGroupID = 3 ORDER BY v.VendorID".
            ReadVendors(shopId, "v.VendorGroupID = @value ORDER BY v.VendorID", vendorGroupId, vendors, ref errMesg);
        }

        // The shop's vendors whose code contains the text.
        public void Vendor_SearchVendorByCode_FullDetail(string vendorCode, ref List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
            // CONCAT wraps @value in % inside SQL, so the text matches anywhere in the code while
            // staying a parameter. An empty string matches every vendor of the shop.
            ReadVendors(shopId, "v.VendorCode LIKE CONCAT('%', @value, '%') ORDER BY v.VendorID", vendorCode, vendors, ref errMesg);
        }

        // The shop's vendors whose name contains the text.
        public void Vendor_SearchVendorByName_FullDetail(string vendorName, ref List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
            ReadVendors(shopId, "v.VendorName LIKE CONCAT('%', @value, '%') ORDER BY v.VendorID", vendorName, vendors, ref errMesg);
        }

        // The shop's vendor groups.
        public void Vendor_ListVendorGroup(ref List<ListVendorGroup_Data> groups, ref string errMesg)
        {
            try
            {
                using (MySqlCommand cmd = new MySqlCommand("SELECT VendorGroupID, VendorGroupCode, VendorGroupName, ShopID FROM vendorgroup " +
                    "WHERE ShopID = @shop ORDER BY VendorGroupID", conn))
                {
                    cmd.Parameters.AddWithValue("@shop", shopId);
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ListVendorGroup_Data group = new ListVendorGroup_Data();
                            // The positional reads follow the SELECT column order. A NULL code or
                            // name makes GetString throw, which ends the loop with the message in
                            // errMesg and keeps the earlier groups in the list.
                            group.VendorGroupID = reader.GetInt32(0);
                            group.VendorGroupCode = reader.GetString(1);
                            group.VendorGroupName = reader.GetString(2);
                            group.VendorShopID = reader.GetInt32(3);
                            groups.Add(group);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // errMesg is written only on failure. On success it keeps whatever the caller
                // passed, so a caller must clear it first to tell the two apart.
                errMesg = ex.Message;
            }
        }

        private void ReadVendors(int shopId, string condition, object value, List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
            try
            {
                // The condition is appended verbatim, which is why the callers pass fixed strings
                // and put the searched value in @value.
                using (MySqlCommand cmd = new MySqlCommand(VendorFullDetailSql + condition, conn))
                {
                    cmd.Parameters.AddWithValue("@shop", shopId);
                    // @value takes either an int group id or a search string, so one parameter
                    // serves both the equality test and the LIKE.
                    cmd.Parameters.AddWithValue("@value", value);
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            VendorFullDetail_Data vendor = new VendorFullDetail_Data();
                            // Fields are read by name from v.* plus the GroupName and ShopName
                            // aliases. Convert.ToInt32 throws on a NULL column, which stops the
                            // read, while Convert.ToString turns a NULL into "".
                            vendor.VendorID = Convert.ToInt32(reader["VendorID"]);
                            vendor.VendorGroupID = Convert.ToInt32(reader["VendorGroupID"]);
                            vendor.VendorProvinceID = Convert.ToInt32(reader["VendorProvince"]);
                            vendor.DefaultTaxType = Convert.ToInt32(reader["DefaultTaxType"]);
                            vendor.CreditDay = Convert.ToInt32(reader["VendorCreditDay"]);
                            vendor.TermOfPayment = Convert.ToInt32(reader["VendorTermOfPayment"]);
                            vendor.VendorShopID = Convert.ToInt32(reader["ShopID"]);
                            vendor.VendorCompanyType = Convert.ToInt32(reader["VendorCompanyType"]);
                            vendor.VendorCode = Convert.ToString(reader["VendorCode"]);
                            vendor.VendorName = Convert.ToString(reader["VendorName"]);
                            vendor.VendorGroupName = Convert.ToString(reader["GroupName"]);
                            vendor.VendorFirstName = Convert.ToString(reader["VendorFirstName"]);
                            vendor.VendorLastName = Convert.ToString(reader["VendorLastName"]);
                            vendor.VendorTelephone = Convert.ToString(reader["VendorTelephone"]);
                            vendor.VendorShopName = Convert.ToString(reader["ShopName"]);
                            vendor.VendorAddress1 = Convert.ToString(reader["VendorAddress1"]);
                            vendor.VendorAddress2 = Convert.ToString(reader["VendorAddress2"]);
                            vendor.VendorCity = Convert.ToString(reader["VendorCity"]);
                            vendor.VendorZipCode = Convert.ToString(reader["VendorZipCode"]);
                            vendor.VendorMobile = Convert.ToString(reader["VendorMobile"]);
                            vendor.VendorFax = Convert.ToString(reader["VendorFax"]);
                            vendor.VendorEMail = Convert.ToString(reader["VendorEmail"]);
                            vendor.VendorTaxID = Convert.ToString(reader["VendorTaxID"]);
                            vendor.VendorCompanyBranchNo = Convert.ToString(reader["VendorCompanyBranchNo"]);
                            vendors.Add(vendor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errMesg = ex.Message;
            }
        }
    }
}
