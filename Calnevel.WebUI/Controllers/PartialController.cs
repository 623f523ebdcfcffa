/*
 * Supplies small fragments as partial views: the product list from GetLastMostSaleProductTop10,
 * and the four most recent activities. Both services are built here from the injected unit of
 * work.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.WebUI.Controllers.Base;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class PartialController : AdminControllerBase
    {
        private readonly IProductService _productService;
        private readonly IActivityService _activityService;
        public PartialController(IUnitOfWork unitOfWork)
        {
            _productService = new ProductService(unitOfWork);
            _activityService = new ActivityService(unitOfWork);
        }

        public ActionResult GetLastMostSaleProductTop10Partial()
        {
            var lastMostSaleProducts = _productService.GetLastMostSaleProductTop10();
            return PartialView(lastMostSaleProducts);
        }


        /// <summary>
        /// ChildActionOnly means this can only be rendered from inside another view, not requested
        /// directly by URL.
        /// </summary>
        [ChildActionOnly]
        public PartialViewResult RecentActivityPartial()
        {
            // Activities are sorted newest first by ActivityDate and cut to four; fewer activities
            // give a shorter list, and none give an empty one.
            var result = _activityService.List().OrderByDescending(A => A.ActivityDate).Take(4).ToList();
            return PartialView(result);
        }
    }
}
