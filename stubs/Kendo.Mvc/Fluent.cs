// Stand-in for Telerik UI for ASP.NET Core (Kendo.Mvc): the grid's fluent builders, which write
// the options that Kendo UI for jQuery's kendoGrid reads.
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Kendo.Mvc.UI.Fluent;

public class OptionsBuilder<TBuilder> where TBuilder : OptionsBuilder<TBuilder>
{
    public Dictionary<string, object> Options { get; set; } = new();
    protected TBuilder Set(string key, object value) { Options[key] = value; return (TBuilder)this; }
    protected static TOther Configure<TOther>(TOther builder, Action<TOther> configure) { configure(builder); return builder; }
    protected static string Member(LambdaExpression expression) => ((MemberExpression)expression.Body).Member.Name;
}

public class GridBuilder<T>(IHtmlHelper html) : OptionsBuilder<GridBuilder<T>>, IHtmlContent
{
    string name;
    object htmlAttributes;
    readonly Dictionary<string, object> scripts = new(); // written as script, not as JSON
    public GridBuilder<T> Name(string value) { name = value; return this; }
    public GridBuilder<T> HtmlAttributes(object value) { htmlAttributes = value; return this; }
    public GridBuilder<T> Pageable() => Set("pageable", true);
    public GridBuilder<T> Sortable() => Set("sortable", true);
    public GridBuilder<T> Groupable() => Set("groupable", true);
    public GridBuilder<T> Scrollable() => Set("scrollable", true);
    public GridBuilder<T> Filterable() => Set("filterable", true);
    public GridBuilder<T> ClientDetailTemplateId(string id) { scripts["detailTemplate"] = $"kendo.template(jQuery('#{id}').html())"; return this; }
    public GridBuilder<T> Events(Action<GridEventBuilder> configure) { Configure(new GridEventBuilder { Options = scripts }, configure); return this; }
    public GridBuilder<T> Columns(Action<GridColumnFactory<T>> configure) => Set("columns", Configure(new GridColumnFactory<T>(), configure).Columns);

    public GridBuilder<T> DataSource(Action<DataSourceBuilder<T>> configure) => Set("dataSource", Configure(new DataSourceBuilder<T>(
        html.ViewContext.HttpContext.RequestServices.GetRequiredService<IUrlHelperFactory>().GetUrlHelper(html.ViewContext)), configure).Options);

    public GridBuilder<T> Editable(Action<GridEditableSettingsBuilder> configure)
    {
        var editable = Configure(new GridEditableSettingsBuilder(), configure).Options;
        editable["template"] = Render(html.Partial("EditorTemplates/" + editable["template"], Activator.CreateInstance<T>()));
        return Set("editable", editable);
    }

    // Markup for a kendo template: only the name's #=...# stays an expression.
    public IHtmlContent ToClientTemplate() => new HtmlString(Render(this).Replace("\\", "\\\\").Replace("#", "\\#")
        .Replace(name.Replace("#", "\\#"), name).Replace("</script>", "<\\/script>"));

    public void WriteTo(TextWriter writer, HtmlEncoder encoder) => writer.Write($"<div id=\"{name}\"" + string.Concat(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes)
        .Select(a => $" {a.Key}=\"{encoder.Encode(a.Value.ToString())}\"")) + $"></div><script>kendo.syncReady(function(){{jQuery(\"#{name}\").kendoGrid({JsonSerializer.Serialize(Options)[..^1] + string.Concat(scripts.Select(s => $",\"{s.Key}\":{s.Value}"))}}});}});</script>");

    static string Render(IHtmlContent content) { var writer = new StringWriter(); content.WriteTo(writer, HtmlEncoder.Default); return writer.ToString(); }
}

public class GridColumnFactory<T> : OptionsBuilder<GridColumnFactory<T>>
{
    public List<object> Columns { get; } = new();
    public void Command(Action<GridActionCommandFactory> configure) => Columns.Add(new { command = Configure(new GridActionCommandFactory(), configure).Commands });

    public GridBoundColumnBuilder Bound<TValue>(Expression<Func<T, TValue>> expression)
    {
        var column = new GridBoundColumnBuilder();
        column.Options["field"] = Member(expression);
        Columns.Add(column.Options);
        return column;
    }
}

public class GridBoundColumnBuilder : OptionsBuilder<GridBoundColumnBuilder>
{
    public GridBoundColumnBuilder Width(int value) => Set("width", value);
    public GridBoundColumnBuilder Format(string value) => Set("format", value);
}

public class GridActionCommandFactory
{
    public List<string> Commands { get; } = new();
    public void Edit() => Commands.Add("edit");
}

public class GridEventBuilder : OptionsBuilder<GridEventBuilder>
{
    public GridEventBuilder DataBound(string handler) => Set("dataBound", handler);
}

public class GridEditableSettingsBuilder : OptionsBuilder<GridEditableSettingsBuilder>
{
    public GridEditableSettingsBuilder Mode(GridEditMode mode) => Set("mode", mode.ToString().ToLower());
    public GridEditableSettingsBuilder TemplateName(string name) => Set("template", name);
}

public class DataSourceBuilder<T> : OptionsBuilder<DataSourceBuilder<T>>
{
    readonly IUrlHelper url;
    readonly Dictionary<string, object> transport = new(), model = new(), fields = typeof(T).GetProperties().ToDictionary(p => p.Name, p => ClientField(p.PropertyType));

    public DataSourceBuilder(IUrlHelper url)
    {
        this.url = url;
        model["fields"] = fields;
        Options = new()
        {
            ["type"] = "aspnetmvc-ajax", ["transport"] = transport, ["serverPaging"] = true, ["serverSorting"] = true, ["serverFiltering"] = true,
            ["serverGrouping"] = true, ["schema"] = new { data = "Data", total = "Total", errors = "Errors", model }
        };
    }

    /// <summary>
    /// Does nothing in this stub, because the constructor already sets the aspnetmvc-ajax type and
    /// server operations; in the library, Ajax() is what selects that data source type.
    /// </summary>
    public DataSourceBuilder<T> Ajax() => this;
    public DataSourceBuilder<T> PageSize(int value) => Set("pageSize", value);
    public DataSourceBuilder<T> Model(Action<DataSourceBuilder<T>> configure) => Configure(this, configure);
    public DataSourceBuilder<T> Id<TValue>(Expression<Func<T, TValue>> expression) { model["id"] = Member(expression); return this; }
    public DataSourceBuilder<T> Field(string name, Type type) { fields[name] = ClientField(type); return this; }
    public DataSourceBuilder<T> Read(Action<CrudOperationBuilder> configure) { transport["read"] = Configure(new CrudOperationBuilder(url), configure).Options; return this; }
    public DataSourceBuilder<T> Update(Action<CrudOperationBuilder> configure) { transport["update"] = Configure(new CrudOperationBuilder(url), configure).Options; return this; }

    static object ClientField(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        // Every type other than string and DateTime, bool included, is sent as number here,
        // whereas the library gives bool fields the boolean type.
        return new { type = type == typeof(string) ? "string" : type == typeof(DateTime) ? "date" : "number" };
    }
}

public class CrudOperationBuilder(IUrlHelper url) : OptionsBuilder<CrudOperationBuilder>
{
    public CrudOperationBuilder Action(string action, string controller) => Set("url", url.Action(action, controller));
}
