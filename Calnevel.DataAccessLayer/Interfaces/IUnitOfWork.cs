/*
 * Gives one repository per entity plus saving and transactions, so services are handed a unit of
 * work instead of a context.
 */
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Microsoft.EntityFrameworkCore.Storage;

namespace Calnevel.DataAccessLayer.Interfaces
{
    public interface IUnitOfWork
    {
        IRepository<Product> Products { get; }
        IRepository<Category> Categories { get; }
        IRepository<Admin> Admins { get; }
        IRepository<Order> Orders { get; }
        IRepository<OrderDetail> OrderDetails { get; }
        IRepository<StockMovement> StockMovements { get; }
        IRepository<StockCount> StockCounts { get; }
        IRepository<ActivityLog> ActivityLogs { get; }
        /// <summary>
        /// Writes every pending change from all repositories at once.
        /// </summary>
        void Commit();
        IDbContextTransaction BeginTransaction();
    }
}
