/*
 * Seeds products, categories, orders and order lines, then checks each dashboard figure. The
 * controller places these in ViewBag as formatted strings, except the two counts.
 */
using System;
using System.Globalization;
using System.Web.Mvc;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers;
using Xunit;

namespace Calnevel.Tests
{
    public class DashboardTests : TestSupport
    {
        [Fact]
        public void Index_ShowsTheFiguresOfProductsCategoriesAndOrders()
        {
            using (var db = Db())
            {
                db.Categories.AddRange(new Category { CategoryName = "Kitap" }, new Category { CategoryName = "Defter" });
                db.Products.AddRange(
                    new Product { ProductName = "Roman", CategoryId = 1, StockQuantity = 4 },
                    new Product { ProductName = "Şiir", CategoryId = 1, StockQuantity = 0 },
                    new Product { ProductName = "Kareli", CategoryId = 2, StockQuantity = 6 });
                db.Orders.AddRange(
                    new Order { AdminID = AdminId, OrderDate = DateTime.Now, TotalAmount = 100m, Status = "Satış Yapıldı" },
                    new Order { AdminID = AdminId, OrderDate = DateTime.Now, TotalAmount = 20.5m, Status = "Satış Yapıldı" },
                    new Order { AdminID = AdminId, OrderDate = DateTime.Now.AddDays(-3), TotalAmount = 70m, Status = "Satış Yapıldı" },
                    new Order { AdminID = AdminId, OrderDate = DateTime.Now, TotalAmount = 40m, Status = "İptal Edildi" },
                    new Order { AdminID = AdminId, OrderDate = DateTime.Now.AddDays(-3), TotalAmount = 30m, Status = "İptal Edildi" });
                // Orders are saved first so that they hold ids 1 and 2 for the order lines below.
                db.SaveChanges();
                db.OrderDetails.AddRange(
                    new OrderDetail { OrderId = 1, ProductId = 3, Quantity = 5 },
                    new OrderDetail { OrderId = 2, ProductId = 1, Quantity = 2 });
                db.SaveChanges();
            }

            var viewBag = ((ViewResult)Controller<DashboardController>().Index()).ViewBag;

            Assert.Equal(3, viewBag.ProductCount);
            Assert.Equal(2, viewBag.CategoryCount);
            // Stock is 4 + 0 + 6 = 10, and Kareli sold 5 against Roman's 2.
            Assert.Equal("10", viewBag.ProductTotalStockCount);
            Assert.Equal("Kareli", viewBag.MostSoldProduct);
            // Only today's sold orders count: 100 + 20.5 = 120.5. Today's cancelled 40 and the
            // older 70 are left out, and the sum is shown as Turkish currency.
            Assert.Equal(120.5m.ToString("C2", CultureInfo.GetCultureInfo("tr-TR")), viewBag.TodayOrderPriceTotal);
            // This counts the two sold orders of today, not their seven units.
            Assert.Equal("2", viewBag.TodaySaleProductQuantity);
            // One cancellation today, one product at zero stock, and two cancellations in all.
            Assert.Equal("1", viewBag.TodayCancelledOrderCount);
            Assert.Equal("1", viewBag.StockZeroProductCount);
            Assert.Equal("2", viewBag.OrderCancelledCount);
        }
    }
}
