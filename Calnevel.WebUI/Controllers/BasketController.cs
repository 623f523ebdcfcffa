/*
 * Keeps a per-session shopping basket as a List<BasketItem> stored in Session["Basket"]. Each
 * action reads that list, or starts a new empty one, changes it and writes it back. Every action
 * first checks LoginAdminID > 0, which comes from the base class. Adding and increasing are capped
 * by the product's current StockQuantity. Checkout checks stock again for every line before
 * handing the list to the order service, then clears the session basket.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace Calnevel.WebUI.Controllers
{
    /// <summary>
    /// Inherits LoginAdminID from AdminControllerBase; a value of zero or less is treated as not
    /// logged in.
    /// </summary>
    public class BasketController : AdminControllerBase
    {
        /// <summary>
        /// All three services are built in the constructor from the same injected unit of work, so
        /// they share it.
        /// </summary>
        private readonly IOrderService _orderService;
        private readonly IProductService _productService;
        private readonly IActivityService _activityService;

        // Constructor'da IUnitOfWork'ü DI ile enjekte ediyoruz.
        public BasketController(IUnitOfWork unitOfWork)
        {
            // Servisleri IUnitOfWork ile oluşturuyoruz.
            _orderService = new OrderService(unitOfWork);
            _productService = new ProductService(unitOfWork);
            _activityService = new ActivityService(unitOfWork);
        }

        public ActionResult Index()
        {
            if (LoginAdminID > 0)
            {

                // A missing session basket gives the view an empty list rather than null; that
                // list is not saved to the session here.
                var basket = Session["Basket"] as List<BasketItem> ?? new List<BasketItem>();
                return View(basket);
            }
            else
            {
                // Unlike the other actions, a user who is not logged in is sent to Product/Index
                // rather than to Login.
                return RedirectToAction("Index", "Product");
            }
        }

        [HttpPost]
        public JsonResult AddToBasket(int productId, int quantity)
        {
            if (LoginAdminID <= 0)
            {
                // Failures come back as JSON with success = false rather than as a redirect.
                return Json(new { success = false, message = "Oturum açmanız gerekiyor." });
            }

            var product = _productService.GetProductById(productId);
            var basket = Session["Basket"] as List<BasketItem> ?? new List<BasketItem>();
            var basketItem = basket.FirstOrDefault(b => b.ProductId == productId);
            // The check counts what is already in the basket. For example, with stock 5, 3 in the
            // basket and 3 requested, 5 < 6 fails. A non-positive quantity and a missing product
            // get the same stock message.
            if (quantity <= 0 || product == null || product.StockQuantity < quantity + (basketItem?.Quantity ?? 0))
            {
                return Json(new { success = false, message = "Yeterli stok bulunmamaktadır." });
            }

            if (basketItem != null)
            {
                // The item object lives in the session list, so adding to it changes the stored
                // basket directly.
                basketItem.Quantity += quantity;
            }
            else
            {
                basket.Add(new BasketItem
                {
                    ProductId = productId,
                    ProductName = product.ProductName,
                    Quantity = quantity,
                    UnitPrice = product.SalePrice
                });
            }
            Session["Basket"] = basket;

            // The count is total units, not distinct products; 2 of A and 3 of B gives 5.
            var basketCount = basket.Sum(b => b.Quantity);
            TempData["CartCount"] = basketCount;

            var activity = new ActivityLog
            {
                ActivityDate = DateTime.Now,
                ActivityType = "Ürün Sepete Ekleme",
                Description = $"{product.ProductName} için ürün sepete ekleme. Sepet Miktarı: {quantity}",
                AdminID = LoginAdminID
            };
            // The activity log is written only after the basket has been updated.
            _activityService.Add(activity);

            return Json(new { success = true, message = "Ürün sepete başarıyla eklendi!" });
        }

        [HttpPost]
        public ActionResult RemoveFromBasket(int productId)
        {
            if (LoginAdminID > 0)
            {
                var basket = Session["Basket"] as List<BasketItem> ?? new List<BasketItem>();
                var basketItem = basket.FirstOrDefault(b => b.ProductId == productId);

                if (basketItem != null)
                {
                    // An unknown productId leaves the basket unchanged and still redirects.
                    basket.Remove(basketItem);
                }

                Session["Basket"] = basket;
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }

        public ActionResult BasketCountPartial()
        {

            if (LoginAdminID > 0)
            {
                var basket = Session["Basket"] as List<BasketItem>;
                // No basket in the session shows as 0.
                ViewBag.TotalBasketQuantity = basket != null ? basket.Sum(b => b.Quantity) : 0;
                return PartialView();
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }

        }

        [HttpPost]
        public ActionResult Checkout()
        {
            if (LoginAdminID > 0)
            {
                var basket = Session["Basket"] as List<BasketItem>;

                // An empty basket stops checkout before any product lookups.
                if (basket == null || !basket.Any())
                {
                    TempData["ErrorMessage"] = "Sepetinizde ürün bulunmamaktadır.";
                    return RedirectToAction("Index");
                }

                // Checkout stops at the first missing or under-stocked product, so no order is
                // created and the basket is kept.
                foreach (var item in basket)
                {
                    var product = _productService.GetProductById(item.ProductId);
                    if (product == null)
                    {
                        TempData["ErrorMessage"] = $"{item.ProductName} bulunamadı.";
                        return RedirectToAction("Index");
                    }

                    if (product.StockQuantity < item.Quantity)
                    {
                        TempData["ErrorMessage"] = $"{item.ProductName} için yeterli stok bulunmamaktadır.";
                        return RedirectToAction("Index");
                    }
                }

                // Reached only when every line has passed the stock check.
                _orderService.CreateOrder(basket, LoginAdminID);

                // The basket is cleared only after CreateOrder returns.
                Session["Basket"] = null;
                TempData["SuccessMessage"] = "Sipariş başarıyla tamamlandı.";
                return RedirectToAction("ApproveOrder", "Order");
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }

        }

        [HttpPost]
        public ActionResult IncreaseQuantity(int productId)
        {
            if (LoginAdminID > 0)
            {
                var basket = Session["Basket"] as List<BasketItem> ?? new List<BasketItem>();
                var basketItem = basket.FirstOrDefault(b => b.ProductId == productId);

                // A product that is not in the basket is a no-op.
                if (basketItem != null)
                {
                    var product = _productService.GetProductById(productId);
                    if (product == null)
                    {
                        // A product that is in the basket but no longer found returns 404.
                        return HttpNotFound();
                    }

                    // Caps the quantity at stock. With stock 5, a quantity of 4 becomes 5; at 5
                    // the error message is set instead.
                    if (basketItem.Quantity < product.StockQuantity)
                    {
                        basketItem.Quantity++;
                    }
                    else
                    {
                        TempData["ErrorMessage"] = $"{product.ProductName} için daha fazla stok bulunmamaktadır.";
                        return RedirectToAction("Index");
                    }
                }

                Session["Basket"] = basket;
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }

        [HttpPost]
        public ActionResult DecreaseQuantity(int productId)
        {
            if (LoginAdminID > 0)
            {
                var basket = Session["Basket"] as List<BasketItem> ?? new List<BasketItem>();
                var basketItem = basket.FirstOrDefault(b => b.ProductId == productId);

                if (basketItem != null)
                {
                    // Decreasing from 1 gives 0, and the line is removed.
                    basketItem.Quantity--;
                    if (basketItem.Quantity <= 0)
                    {
                        basket.Remove(basketItem);
                    }
                }

                Session["Basket"] = basket;
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }
    }
}
