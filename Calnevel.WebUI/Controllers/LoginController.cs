/*
 * Handles admin sign-in and sign-out. The POST action checks the e-mail and password against the
 * stored hash. It then requires a valid license for the domain the request came in on, and only
 * then writes the admin's ID and full name into the session and moves to the dashboard. License
 * failures redirect to the LicenseActivation route with a TempData message. Logout clears the
 * whole session. Both services are built here from the injected unit of work.
 */
using Calnevel.BusinessLayer.Helper;
using Calnevel.BusinessLayer.Interfaces;
using Calnevel.BusinessLayer.Services;
using Calnevel.DataAccessLayer.Interfaces;
using System;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class LoginController : Controller
    {
        private readonly IAdminService _adminService;
        private readonly LicenseApiService _licenseApiService;
        public LoginController(IUnitOfWork unitOfWork)
        {
            _adminService = new AdminService(unitOfWork);
            _licenseApiService = new LicenseApiService();

        }

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string email, string password, string licenseKey)
        {


            var admin = _adminService.ValidateAdmin(email);
            // An unknown e-mail and a wrong password produce the same message, so the response
            // does not show which check failed.
            if (admin == null || !PasswordHasher.VerifyPassword(password, admin.Password))
            {
                ViewBag.Error = "Geçersiz e-posta veya şifre.";
                return View();
            }
            var currentRequestUrl = Request.Url;
            string currentDomain = currentRequestUrl.GetLeftPart(UriPartial.Authority);
            currentDomain = currentDomain.EndsWith("/") ? currentDomain : currentDomain + "/";
            var storedLicenseKey = _licenseApiService.GetLicenseKeyByDomain(currentDomain);


            if (string.IsNullOrEmpty(storedLicenseKey))
            {
                TempData["ErrorMessage"] = "Bu domain için lisans bulunamadı. Lütfen yeni lisans giriniz.";
                // This relative redirect goes to the LicenseActivation route, whose action reads
                // the TempData message set just above.
                return Redirect("LicenseActivation");
            }
            int remainingDays;
            bool isLicenseValid = _licenseApiService.ValidateLicense(storedLicenseKey, out remainingDays);

            if (!isLicenseValid)
            {
                TempData["ErrorMessage"] = "Lisans geçersiz veya süresi dolmuş, lütfen yeni lisans giriniz.";
                return Redirect("LicenseActivation");
            }

            // TempData passes the remaining days on to the dashboard request that follows the
            // redirect.
            TempData["RemainingDays"] = remainingDays;


            // The session is written only after both the credentials and the license pass, so a
            // failed license check leaves the admin signed out.
            Session["AdminID"] = admin.AdminID;
            Session["AdminLoginNameSurname"] = admin.FirstName + " " + admin.Surname;

            return RedirectToAction("Index", "Dashboard");
        }

        public ActionResult Logout()
        {
            Session.Clear();
            return RedirectToAction("Index", "Login");
        }
    }
}
