/*
 * Serves vendor and vendor-group data to a client page over HTTP, acting as a data endpoint rather
 * than a rendered form. Page_Load opens one MySQL connection, copies request parameters into
 * string fields (most with defaults), builds an inventory module and then dispatches on the
 * "action" parameter. Depending on the action, it streams grid rows as XML, writes short JSON
 * replies, or saves, edits or deletes rows through the shared vendor object. Adding a vendor
 * inserts a bare row and then reuses UpdateVendor to fill its columns. The connection stays open
 * for the whole request and Page_Unload closes it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using LoggingErrorMessage;
using System.IO;
using pRoMiSeUtil;
using POSDBSQLFront;
using POSMySQL.POSControl;


public partial class Inventory_DataXML_VendorsDataXML : System.Web.UI.Page
{
    /// <summary>
    /// Built in Page_Load once staffId, shopId and langId are known, and used by both XML
    /// generators for vendor and group lookups.
    /// </summary>
    POSInventoryPOROModule.POSInventoryPOROModule posInv;
    /// <summary>
    /// Database helper passed to the vendor object, the module and the field-existence check, so
    /// they all share it with the one connection below.
    /// </summary>
    CDBUtil dbUtil = new CDBUtil();
    /// <summary>
    /// Replaced in Page_Load by the connection from EstablishConnection and closed in Page_Unload,
    /// so every query in a request runs on it.
    /// </summary>
    MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection();
    /// <summary>
    /// Single vendor object shared by all actions: Page_Load and the action cases fill its
    /// properties, and UpdateVendor reads them back to build the SQL.
    /// </summary>
    InventoryStockCount.Vendors vendor = new InventoryStockCount.Vendors();

    /// <summary>
    /// Chooses the branch of the switch in Page_Load; when it stays null, the page writes nothing.
    /// </summary>
    string action;

    /// <summary>
    /// Raw "vgrid" value, used as the group filter for "load" and as the group id for
    /// "getVendorGroupShopId".
    /// </summary>
    string vendorGroupId;
    /// <summary>
    /// Filled from the "vendercode" parameter.
    /// </summary>
    string ordering;
    string shopId;
    string txtVendorId;
    string txtVendorName;
    string txtContactName;
    string txtAddress1;
    string txtAddress2;
    string txtZipCode;
    string txtPhone;
    string txtMobile;
    string slPayType;
    /// <summary>
    /// Group id chosen on the add/edit vendor form; it defaults to "0" and becomes
    /// vendor.VendorGroupId only when a vendor is saved.
    /// </summary>
    string ddlAddEditVenderGroup;
    string txtVendorCode;
    string txtContactLastName;
    string txtAmphur;
    string ddlProvince;
    string txtFax;
    string txtEmail;
    string txtTaxID;
    string txtCompanyType;
    string txtCompanyBranchNo;
    string txtCreditExp;

    /// <summary>
    /// The next three fields hold the vendor-group form values used by addVendorGroup,
    /// editVendorGroup and delVendorGroup.
    /// </summary>
    string txtVendorGroupId;
    string txtVendorGroupCode;
    string txtVendorGroupName;

    /// <summary>
    /// Whole request pipeline: connect, read parameters, build the module, then run one action. Any
    /// exception not handled inside a case is caught by the outer catch and logged, and the
    /// response then gets no status JSON.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
        // Must come before the parameter parsing, because the module and every action case use
        // this connection.
        conn = dbUtil.EstablishConnection();

            try
            {
                // A shopId in the request takes priority over the DBShopID app setting. If parsing
                // fails, the inner catch swallows it and vendor.ShopId keeps its previous value.
                shopId = this.Request.Params.Get("shopId") != null ? this.Request.Params.Get("shopId") : ConfigurationSettings.AppSettings["DBShopID"];
                vendor.ShopId = Int32.Parse(shopId);
        }
        catch (Exception exp)
        {

        }

        if (Request.Params["action"] != null)
        {
            action = Request.Params["action"];
        }

        // vendor.VendorGroupId is set here already, so a non-numeric vgrid throws and goes to the
        // outer catch before any action runs.
        if (Request.Params["vgrid"] != null)
        {
            vendorGroupId = Request.Params["vgrid"];
            vendor.VendorGroupId = Convert.ToInt32(vendorGroupId);
        }

        if (Request.Params["vendercode"] != null)
        {
            ordering = Request.Params["vendercode"];
        }

        // A missing vendor id defaults to "0", so edit and delete then address VendorID 0.
        if (Request.Params["txtVendorId"] != null)
        {
            txtVendorId = Request.Params["txtVendorId"];
        }
        else
        {
            txtVendorId = "0";
        }

        if (Request.Params["txtVendorName"] != null)
        {
            txtVendorName = Request.Params["txtVendorName"];
        }
        else
        {
            txtVendorName = "";
        }

        if (Request.Params["txtContactName"] != null)
        {
            txtContactName = Request.Params["txtContactName"];
        }
        else
        {
            txtContactName = "";
        }

        if (Request.Params["txtAddress1"] != null)
        {
            txtAddress1 = Request.Params["txtAddress1"];
        }
        else
        {
            txtAddress1 = "";
        }

        if (Request.Params["txtAddress2"] != null)
        {
            txtAddress2 = Request.Params["txtAddress2"];
        }
        else
        {
            txtAddress2 = "";
        }

        if (Request.Params["txtZipCode"] != null)
        {
            txtZipCode = Request.Params["txtZipCode"];
        }
        else
        {
            txtZipCode = "";
        }

        if (Request.Params["txtPhone"] != null)
        {
            txtPhone = Request.Params["txtPhone"];
        }
        else
        {
            txtPhone = "";
        }

        if (Request.Params["txtMobile"] != null)
        {
            txtMobile = Request.Params["txtMobile"];
        }
        else
        {
            txtMobile = "";
        }

    

        // Credit days, payment type and group default to "0" so that the Convert.ToInt32 calls in
        // add and edit always get a numeric string when the field is absent.
        if (Request.Params["txtCreditExp"] != null)
        {
            txtCreditExp = Request.Params["txtCreditExp"];
        }
        else
        {
            txtCreditExp = "0";
        }

        if (Request.Params["slPayType"] != null)
        {
            slPayType = Request.Params["slPayType"];
        }
        else
        {
            slPayType = "0";
        }

        if (Request.Params["ddlAddEditVenderGroup"] != null)
        {
            ddlAddEditVenderGroup = Request.Params["ddlAddEditVenderGroup"];
        }
        else
        {
            ddlAddEditVenderGroup = "0";
        }

        if (Request.Params["txtVendorCode"] != null)
        {
            txtVendorCode = Request.Params["txtVendorCode"];
        }
        else
        {
            txtVendorCode = "";
        }

        if (Request.Params["txtContactLastName"] != null)
        {
            txtContactLastName = Request.Params["txtContactLastName"];
        }
        else
        {
            txtContactLastName = "";
        }

        if (Request.Params["txtAmphur"] != null)
        {
            txtAmphur = Request.Params["txtAmphur"];
        }
        else
        {
            txtAmphur = "";
        }

        // Has no default and stays null when absent; Convert.ToInt32 turns a null string into 0,
        // so the province is stored as 0.
        if (Request.Params["ddlProvince"] != null)
        {
            ddlProvince = Request.Params["ddlProvince"];
        }

        if (Request.Params["txtFax"] != null)
        {
            txtFax = Request.Params["txtFax"];
        }
        else
        {
            txtFax = "";
        }

        if (Request.Params["txtEmail"] != null)
        {
            txtEmail = Request.Params["txtEmail"];
        }
        else
        {
            txtEmail = "";
        }

        // The tax fields are read under request names that differ from the field names
        // ("txtVendorTaxID" into txtTaxID, and so on); UpdateVendor reads these fields directly.
        if (Request.Params["txtVendorTaxID"] != null)
        {
            txtTaxID = Request.Params["txtVendorTaxID"];
        }
        else
        {
            txtTaxID = "";
        }

        if (Request.Params["txtVendorCompanyBranchNo"] != null)
        {
            txtCompanyBranchNo = Request.Params["txtVendorCompanyBranchNo"];
        }
        else
        {
            txtCompanyBranchNo = "";
        }

        // Company type defaults to "0". UpdateVendor parses it with TryParse, and the XML output
        // blanks the branch number when the type is 0.
        if (Request.Params["txtVendorCompanyType"] != null)
        {
            txtCompanyType = Request.Params["txtVendorCompanyType"];
        }
        else
        {
            txtCompanyType = "0";
        }

        // Has no default; Convert.ToInt32 maps a missing value to 0 for the group add, edit and
        // delete actions.
        if (Request.Params["txtVendorGroupId"] != null)
        {
            txtVendorGroupId = Request.Params["txtVendorGroupId"];
        }

        if (Request.Params["txtVendorGroupCode"] != null)
        {
            txtVendorGroupCode = Request.Params["txtVendorGroupCode"];
        }

        if (Request.Params["txtVendorGroupName"] != null)
        {
            txtVendorGroupName = Request.Params["txtVendorGroupName"];
        }
        else
        {
            txtVendorGroupName = "";
        }

        // staffId and langId have no fallback: if either is missing, Int32.Parse throws
        // ArgumentNullException, the outer catch logs it, and no action runs.
        string staffId = Request.Params.Get("staffId");
            string langId = Request.Params.Get("langId");

            posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn 
                ,Int32.Parse(staffId), Int32.Parse(shopId), Int32.Parse(langId));


        // Only the two "getMax" cases use these holders.
        int nextId = 0;
        int nextGroupId = 0;

        if (action != null)
        {
            switch (action)
            {
                // "load" needs vgrid. Without it nothing is written, even when vendorCode or
                // vendorName search parameters are present.
                case "load":
                    if (vendorGroupId != null)
                        this.GenerateVendersXML(Convert.ToInt32(vendorGroupId));
                    break;

                case "loadVendorGroup":
                    this.GenerateVenderGroupXML();
                    break;

                // Replies with JSON such as {"maxVendorId":"17"}. The value is returned as-is, so
                // any increment to get the next id is left to the caller or to GetMaxVendorId.
                case "getMaxVendorId":
                    nextId = vendor.GetMaxVendorId(dbUtil, conn);
                    this.Response.Write("{\"maxVendorId\":\"" + nextId + "\"}");
                    break;

                case "getMaxVendorGroupId":
                    nextGroupId = vendor.GetMaxVendorGroupId(dbUtil, conn);
                    // A result of 0 is reported as 1. For example, with 0 returned the reply is
                    // {"maxVendorGroupId":"1"}, while 5 passes through unchanged.
                    if (nextGroupId == 0)
                        nextGroupId = 1;
                    this.Response.Write("{\"maxVendorGroupId\":\"" + nextGroupId + "\"}");
                    break;

                // Group add and edit copy the same four values onto the shared vendor object. The
                // JSON reply has a status flag of "1" or "0" and a Thai message for the user.
                case "addVendorGroup":
                    vendor.VendorGroupId = Convert.ToInt32(txtVendorGroupId);
                    vendor.ShopId = Convert.ToInt32(shopId);
                    vendor.VendorGroupCode = txtVendorGroupCode;
                    vendor.VendorGroupName = txtVendorGroupName;

                    if (vendor.AddVendorGroup(dbUtil, conn))
                        this.Response.Write("{\"addStatus\":\"1\", \"mesg\":\"เพิ่มข้อมูลกลุ่มผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                    else
                        this.Response.Write("{\"addStatus\":\"0\", \"mesg\":\"ไม่สามารถเพิ่มข้อมูลกลุ่มผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                    break;

                case "editVendorGroup":
                    vendor.VendorGroupId = Convert.ToInt32(txtVendorGroupId);
                    vendor.ShopId = Convert.ToInt32(shopId);
                    vendor.VendorGroupCode = txtVendorGroupCode;
                    vendor.VendorGroupName = txtVendorGroupName;

                    if (vendor.UpdateVendorGroup(dbUtil, conn))
                        this.Response.Write("{\"editStatus\":\"1\", \"mesg\":\"แก้ไขข้อมูลกลุ่มผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                    else
                        this.Response.Write("{\"eidtStatus\":\"0\", \"mesg\":\"ไม่สามารถแก้ไขข้อมูลกลุ่มผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                    break;

                // Copies every form field onto the vendor object. The numeric conversions can
                // throw, and that exception is caught below, logged, and leaves the response
                // without a status.
                case "add":
                    try
                    {
                        vendor.VendorId = Convert.ToInt32(txtVendorId);
                        vendor.ShopId = Convert.ToInt32(shopId);
                        // InputBy is read again from the raw staffId parameter, which was already
                        // parsed successfully when the module was built.
                        vendor.InputBy = Convert.ToInt32(this.Request.Params.Get("staffId"));
                        vendor.VendorName = txtVendorName;
                        vendor.VendorCode = txtVendorCode;
                        vendor.VendorFirstName = txtContactName;
                        vendor.VendorLastName = txtContactLastName;
                        vendor.VendorAddress1 = txtAddress1;
                        vendor.VendorAddress2 = txtAddress2;
                        vendor.VendorZipCode = txtZipCode;
                        vendor.VendorTel = txtPhone;
                        vendor.VendorMobile = txtMobile;
                        vendor.VendorTermOfPayMent = Convert.ToInt32(slPayType);
                        vendor.VendorCreditDay = Convert.ToInt32(txtCreditExp);
                        vendor.VendorGroupId = Convert.ToInt32(ddlAddEditVenderGroup);
                        vendor.VendorCity = txtAmphur;
                        vendor.VendorProvice = Convert.ToInt32(ddlProvince);
                        vendor.VendorFax = txtFax;
                        vendor.VendorEmail = txtEmail;

                        // Optional; when it is absent the vendor is saved with tax type 0. A
                        // non-numeric value throws into the catch below.
                        vendor.DefaultTaxType = Request.Params.Get("defaultTaxType") != null ? Int32.Parse(Request.Params.Get("defaultTaxType")) : 0;

                        // AddNewVendor inserts the key row and then runs the full UPDATE, so this
                        // success flag reflects the update step.
                        if (this.AddNewVendor(dbUtil, conn))
                            this.Response.Write("{\"addStatus\":\"1\", \"mesg\":\"เพิ่มข้อมูลผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                        else
                            this.Response.Write("{\"addStatus\":\"0\", \"mesg\":\"Error. ไม่สามารถเพิ่มข้อมูลผู้จัดจำหน่ายได้ \"}");
                    }
                    catch (Exception exce)
                    {
                        // Errors are written to the LogFiles folder two levels above this page,
                        // and the client receives no JSON reply.
                        LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(this.Server.MapPath("../../LogFiles")
                            + Path.DirectorySeparatorChar,
                            "VendorDataXML", "EditVendor", exce.ToString());
                    }
                    break;

                // Same field mapping as "add", but it only runs UpdateVendor against the existing
                // VendorID. The reply uses the "addStatus" key here as well.
                case "edit":
                    try
                    {
                        vendor.VendorId = Convert.ToInt32(txtVendorId);
                        vendor.ShopId = Convert.ToInt32(shopId);
                        vendor.InputBy = Convert.ToInt32(this.Request.Params.Get("staffId"));
                        vendor.VendorName = txtVendorName;
                        vendor.VendorCode = txtVendorCode;
                        vendor.VendorFirstName = txtContactName;
                        vendor.VendorLastName = txtContactLastName;
                        vendor.VendorAddress1 = txtAddress1;
                        vendor.VendorAddress2 = txtAddress2;
                        vendor.VendorZipCode = txtZipCode;
                        vendor.VendorTel = txtPhone;
                        vendor.VendorMobile = txtMobile;
                        vendor.VendorTermOfPayMent = Convert.ToInt32(slPayType);
                        vendor.VendorCreditDay = Convert.ToInt32(txtCreditExp);
                        vendor.VendorGroupId = Convert.ToInt32(ddlAddEditVenderGroup);
                        vendor.VendorCity = txtAmphur;
                        vendor.VendorProvice = Convert.ToInt32(ddlProvince);
                        vendor.VendorFax = txtFax;
                        vendor.VendorEmail = txtEmail;

                        vendor.DefaultTaxType = Request.Params.Get("defaultTaxType") != null ? Int32.Parse(Request.Params.Get("defaultTaxType")) : 0;

                        if (this.UpdateVendor(dbUtil, conn))
                            this.Response.Write("{\"addStatus\":\"1\", \"mesg\":\"แก้ไขข้อมูลผู้จัดจำหน่ายวัตถุดิบสำเร็จ.\"}");
                        else
                            this.Response.Write("{\"addStatus\":\"0\", \"mesg\":\"ไม่สามารถแก้ไขข้อมูลผู้จัดจำหน่ายได้ กรุณาลองใหม่อีกครั้ง.\"}");
                    }
                    catch (Exception exce)
                    {
                        LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(this.Server.MapPath("../../LogFiles")
                            + Path.DirectorySeparatorChar,
                            "VendorDataXML", "EditVendor", exce.ToString());
                    }
                    break;

                // Both delete actions write no response body, so the client gets no success or
                // failure indication.
                case "delVendor":
                    vendor.DeleteVendor(dbUtil, conn, Convert.ToInt32(txtVendorId));
                    break;

                case "delVendorGroup":
                    vendor.DeleteVendorGroup(dbUtil, conn, Convert.ToInt32(txtVendorGroupId));
                    break;
                // vendorGroupId comes from vgrid. If it is missing, Int32.Parse throws and the
                // outer catch logs it. The vendor-group name filter defaults to an empty string.
                case "getVendorGroupShopId":
                            string vendorGroupName = (this.Request.Params.Get("vendorGroupName") != null) ? this.Request.Params.Get("vendorGroupName") : "";

                    InventoryStockCount.Vendors vendorGroup = vendor.getVendorGroupShopId(conn,Int32.Parse(vendorGroupId), vendorGroupName);
                    System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                    string json = ser.Serialize(vendorGroup);

                    // Clearing first keeps any earlier buffered output out of the JSON, and the
                    // content type lets the client parse it directly.
                    Response.Clear();
                    Response.ContentType = "application/json";
                    Response.Write(json);
                    break;
                }
        }

        }
        catch (Exception exce)
        {
            LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(this.Server.MapPath("../../LogFiles")
                + Path.DirectorySeparatorChar,
                "VendorDataXML", "AddVendor", exce.ToString());
        }

    }

    /// <summary>
    /// Closes the connection opened in Page_Load after the response is complete, including when an
    /// action threw.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        conn.Close();
    }

    /// <summary>
    /// Builds one UPDATE for the row whose VendorID is vendor.VendorId, taking values from the
    /// shared vendor object and the tax fields. Numeric values are joined into the SQL text, and
    /// text values are sent as MySQL parameters, with null replaced by an empty string.
    /// </summary>
    private bool UpdateVendor(CDBUtil dbUtil, MySql.Data.MySqlClient.MySqlConnection conn)
    {
        int returnValue = 0;

        string taxFieldsSql = "";
        bool hasTaxFields = false;
        int companyType = 0;

        // Checks whether the vendors table has a VendorTaxID column, so that the three tax columns
        // are only written on databases that have them.
        if (POSUtilSQL.IsFieldNameExist(dbUtil, conn, "vendors", "VendorTaxID"))
        {
            // If txtCompanyType is not numeric, TryParse leaves companyType at 0 rather than
            // throwing.
            Int32.TryParse(txtCompanyType, out companyType);
            hasTaxFields = true;

            // Starts with a comma because it is appended right after VendorCreditDay, and it must
            // stay before the WHERE clause.
            taxFieldsSql = ", VendorTaxID = @VendorTaxID, " +
                "VendorCompanyType = " + companyType + ", " +
                "VendorCompanyBranchNo = @VendorCompanyBranchNo ";
        }

        // The order is fixed: base columns, then the optional tax fragment, then WHERE. UpdateDate
        // is set to the current server time, formatted by FormatDateTimeForMySQL.
        string sql = " UPDATE vendors SET " +
               " VendorGroupID=" + vendor.VendorGroupId +
               ", ShopID=" + vendor.ShopId + ", " +
               " VendorName=@VendorName, " +
               "VendorCode=@VendorCode, " +
               "VendorFirstName=@VendorFirstName, " +
               " VendorLastName=@VendorLastName, " +
               "VendorAddress1=@VendorAddress1, " +
               "VendorAddress2=@VendorAddress2, " +
               " VendorCity=@VendorCity, " +
               "VendorProvince=" + vendor.VendorProvice + ", " +
               "VendorZipCode=@VendorZipCode, " +
               "VendorTelephone=@VendorTelephone, " +
               " VendorMobile=@VendorMobile, " +
               "VendorFax=@VendorFax, " +
               "VendorEmail=@VendorEmail, " +
               "VendorAdditional=@VendorAdditional, " +
               "DefaultTaxType=" + vendor.DefaultTaxType + ", " +
               " UpdateDate=" + pRoMiSeUtil.pRoMiSeUtil.FormatDateTimeForMySQL(System.DateTime.Now) + ", " +
               "VendorTermOfPayment=" + vendor.VendorTermOfPayMent + ", " +
               "VendorCreditDay=" + vendor.VendorCreditDay + "" +
               taxFieldsSql +
               " WHERE VendorID=" + vendor.VendorId + "";

        using (MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(sql, conn))
        {
            cmd.Parameters.AddWithValue("@VendorName", vendor.VendorName ?? "");
            cmd.Parameters.AddWithValue("@VendorCode", vendor.VendorCode ?? "");
            cmd.Parameters.AddWithValue("@VendorFirstName", vendor.VendorFirstName ?? "");
            cmd.Parameters.AddWithValue("@VendorLastName", vendor.VendorLastName ?? "");
            cmd.Parameters.AddWithValue("@VendorAddress1", vendor.VendorAddress1 ?? "");
            cmd.Parameters.AddWithValue("@VendorAddress2", vendor.VendorAddress2 ?? "");
            cmd.Parameters.AddWithValue("@VendorCity", vendor.VendorCity ?? "");
            cmd.Parameters.AddWithValue("@VendorZipCode", vendor.VendorZipCode ?? "");
            cmd.Parameters.AddWithValue("@VendorTelephone", vendor.VendorTel ?? "");
            cmd.Parameters.AddWithValue("@VendorMobile", vendor.VendorMobile ?? "");
            cmd.Parameters.AddWithValue("@VendorFax", vendor.VendorFax ?? "");
            cmd.Parameters.AddWithValue("@VendorEmail", vendor.VendorEmail ?? "");
            cmd.Parameters.AddWithValue("@VendorAdditional", vendor.VendorAdditional ?? "");
            // The two tax parameters are added only when their placeholders are in the SQL, so
            // both branches stay in step with hasTaxFields above.
            if (hasTaxFields)
            {
                // These values come from the page fields, not from the vendor object, because the
                // vendor object has no tax ID or branch properties set here.
                cmd.Parameters.AddWithValue("@VendorTaxID", txtTaxID ?? "");
                cmd.Parameters.AddWithValue("@VendorCompanyBranchNo", txtCompanyBranchNo ?? "");
            }

            returnValue = cmd.ExecuteNonQuery();
        }

        // Success means ExecuteNonQuery reported at least one row; a VendorID that matches nothing
        // gives false.
        if (returnValue > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Two-step add: inserts a row holding only VendorID, InsertDate and InputBy, then calls
    /// UpdateVendor to write the remaining columns. The insert result is not checked, so the return
    /// value comes only from the update.
    /// </summary>
    private bool AddNewVendor(CDBUtil dbUtil, MySql.Data.MySqlClient.MySqlConnection conn)
    {
        string strSql = "INSERT INTO vendors(VendorID, InsertDate, InputBy)" +
                        "VALUES(" + vendor.VendorId + ", " +
                                   pRoMiSeUtil.pRoMiSeUtil.FormatDateTimeForMySQL(System.DateTime.Now) + ", " +
                                   vendor.InputBy + ") ";

        dbUtil.sqlExecute(strSql, conn);

        return this.UpdateVendor(dbUtil, conn);
    }

    /// <summary>
    /// Writes the vendor grid as XML. The filter is chosen in this order: vendorCode search first,
    /// then vendorName search, otherwise list by group and shop. For example, code "A1" with name
    /// "B" searches by code only, and the vendorGroupId argument is ignored.
    /// </summary>
    protected void GenerateVendersXML(int vendorGroupId)
    {
        string vendorCode = (Request.Params.Get("vendorCode") != null) ? Request.Params.Get("vendorCode") : "";
        string vendorName = (Request.Params.Get("vendorName") != null) ? Request.Params.Get("vendorName") : "";
        string errMesg = "";
        List<POSInventoryPOROModule.VendorFullDetail_Data> obj = new List<POSInventoryPOROModule.VendorFullDetail_Data>();

        if (vendorCode != "")
        {
            posInv.Vendor_SearchVendorByCode_FullDetail(vendorCode, ref obj, ref errMesg);
        }
        else if (vendorName != "")
        {
                posInv.Vendor_SearchVendorByName_FullDetail(vendorName, ref obj, ref errMesg);
        }
        else {

                // shopId is parsed again here; in this path it was already parsed when the module
                // was built.
                posInv.Vendor_ListVendor_FullDetail(vendorGroupId, Int32.Parse(shopId), ref obj, ref errMesg);

        }

        // Clears any buffered output and writes UTF-8 XML straight to the output stream, so
        // nothing else may be written to the response for this request.
        this.Response.Clear();
        this.Response.ContentType = "text/xml";
        XmlTextWriter writer = new XmlTextWriter(this.Response.OutputStream, System.Text.Encoding.UTF8);

        writer.WriteStartDocument();
        writer.WriteStartElement("rows");

        // Grid header elements: the page is always "1", and total and records are left empty.
        writer.WriteElementString("page", "1");
        writer.WriteElementString("total", "");
        writer.WriteElementString("records", "");

        if (obj.Count > 0)
        {
            for (int i = 0; i < obj.Count; i++)
            {
                // Limits output to 1000 rows: with 1500 results, rows for i 0 to 999 are written
                // and the loop stops at i == 1000.
                if (i == 1000)
                {
                    break;
                }

                writer.WriteStartElement("row");
                // The row id and the first cell are 1-based positions in this response, not
                // database ids; the VendorID is sent in a later cell.
                writer.WriteAttributeString("id", (i + 1).ToString());
                writer.WriteElementString("cell", (i + 1).ToString());
                // The vendor code is written as CDATA so characters such as & or < do not need
                // escaping.
                writer.WriteStartElement("cell");
                writer.WriteCData(obj[i].VendorCode);
                writer.WriteEndElement();
                writer.WriteElementString("cell", obj[i].VendorName);
                writer.WriteElementString("cell", obj[i].VendorGroupName);
                writer.WriteElementString("cell", obj[i].VendorFirstName);
                writer.WriteElementString("cell", obj[i].VendorTelephone);
                writer.WriteElementString("cell", obj[i].DefaultTaxType.ToString());
                writer.WriteElementString("cell", obj[i].VendorShopName);
                // An empty placeholder cell; the cell order defines the client grid's columns, so
                // inserting or moving a cell shifts every later column.
                writer.WriteElementString("cell", "");
                writer.WriteElementString("cell", obj[i].VendorID.ToString());
                writer.WriteElementString("cell", obj[i].VendorGroupID.ToString());
                writer.WriteElementString("cell", obj[i].VendorAddress1);
                writer.WriteElementString("cell", obj[i].VendorAddress2);
                writer.WriteElementString("cell", obj[i].VendorCity);
                writer.WriteElementString("cell", obj[i].VendorProvinceID.ToString());
                writer.WriteElementString("cell", obj[i].VendorZipCode);
                writer.WriteElementString("cell", obj[i].VendorMobile);
                writer.WriteElementString("cell", obj[i].VendorFax);
                writer.WriteElementString("cell", obj[i].VendorEMail);
                writer.WriteElementString("cell", obj[i].CreditDay.ToString());
                writer.WriteElementString("cell", obj[i].TermOfPayment.ToString());
                writer.WriteElementString("cell", obj[i].VendorLastName);
                writer.WriteElementString("cell", obj[i].VendorShopID.ToString());
                writer.WriteElementString("cell", obj[i].VendorTaxID);
                writer.WriteElementString("cell", obj[i].VendorCompanyType.ToString());
                // Company type 0 means no branch number is shown, so the branch is blanked on the
                // in-memory item before it is written.
                if (obj[i].VendorCompanyType == 0)
                {
                    obj[i].VendorCompanyBranchNo = "";
                }
                writer.WriteElementString("cell", obj[i].VendorCompanyBranchNo);

                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
        // Flush pushes the XML to the client, and CompleteRequest skips the remaining pipeline
        // stages so no page markup is added after the XML.
        writer.Flush();
        this.Context.ApplicationInstance.CompleteRequest();
    }

    /// <summary>
    /// Writes the vendor-group grid as XML in the same rows/row/cell layout as the vendor grid,
    /// with one extra name lookup per group.
    /// </summary>
    protected void GenerateVenderGroupXML()
{
              // Only sets ShopId on the shared vendor object; the group list call below receives
              // no shop argument.
              vendor.ShopId = Convert.ToInt32(shopId);

        string errMesg = "";
        List<POSInventoryPOROModule.ListVendorGroup_Data> obj = new List<POSInventoryPOROModule.ListVendorGroup_Data>();

        posInv.Vendor_ListVendorGroup(ref obj, ref errMesg);


        this.Response.Clear();
        this.Response.ContentType = "text/xml";
        XmlTextWriter writer = new XmlTextWriter(this.Response.OutputStream, System.Text.Encoding.UTF8);

        writer.WriteStartDocument();
        writer.WriteStartElement("rows");

        writer.WriteElementString("page", "1");
        writer.WriteElementString("total", "");
        writer.WriteElementString("records", "");

        if (obj.Count > 0)
        {
            for (int i = 0; i < obj.Count; i++)
            {
                // Runs a separate query for each group, keyed by the group's VendorShopID, to get
                // the inventory name shown in the fifth cell, so the cost grows with the number of
                // groups. No 1000-row limit applies here.
                InventoryStockCount.Vendors groupShop = new InventoryStockCount.Vendors().getEachVendorGroup(conn, obj[i].VendorShopID);

                writer.WriteStartElement("row");
                writer.WriteAttributeString("id", (i + 1).ToString());
                writer.WriteElementString("cell", (i + 1).ToString());
                writer.WriteElementString("cell", obj[i].VendorGroupID.ToString());
                writer.WriteStartElement("cell");
                writer.WriteCData(obj[i].VendorGroupCode);
                writer.WriteEndElement();
                writer.WriteElementString("cell", obj[i].VendorGroupName);
                writer.WriteElementString("cell", groupShop.VendorInvName); //Inv Name
                // Empty placeholder cell; the client grid depends on this position, like the
                // vendor grid.
                writer.WriteElementString("cell", "");
                writer.WriteElementString("cell", obj[i].VendorShopID.ToString());
                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
        // As in the vendor grid, flushes the XML and ends the request early so nothing more is
        // appended.
        this.Context.ApplicationInstance.CompleteRequest();
    }
    



}
