/*
 * Contract for license checks: validating a key while reporting remaining days, finding a domain's
 * key, reading a license by key, and updating it.
 */
using Calnevel.BusinessLayer.Dtos;

namespace Calnevel.BusinessLayer.Interfaces
{
    public interface ILicenseApiService
    {
        bool ValidateLicense(string licenseKey, out int remainingDays);
        string GetLicenseKeyByDomain(string domain);
        bool UpdateLicense(LicenseDto licenseDto);
        LicenseDto GetLicenseByKey(string licenseKey);
    }
}
