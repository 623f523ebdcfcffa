/*
 * Plain data holder for one license: its key, issue and expiration dates, domain name and URL, and
 * active flag, passed through ILicenseApiService.
 */
using System;

namespace Calnevel.BusinessLayer.Dtos
{
    public class LicenseDto
    {
        public int LicenseID { get; set; }
        public string LicenseKey { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string DomainName { get; set; }
        public string DomainUrl { get; set; }
        public bool IsActive { get; set; }
    }
}
