/*
 * Holds one product row's id, name, price and creation time for a grid.
 */
using System;
namespace TelerikAspNetCoreApp2.Models
{
  public class ProductViewModel
  {
    public int Id { get; set; }
    public string ProductName { get; set; }
    public decimal Price { get; set; }
    public DateTime DateCreated { get; set; }
  }

}
