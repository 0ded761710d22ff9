/*
 * Plain data model holding a user's role, active date range, shipping details and product ID.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace TelerikAspNetCoreApp2.Models
{
  public class UserViewModel
  {
    public int UserID { get; set; }
    public string RoleID { get; set; }
    public string RoleName { get; set; }
    /// <summary>
    /// Nullable, so a missing value stays null and fails the Required check; ActiveTo may be left
    /// empty.
    /// </summary>
    [Required]
    public DateTime? ActiveFrom { get; set; }
    public DateTime? ActiveTo { get; set; }
    public string ShipCity { get; set; }
    public string ShipName { get; set; }
    public int ProductID { get; set; }
  }

}
