/*
 * A catalogue product with its stock count. It has no navigation properties, so the repository
 * loads it without includes; sales and counts change StockQuantity.
 */
namespace Calnevel.EntityLayer.Models
{
    public class Product
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int CategoryId { get; set; }
        public int EditionYear { get; set; }
        public string ProductCode { get; set; }
        public decimal PurchasePrice { get; set; }
        public decimal SalePrice { get; set; }
        public int StockQuantity { get; set; }
        public bool IsStatus { get; set; }
        public string PictureUrl { get; set; }
    }
}
