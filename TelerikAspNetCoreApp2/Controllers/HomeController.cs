using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using TelerikAspNetCoreApp2.Models;

namespace TelerikAspNetCoreApp2.Controllers
{
    /// <summary>
    /// Serves Kendo grid read and update endpoints from hard-coded sample rows and keeps user edits
    /// in a dictionary shared by the whole process.
    /// </summary>
    public class HomeController : Controller
    {
        /// <summary>
        /// Being static, saved edits are shared by every request and controller instance and last
        /// until the process restarts. Entries are keyed by UserID, so a later save for the same ID
        /// replaces the earlier one. Entries whose ID matches no sample row are never returned by
        /// UserRead.
        /// </summary>
        private static readonly ConcurrentDictionary<int, UserViewModel> savedUsers = new ConcurrentDictionary<int, UserViewModel>();

        /// <summary>
        /// Only forwards to the base implementation, so no per-action logic runs before each
        /// action.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            base.OnActionExecuting(context);
        }
        public IActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Projects the sample rows to ProductViewModel objects that carry only ProductID, so
        /// before the grid's operations the result holds Id 7 and Id 9.
        /// </summary>
        public ActionResult Products([DataSourceRequest] DataSourceRequest request)
        {

            var lstUsers = new List<UserViewModel>();
            var oVM = new UserViewModel();

            oVM.UserID = 1000;
            oVM.RoleID = "RID";
            oVM.RoleName = "RoleNAme";
            // Parsing with the invariant culture lets the month abbreviation parse the same way
            // whatever the server culture is, giving midnight on 15 May 2023.
            oVM.ActiveFrom = Convert.ToDateTime("15-May-2023", CultureInfo.InvariantCulture);
            oVM.ActiveTo = Convert.ToDateTime("25-Dec-2024", CultureInfo.InvariantCulture);
            oVM.ShipCity = "TestCity";
            oVM.ShipName = "TestShipName";
            oVM.ProductID = 7;
            lstUsers.Add(oVM);

            // A new instance is needed here because changing the old oVM would also change the
            // first row, which the list already holds.
            oVM = new UserViewModel();
            oVM.UserID = 1001;
            oVM.RoleID = "RID";
            oVM.RoleName = "RoleNAme";
            oVM.ActiveFrom = Convert.ToDateTime("17-May-2023", CultureInfo.InvariantCulture);
            oVM.ActiveTo = Convert.ToDateTime("27-Dec-2024", CultureInfo.InvariantCulture);
            oVM.ShipCity = "testCityO";
            oVM.ShipName = "testShipNAmeO";
            oVM.ProductID = 9;
            lstUsers.Add(oVM);


            // ToDataSourceResult applies the grid's paging, sorting, filtering and grouping to the
            // two rows in memory.
            return Json(lstUsers.Select(u => new ProductViewModel { Id = u.ProductID }).ToDataSourceResult(request));
        }


        public ActionResult UserRead([DataSourceRequest] DataSourceRequest request)
        {

            // The list is rebuilt on every call, so the sample rows never change and savedUsers is
            // the only place edits persist.
            var lstUsers = new List<UserViewModel>();
            var oVM = new UserViewModel();

            oVM.UserID = 1000;
            oVM.RoleID = "RID";
            oVM.RoleName = "RoleNAme";
            oVM.ActiveFrom = Convert.ToDateTime("15-May-2023", CultureInfo.InvariantCulture);
            oVM.ActiveTo = Convert.ToDateTime("25-Dec-2024", CultureInfo.InvariantCulture);
            oVM.ShipCity = "TestCity";
            oVM.ShipName = "TestShipName";
            oVM.ProductID = 7;
            lstUsers.Add(oVM);

            oVM = new UserViewModel();
            oVM.UserID = 1001;
            oVM.RoleID = "RID";
            oVM.RoleName = "RoleNAme";
            oVM.ActiveFrom = Convert.ToDateTime("17-May-2023", CultureInfo.InvariantCulture);
            oVM.ActiveTo = Convert.ToDateTime("27-Dec-2024", CultureInfo.InvariantCulture);
            oVM.ShipCity = "testCityO";
            oVM.ShipName = "testShipNAmeO";
            oVM.ProductID = 9;
            lstUsers.Add(oVM);


            // Same two sample rows as Products; a user saved by UserUpdate takes the place of its
            // sample row.
            lstUsers = lstUsers.Select(u => savedUsers.TryGetValue(u.UserID, out var saved) ? saved : u).ToList();
            // The grid's filtering and sorting run after the substitution, so they see the saved
            // values. For example, once UserID 1000 is saved with ShipCity "X", a filter on
            // ShipCity equal to "TestCity" no longer matches that row.
            return Json(lstUsers.ToDataSourceResult(request));
        }


        /// <summary>
        /// Value strings are matched as field names by the drop-down consumer; several name no
        /// property of UserViewModel.
        /// </summary>
        public JsonResult GetDropDownData()
        {
            var lstJSON = new List<object>();

            lstJSON.Add(new { Text = "Order ID", Value = "OrderID" });
            lstJSON.Add(new { Text = "Ship City", Value = "ShipCity" });
            lstJSON.Add(new { Text = "Ship Name", Value = "ShipName" });
            lstJSON.Add(new { Text = "Product", Value = "ProductID" });
            lstJSON.Add(new { Text = "Quantity", Value = "Quantity" });
            lstJSON.Add(new { Text = "Order Date", Value = "OrderDate" });

            // Returns a plain array of Text/Value pairs rather than a DataSourceResult, so no
            // DataSourceRequest is involved.
            return Json(lstJSON);
        }


        /// <summary>
        /// Only POST binds here, so grid update transport must use POST.
        /// </summary>
        [AcceptVerbs("Post")]
        public ActionResult UserUpdate([DataSourceRequest] DataSourceRequest request, UserViewModel user)
        {
            // An invalid post leaves the stored entry unchanged, so UserRead keeps returning the
            // earlier saved row or the sample row.
            if (ModelState.IsValid)
            {
                // The indexer adds a new entry or overwrites an existing one, so posting the same
                // UserID twice does not throw.
                savedUsers[user.UserID] = user;
            }

            // Passing ModelState lets the grid show per-field validation errors; the posted row is
            // echoed back either way.
            return Json(new[] { user }.ToDataSourceResult(request, ModelState));
        }

    }
}
