/*
 * Exercises ActivityService and AdminService against the database. Results are read back through
 * Db() or a new unit of work, so saved rows are seen rather than tracked objects.
 */
using System;
using System.Linq;
using Calnevel.BusinessLayer.Helper;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Repositories;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Xunit;

namespace Calnevel.Tests
{
    public class ServiceTests : TestSupport
    {
        [Fact]
        public void ActivityService_RecordsOrdersAndStockAdjustmentsWithTheirLogs()
        {
            var service = new ActivityService(new UnitOfWork());

            service.AddOrder(new Order { AdminID = AdminId, OrderDate = DateTime.Now, Status = "Bekliyor" }, AdminId);
            // Both adjustments store a positive quantity, 4 and 1, and MovementType holds the
            // direction. Each one writes a log after the order's log.
            service.PerformStockAdjustment(5, 4, StockMovementType.Entry, AdminId);
            service.PerformStockAdjustment(5, 1, StockMovementType.Exit, AdminId);

            var orderId = Db().Orders.Single().OrderId;
            Assert.Equal(new[] { 4, 1 }, Db().StockMovements.OrderBy(m => m.StockMovementId).Select(m => m.Quantity));
            var logs = service.List();
            Assert.Equal($"#{orderId} nolu sipariş eklendi.", logs.Single(l => l.ActivityType == "Sipariş Eklendi").Description);
            Assert.Equal(new[] { "Sipariş Eklendi", "Stok Girişi", "Stok Çıkışı" }, logs.OrderBy(l => l.ActivityLogId).Select(l => l.ActivityType));
        }

        [Fact]
        public void AdminService_AddsFindsUpdatesAndDeletesAdministrators()
        {
            var service = new AdminService(new UnitOfWork());
            // Add stores the password hashed; ValidateAdmin looks the admin up by e-mail alone and
            // gives null for an unknown one.
            service.Add(new Admin { Email = "ayse@calnevel.local", Password = "1", FirstName = "Ayşe", Surname = "Kaya" });
            var admin = service.ValidateAdmin("ayse@calnevel.local");
            Assert.True(PasswordHasher.VerifyPassword("1", admin.Password));

            admin.Surname = "Yılmaz";
            service.Update(admin);

            Assert.Equal("Yılmaz", new AdminService(new UnitOfWork()).GetByID(admin.AdminID).Surname);
            // Two counts the administrator already present plus the one added.
            Assert.Equal(2, service.List().Count());
            Assert.Null(service.ValidateAdmin("yok@calnevel.local"));
            service.Delete(admin);
            // A fresh unit of work shows that the row is gone from the database.
            Assert.Null(new AdminService(new UnitOfWork()).GetByID(admin.AdminID));
        }
    }
}
