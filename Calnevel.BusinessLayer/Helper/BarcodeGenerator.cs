/*
 * Makes random EAN-13 and EAN-8 numbers, checks an EAN's last digit, and renders and reads QR
 * codes. Both generators build a random digit string and append a check digit from
 * CalculateCheckDigit. ValidateEan recomputes that digit for the code minus its last character.
 * The QR methods are independent: QRCoder draws a bitmap and ZXing decodes one back to text.
 */
using System;
using System.Drawing;
using System.Linq;
using QRCoder;
using static QRCoder.PayloadGenerator;
using ZXing;
using static System.Net.Mime.MediaTypeNames;

namespace Calnevel.BusinessLayer.Helper
{
    public static class BarcodeGenerator
    {
        /// <summary>
        /// The fixed three-digit prefix plus a nine-digit random number gives 12 digits, and the
        /// check digit makes 13.
        /// </summary>
        public static string GenerateEan13()
        {
            Random random = new Random();
            string prefix = "869"; 
            string companyCode = random.Next(100000000, 999999999).ToString();
            string baseCode = prefix + companyCode;
            int checkDigit = CalculateCheckDigit(baseCode);
            return baseCode + checkDigit.ToString();
        }
        /// <summary>
        /// Seven random digits plus the check digit give the 8-digit code.
        /// </summary>
        public static string GenerateEan8()
        {
            string smallBaseCode = new Random().Next(1000000, 9999999).ToString();
            int checkDigit = CalculateCheckDigit(smallBaseCode);
            return smallBaseCode + checkDigit.ToString();
        }
        /// <summary>
        /// Works for both lengths because the weights are counted from the right. Non-digit
        /// characters make int.Parse throw, and an empty string makes Substring throw.
        /// </summary>
        public static bool ValidateEan(string eanCode)
        {
            string code = eanCode.Substring(0, eanCode.Length - 1);
            return (eanCode.Last().ToString() == CalculateCheckDigit(code).ToString());
        }

        /// <summary>
        /// Weights alternate 3 and 1 starting from the rightmost digit. For "7351353":
        /// 7*3+3+5*3+1+3*3+5+3*3 = 63, 63 % 10 = 3, so the check digit is 10-3 = 7.
        /// </summary>
        private static int CalculateCheckDigit(string baseCode)
        {
            int sum = 0;
            for (int i = 0; i < baseCode.Length; i++)
            {
                int num = int.Parse(baseCode[i].ToString());
                if ((baseCode.Length - i) % 2 == 1)
                {
                    sum += num * 3;
                }
                else
                {
                    sum += num;
                }
            }
            int checkDigit = sum % 10;
            // A sum ending in 0 gives check digit 0, not 10, so the result is always one digit.
            return checkDigit == 0 ? 0 : 10 - checkDigit;
        }
        /// <summary>
        /// Uses error-correction level Q and 20 pixels per module. The generator objects are
        /// disposed, and the caller owns the returned Bitmap.
        /// </summary>
        public static Bitmap GenerateQrCode(string data)
        {
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            using (QRCode qrCode=new QRCode(qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q)))
                return qrCode.GetGraphic(20);
        }
        public static string DecodeQrCode(Bitmap qrCodeImage)
        {
            var barcodeReader = new BarcodeReader();
            var result = barcodeReader.Decode(qrCodeImage);
            // Returns null when ZXing finds no readable code in the image.
            return result?.Text;
        }
    }
}
