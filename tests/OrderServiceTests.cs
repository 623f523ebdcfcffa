using System.Linq;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Repositories;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Calnevel.Tests
{
    public class OrderServiceTests : TestSupport
    {
        [Fact]
        public void CreateOrder_RecordsOrderDetailsMovementsAndLowersStock()
        {
            using (var db = Db())
            {
                db.Products.AddRange(
                    new Product { ProductName = "Kalem", SalePrice = 10m, StockQuantity = 5, IsStatus = true },
                    new Product { ProductName = "Defter", SalePrice = 25m, StockQuantity = 3, IsStatus = true });
                db.SaveChanges();
            }

            new OrderService(new UnitOfWork()).CreateOrder(new[]
            {
                new BasketItem { ProductId = 1, ProductName = "Kalem", Quantity = 2, UnitPrice = 10m },
                new BasketItem { ProductId = 2, ProductName = "Defter", Quantity = 3, UnitPrice = 25m }
            }, AdminId);

            using (var db = Db())
            {
                var order = db.Orders.Include(o => o.OrderDetails).Single();
                Assert.Equal(95m, order.TotalAmount);
                Assert.Equal("Satış Yapıldı", order.Status);
                Assert.Equal(new[] { 20m, 75m }, order.OrderDetails.OrderBy(d => d.ProductId).Select(d => d.TotalPrice));
                Assert.Equal(new[] { -2, -3 }, db.StockMovements.OrderBy(m => m.ProductId).Select(m => m.Quantity));
                Assert.All(db.StockMovements, m => Assert.Equal(StockMovementType.Exit, m.MovementType));
                Assert.Equal(new[] { 3, 0 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }
    }
}
