/*
 * Carries an order's admin, total price and per-product lines to the web layer.
 */
using System.Collections.Generic;

namespace Calnevel.WebUI.Models
{
    public class OrderViewModel
    {
        public int AdminID { get; set; }
        public decimal TotalPrice { get; set; }
        public List<OrderDetailViewModel> OrderDetails { get; set; }
    }

    public class OrderDetailViewModel
    {
        public int ProductId { get; set; }
        public string PictureUrl { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Stored as given; nothing here computes it from Quantity and UnitPrice.
        /// </summary>
        public decimal TotalPrice { get; set; }
    }
}
