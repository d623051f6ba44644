using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Xml.Linq;

// The tests share one database: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Speaks HTTP to the site that run.sh started (VENDORS_SITE overrides its address).
static class Site
{
    static readonly HttpClient Http = new HttpClient();
    static readonly string Page = (Environment.GetEnvironmentVariable("VENDORS_SITE") ?? "http://127.0.0.1:8080")
        + "/Inventory/DataXML/VendorsDataXML.aspx";

    // The site's LogFiles folder, beside this tests folder.
    public static readonly string LogFolder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/LogFiles"));

    // Posts the fields as a form, as the vendor screen does, and returns the body.
    public static string Post(params (string Name, string Value)[] fields)
    {
        var form = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)));
        return Http.PostAsync(Page, form).Result.Content.ReadAsStringAsync().Result.TrimStart('\uFEFF');
    }

    // One action of the page for staff 1, language 1, shop 1.
    public static string Call(string action, params (string, string)[] fields)
    {
        return Post(new[] { ("action", action), ("staffId", "1"), ("langId", "1"), ("shopId", "1") }.Concat(fields).ToArray());
    }

    public static string Json(string body, string name)
    {
        return JsonDocument.Parse(body).RootElement.GetProperty(name).ToString();
    }

    // The cells of each <row> of a jqGrid answer.
    public static List<List<string>> Rows(string xml)
    {
        return XDocument.Parse(xml).Root.Elements("row").Select(r => r.Elements("cell").Select(c => c.Value).ToList()).ToList();
    }
}
