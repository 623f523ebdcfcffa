/*
 * A product category; products refer to it only through CategoryId.
 */
namespace Calnevel.EntityLayer.Models
{
    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
