/*
 * Serves the admin stock pages: a paged stock list, adding and removing stock, a product's
 * movement history, stock counting, and count reports by year or in full. Each action first checks
 * LoginAdminID from the base class; most send a logged-out caller to the login page, while
 * AddStock and RemoveStock return a view instead. The work is passed to StockService and
 * ProductService, which the constructor builds around the injected unit of work, and
 * StockCountHistory reads that unit of work's StockCounts repository directly.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.WebUI.Controllers.Base;
using PagedList;
using System.Linq;
using System.Web.Mvc;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using System;

namespace Calnevel.WebUI.Controllers
{
    public class StockController : AdminControllerBase
    {
        private readonly IStockService _stockService;
        private readonly IProductService _productService;
        private readonly IUnitOfWork _unitOfWork;

        /// <summary>
        /// Only the unit of work comes from the container; both services are built here on that
        /// same instance, so they work through one shared unit of work.
        /// </summary>
        public StockController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            _stockService = new StockService(unitOfWork);
            _productService = new ProductService(unitOfWork);
        }

        // GET: Stock
        public ActionResult Index(int page = 1)
        {
            if(LoginAdminID > 0)
            {
                // Pages are 1-based with 10 rows each, so page 3 shows rows 21 to 30.
                var stockList = _stockService.GetStockList().ToPagedList(page, 10);

                return View(stockList);
            }
            return RedirectToAction("Index", "Login");
        }

        // POST: AddStock
        [HttpPost]
        public ActionResult AddStock(int productId, int quantity, string description)
        {
            if(LoginAdminID > 0)
            {
                // The logged-in admin's ID is passed along so the service can record who made the
                // change.
                _stockService.AddStock(productId, quantity, description, LoginAdminID);

                return RedirectToAction("Index", new { productId = productId });
            }
            return View();
        }

        // POST: RemoveStock
        [HttpPost]
        public ActionResult RemoveStock(int productId, int quantity, string description)
        {
            if(LoginAdminID > 0)
            {
                _stockService.RemoveStock(productId, quantity, description, LoginAdminID);

                return RedirectToAction("Index", new { productId = productId });
            }
            return View();
        }

        // GET: Stock movements
        public ActionResult Movements(int productId)
        {
            if(LoginAdminID > 0)
            {
                var movements = _stockService.GetStockMovements(productId);
                return View(movements);
            }
            return RedirectToAction("Index","Login");
        }

        public ActionResult PerformStockCount()
        {
            if (LoginAdminID > 0)
            {
                var products = _productService.GetAllProducts();
                return View(products);
            }
            return RedirectToAction("Index", "Login");
        }

        [HttpPost]
        public ActionResult PerformStockCount(int productId, int countedQuantity, string description)
        {
            if (LoginAdminID > 0)
            {
                try
                {
                    // Errors thrown by the service are caught and shown as a message instead of an
                    // error page; TempData keeps either message across the redirect to Index.
                    _stockService.PerformStockCount(productId, countedQuantity, description, LoginAdminID);
                    TempData["SuccessMessage"] = "Stok sayımı başarıyla tamamlandı.";
                }
                catch (Exception ex)
                {
                    TempData["ErrorMessage"] = ex.Message;
                }
                return RedirectToAction("Index");
            }
            return RedirectToAction("Index", "Login");
        }

        public ActionResult YearlyStockCounts(int? year)
        {
            if (LoginAdminID > 0)
            {
                // A missing year falls back to the server's current year, which is also passed to
                // the view through ViewBag.
                if (!year.HasValue)
                    year = System.DateTime.Now.Year;

                var counts = _stockService.GetYearlyStockCounts(year.Value);
                ViewBag.Year = year.Value;
                return View(counts);
            }
            return RedirectToAction("Index", "Login");
        }

        public ActionResult StockCountHistory()
        {
            if (LoginAdminID > 0)
            {
                // Counts are sorted newest first and materialized here before the view renders
                // them.
                var history = _unitOfWork.StockCounts.GetAll().OrderByDescending(sc => sc.CountDate).ToList();
                return View(history);
            }
            return RedirectToAction("Index", "Login");
        }
    }
}
