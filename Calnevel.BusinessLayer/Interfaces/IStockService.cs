/*
 * Contract for stock: adding and removing quantities with a description and admin, listing
 * movements overall or per product, recording a physical count, and reading one year's counts.
 */
using System.Collections.Generic;
using Calnevel.EntityLayer.Models;
using Calnevel.EntityLayer.Enums;
namespace Calnevel.BusinessLayer.Interfaces
{
    public interface IStockService
    {
        void AddStock(int productId, int quantity, string description, int adminId);
        void RemoveStock(int productId, int quantity, string description, int adminId);
        IEnumerable<StockMovement> GetStockMovements(int productId);
        IEnumerable<StockMovement> GetStockList();
        void PerformStockCount(int productId, int countedQuantity, string description, int adminId);
        IEnumerable<StockCount> GetYearlyStockCounts(int year);
    }
}
