/*
 * Serves a point-of-sale screen for logged-in admins. Index renders the category list. GetProducts
 * and SearchProducts return active, in-stock products as JSON for the page's script. CompleteSale
 * turns a posted basket into an order, its detail lines, stock decrements and exit movements, all
 * inside one database transaction so a failed line leaves nothing behind. The controller creates
 * and queries its own Hifi35Context directly instead of going through the injected services.
 */
using Calnevel.DataAccessLayer.Context;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers.Base;
using Calnevel.WebUI.Models;
using System;
using System.Linq;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class SpeedSaleController : AdminControllerBase
    {
        /// <summary>
        /// Created in the constructor, so each controller instance, and therefore each request, has
        /// its own context and change tracker.
        /// </summary>
        private readonly Hifi35Context _context;

        public SpeedSaleController()
        {
            _context = new Hifi35Context();
        }

        public ActionResult Index()
        {
            if (LoginAdminID > 0)
            {
                ViewBag.Categories = _context.Categories.ToList();
                return View();
            }
            return RedirectToAction("Index", "Login");
        }

        [HttpGet]
        public JsonResult GetProducts(int categoryId)
        {
            // Only products that are active and have stock above zero are listed, and the
            // projection limits the JSON to these five fields.
            var products = _context.Products
                .Where(p => p.CategoryId == categoryId && p.IsStatus && p.StockQuantity > 0)
                .Select(p => new 
                { 
                    p.ProductId, 
                    p.ProductName, 
                    p.SalePrice, 
                    p.StockQuantity, 
                    p.PictureUrl 
                })
                .ToList();

            // AllowGet is required because MVC's Json result rejects GET requests otherwise.
            return Json(products, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult CompleteSale(OrderViewModel model)
        {
            // Failures are returned as JSON rather than redirects because the caller is script
            // code expecting a success flag and message.
            if (LoginAdminID <= 0)
            {
                return Json(new { success = false, message = "Oturum açmanız gerekiyor." });
            }

            if (model == null || model.OrderDetails == null || !model.OrderDetails.Any())
            {
                return Json(new { success = false, message = "Sepet boş veya eksik bilgi gönderildi." });
            }

            // The transaction spans both SaveChanges calls, so the order header saved first can
            // still be undone if a later line fails.
            using (var transaction = _context.Database.BeginTransaction())
            {
                try
                {
                    // 1. Create the Order
                    var order = new Order
                    {
                        OrderDate = System.DateTime.Now,
                        AdminID = LoginAdminID,
                        TotalAmount = model.TotalPrice,
                        Status = "Satış Yapıldı"
                    };
                    // TotalAmount is taken from the posted model as sent; it is not recomputed
                    // from the detail lines.
                    _context.Orders.Add(order);
                    // This first save makes the database assign order.OrderId, which every
                    // OrderDetail below needs.
                    _context.SaveChanges();

                    foreach (var item in model.OrderDetails)
                    {
                        // Find returns the tracked entity, so a product appearing on two lines is
                        // checked against stock already reduced by the earlier line: with stock 5
                        // and two lines of 3, the first passes (5 >= 3) and leaves 2, the second
                        // fails (2 < 3) and the whole sale is rolled back.
                        var product = _context.Products.Find(item.ProductId);
                        if (product == null || product.StockQuantity < item.Quantity)
                        {
                            // Rolling back removes the order header already written by the first
                            // SaveChanges.
                            transaction.Rollback();
                            return Json(new { success = false, message = "Stok yetersiz: " + (product?.ProductName ?? "Bilinmeyen ürün") });
                        }

                        // 2. Create Order Detail
                        var orderDetail = new OrderDetail
                        {
                            OrderId = order.OrderId,
                            ProductId = item.ProductId,
                            Quantity = item.Quantity,
                            UnitPrice = item.UnitPrice,
                            TotalPrice = item.TotalPrice
                        };
                        _context.OrderDetails.Add(orderDetail);

                        // 3. Update Stock & Record Movement
                        product.StockQuantity -= item.Quantity;

                        // Each sold line also gets an Exit movement with a positive quantity, so
                        // the stock history records who sold what and when.
                        var stockMovement = new Calnevel.EntityLayer.Enums.StockMovement
                        {
                            ProductId = product.ProductId,
                            Quantity = item.Quantity,
                            MovementType = Calnevel.EntityLayer.Enums.StockMovementType.Exit,
                            MovementDate = System.DateTime.Now,
                            Description = "Satış işlemi",
                            AdminID = LoginAdminID
                        };
                        _context.StockMovements.Add(stockMovement);
                    }

                    // This single save writes all detail lines, stock changes and movements;
                    // Commit then makes both saves permanent together.
                    _context.SaveChanges();
                    transaction.Commit();

                    return Json(new { success = true, message = "Satış başarıyla tamamlandı!" });
                }
                catch (Exception ex)
                {
                    // Any exception, including one from either SaveChanges, undoes the whole sale
                    // and its message is returned to the client.
                    transaction.Rollback();
                    return Json(new { success = false, message = "Satış işlemi sırasında bir hata oluştu: " + ex.Message });
                }
            }
        }

        [HttpGet]
        public JsonResult SearchProducts(string searchTerm)
        {
            // Same filter and projection as GetProducts, but matched on part of the product name
            // across all categories.
            var products = _context.Products
                .Where(p => p.ProductName.Contains(searchTerm) && p.IsStatus && p.StockQuantity > 0)
                .Select(p => new { p.ProductId, p.ProductName, p.SalePrice, p.StockQuantity, p.PictureUrl })
                .ToList();

            return Json(products, JsonRequestBehavior.AllowGet);
        }
    }
}
