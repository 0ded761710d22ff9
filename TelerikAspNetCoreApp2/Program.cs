// Hosts MVC controllers, views and static files behind the default Home/Index route.
var builder = WebApplication.CreateBuilder(args);
// A null naming policy keeps property names as declared in JSON replies, such as Data and Total.
builder.Services.AddControllersWithViews().AddJsonOptions(o => o.JsonSerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
app.UseStaticFiles();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
