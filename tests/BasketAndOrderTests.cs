/*
 * Exercises the basket, order cancelling and approving, and sales statistics through the
 * controllers and services, and checks the results through the separate context that Db() returns.
 * Controllers built with one FakeSession share one basket across calls, and those built with admin
 * id 0 act as signed out. The asserts fix the two seeded products at stock 10 for product 1 and 2
 * for product 2.
 */
using System.Linq;
using System.Web.Mvc;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Repositories;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Calnevel.Tests
{
    public class BasketAndOrderTests : TestSupport
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with the two products
        /// seeded.
        /// </summary>
        public BasketAndOrderTests()
        {
            AddKalemAndDefter();
        }

        [Fact]
        public void Basket_IsFilledChangedAndCheckedOut()
        {
            var session = new FakeSession();
            Controller<BasketController>(AdminId, session).AddToBasket(1, 3);
            Controller<BasketController>(AdminId, session).AddToBasket(2, 1);
            // Traced: product 1 goes 3, 4, then back to 3, and product 2 goes from 1 to 2.
            // Checkout therefore orders 3 and 2, and stock falls from 10 and 2 to 7 and 0.
            Controller<BasketController>(AdminId, session).IncreaseQuantity(1);
            Controller<BasketController>(AdminId, session).IncreaseQuantity(2);
            Controller<BasketController>(AdminId, session).DecreaseQuantity(1);

            var result = (RedirectToRouteResult)Controller<BasketController>(AdminId, session).Checkout();

            Assert.Equal("ApproveOrder", result.RouteValues["action"]);
            // A successful checkout removes the basket from the session and sends the user on to
            // approve the order.
            Assert.Null(session["Basket"]);
            using (var db = Db())
            {
                var order = db.Orders.Include(o => o.OrderDetails).Single();
                Assert.Equal(40m, order.TotalAmount);
                Assert.Equal(new[] { 3, 2 }, order.OrderDetails.OrderBy(d => d.ProductId).Select(d => d.Quantity));
                Assert.Equal(new[] { 7, 0 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }

        [Fact]
        public void Basket_RefusesAnEmptyBasketAndMoreThanTheStock()
        {
            var session = new FakeSession();
            // Signed out, the add is refused before any basket is stored.
            var signedOut = Controller<BasketController>(0, session).AddToBasket(1, 1);
            Assert.Equal("Oturum açmanız gerekiyor.", Prop(signedOut.Data, "message"));
            Assert.Null(session["Basket"]);

            var empty = Controller<BasketController>(AdminId, session);
            empty.Checkout();
            Assert.Equal("Sepetinizde ürün bulunmamaktadır.", empty.TempData["ErrorMessage"]);

            // Three exceeds product 2's stock of 2, so the add fails.
            var refused = Controller<BasketController>(AdminId, session).AddToBasket(2, 3);
            Assert.Equal(false, Prop(refused.Data, "success"));

            Controller<BasketController>(AdminId, session).AddToBasket(2, 2);
            using (var db = Db())
            {
                // Stock drops after the item entered the basket, so checkout must check stock
                // again; it refuses and writes no order.
                db.Products.Find(2).StockQuantity = 1;
                db.SaveChanges();
            }
            var checkout = Controller<BasketController>(AdminId, session);
            checkout.Checkout();

            Assert.Equal("Defter için yeterli stok bulunmamaktadır.", checkout.TempData["ErrorMessage"]);
            Assert.Empty(Db().Orders);
        }

        [Fact]
        public void CancelOrder_PutsTheStockBack_AndRefusesASecondCancel()
        {
            // Selling 4 drops product 1 to 6, and the first cancel restores it to 10. The changed
            // status makes the second cancel fail without adding the stock twice. Id 1 is the
            // first order written.
            new OrderService(new UnitOfWork()).CreateOrder(new[] { new BasketItem { ProductId = 1, Quantity = 4, UnitPrice = 5m } }, AdminId);

            var first = Controller<OrderController>();
            first.CancelOrder(1);
            var second = Controller<OrderController>();
            second.CancelOrder(1);

            Assert.Equal("Sipariş başarıyla iptal edildi.", first.TempData["Success"]);
            Assert.Equal("Sipariş iptal edilirken bir hata oluştu.", second.TempData["Error"]);
            using (var db = Db())
            {
                Assert.Equal("İptal Edildi", db.Orders.Single().Status);
                Assert.Equal(10, db.Products.Find(1).StockQuantity);
            }
        }

        [Fact]
        public void ApproveOrder_ApprovesOnlyAPendingOrder()
        {
            // Order 1 is pending and order 2 is already sold, so only the first can move to
            // approved.
            Add(new Order { AdminID = AdminId, Status = "Bekliyor" }, new Order { AdminID = AdminId, Status = "Satış Yapıldı" });
            var service = new OrderService(new UnitOfWork());

            Assert.True(service.ApproveOrder(1));
            Assert.False(service.ApproveOrder(2));
            Assert.Equal("Onaylandı", Db().Orders.Find(1).Status);
        }

        [Fact]
        public void GetSalesStatistics_GivesEachProductsSoldTotal_MostSoldFirst()
        {
            var service = new OrderService(new UnitOfWork());
            // With no orders, the most-sold name is a fixed message rather than a product.
            Assert.Equal("Henüz satış yapılmadı.", new ProductService(new UnitOfWork()).GetMostSoldProductName());
            // Product 1 sells 1 then 4, a total of 5, against 2 for product 2, so it comes first.
            service.CreateOrder(new[] { new BasketItem { ProductId = 2, Quantity = 2 }, new BasketItem { ProductId = 1, Quantity = 1 } }, AdminId);
            service.CreateOrder(new[] { new BasketItem { ProductId = 1, Quantity = 4 } }, AdminId);

            var statistics = new OrderService(new UnitOfWork()).GetSalesStatistics().ToList();

            Assert.Equal(new object[] { "Kalem", "Defter" }, statistics.Select(s => Prop(s, "ProductName")));
            Assert.Equal(new object[] { 5, 2 }, statistics.Select(s => Prop(s, "TotalSold")));
        }
    }
}
