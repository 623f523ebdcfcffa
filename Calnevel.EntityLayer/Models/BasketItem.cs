namespace Calnevel.EntityLayer.Models
{
    /// <summary>
    /// One line of the basket kept in the session; it is not stored in a table.
    /// </summary>
    public class BasketItem
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalPrice
        {
            get { return Quantity * UnitPrice; }
        }
    }
}
