/*
 * Keeps each product's StockQuantity in line with a ledger of StockMovement rows and yearly
 * StockCount records, committing through the shared unit of work. Entries carry positive
 * quantities and exits negative ones, so a product's movements sum to its net change. Removals and
 * counts also write an ActivityLog. A count overwrites the stock with the counted value and
 * records the difference as a movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;

namespace Calnevel.BusinessLayer.Services
{
    public class StockService : IStockService
    {
        private readonly IUnitOfWork _unitOfWork;

        public StockService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public void AddStock(int productId, int quantity, string description, int adminId)
        {
            // An unknown product throws. Otherwise the quantity is added and an Entry movement is
            // stored.
            var product = _unitOfWork.Products.GetById(productId);
            if (product == null)
            {
                throw new Exception("Ürün bulunamadı.");
            }
            product.StockQuantity = product.StockQuantity + quantity;
            var stockMovement = new StockMovement
            {
                ProductId = productId,
                Quantity = quantity,
                MovementType = StockMovementType.Entry,
                MovementDate = DateTime.Now,
                Description = description,
                AdminID = adminId
            };
            _unitOfWork.StockMovements.Add(stockMovement);
            // Unlike RemoveStock and PerformStockCount, this method writes no activity log.
            _unitOfWork.Commit();
        }

        public void RemoveStock(int productId, int quantity, string description, int adminId)
        {
            var product = _unitOfWork.Products.GetById(productId);
            // A missing product and insufficient stock both throw the same "Stok yetersiz."
            // message, and nothing changes.
            if (product == null || product.StockQuantity < quantity)
            {
                throw new Exception("Stok yetersiz.");
            }
            product.StockQuantity -= quantity;
            var stockMovement = new StockMovement
            {
                ProductId = productId,
                Quantity = -quantity,
                MovementType = StockMovementType.Exit,
                MovementDate = DateTime.Now,
                Description = description,
                AdminID = adminId
            };
            _unitOfWork.StockMovements.Add(stockMovement);
            var activityLog = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = "Stok Düştü",
                Description = $"{product.ProductId} için stok silindi. Silinen Miktar: {quantity}",
                AdminID = adminId
            };
            _unitOfWork.ActivityLogs.Add(activityLog);
            // OrderService.CreateOrder calls this once per basket item, so each removal commits on
            // its own inside that order's transaction.
            _unitOfWork.Commit();
        }

        public IEnumerable<StockMovement> GetStockMovements(int productId)
        {
            return _unitOfWork.StockMovements.GetAll()
                .Where(sm => sm.ProductId == productId)
                .ToList();
        }

        public IEnumerable<StockMovement> GetStockList()
        {
            return _unitOfWork.StockMovements.GetAll().ToList();
        }

        public void PerformStockCount(int productId, int countedQuantity, string description, int adminId)
        {
            var product = _unitOfWork.Products.GetById(productId);
            if (product == null)
            {
                throw new Exception("Ürün bulunamadı.");
            }
            int currentStock = product.StockQuantity;
            // Positive means more items were counted than recorded. For example, stock 50 and
            // count 47 give a difference of -3, stored as an Exit movement with Quantity -3.
            int difference = countedQuantity - currentStock;
            // A zero difference writes no movement, but the count record and the log are still
            // stored below.
            if (difference != 0)
            {
                var stockMovement = new StockMovement
                {
                    ProductId = productId,
                    Quantity = difference,
                    MovementType = difference > 0 ? StockMovementType.Entry : StockMovementType.Exit,
                    MovementDate = DateTime.Now,
                    Description = description,
                    AdminID = adminId
                };
                _unitOfWork.StockMovements.Add(stockMovement);
            }
            // The counted value replaces the stored stock outright rather than being added to it.
            product.StockQuantity = countedQuantity;
            var stockCount = new StockCount
            {
                ProductId = productId,
                CountedQuantity = countedQuantity,
                CountDate = DateTime.Now,
                Description = description,
                AdminID = adminId
            };
            _unitOfWork.StockCounts.Add(stockCount);
            var activityLog = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = "Stok Sayımı",
                Description = product.ProductName + " için stok sayımı yapıldı." +
                              $"Yeni stok: {countedQuantity}," +
                              $"Fark: {difference}",
                AdminID = adminId
            };
            _unitOfWork.ActivityLogs.Add(activityLog);
            _unitOfWork.Commit();
        }

        public IEnumerable<StockCount> GetYearlyStockCounts(int year)
        {
            // Counts are matched by the calendar year of CountDate only.
            return _unitOfWork.StockCounts.GetAll()
                                            .Where(sc => sc.CountDate.Year == year)
                                            .ToList();
        }
    }
}
