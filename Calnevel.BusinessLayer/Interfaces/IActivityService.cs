/*
 * Contract for recording and listing activity log entries, logging an order for an admin, and
 * applying a typed stock adjustment on a product's behalf.
 */
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using System.Collections.Generic;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface IActivityService
    {
        void Add(ActivityLog activityLog);
        List<ActivityLog> List();
        void AddOrder(Order order, int adminId);
        void PerformStockAdjustment(int productId, int quantity, StockMovementType type, int adminId);
    }
}
