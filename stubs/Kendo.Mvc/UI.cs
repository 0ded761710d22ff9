// Stand-in for Telerik UI for ASP.NET Core (Kendo.Mvc): binds the grid's aspnetmvc-ajax request
// and opens its fluent builders.
using System.Collections;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Kendo.Mvc.UI;

/// <summary>
/// Sort, Group and Filter are raw request strings here, whereas the library's request holds parsed
/// descriptor lists and aggregates as well.
/// </summary>
public record DataSourceRequest(int Page, int PageSize, string Sort, string Group, string Filter);

public record DataSourceResult(IEnumerable Data, int Total, object Errors);

public class DataSourceRequestAttribute() : ModelBinderAttribute(typeof(DataSourceRequestModelBinder));

public class DataSourceRequestModelBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext context)
    {
        string Value(string key) => context.ValueProvider.GetValue(key).FirstValue;
        int.TryParse(Value("page"), out var page);
        int.TryParse(Value("pageSize"), out var pageSize);
        context.Result = ModelBindingResult.Success(new DataSourceRequest(page, pageSize, Value("sort"), Value("group"), Value("filter")));
        return Task.CompletedTask;
    }
}

public enum GridEditMode { PopUp }

public static class HtmlHelperExtensions
{
    public static WidgetFactory Kendo(this IHtmlHelper html) => new(html);
}

public record WidgetFactory(IHtmlHelper Html)
{
    public GridBuilder<T> Grid<T>() => new(Html);
}
