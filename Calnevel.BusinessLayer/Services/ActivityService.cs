/*
 * Writes audit entries to the activity log next to the changes they describe, all through one
 * injected unit of work. AddOrder saves an order and then logs it, PerformStockAdjustment stages a
 * stock movement and its log entry together, and Add stores a log entry the caller has already
 * built. Each of these ends with Commit. List reads every stored log entry back.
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
    public class ActivityService : IActivityService
    {
        private readonly IUnitOfWork _unitOfWork;

        public ActivityService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Uses two commits, so if the second one fails the order stays saved with no log entry for
        /// it.
        /// </summary>
        public void AddOrder(Order order, int adminId)
        {
            _unitOfWork.Orders.Add(order);
            _unitOfWork.Commit();

            ActivityLog log = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = "Sipariş Eklendi",
                Description = $"#{order.OrderId} nolu sipariş eklendi.",
                AdminID = adminId
            };
            _unitOfWork.ActivityLogs.Add(log);

            // The order is saved first, so the description names its real id.
            _unitOfWork.Commit();
        }

        public void Add(ActivityLog activityLog)
        {
            if (activityLog == null)
                throw new ArgumentNullException(nameof(activityLog));

            _unitOfWork.ActivityLogs.Add(activityLog);
            _unitOfWork.Commit();
        }

        public List<ActivityLog> List()
        {
            return _unitOfWork.ActivityLogs.GetAll().ToList();
        }

        /// <summary>
        /// The quantity is stored and logged as passed, with no sign change or range check. The
        /// type only sets the movement type and the log's ActivityType, and the log description
        /// names the quantity but not the product.
        /// </summary>
        public void PerformStockAdjustment(int productId, int quantity, StockMovementType type, int adminId)
        {
            StockMovement stockMovement = new StockMovement
            {
                ProductId = productId,
                Quantity = quantity,
                MovementType = type,
                MovementDate = DateTime.Now,
                AdminID = adminId
            };
            _unitOfWork.StockMovements.Add(stockMovement);

            ActivityLog log = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = type == StockMovementType.Entry ? "Stok Girişi" : "Stok Çıkışı",
                Description = $"{quantity} adet ürün için stok hareketi yapıldı.",
                AdminID = adminId
            };
            // Both the stock movement and its audit entry go into the same commit. Any type other
            // than Entry is logged as an outgoing movement.
            _unitOfWork.ActivityLogs.Add(log);

            _unitOfWork.Commit();
        }
    }
}
