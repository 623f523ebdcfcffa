/*
 * Checks that OrderService.CreateOrder writes an order, its lines and one exit movement per line
 * while lowering stock. It also checks that a shortage on any line leaves the database as it was.
 */
using System;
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
            AddKalemAndDefter();

            // Traced: 2 × 10 + 2 × 25 = 70, in lines of 20 and 50. Each line records -2 as an
            // exit, and stock falls from 10 and 2 to 8 and 0.
            new OrderService(new UnitOfWork()).CreateOrder(new[]
            {
                new BasketItem { ProductId = 1, ProductName = "Kalem", Quantity = 2, UnitPrice = 10m },
                new BasketItem { ProductId = 2, ProductName = "Defter", Quantity = 2, UnitPrice = 25m }
            }, AdminId);

            using (var db = Db())
            {
                var order = db.Orders.Include(o => o.OrderDetails).Single();
                Assert.Equal(70m, order.TotalAmount);
                Assert.Equal("Satış Yapıldı", order.Status);
                Assert.Equal(new[] { 20m, 50m }, order.OrderDetails.OrderBy(d => d.ProductId).Select(d => d.TotalPrice));
                Assert.Equal(new[] { -2, -2 }, db.StockMovements.OrderBy(m => m.ProductId).Select(m => m.Quantity));
                Assert.All(db.StockMovements, m => Assert.Equal(StockMovementType.Exit, m.MovementType));
                Assert.Equal(new[] { 8, 0 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }

        [Fact]
        public void CreateOrder_KeepsNothing_WhenALaterItemIsShortOfStock()
        {
            AddKalemAndDefter();

            // The first line fits, but 3 exceeds product 2's stock of 2, and the exception names
            // the product. The first line's order, movement and stock change must all be undone,
            // so the order is written as one unit.
            var error = Assert.Throws<Exception>(() => new OrderService(new UnitOfWork()).CreateOrder(new[]
            {
                new BasketItem { ProductId = 1, ProductName = "Kalem", Quantity = 2, UnitPrice = 10m },
                new BasketItem { ProductId = 2, ProductName = "Defter", Quantity = 3, UnitPrice = 25m }
            }, AdminId));

            Assert.Equal("Yetersiz stok: Defter", error.Message);
            using (var db = Db())
            {
                Assert.Empty(db.Orders);
                Assert.Empty(db.StockMovements);
                Assert.Equal(new[] { 10, 2 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }
    }
}
