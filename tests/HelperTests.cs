/*
 * Checks the barcode, QR, password and relative-time helpers directly, without the database.
 */
using System;
using System.Linq;
using Calnevel.BusinessLayer.Helper;
using Xunit;

namespace Calnevel.Tests
{
    public class HelperTests
    {
        [Fact]
        public void Ean_CodesHaveTheirLengthAndCheckDigit()
        {
            var ean13 = BarcodeGenerator.GenerateEan13();
            var ean8 = BarcodeGenerator.GenerateEan8();

            Assert.Equal(13, ean13.Length);
            Assert.Equal(8, ean8.Length);
            Assert.True(ean13.All(char.IsDigit) && ean8.All(char.IsDigit));
            Assert.True(BarcodeGenerator.ValidateEan(ean13));
            Assert.True(BarcodeGenerator.ValidateEan(ean8));
            // The two fixed codes differ only in the last digit, so exactly one can carry the
            // right check digit.
            Assert.True(BarcodeGenerator.ValidateEan("8690000000012"));
            Assert.False(BarcodeGenerator.ValidateEan("8690000000011"));
        }

        [Fact]
        public void QrCode_DecodesBackToItsText()
        {
            // Encoding and then decoding the same bitmap must return the original text.
            using (var bitmap = BarcodeGenerator.GenerateQrCode("Calnevel 12345"))
            {
                Assert.Equal("Calnevel 12345", BarcodeGenerator.DecodeQrCode(bitmap));
            }
        }

        [Fact]
        public void VerifyPassword_AcceptsOnlyTheHashedPassword()
        {
            var hash = PasswordHasher.HashPassword("Gizli.123");

            Assert.True(PasswordHasher.VerifyPassword("Gizli.123", hash));
            // Comparison is case sensitive, and two hashes of one password differ, so hashes are
            // checked with VerifyPassword rather than compared as text.
            Assert.False(PasswordHasher.VerifyPassword("gizli.123", hash));
            Assert.NotEqual(hash, PasswordHasher.HashPassword("Gizli.123"));
        }

        [Fact]
        public void XZaman_SaysHowLongAgo()
        {
            // Each span falls in its own unit: 30 hours reads as yesterday, 95 days as 3 months,
            // and 800 days as 2 years.
            var now = DateTime.Now;

            Assert.Equal("30 sn önce", now.AddSeconds(-30).XZaman());
            Assert.Equal("5 dk önce", now.AddMinutes(-5).XZaman());
            Assert.Equal("3 saat önce", now.AddHours(-3).XZaman());
            Assert.Equal("dün", now.AddHours(-30).XZaman());
            Assert.Equal("10 gün önce", now.AddDays(-10).XZaman());
            Assert.Equal("3 ay önce", now.AddDays(-95).XZaman());
            Assert.Equal("2 yıl önce", now.AddDays(-800).XZaman());
        }
    }
}
