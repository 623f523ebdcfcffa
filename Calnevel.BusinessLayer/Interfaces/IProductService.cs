/*
 * Contract for products: CRUD operations, two listing forms, the best-selling product's name, and
 * the products in the most recent sales.
 */
using Calnevel.EntityLayer.Models;
using System.Collections.Generic;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface IProductService
    {
        IEnumerable<Product> GetAllProducts();
        Product GetProductById(int id);
        void AddProduct(Product product);
        void UpdateProduct(Product product);
        void DeleteProduct(int id);
        List<Product> List();
        string GetMostSoldProductName();
        IEnumerable<Product> GetLastMostSaleProductTop10();
    }
}
