/*
 * Holds a license key, its issue and expiry dates, a domain name and URL, and an active flag; it
 * contains no logic.
 */
using System;
using System.Web;

namespace Calnevel.WebUI.Models
{
    public class License
    {
        public string LicenseKey { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string DomainName { get; set; }
        public string DomainUrl { get; set; }
        public bool IsActive { get; set; }

    }
}
