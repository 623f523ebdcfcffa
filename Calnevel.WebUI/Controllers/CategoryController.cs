/*
 * Admin pages for listing, creating and renaming categories, and for paging through a category's
 * products. Each action redirects to Login/Index unless LoginAdminID > 0. Both services share the
 * injected unit of work.
 */
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers.Base;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using PagedList;

namespace Calnevel.WebUI.Controllers
{
    public class CategoryController : AdminControllerBase
    {
        private readonly ICategoryService _categoryService;
        private readonly IProductService _productService;
        public CategoryController(IUnitOfWork unitOfWork)
        {
            _categoryService = new CategoryService(unitOfWork);
            _productService = new ProductService(unitOfWork);
        }

        public ActionResult Index()
        {
            if (LoginAdminID > 0)
            {

                var categories = _categoryService.GetAllCategories();
                return View(categories);
            }
            return RedirectToAction("Index", "Login");
        }
        public ActionResult Create()
        {
            if (LoginAdminID > 0)
            {
                return View();
            }
            return RedirectToAction("Index", "Login");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(Category category)
        {
            if (LoginAdminID > 0)
            {
                _categoryService.AddCategory(category);
                // After a successful create, the empty Create view is shown again rather than
                // redirecting.
                return View();
            }
            return RedirectToAction("Index", "Login");
        }

        public ActionResult Edit(int id)
        {
            if (LoginAdminID > 0)
            {
                var category = _categoryService.GetCategoryById(id);
                return View(category);
            }
            return RedirectToAction("Index", "Login");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(Category category)
        {
            if (LoginAdminID > 0)
            {

               var categoryEdit = _categoryService.GetCategoryById(category.CategoryId);
                if(categoryEdit!=null)
                {
                    // Only the name is copied from the posted form; the other fields keep their
                    // stored values.
                    categoryEdit.CategoryName = category.CategoryName;
                    _categoryService.UpdateCategory(categoryEdit);
                    return RedirectToAction("Index");
                }

                // Reached only when the category was not found, so the view receives null.
                return View(categoryEdit);
            }
            return RedirectToAction("Index", "Login");
        }

        public ActionResult CategoryByProduct(int id, int page = 1)
        {
            if (LoginAdminID > 0)
            {
                // Products are filtered by CategoryId, then split into pages of 10 with page 1
                // first; for example, page 2 holds items 11–20.
                var products = _productService.GetAllProducts().Where(x => x.CategoryId == id).ToPagedList(page, 10);


                return View(products);
            }
            return RedirectToAction("Index", "Login");
        }

    }


}
