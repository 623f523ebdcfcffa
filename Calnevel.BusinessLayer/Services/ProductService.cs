/*
 * Wraps the unit of work's product repository for CRUD, committing after each change. It also
 * derives sales figures from order details: the name of the product with the largest total
 * quantity sold, and the products appearing in the ten most recent detail rows.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calnevel.BusinessLayer.Services
{
    public class ProductService : IProductService
    {
        private readonly IUnitOfWork _unitOfWork;

        public ProductService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<Product> GetAllProducts()
        {
            return _unitOfWork.Products.GetAll();
        }

        public Product GetProductById(int id)
        {
            return _unitOfWork.Products.GetById(id);
        }

        public void AddProduct(Product product)
        {
            // A null product is rejected before the repository is touched.
            if (product == null)
            {
                throw new ArgumentNullException(nameof(product));
            }
            _unitOfWork.Products.Add(product);
            _unitOfWork.Commit();
        }

        public void UpdateProduct(Product product)
        {
            if (product == null)
            {
                throw new ArgumentNullException(nameof(product));
            }
            _unitOfWork.Products.Update(product);
            _unitOfWork.Commit();
        }

        public void DeleteProduct(int id)
        {
            var product = _unitOfWork.Products.GetById(id);
            // An unknown id throws instead of silently doing nothing.
            if (product == null)
            {
                throw new Exception("Ürün bulunamadı.");
            }

            _unitOfWork.Products.Delete(product);
            _unitOfWork.Commit();
        }

        public List<Product> List()
        {
            return _unitOfWork.Products.GetAll().ToList();
        }

        public string GetMostSoldProductName()
        {
            // Sums Quantity per ProductId across all order details and keeps the top group. For
            // example, P1 with 5 sold beats P2 with 4.
            var mostSoldProduct = _unitOfWork.OrderDetails.GetAll()
                .GroupBy(od => od.ProductId)
                .Select(group => new
                {
                    ProductId = group.Key,
                    TotalSold = group.Sum(od => od.Quantity)
                })
                .OrderByDescending(g => g.TotalSold) 
                .FirstOrDefault();
            if (mostSoldProduct == null)
            {
                // No order details at all yields this fixed message.
                return "Henüz satış yapılmadı.";
            }
            // If the best-selling product's row is gone, the name lookup falls back to "Ürün
            // bulunamadı.".
            return _unitOfWork.Products.GetById(mostSoldProduct.ProductId)?.ProductName ?? "Ürün bulunamadı.";
        }

        public IEnumerable<Product> GetLastMostSaleProductTop10()
        {
            // Takes the ten newest detail rows by their order's date, not ten products. Rows for
            // the same product collapse in the Distinct below, so fewer than ten products can come
            // back.
            var topOrderDetails = _unitOfWork.OrderDetails.GetAll()
                .OrderByDescending(od => od.Order.OrderDate)
                .Take(10)
                .ToList();
            var productIds = topOrderDetails.Select(od => od.ProductId).Distinct().ToList();
            // The result follows the product repository's order, not the sale dates.
            return _unitOfWork.Products.GetAll().Where(p => productIds.Contains(p.ProductId)).ToList();
        }
    }
}
