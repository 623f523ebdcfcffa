/*
 * One change to a product's stock, tied to the product and the admin by ids alone; it has no
 * navigations for Repository to include.
 */
using System;

namespace Calnevel.EntityLayer.Enums
{
    public class StockMovement
    {
        public int StockMovementId { get; set; }
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public StockMovementType MovementType { get; set; }
        public DateTime MovementDate { get; set; }
        public string Description { get; set; }
        public int AdminID { get; set; }
    }
}
