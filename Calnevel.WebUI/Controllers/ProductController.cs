/*
 * Serves the admin pages for listing, creating, editing, deleting, viewing and searching products.
 * Every action except Search first checks LoginAdminID and sends visitors without a positive ID
 * elsewhere. Product, category and activity services are all built over the one unit of work
 * passed to the constructor. On create and edit, uploaded images go under /Uploads/Product with
 * GUID file names and are resized through ImageSize. Create and edit also write an ActivityLog
 * entry tagged with the signed-in admin.
 */
using Calnevel.BusinessLayer.Helper;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class ProductController : AdminControllerBase
    {
        private readonly IProductService _productService;
        private readonly ICategoryService _categoryService;
        private readonly IActivityService _activityService;

        /// <summary>
        /// All three services share this one unitOfWork instance, so their changes go through the
        /// same unit of work.
        /// </summary>
        public ProductController(IUnitOfWork unitOfWork)
        {
            _productService = new ProductService(unitOfWork);
            _activityService = new ActivityService(unitOfWork);
            _categoryService = new CategoryService(unitOfWork);
        }
        // GET: Product
        public ActionResult Index()
        {
            // A LoginAdminID of zero or less counts as not signed in and is sent to the login
            // page.
            if (LoginAdminID > 0)
            {
                var products = _productService.GetAllProducts();
                return View(products);
            }
            return RedirectToAction("Index", "Login");


        }
        // GET: Product/Create
        public ActionResult Create()
        {
            if (LoginAdminID > 0)
            {
                // Turns each category into a dropdown item whose Value is the CategoryId as text,
                // for the category picker in the view.
                var categories = _categoryService.GetAllCategories().Select(x => new SelectListItem
                {
                    Text = x.CategoryName,
                    Value = x.CategoryId.ToString()
                }).ToList();
                ViewBag.Categories = categories;
                return View();
            }
            return RedirectToAction("Index", "Login");
        }

        // POST: Product/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(Product product, IEnumerable<HttpPostedFileBase> files)
        {
            if (LoginAdminID > 0)
            {
                var categories = _categoryService.GetAllCategories().Select(x => new SelectListItem
                {
                    Text = x.CategoryName,
                    Value = x.CategoryId.ToString()
                }).ToList();
                ViewBag.Categories = categories;


                // Each non-empty uploaded file becomes its own Product row. Posting no files, or
                // only empty ones, stores no product.
                if (files != null && files.Any())
                {
                    string folderPath = Server.MapPath("/Uploads/Product");
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    foreach (var file in files)
                    {
                        if (file != null && file.ContentLength > 0)
                        {
                            // The stored name is a new GUID plus the uploaded file's extension as
                            // given, so "cover.JPG" is saved as "<guid>.JPG" and names never
                            // clash.
                            string newFileName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                            string destinationPath = Path.Combine(folderPath, newFileName);

                            // Resmi yükle ve boyutlandır
                            using (var inputStream = file.InputStream)
                            {
                                // 650 and 650 are passed as the size arguments. The stream is
                                // disposed once the resized copy is written.
                                ImageSize.SaveResizedImage(inputStream, destinationPath, 650, 650);
                            }

                            // Her resim için veritabanına kaydet
                            var productImage = new Product
                            {
                                PictureUrl = "/Uploads/Product/" + newFileName,
                                ProductName = product.ProductName,
                                CategoryId = product.CategoryId,
                                EditionYear = product.EditionYear,
                                ProductCode = product.ProductCode,
                                PurchasePrice = product.PurchasePrice,
                                SalePrice = product.SalePrice,
                                StockQuantity = product.StockQuantity,
                                IsStatus = true,

                            };

                            // All rows made from one post share the posted fields and differ only
                            // in PictureUrl. Three images therefore add three products with the
                            // same name and code.
                            _productService.AddProduct(productImage);

                        }
                    }
                    ViewBag.Message = "Resimler başarıyla yüklendi ve boyutlandırıldı.";

                }
                else
                {
                    ViewBag.Message = "Lütfen bir veya daha fazla resim seçin.";
                }
                // The log entry is written even when no product row was added. Its amount is the
                // posted SalePrice, not multiplied by the number of rows or the stock.
                var activityLog = new ActivityLog
                {
                    ActivityDate = DateTime.Now,
                    ActivityType = "Yeni Ürün Eklendi",
                    Description = "Ürün :" + product.ProductName + " Stoklara Eklendi." +
                    string.Format("Toplam Tutar: {0}",product.SalePrice),
                    AdminID = LoginAdminID
                };
                _activityService.Add(activityLog);
                return RedirectToAction("Index");
            }
            return RedirectToAction("Index","Login");

            
        }
        // GET: Product/Edit/5
        public ActionResult Edit(int id)
        {
            if (LoginAdminID > 0)
            {
                var product = _productService.GetProductById(id);
                if (product == null)
                {
                    return HttpNotFound();
                }
                var categories = _categoryService.GetAllCategories().Select(x => new SelectListItem
                {
                    Text = x.CategoryName,
                    Value = x.CategoryId.ToString()
                }).ToList();
                ViewBag.Categories = categories;

                return View(product);
            }
            return RedirectToAction("Index", "Login");
        }

        // POST: Product/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(Product product, IEnumerable<HttpPostedFileBase> files)
        {
            if (LoginAdminID > 0)
            {
                var categories = _categoryService.GetAllCategories().Select(x => new SelectListItem
                {
                    Text = x.CategoryName,
                    Value = x.CategoryId.ToString()
                }).ToList();
                ViewBag.Categories = categories;

                // The posted ProductId picks the stored row to change, so the edit form must send
                // the ID back.
                var existingProduct = _productService.GetProductById(product.ProductId);

                if (existingProduct != null)
                {

                    // Without files the current PictureUrl is kept and only the other fields
                    // change.
                    if (files != null && files.Any())
                    {
                        string folderPath = Server.MapPath("/Uploads/Product");
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }

                        foreach (var file in files)
                        {
                            if (file != null && file.ContentLength > 0)
                            {
                                // Eski dosyayı sil
                                if (!string.IsNullOrEmpty(existingProduct.PictureUrl))
                                {
                                    // The image currently referenced is deleted before the new one
                                    // is saved. With several files, each pass deletes the image
                                    // the pass before it saved, so only the last file stays on
                                    // disk and in PictureUrl.
                                    string oldImagePath = Server.MapPath(existingProduct.PictureUrl);
                                    if (System.IO.File.Exists(oldImagePath))
                                    {
                                        System.IO.File.Delete(oldImagePath);
                                    }
                                }

                                // Yeni dosyayı yükle
                                string newFileName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                                string destinationPath = Path.Combine(folderPath, newFileName);

                                // Resmi yükle ve boyutlandır
                                using (var inputStream = file.InputStream)
                                {
                                    ImageSize.SaveResizedImage(inputStream, destinationPath, 650, 650);
                                }

                                // Yeni resmi güncelle
                                existingProduct.PictureUrl = "/Uploads/Product/" + newFileName;
                            }
                        }

                    }
                    // Diğer alanları güncelle
                    existingProduct.ProductName = product.ProductName;
                    // Posted values overwrite the stored ones field by field. Fields not listed
                    // here keep their stored values.
                    existingProduct.ProductCode = product.ProductCode;
                    existingProduct.PurchasePrice = product.PurchasePrice;
                    existingProduct.SalePrice = product.SalePrice;
                  
                    existingProduct.CategoryId = product.CategoryId;
                    existingProduct.EditionYear = product.EditionYear;
                    existingProduct.StockQuantity = product.StockQuantity;
                    // IsStatus is set to true on every edit, whatever the form sent.
                    existingProduct.IsStatus = true;

                    // The update is sent only after PictureUrl and all the fields are set, so one
                    // call stores the whole change.
                    _productService.UpdateProduct(existingProduct);
                    ViewBag.Message = "Ürün başarıyla güncellendi.";
                    var activityLog = new ActivityLog
                    {
                        ActivityDate = DateTime.Now,
                        ActivityType = "Ürün Güncellendi",
                        Description = "Ürün :" + product.ProductName + " Güncelleme Başarılı",
                        AdminID = LoginAdminID
                    };
                    _activityService.Add(activityLog);
                }
                else
                {
                    // If the posted ID matches no product, nothing is updated and no log entry is
                    // written.
                    ViewBag.Message = "Ürün bulunamadı.";
                }
                return RedirectToAction("Index");
            }
            return RedirectToAction("Index", "Product");

        }
        // GET: Product/Delete/5
        public ActionResult Delete(int id)
        {
            if (LoginAdminID > 0)
            {
                // This GET only shows the confirmation page. A missing ID gives a 404 before any
                // view is shown.
                var product = _productService.GetProductById(id);
                if (product == null)
                {
                    return HttpNotFound();
                }
                return View(product);
            }
            return RedirectToAction("Index", "Product");

        }

        // POST: Product/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(int id)
        {
            // ActionName("Delete") maps this POST to the same Delete URL as the GET page. The
            // different method name is needed because both take a single int id.
            if (LoginAdminID > 0)
            {
                // The ID from the form goes straight to DeleteProduct without first loading the
                // product here.
                _productService.DeleteProduct(id);
                return RedirectToAction("Index");
            }
            return RedirectToAction("Index", "Product");
        }

        /// <summary>
        /// Returns at most 10 matches as JSON objects with only Id and Name, and it allows GET
        /// requests. A null query becomes an empty string, which every name contains, so it returns
        /// the first 10 products.
        /// </summary>
        public JsonResult Search(string query)
        {
            var results = _productService.GetAllProducts()
                .Where(p => p.ProductName.Contains(query ?? string.Empty))
                .Select(p => new { Id = p.ProductId, Name = p.ProductName })
                .Take(10) // İlk 10 sonucu göster
                .ToList();

            return Json(results, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Details(int id)
        {
            if (LoginAdminID > 0)
            {
                var product = _productService.GetProductById(id);
                if (product == null)
                {
                    return HttpNotFound();
                }
                return View(product);
            }
            return RedirectToAction("Index", "Product");

        }

        public ActionResult SearchResults(string query)
        {
            if (LoginAdminID > 0)
            {
                var products = _productService.GetAllProducts();
                // Uses the same name filter as Search but applies no limit. A null or empty query
                // lists every product.
                var filteredProducts = products.Where(p => p.ProductName.Contains(query ?? string.Empty)).ToList();

                return View(filteredProducts); // Arama sonuçlarını View'a gönderiyoruz
            }
            return RedirectToAction("Index", "Product");

        }
    }
}
