/*
 * Drives the vendors page over HTTP and checks its JSON status fields, its jqGrid rows and the
 * error log. Each test builds its own groups and vendors. Ids come from getMaxVendorGroupId and
 * getMaxVendorId, and codes and names are made unique, so rows left by earlier runs cannot match.
 * Reading the next id and then adding with it only works while nothing else writes in between, so
 * the tests must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class VendorsDataXMLTests
{
    // A fresh code or name, so that rows left by earlier runs never match.
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>
    /// Adds a group with the next free id and code "C" plus that id, e.g. id 7 gives "C7", and
    /// fails the test unless addStatus is "1".
    /// </summary>
    static int NewGroup(string name)
    {
        int id = int.Parse(Site.Json(Site.Call("getMaxVendorGroupId"), "maxVendorGroupId"));
        Assert.Equal("1", Site.Json(Site.Call("addVendorGroup", ("txtVendorGroupId", id.ToString()),
            ("txtVendorGroupCode", "C" + id), ("txtVendorGroupName", name)), "addStatus"));
        return id;
    }

    /// <summary>
    /// The field order matters: edited[^2] in Vendor_AddEditDelete_ShowsInLoad must be
    /// txtVendorCompanyType. creditDays can be set to "" to provoke a number error.
    /// </summary>
    static (string, string)[] VendorFields(int id, int groupId, string code, string name, string creditDays = "30") => new[]
    {
        ("txtVendorId", id.ToString()), ("txtVendorName", name), ("txtVendorCode", code), ("txtContactName", "Ann"),
        ("txtContactLastName", "Lee"), ("txtAddress1", "1 Main Road"), ("txtAddress2", "Soi 2"), ("txtAmphur", "Bang Rak"),
        ("ddlProvince", "10"), ("txtZipCode", "10500"), ("txtPhone", "021234567"), ("txtMobile", "0812345678"),
        ("txtFax", "022345678"), ("txtEmail", "ann@example.com"), ("slPayType", "2"), ("txtCreditExp", creditDays),
        ("ddlAddEditVenderGroup", groupId.ToString()), ("defaultTaxType", "1"), ("txtVendorTaxID", "TAX" + id),
        ("txtVendorCompanyType", "1"), ("txtVendorCompanyBranchNo", "00001"),
    };

    /// <summary>
    /// Adds a vendor with the next free vendor id and the fixed contact fields, requiring addStatus
    /// "1".
    /// </summary>
    static int NewVendor(int groupId, string code, string name)
    {
        int id = int.Parse(Site.Json(Site.Call("getMaxVendorId"), "maxVendorId"));
        Assert.Equal("1", Site.Json(Site.Call("add", VendorFields(id, groupId, code, name)), "addStatus"));
        return id;
    }

    /// <summary>
    /// Counts matching lines across every file in the log folder, or 0 when the folder is absent.
    /// Callers compare counts before and after, so older lines cancel out.
    /// </summary>
    static int LogLinesWith(string text) => Directory.Exists(Site.LogFolder)
        ? Directory.GetFiles(Site.LogFolder).Sum(f => File.ReadAllLines(f).Count(l => l.Contains(text))) : 0;

    [Fact]
    public void Errors_AreLoggedAndAnswerNothing()
    {
        // Each expected line joins the page name, the method label and the exception type as the
        // page writes them.
        const string missingArgumentLine = "VendorDataXML AddVendor: System.ArgumentNullException";
        const string badNumberLine = "VendorDataXML EditVendor: System.FormatException";
        int missingArgument = LogLinesWith(missingArgumentLine), badNumber = LogLinesWith(badNumberLine);

        // Without staffId, the test expects no JSON in the body and exactly one new
        // ArgumentNullException line under the AddVendor label.
        Assert.DoesNotContain("{", Site.Post(("action", "getMaxVendorId"), ("langId", "1"), ("shopId", "1")));
        Assert.Equal(missingArgument + 1, LogLinesWith(missingArgumentLine));

        // An empty txtCreditExp is expected to give an empty body and one new FormatException line
        // under the EditVendor label.
        Assert.Equal("", Site.Call("add", VendorFields(999999, 1, Unique("E"), "No credit days", creditDays: "")));
        Assert.Equal(badNumber + 1, LogLinesWith(badNumberLine));
    }

    [Fact]
    public void VendorGroup_AddEditDelete_ShowsInLoadVendorGroup()
    {
        string name = Unique("Fruit");
        int id = NewGroup(name);
        // After adding group id, the next id offered must be id + 1.
        Assert.Equal((id + 1).ToString(), Site.Json(Site.Call("getMaxVendorGroupId"), "maxVendorGroupId"));
        // The first cell is skipped. The rest must be id, code, name, shop name "Main Shop", ""
        // and "1".
        Assert.Contains(Site.Rows(Site.Call("loadVendorGroup")),
            r => r.Skip(1).SequenceEqual(new[] { id.ToString(), "C" + id, name, "Main Shop", "", "1" }));

        Assert.Equal("1", Site.Json(Site.Call("editVendorGroup", ("txtVendorGroupId", id.ToString()),
            ("txtVendorGroupCode", "D" + id), ("txtVendorGroupName", name + " edited")), "editStatus"));
        Assert.Contains(Site.Rows(Site.Call("loadVendorGroup")), r => r[1] == id.ToString() && r[2] == "D" + id && r[3] == name + " edited");

        // A successful delete answers an empty body.
        Assert.Equal("", Site.Call("delVendorGroup", ("txtVendorGroupId", id.ToString())));
        Assert.DoesNotContain(Site.Rows(Site.Call("loadVendorGroup")), r => r[1] == id.ToString());
    }

    [Fact]
    public void Writes_ToTakenOrMissingRecords_AnswerFailure()
    {
        int id = NewGroup(Unique("Taken"));
        // Re-adding an id that is already taken must answer addStatus "0".
        Assert.Equal("0", Site.Json(Site.Call("addVendorGroup", ("txtVendorGroupId", id.ToString()),
            ("txtVendorGroupCode", "X"), ("txtVendorGroupName", "Again")), "addStatus"));
        // id + 1000 is taken to be a missing group. The status field is read under the name
        // "eidtStatus".
        Assert.Equal("0", Site.Json(Site.Call("editVendorGroup", ("txtVendorGroupId", (id + 1000).ToString()),
            ("txtVendorGroupCode", "X"), ("txtVendorGroupName", "Nobody")), "eidtStatus"));
        Assert.Equal("0", Site.Json(Site.Call("edit", VendorFields(int.MaxValue, id, "X", "Nobody")), "addStatus"));
    }

    [Fact]
    public void GetVendorGroupShopId_FindsTheGroupByIdOrName()
    {
        string name = Unique("Meat");
        int id = NewGroup(name);
        // The first lookup finds the group by id. The second passes id 0 and finds it by name.
        foreach (var found in new[] { Site.Call("getVendorGroupShopId", ("vgrid", id.ToString())),
                                      Site.Call("getVendorGroupShopId", ("vgrid", "0"), ("vendorGroupName", name)) })
        {
            Assert.Equal("1", Site.Json(found, "ShopId"));
            Assert.Equal(id.ToString(), Site.Json(found, "VendorGroupId"));
            Assert.Equal("C" + id, Site.Json(found, "VendorGroupCode"));
            Assert.Equal(name, Site.Json(found, "VendorGroupName"));
        }
    }

    [Fact]
    public void Vendor_AddEditDelete_ShowsInLoad()
    {
        int group = NewGroup(Unique("Dairy"));
        string code = Unique("V");
        int id = NewVendor(group, code, "Acme Dairy");
        Assert.Equal((id + 1).ToString(), Site.Json(Site.Call("getMaxVendorId"), "maxVendorId"));
        var row = Assert.Single(Site.Rows(Site.Call("load", ("vgrid", group.ToString()))));
        // Cell 3 is masked to null so that the comparison skips it. Cells 19, 24 and 25 hold
        // credit days, company type and branch number.
        Assert.Equal(new[] { "1", code, "Acme Dairy", null, "Ann", "021234567", "1", "Main Shop", "", id.ToString(), group.ToString(),
            "1 Main Road", "Soi 2", "Bang Rak", "10", "10500", "0812345678", "022345678", "ann@example.com", "30", "2", "Lee", "1",
            "TAX" + id, "1", "00001" }, row.Select((c, i) => i == 3 ? null : c));

        var edited = VendorFields(id, group, code, "Acme Dairy Ltd", creditDays: "45");
        // Sets the company type to "0". The test then expects the branch number cell to come back
        // empty.
        edited[^2] = ("txtVendorCompanyType", "0");
        Assert.Equal("1", Site.Json(Site.Call("edit", edited), "addStatus"));
        row = Assert.Single(Site.Rows(Site.Call("load", ("vgrid", group.ToString()))));
        Assert.Equal(("Acme Dairy Ltd", "45", "0", ""), (row[2], row[19], row[24], row[25]));
        // Leaving txtCreditExp out entirely, unlike sending "", is expected to succeed and store 0
        // credit days.
        Assert.Equal("1", Site.Json(Site.Call("edit", edited.Where(f => f.Item1 != "txtCreditExp").ToArray()), "addStatus"));
        Assert.Equal("0", Assert.Single(Site.Rows(Site.Call("load", ("vgrid", group.ToString()))))[19]);

        Assert.Equal("", Site.Call("delVendor", ("txtVendorId", id.ToString())));
        Assert.Empty(Site.Rows(Site.Call("load", ("vgrid", group.ToString()))));
    }

    [Fact]
    public void Load_ListsTheGroupOrSearchesByCodeOrName()
    {
        string fruitName = Unique("Fruit"), meatName = Unique("Meat");
        int fruit = NewGroup(fruitName), meat = NewGroup(meatName);
        string fruitCode = Unique("F"), meatCode = Unique("M");
        int fruitVendor = NewVendor(fruit, fruitCode, "Fresh " + fruitCode), meatVendor = NewVendor(meat, meatCode, "Butcher " + meatCode);

        var groups = Site.Rows(Site.Call("loadVendorGroup"));
        Assert.Contains(groups, r => r[3] == fruitName && r[4] == "Main Shop");
        Assert.Contains(groups, r => r[3] == meatName && r[4] == "Main Shop");

        var row = Assert.Single(Site.Rows(Site.Call("load", ("vgrid", fruit.ToString()))));
        Assert.Equal((fruitCode, "Fresh " + fruitCode, fruitName, "Main Shop", fruitVendor.ToString(), "TAX" + fruitVendor),
            (row[1], row[2], row[3], row[7], row[9], row[23]));
        // With no shopId in the form, the same vendor is still expected to come back.
        row = Assert.Single(Site.Rows(Site.Post(("action", "load"), ("staffId", "1"), ("langId", "1"), ("vgrid", fruit.ToString()))));
        Assert.Equal(fruitVendor.ToString(), row[9]);

        // A code search is expected to ignore vgrid: searching inside the fruit group by part of
        // the meat code returns the meat vendor.
        row = Assert.Single(Site.Rows(Site.Call("load", ("vgrid", fruit.ToString()), ("vendorCode", meatCode.Substring(1)))));
        Assert.Equal(meatVendor.ToString(), row[9]);
        // Searching with "fresh" in lower case inside the meat group is expected to return the
        // fruit vendor.
        row = Assert.Single(Site.Rows(Site.Call("load", ("vgrid", meat.ToString()), ("vendorName", "fresh " + fruitCode))));
        Assert.Equal(fruitVendor.ToString(), row[9]);
        Assert.Empty(Site.Rows(Site.Call("load", ("vgrid", fruit.ToString()), ("vendorCode", Unique("none")))));
    }
}
