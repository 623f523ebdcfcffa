/*
 * Wraps a remote license HTTP API behind synchronous calls that look up a license by domain or
 * key, validate a key, and push license updates. Every method creates its own HttpClient against
 * the shared base address, blocks on the response, and parses the JSON body into a dynamic object.
 * A call succeeds only when the HTTP status is a success code and, for reads, the body's success
 * flag is true. Otherwise it returns null, or false for the Boolean methods.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Text;
using Calnevel.BusinessLayer.Dtos;
using Newtonsoft.Json;
using Calnevel.BusinessLayer.Interfaces;

namespace Calnevel.BusinessLayer.Services
{
    public class LicenseApiService: ILicenseApiService
    {
        private readonly string _baseUrl;

        /// <summary>
        /// Falls back to a built-in address when the LicenseApiUrl app setting is missing.
        /// </summary>
        public LicenseApiService()
        {
            // API URL'si
            _baseUrl = ConfigurationManager.AppSettings["LicenseApiUrl"] ?? "https://license.vendor.example/";
        }

        // Domain'e göre lisans anahtarını al
        public string GetLicenseKeyByDomain(string domain)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(_baseUrl);

                // The domain is inserted into the query string exactly as passed.
                HttpResponseMessage response = client.GetAsync($"api/License/get-by-domain?domain={domain}").Result;
                if (response.IsSuccessStatusCode)
                {
                    string content = response.Content.ReadAsStringAsync().Result;
                    dynamic result = JsonConvert.DeserializeObject(content);

                    // A missing or non-true success flag falls through to the null return, the
                    // same as an HTTP error.
                    if (result.success == true)
                    {
                        return (string)result.licenseKey;
                    }
                }

                return null;
            }
        }

        // Lisans bilgilerini güncelle
        public bool UpdateLicense(LicenseDto license)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(_baseUrl);

                // The whole DTO is serialized as the JSON request body.
                StringContent content = new StringContent(JsonConvert.SerializeObject(license), Encoding.UTF8, "application/json");
                HttpResponseMessage response = client.PutAsync("api/License/update", content).Result;

                // Only the status code decides the result; the response body is never read.
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                return false;
            }
        }

        // Lisans anahtarını doğrula
        public bool ValidateLicense(string licenseKey, out int remainingDays)
        {
            // Assigned up front because an out parameter must be set on every path, including the
            // failure returns.
            remainingDays = 0;
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(_baseUrl);

                HttpResponseMessage response = client.GetAsync($"api/License/validate?licenseKey={licenseKey}").Result;
                if (response.IsSuccessStatusCode)
                {
                    string content = response.Content.ReadAsStringAsync().Result;
                    dynamic result = JsonConvert.DeserializeObject(content);

                    if (result.success == true)
                    {
                        // Set only on success, so any false return leaves remainingDays at 0.
                        remainingDays = (int)result.remainingDays;
                        return true;
                    }
                }
            }
            return false;
        }

        // Lisans anahtarı ile lisansı al
        public LicenseDto GetLicenseByKey(string licenseKey)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(_baseUrl);

                HttpResponseMessage response = client.GetAsync($"api/License/get-by-key?licenseKey={licenseKey}").Result;
                if (response.IsSuccessStatusCode)
                {
                    string content = response.Content.ReadAsStringAsync().Result;
                    dynamic result = JsonConvert.DeserializeObject(content);

                    if (result.success == true)
                    {
                        // Reads PascalCase property names from the body, unlike the camelCase
                        // names read by the other methods.
                        return new LicenseDto
                        {
                            LicenseKey = (string)result.LicenseKey,
                            IsActive = (bool)result.IsActive,
                            IssueDate = (DateTime)result.IssueDate,
                            ExpirationDate = (DateTime)result.ExpirationDate,
                            DomainUrl = (string)result.DomainUrl,

                        };
                    }
                }
                return null;
            }
        }


    }
}
