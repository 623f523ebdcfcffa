/*
 * Covers adding, renaming and deleting categories and listing one category's products in pages,
 * reading each outcome back through Db().
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Repositories;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers;
using PagedList;
using Xunit;

namespace Calnevel.Tests
{
    public class CategoryTests : TestSupport
    {
        [Fact]
        public void Category_IsAddedThenRenamed()
        {
            Controller<CategoryController>().Create(new Category { CategoryName = "Kitap" });
            var id = Db().Categories.Single().CategoryId;

            // Edit is sent a new object carrying the saved id, so the update matches the stored
            // row by its key.
            var result = (RedirectToRouteResult)Controller<CategoryController>().Edit(new Category { CategoryId = id, CategoryName = "Kitaplar" });

            Assert.Equal("Index", result.RouteValues["action"]);
            Assert.Equal("Kitaplar", Db().Categories.Single().CategoryName);
        }

        [Fact]
        public void CategoryByProduct_ListsTheCategorysProductsTenToAPage()
        {
            // Twelve products go in category 7 and one in 8. At ten per page, page 2 holds the
            // eleventh and twelfth, PageCount is ceil(12 / 10) = 2, and the product in 8 must not
            // count.
            Add(Enumerable.Range(1, 12).Select(i => new Product { ProductName = "Ürün " + i, CategoryId = 7 })
                .Concat(new[] { new Product { ProductName = "Başka", CategoryId = 8 } }).ToArray());

            var page = (IPagedList<Product>)((ViewResult)Controller<CategoryController>().CategoryByProduct(7, 2)).Model;

            Assert.Equal(2, page.PageCount);
            Assert.Equal(new[] { "Ürün 11", "Ürün 12" }, page.Select(p => p.ProductName));
        }

        [Fact]
        public void DeleteCategory_RemovesItAndRefusesAnUnknownId()
        {
            var service = new CategoryService(new UnitOfWork());
            service.AddCategory(new Category { CategoryName = "Kitap" });

            service.DeleteCategory(Db().Categories.Single().CategoryId);

            Assert.Empty(Db().Categories);
            // An unknown id throws a plain Exception, whose message the test checks.
            Assert.Equal("Kategori bulunamadı.", Assert.Throws<Exception>(() => service.DeleteCategory(99)).Message);
        }
    }
}
