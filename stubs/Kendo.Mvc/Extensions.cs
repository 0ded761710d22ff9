// Stand-in for Telerik UI for ASP.NET Core (Kendo.Mvc): applies the grid's request to the rows;
// System.Linq.Dynamic.Core does the filtering and sorting.
using System.Collections;
using System.Globalization;
using System.Linq.Dynamic.Core;
using System.Text.RegularExpressions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Kendo.Mvc.Extensions;

public static class QueryableExtensions
{
    static readonly Dictionary<string, string> Operators = new()
    {
        ["eq"] = "{0} == {1}", ["neq"] = "{0} != {1}", ["lt"] = "{0} < {1}", ["lte"] = "{0} <= {1}", ["gt"] = "{0} > {1}", ["gte"] = "{0} >= {1}",
        ["contains"] = "{0}.Contains({1})", ["doesnotcontain"] = "!{0}.Contains({1})", ["startswith"] = "{0}.StartsWith({1})",
        ["endswith"] = "{0}.EndsWith({1})", ["isnull"] = "{2} == null", ["isnotnull"] = "{2} != null"
    };

    public static DataSourceResult ToDataSourceResult<T>(this IEnumerable<T> data, DataSourceRequest request, ModelStateDictionary modelState = null)
    {
        var query = data.AsQueryable();
        if (!string.IsNullOrEmpty(request.Filter))
        {
            var values = new List<object>();
            var tokens = new Queue<string>(Regex.Matches(request.Filter, @"[()]|datetime'[^']*'|'(?:[^']|'')*'|[^~()]+").Select(m => m.Value));
            query = query.Where(Predicate<T>(tokens, values), values.ToArray());
        }
        var total = query.Count();
        var groups = Descriptors(request.Group);
        var order = groups.Concat(Descriptors(request.Sort)).Select(d => d[0] + " " + d[1]);
        if (order.Any()) query = query.OrderBy(string.Join(", ", order));
        if (request.PageSize > 0) query = query.Skip((request.Page - 1) * request.PageSize).Take(request.PageSize);
        return new DataSourceResult(Group(query.ToList(), groups.Select(d => d[0]).ToArray(), 0), total,
            modelState == null || modelState.IsValid ? null : modelState.Where(e => e.Value.Errors.Count > 0)
                .ToDictionary(e => e.Key, e => new { errors = e.Value.Errors.Select(x => x.ErrorMessage) }));
    }

    static List<string[]> Descriptors(string text) => string.IsNullOrEmpty(text) ? new() : text.Split('~').Select(s => s.Split('-')).ToList();

    /// <summary>
    /// Each group's Aggregates is always an empty object here, while the library fills it with any
    /// aggregates the request asks for.
    /// </summary>
    static IList Group<T>(List<T> rows, string[] members, int level) =>
        level == members.Length ? rows : rows.GroupBy(r => typeof(T).GetProperty(members[level]).GetValue(r)).Select(g => new
        {
            g.Key, Member = members[level], HasSubgroups = level < members.Length - 1, Items = Group(g.ToList(), members, level + 1), Aggregates = new { }
        }).ToList();

    // field~operator~value terms joined by ~and~ / ~or~, groups in parentheses; isnull and isnotnull use no value.
    static string Predicate<T>(Queue<string> tokens, List<object> values)
    {
        var text = "";
        while (tokens.Count > 0 && tokens.Peek() != ")")
        {
            var token = tokens.Dequeue();
            if (token == "and" || token == "or") text += " " + token + " ";
            else if (token == "(") { text += "(" + Predicate<T>(tokens, values) + ")"; tokens.Dequeue(); }
            else
            {
                var op = tokens.Dequeue();
                var type = typeof(T).GetProperty(token).PropertyType;
                var raw = tokens.Count > 0 && tokens.Peek() is not ("and" or "or" or ")") ? tokens.Dequeue() : null;
                if (!op.StartsWith("isn"))
                {
                    object value = raw.StartsWith("datetime'") ? DateTime.ParseExact(raw[9..^1], "yyyy-MM-ddTHH-mm-ss", CultureInfo.InvariantCulture)
                        : raw.StartsWith("'") ? raw[1..^1].Replace("''", "'").ToLower() : raw;
                    values.Add(Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture));
                }
                text += string.Format(Operators[op], type == typeof(string) ? $"({token} ?? \"\").ToLower()" : token, "@" + (values.Count - 1), token);
            }
        }
        return text;
    }
}
