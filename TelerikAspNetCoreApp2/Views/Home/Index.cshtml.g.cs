#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Home_Index), @"mvc.1.0.view", @"/Views/Home/Index.cshtml")]

namespace AspNetCoreGeneratedDocument
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Builder;
    using global::Microsoft.AspNetCore.Hosting;
    using global::Microsoft.AspNetCore.Http;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
    using global::Microsoft.AspNetCore.Routing;
    using global::Microsoft.Extensions.Configuration;
    using global::Microsoft.Extensions.DependencyInjection;
    using global::Microsoft.Extensions.Logging;
    using global::TelerikAspNetCoreApp2;
    using global::TelerikAspNetCoreApp2.Models;
    using global::System.Net.Http;
    using global::Kendo.Mvc;
    using global::Kendo.Mvc.UI;
    using global::Kendo.Mvc.UI.Fluent;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Linq.Expressions;

    #line default
    #line hidden
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Home/Index.cshtml")]
    #nullable restore
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Home_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            ViewData["Title"] = "Home Page";

    #line default
    #line hidden
    #nullable restore
            WriteLiteral("\r\n\r\n<h1>Grid:</h1>\r\n\r\n");
            Write(
#nullable restore
                   (Html.Kendo().Grid<ProductViewModel>()
      .Name("grid")    
      .Columns(columns =>
      {
          columns.Bound(o => o.Id).Width(110);
          columns.Bound(o => o.ProductName).Width(110);
          columns.Bound(o => o.Price);
          columns.Bound(o => o.DateCreated).Format("{0:MM/dd/yyyy}").Width(200);
          
      })
      .Pageable()
      .Sortable()
      .Groupable()
      .Scrollable()
      .Filterable()
      .HtmlAttributes(new {style = "height:550px;"})            
      .DataSource(dataSource => dataSource
          .Ajax()
          .PageSize(20)
          .Read(read => read.Action("Products", "Home"))
      )
      .ClientDetailTemplateId("template")
      .Events(ev => ev.DataBound("onDataBound"))
      
      ));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"

<script id=""template"" type=""text/kendo-tmpl"">
    ");
            Write(
#nullable restore
               (Html.Kendo().Grid<UserViewModel>()
      .Name("user#=Id#")    
      .Columns(columns =>
      {
          columns.Bound(p => p.UserID);
          columns.Bound(p => p.RoleID);
          columns.Bound(p => p.ActiveFrom).Format("{0:MM/dd/yyyy}");
          columns.Command(c =>
          {
              c.Edit();
          });
      })
      .DataSource(dataSource => dataSource
          .Ajax()
          .Model(model =>
          {
              model.Id(p => p.UserID);   
              model.Field("ActiveFrom", typeof(DateTime));
              model.Field("ActiveTo", typeof(DateTime));
          })
          .Read(read => read.Action("UserRead", "Home"))
          .Update(update => update.Action("UserUpdate", "Home"))
      )
      .Editable(editable => editable.Mode(GridEditMode.PopUp).TemplateName("UserSiteInput"))
      .ToClientTemplate()));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
</script>
<script>
    function onDataBound() {
        this.expandRow(this.tbody.find(""tr.k-master-row"").first());
    }
</script>


");
        }
        #pragma warning restore 1998

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591
