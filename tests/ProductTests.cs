/*
 * Creates, edits and deletes a product through ProductController, with posted pictures checked on
 * disk under SiteRoot. It also searches products by part of the name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.Controllers;
using Xunit;

namespace Calnevel.Tests
{
    public class ProductTests : TestSupport
    {
        /// <summary>
        /// Builds a blank in-memory image of the given size and format and wraps its bytes as a
        /// single posted file.
        /// </summary>
        private static HttpPostedFileBase[] Picture(string fileName, int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, format);
                return new HttpPostedFileBase[] { new FakeFile(fileName, stream.ToArray()) };
            }
        }

        private static string Stored(string pictureUrl)
        {
            // The leading slash is trimmed because Path.Combine would treat a rooted second path
            // as the whole result and drop SiteRoot.
            return Path.Combine(SiteRoot, pictureUrl.TrimStart('/'));
        }

        [Fact]
        public void Product_IsCreatedWithAResizedPicture_EditedWithANewOne_AndDeleted()
        {
            var posted = new Product { ProductName = "Roman", CategoryId = 1, ProductCode = "R1", SalePrice = 45m, StockQuantity = 3 };
            Controller<ProductController>().Create(posted, Picture("kapak.png", 1300, 900, ImageFormat.Png));

            var product = Db().Products.Single();
            using (var image = Image.FromFile(Stored(product.PictureUrl)))
            {
                // The longer side is brought to 650 and the ratio kept: 1300 × 900 gives 650 ×
                // 450, and 300 × 700 below gives a height of 650.
                Assert.Equal(new Size(650, 450), image.Size);
            }
            Assert.StartsWith("/Uploads/Product/", product.PictureUrl);
            Assert.True(product.IsStatus);
            Assert.Equal("Yeni Ürün Eklendi", Db().ActivityLogs.Single().ActivityType);

            // Reusing the posted object with the stored id makes Edit target the existing row.
            posted.ProductId = product.ProductId;
            posted.ProductName = "Roman 2";
            Controller<ProductController>().Edit(posted, Picture("yeni.jpg", 300, 700, ImageFormat.Jpeg));

            var edited = Db().Products.Single();
            Assert.Equal("Roman 2", edited.ProductName);
            // Replacing the picture deletes the previous file.
            Assert.False(File.Exists(Stored(product.PictureUrl)));
            using (var image = Image.FromFile(Stored(edited.PictureUrl)))
            {
                Assert.Equal(650, image.Height);
            }

            Controller<ProductController>().DeleteConfirmed(product.ProductId);
            Assert.Empty(Db().Products);
        }

        [Fact]
        public void Search_FindsProductsByPartOfTheName()
        {
            Add(new Product { ProductName = "Suç ve Ceza" }, new Product { ProductName = "Kalem" });

            // Search returns JSON suggestions with a Name member, and SearchResults returns a list
            // model; both match the fragment inside the name.
            var suggestions = (IEnumerable<object>)((JsonResult)Controller<ProductController>().Search("Ceza")).Data;
            var results = (List<Product>)((ViewResult)Controller<ProductController>().SearchResults("Ceza")).Model;

            Assert.Equal("Suç ve Ceza", Prop(suggestions.Single(), "Name"));
            Assert.Equal("Suç ve Ceza", results.Single().ProductName);
        }
    }
}
