/*
 * Admin pages for orders: a paged list, order details, an approval confirmation page and order
 * cancellation. Each action first checks LoginAdminID, which comes from AdminControllerBase. When
 * that value is zero or less, the user is redirected to the login page. The cancellation result
 * reaches the Index page after the redirect through TempData.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.WebUI.Controllers.Base;
using PagedList;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class OrderController : AdminControllerBase
    {
        private readonly IOrderService _orderService;
        public OrderController(IOrderService orderService)
        {
            _orderService = orderService;
        }

        public ActionResult Index(int page = 1)
        {
            if (LoginAdminID > 0)
            {
                // ToPagedList takes a one-based page number and a page size of 10, so page 3 holds
                // items 21 through 30 in the order GetAllOrders returns them; an out-of-range page
                // gives an empty page.
                var orders = _orderService.GetAllOrders().ToPagedList(page, 10);
                return View(orders);
            }
            else
            {
                return RedirectToAction("Index","Login");
            }
        }

        public ActionResult Details(int id)
        {
            if (LoginAdminID > 0)
            {
                var order = _orderService.GetOrderById(id);
                // An unknown id returns a 404 response instead of rendering the view with no
                // model.
                if (order == null)
                {
                    return HttpNotFound();
                }
                return View(order);
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }

        public ActionResult ApproveOrder()
        {
            if (LoginAdminID > 0)
            {
                TempData["Success"] = "Sipariş başarıyla onaylandı.";
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CancelOrder(int id)
        {
            if (LoginAdminID > 0)
            {
                // CancelOrder reports its outcome as a bool. Both outcomes redirect to Index, with
                // either an error or a success message in TempData.
                var result = _orderService.CancelOrder(id);
                if (!result)
                {
                    TempData["Error"] = "Sipariş iptal edilirken bir hata oluştu.";
                    return RedirectToAction("Index");
                }
                TempData["Success"] = "Sipariş başarıyla iptal edildi.";
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", "Login");
            }
        }

    }
}
