/*
 * Exercises stock additions, removals and counts through StockController, and speed sales through
 * SpeedSaleController. Both run on the two products seeded before each test with stock 10 and 2,
 * and each case checks stock, movements and orders through Db().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Calnevel.EntityLayer.Enums;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers;
using Calnevel.WebUI.Models;
using Xunit;

namespace Calnevel.Tests
{
    public class StockAndSpeedSaleTests : TestSupport
    {
        public StockAndSpeedSaleTests()
        {
            AddKalemAndDefter();
        }

        [Fact]
        public void Stock_IsAddedAndRemoved_AndTooMuchIsRefused()
        {
            // Traced: 10 + 5 - 3 = 12, and exits are stored negative. Removing 13 then exceeds 12,
            // so it throws and leaves stock and movements as they were.
            Controller<StockController>().AddStock(1, 5, "Tedarik");
            Controller<StockController>().RemoveStock(1, 3, "Fire");

            Assert.Equal("Stok yetersiz.", Assert.Throws<Exception>(() => Controller<StockController>().RemoveStock(1, 13, "Fire")).Message);
            using (var db = Db())
            {
                Assert.Equal(12, db.Products.Find(1).StockQuantity);
                Assert.Equal(new List<StockMovementType> { StockMovementType.Entry, StockMovementType.Exit }, db.StockMovements.OrderBy(m => m.StockMovementId).Select(m => m.MovementType).ToList());
                Assert.Equal(new[] { 5, -3 }, db.StockMovements.OrderBy(m => m.StockMovementId).Select(m => m.Quantity));
            }
        }

        [Fact]
        public void StockCount_RecordsTheCountTheDifferenceAndTheNewStock_ListedByYear()
        {
            var controller = Controller<StockController>();
            // Counting 7 against a stock of 10 sets stock to 7 and records the difference -3 as an
            // exit.
            controller.PerformStockCount(1, 7, "Yıl sonu");
            // A count dated a year back must be left out of this year's list.
            Add(new StockCount { ProductId = 2, CountedQuantity = 1, CountDate = DateTime.Now.AddYears(-1), AdminID = AdminId });

            Assert.Equal("Stok sayımı başarıyla tamamlandı.", controller.TempData["SuccessMessage"]);
            using (var db = Db())
            {
                Assert.Equal(7, db.Products.Find(1).StockQuantity);
                var movement = db.StockMovements.Single();
                Assert.Equal(-3, movement.Quantity);
                Assert.Equal(StockMovementType.Exit, movement.MovementType);
            }
            var counts = (IEnumerable<StockCount>)((ViewResult)Controller<StockController>().YearlyStockCounts(DateTime.Now.Year)).Model;
            var count = counts.Single();
            Assert.Equal(7, count.CountedQuantity);
            // The Product navigation comes loaded with the count.
            Assert.Equal("Kalem", count.Product.ProductName);
        }

        /// <summary>
        /// Sells 2 of product 1 at 5 and the given quantity of product 2 at 12.5, with totals
        /// worked out to match: a quantity of 2 gives 10 + 25 = 35.
        /// </summary>
        private static OrderViewModel Sale(int defterQuantity)
        {
            return new OrderViewModel
            {
                TotalPrice = 10m + defterQuantity * 12.5m,
                OrderDetails = new List<OrderDetailViewModel>
                {
                    new OrderDetailViewModel { ProductId = 1, Quantity = 2, UnitPrice = 5m, TotalPrice = 10m },
                    new OrderDetailViewModel { ProductId = 2, Quantity = defterQuantity, UnitPrice = 12.5m, TotalPrice = defterQuantity * 12.5m }
                }
            };
        }

        [Fact]
        public void SpeedSale_IsCompleted()
        {
            // Stock goes from 10 and 2 to 8 and 0, with one order, two lines and two exit
            // movements.
            var result = Controller<SpeedSaleController>().CompleteSale(Sale(2));

            Assert.Equal(true, Prop(result.Data, "success"));
            using (var db = Db())
            {
                Assert.Equal(35m, db.Orders.Single().TotalAmount);
                Assert.Equal(2, db.OrderDetails.Count());
                Assert.Equal(2, db.StockMovements.Count(m => m.MovementType == StockMovementType.Exit));
                Assert.Equal(new[] { 8, 0 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }

        [Fact]
        public void SpeedSale_IsRefusedWhenStockIsShort_KeepingNothing()
        {
            // Three of product 2 exceed its stock of 2. The sale is refused with the product
            // named, and no order, line, movement or stock change is kept.
            var result = Controller<SpeedSaleController>().CompleteSale(Sale(3));

            Assert.Equal("Stok yetersiz: Defter", Prop(result.Data, "message"));
            using (var db = Db())
            {
                Assert.Empty(db.Orders);
                Assert.Empty(db.OrderDetails);
                Assert.Empty(db.StockMovements);
                Assert.Equal(new[] { 10, 2 }, db.Products.OrderBy(p => p.ProductId).Select(p => p.StockQuantity));
            }
        }
    }
}
