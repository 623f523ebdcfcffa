/*
 * Serves the license pages. CheckLicense and LicenseRequest render a view that shows any error
 * message a redirect left in TempData. CheckDomainLicense reports whether the license service
 * returns a key for a domain. SaveLicense looks up a submitted key, validates it, and then either
 * sends the user to the dashboard or returns the CheckLicense view with a message. Every license
 * lookup and update goes through the injected ILicenseApiService.
 */
using Calnevel.BusinessLayer.Interfaces;
using System;
using System.Web.Mvc;

namespace Calnevel.WebUI.Controllers
{
    public class LicenseController : Controller
    {
        private readonly ILicenseApiService _licenseApiService;
        public LicenseController(ILicenseApiService licenseApiService)
        {
            _licenseApiService = licenseApiService;
        }

        /// <summary>
        /// LoginController redirects to this fixed route when the request's domain has no license
        /// or has an invalid one, and the TempData message it sets is read here.
        /// </summary>
        [Route("LicenseActivation")]
        [HttpGet]
        public ActionResult CheckLicense()
        {
            ViewBag.ErrorMessage = TempData["ErrorMessage"];
            return View();
        }

        public ActionResult LicenseRequest(int? LoginAdminId)
        {
            ViewBag.ErrorMessage = TempData["ErrorMessage"];
            return View();
        }

        public ActionResult CheckDomainLicense(string domain)
        {
            var licenseKey = _licenseApiService.GetLicenseKeyByDomain(domain);

            // A null key selects the not-found message; when a key is found, it is appended to the
            // message.
            if (licenseKey != null)
            {
                ViewBag.Message = "Bu domain için lisans var: " + licenseKey;
            }
            else
            {
                ViewBag.Message = "Bu domain için bir lisans bulunamadı.";
            }
            return View();
        }

        [HttpPost]
        public ActionResult SaveLicense(string licenseKey)
        {
            try
            {
                var licenseDto = _licenseApiService.GetLicenseByKey(licenseKey);
                if (licenseDto == null)
                {
                    ViewBag.ErrorMessage = "Girilen lisans anahtarı sistemde bulunamadı.";
                    return View("CheckLicense");
                }

                // A license counts as expired when it is inactive or when its expiration time is
                // now or earlier, so one expiring at this exact moment is already expired; such a
                // DTO is passed unchanged to UpdateLicense before validation.
                var isExpired = !licenseDto.IsActive || licenseDto.ExpirationDate <= DateTime.Now;

                if (isExpired)
                {
                    _licenseApiService.UpdateLicense(licenseDto);
                }

                // ValidateLicense fills this through its out parameter; this action does not read
                // it afterwards.
                var remainingDays = 0;

                // When validation fails, the license is marked inactive and saved before the form
                // is shown again, so the stored record reflects the rejection.
                if (!_licenseApiService.ValidateLicense(licenseKey, out remainingDays))
                {
                    licenseDto.IsActive = false;
                    _licenseApiService.UpdateLicense(licenseDto);

                    ViewBag.ErrorMessage = "Lisans doğrulanamadı, Lisans süreniz bitmiş veya iptal edilmiş.";
                    return View("CheckLicense");
                }

                ViewBag.SuccessMessage = "Lisans geçerli.";
                return RedirectToAction("Index", "Dashboard");
            }
            catch (Exception e)
            {
                ViewBag.ErrorMessage = "Bir hata oluştu: " + e.Message;
                return View("CheckLicense");
            }
        }

    }
}
