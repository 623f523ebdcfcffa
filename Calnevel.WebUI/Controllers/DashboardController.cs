/*
 * Builds the admin dashboard and its shared header and side-menu partials, and handles logout.
 * Each action first checks LoginAdminID from the base controller and sends the visitor to a login
 * or admin page when it is not positive. Index takes product, category and order lists from
 * services that share one injected unit of work, filters orders by date and status string, and
 * puts the counts and totals into ViewBag for the view.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.WebUI.Controllers.Base;
using System;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;

namespace Calnevel.WebUI.Controllers
{
    public class DashboardController : AdminControllerBase
    {
        private readonly IProductService _productService;
        private readonly ICategoryService _categoryService;
        private readonly IOrderService _orderService;
        private readonly IAdminService _adminService;
        private readonly ILicenseApiService _licenseApiService;
        /// <summary>
        /// Four of the services are built over the same unit of work, so they read through one data
        /// context; the license service is created without it.
        /// </summary>
        public DashboardController(Calnevel.DataAccessLayer.Interfaces.IUnitOfWork unitOfWork)
        {
            _productService = new ProductService(unitOfWork);
            _orderService = new OrderService(unitOfWork);
            _categoryService = new CategoryService(unitOfWork);
            _adminService = new AdminService(unitOfWork);
            _licenseApiService = new LicenseApiService();

        }
        public ActionResult Index()
        {
            if (LoginAdminID > 0)
            {
                ViewBag.ProductCount = _productService.List().Count();
                ViewBag.CategoryCount = _categoryService.GetAllCategories().Count();
                ViewBag.ProductTotalStockCount = _productService.List().Sum(x => x.StockQuantity).ToString();
                ViewBag.MostSoldProduct = _productService.GetMostSoldProductName();
                // DateTime.Today is the server's local date, and comparing OrderDate.Date to it
                // selects orders from midnight to midnight of that day.
                DateTime bugun = DateTime.Today;
                var totalPriceToday = _orderService.GetAllOrders().Where(x => x.OrderDate.Date == bugun && x.Status == "Satış Yapıldı").Sum(y => y.TotalAmount).ToString();
                if (totalPriceToday != null)
                {
                    // The summed amount is turned back into a decimal and formatted as Turkish
                    // currency with two decimals, so 1234.5 shows as "₺1.234,50".
                    ViewBag.TodayOrderPriceTotal = Convert.ToDecimal(totalPriceToday).ToString("C2", CultureInfo.GetCultureInfo("tr-TR"));
                }
                else
                {
                    ViewBag.TodayOrderPriceTotal = 0;
                }

                // Each statistic calls GetAllOrders again and filters the result separately,
                // rather than reusing one list.
                var todayOrders = _orderService.GetAllOrders()
                  .Where(x => x.OrderDate.Date == bugun && x.Status == "Satış Yapıldı")
                  .Count()
                  .ToString();

                var todayCanceled = _orderService.GetAllOrders().Where(x => x.OrderDate.Date == bugun && x.Status == "İptal Edildi").Count().ToString();
                if (todayCanceled != null)
                {
                    ViewBag.TodayCancelledOrderCount = todayCanceled;
                }
                else
                {
                    ViewBag.TodayCancelledOrderCount = 0;
                }
                if (todayOrders != null)
                {
                    ViewBag.TodaySaleProductQuantity = todayOrders;

                }
                else
                {
                    ViewBag.TodaySaleProductQuantity = 0;
                }
                // The check is "< 1" rather than "== 0", so products with negative stock are
                // counted as out of stock too.
                ViewBag.StockZeroProductCount = _productService.GetAllProducts().Where(x => x.StockQuantity < 1).Count().ToString();
                // Unlike the daily figures, this count has no date filter, so it covers cancelled
                // orders of all time.
                ViewBag.OrderCancelledCount = _orderService.GetAllOrders().Where(x => x.Status == "İptal Edildi").Count().ToString();
                return View();
            }
            return RedirectToAction("Index", "Login");
        }

        /// <summary>
        /// ChildActionOnly means the action can be run only from inside a view, for example through
        /// Html.Action, and not by a direct request.
        /// </summary>
        [ChildActionOnly]
        public ActionResult SideMenuPartial()
        {
            return PartialView();
        }

        [ChildActionOnly]
        public ActionResult HeaderMenuPartial()
        {
            if (LoginAdminID > 0)
            {
                var admin = _adminService.GetByID(LoginAdminID);
                ViewBag.AdminInfo = admin.FirstName + " " + admin.Surname;

                // Lisans kontrolü - sadece gün sayısını al
                var url = Request.Url;
                // GetLeftPart(UriPartial.Authority) keeps only the scheme, host and any port,
                // dropping the path and query; a trailing slash is then added.
                string baseDomain = url.GetLeftPart(UriPartial.Authority);
                baseDomain = baseDomain.EndsWith("/") ? baseDomain : baseDomain + "/";
                string licenseKey = _licenseApiService.GetLicenseKeyByDomain(baseDomain);
                int remainingDays;
                bool isValid = _licenseApiService.ValidateLicense(licenseKey, out remainingDays);
                // The remaining days go into TempData, which keeps them for this request and the
                // next one that reads them.
                TempData["RemainingDays"] = remainingDays;

                return PartialView();
            }
            return RedirectToAction("Index", "AdminPanel");
        }
        [Route("Cikis")]
        public ActionResult Logout()
        {
            if (LoginAdminID > 0)
            {
                // The session is emptied and abandoned, and then FormsAuthentication.SignOut
                // removes the forms authentication ticket.
                Session.Clear();
                Session.Abandon();
                FormsAuthentication.SignOut();
                return RedirectToAction("Index", "Login");
            }
            return RedirectToAction("Index", "Login");
        }
    }
}
