/*
 * Signs in through LoginController as a signed-out user and checks the licence step that follows.
 */
using System.Linq;
using System.Web.Mvc;
using Calnevel.WebUI.Controllers;
using Xunit;

namespace Calnevel.Tests
{
    public class SignInTests : TestSupport
    {
        [Fact]
        public void WrongPassword_StaysOnFormWithError()
        {
            var result = (ViewResult)Controller<LoginController>(0).Index("admin@calnevel.local", "yanlis", null);

            // A wrong password re-renders the form with an error.
            Assert.Equal("Geçersiz e-posta veya şifre.", result.ViewBag.Error);
        }

        [Fact]
        public void RightPassword_IsSentToLicenceActivation_AsTheLicenceServerRefuses()
        {
            var session = new FakeSession();
            var controller = Controller<LoginController>(0, session);

            // The seeded password is accepted, but the licence check fails. The user goes to
            // licence activation with no AdminID in the session, and the stored password is no
            // longer the plain text.
            var result = (RedirectResult)controller.Index("admin@calnevel.local", "Calnevel2026", null);

            Assert.Equal("LicenseActivation", result.Url);
            Assert.Equal("Bu domain için lisans bulunamadı. Lütfen yeni lisans giriniz.", controller.TempData["ErrorMessage"]);
            Assert.Null(session["AdminID"]);
            Assert.NotEqual("Calnevel2026", Db().Admins.Single().Password);
        }

        [Fact]
        public void SaveLicense_WithAnyKey_ReturnsCheckLicenseWithError()
        {
            // Any key that is not found re-renders CheckLicense with the error.
            var result = (ViewResult)Controller<LicenseController>(0).SaveLicense("ABCD-1234");

            Assert.Equal("CheckLicense", result.ViewName);
            Assert.Equal("Girilen lisans anahtarı sistemde bulunamadı.", result.ViewBag.ErrorMessage);
        }
    }
}
