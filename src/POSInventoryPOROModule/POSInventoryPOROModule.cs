using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSDBSQLFront;

namespace POSInventoryPOROModule
{
    public class VendorFullDetail_Data
    {
        public int VendorID, VendorGroupID, VendorProvinceID, DefaultTaxType, CreditDay, TermOfPayment, VendorShopID, VendorCompanyType;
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
        private const string VendorFullDetailSql =
            "SELECT v.*, IFNULL(g.VendorGroupName, '') AS GroupName, IFNULL(s.ShopName, '') AS ShopName FROM vendors v " +
            "LEFT JOIN vendorgroup g ON g.VendorGroupID = v.VendorGroupID " +
            "LEFT JOIN shop_data s ON s.ShopID = v.ShopID WHERE v.ShopID = @shop AND ";

        private readonly CDBUtil dbUtil;
        private readonly MySqlConnection conn;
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
            ReadVendors(shopId, "v.VendorGroupID = @value ORDER BY v.VendorID", vendorGroupId, vendors, ref errMesg);
        }

        // The shop's vendors whose code contains the text.
        public void Vendor_SearchVendorByCode_FullDetail(string vendorCode, ref List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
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
                errMesg = ex.Message;
            }
        }

        private void ReadVendors(int shopId, string condition, object value, List<VendorFullDetail_Data> vendors, ref string errMesg)
        {
            try
            {
                using (MySqlCommand cmd = new MySqlCommand(VendorFullDetailSql + condition, conn))
                {
                    cmd.Parameters.AddWithValue("@shop", shopId);
                    cmd.Parameters.AddWithValue("@value", value);
                    using (MySqlDataReader r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            VendorFullDetail_Data v = new VendorFullDetail_Data();
                            v.VendorID = Convert.ToInt32(r["VendorID"]);
                            v.VendorGroupID = Convert.ToInt32(r["VendorGroupID"]);
                            v.VendorProvinceID = Convert.ToInt32(r["VendorProvince"]);
                            v.DefaultTaxType = Convert.ToInt32(r["DefaultTaxType"]);
                            v.CreditDay = Convert.ToInt32(r["VendorCreditDay"]);
                            v.TermOfPayment = Convert.ToInt32(r["VendorTermOfPayment"]);
                            v.VendorShopID = Convert.ToInt32(r["ShopID"]);
                            v.VendorCompanyType = Convert.ToInt32(r["VendorCompanyType"]);
                            v.VendorCode = Convert.ToString(r["VendorCode"]);
                            v.VendorName = Convert.ToString(r["VendorName"]);
                            v.VendorGroupName = Convert.ToString(r["GroupName"]);
                            v.VendorFirstName = Convert.ToString(r["VendorFirstName"]);
                            v.VendorLastName = Convert.ToString(r["VendorLastName"]);
                            v.VendorTelephone = Convert.ToString(r["VendorTelephone"]);
                            v.VendorShopName = Convert.ToString(r["ShopName"]);
                            v.VendorAddress1 = Convert.ToString(r["VendorAddress1"]);
                            v.VendorAddress2 = Convert.ToString(r["VendorAddress2"]);
                            v.VendorCity = Convert.ToString(r["VendorCity"]);
                            v.VendorZipCode = Convert.ToString(r["VendorZipCode"]);
                            v.VendorMobile = Convert.ToString(r["VendorMobile"]);
                            v.VendorFax = Convert.ToString(r["VendorFax"]);
                            v.VendorEMail = Convert.ToString(r["VendorEmail"]);
                            v.VendorTaxID = Convert.ToString(r["VendorTaxID"]);
                            v.VendorCompanyBranchNo = Convert.ToString(r["VendorCompanyBranchNo"]);
                            vendors.Add(v);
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
