/*
 * Integration tests start the app in memory through WebApplicationFactory and call the Home
 * controller's grid endpoints over HTTP. Post sends a form-encoded body and parses the reply as
 * JSON. Rows turns a grid reply into a comma-joined list of one field from each Data row, so each
 * check compares one short string. One client from the class fixture's factory serves every test
 * in the class.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class HomeControllerTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    readonly HttpClient client = factory.CreateClient();

    /// <summary>
    /// With the default empty form, no fields are sent, so the grid binder sees page 0, size 0 and
    /// no sort, group or filter.
    /// </summary>
    async Task<JsonElement> Post(string url, string form = "") => JsonDocument.Parse(await (await client.PostAsync(url,
        new StringContent(form, null, "application/x-www-form-urlencoded"))).Content.ReadAsStringAsync()).RootElement;

    static string Rows(JsonElement result, string field = "UserID") => string.Join(",", result.GetProperty("Data").EnumerateArray().Select(r => r.GetProperty(field)));

    [Fact]
    public async Task HomePageRendersBothGridsAndTheEditor()
    {
        var page = await client.GetStringAsync("/");
        Assert.Contains("{\"read\":{\"url\":\"/Home/Products\"}}", page);
        var template = page[page.IndexOf("<script id=\"template\"")..];
        // Inside the client template every # is escaped except those in the widget name, so the
        // nested grid's id keeps its live #=Id# expression.
        Assert.Contains("jQuery(\"\\#user#=Id#\").kendoGrid(", template);
        Assert.Contains("\"id\":\"UserID\"", template);
        Assert.Contains("name=\\\\u0022ActiveFrom\\\\u0022", template);
    }

    [Fact]
    public async Task ProductsSortsAndPages()
    {
        System.Globalization.CultureInfo.CurrentCulture = new("ar-SA");
        // The direct call's result is discarded, so this line fails the test only if Products
        // throws under the ar-SA culture.
        new TelerikAspNetCoreApp2.Controllers.HomeController().Products(new(1, 0, null, null, null));
        var result = await Post("/Home/Products?sort=Id-desc&page=1&pageSize=1");
        Assert.Equal("9", Rows(result, "Id"));
        // Total counts the rows before paging, so it stays 2 although the one-row page holds only
        // Id 9.
        Assert.Equal(2, result.GetProperty("Total").GetInt32());
    }

    [Fact]
    public async Task UserReadFiltersAndGroups()
    {
        // The isnotnull term ignores its undefined value. The quoted city is lowercased to
        // TESTCITY's lower form and compared with the lowercased property. Only user 1000 passes
        // every term.
        var filter = "ShipName~isnotnull~undefined~and~(ShipCity~contains~'TESTCITY'~or~UserID~eq~5)~and~ActiveFrom~lt~datetime'2023-05-16T00-00-00'";
        Assert.Equal("1000", Rows(await Post("/Home/UserRead", "filter=" + Uri.EscapeDataString(filter))));
        var groups = await Post("/Home/UserRead", "group=ShipCity-asc");
        // Grouping keys compare exactly, so the two city spellings form two groups, each naming
        // ShipCity as its member.
        Assert.Equal("TestCity,testCityO/ShipCity,ShipCity", Rows(groups, "Key") + "/" + Rows(groups, "Member"));
    }

    [Fact]
    public async Task GetDropDownDataListsSixPairs()
    {
        var pairs = await Post("/Home/GetDropDownData");
        Assert.Equal(6, pairs.GetArrayLength());
        Assert.Equal("Order Date", pairs[5].GetProperty("Text").GetString());
    }

    [Fact]
    public async Task UserUpdateRejectsMissingActiveFromAndGet()
    {
        var result = await Post("/Home/UserUpdate", "UserID=1000");
        Assert.Equal("The ActiveFrom field is required.", result.GetProperty("Errors").GetProperty("ActiveFrom").GetProperty("errors")[0].GetString());
        // A GET is refused with 405, so the update action answers only POST.
        Assert.Equal(405, (int)(await client.GetAsync("/Home/UserUpdate")).StatusCode);
    }

    [Fact]
    public async Task UserUpdateSavesOnlyValidEdits()
    {
        await Post("/Home/UserUpdate", "UserID=1001&ShipCity=testCityO&ActiveFrom=2025-01-02");
        // This edit lacks ActiveFrom and is rejected, so user 1001 keeps the date saved by the
        // first post.
        await Post("/Home/UserUpdate", "UserID=1001&ActiveTo=2026-01-01");
        Assert.Equal("2023-05-15T00:00:00,2025-01-02T00:00:00", Rows(await Post("/Home/UserRead"), "ActiveFrom"));
    }
}
