/*
 * Scales an image read from a stream to fit inside a maximum width and height, keeping its aspect
 * ratio, and writes it to a file path. The output keeps the source's JPEG, PNG, GIF, BMP or TIFF
 * format. Any other format is saved as JPEG. Exceptions from loading, drawing or saving reach the
 * caller unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Calnevel.BusinessLayer.Helper
{
    public static class ImageSize
    {
        public static void SaveResizedImage(Stream inputStream, string outputPath, int maxWidth, int maxHeight)
        {
            try
            {
                using (Image originalImage = Image.FromStream(inputStream))
                {
                    double widthRatio = (double)maxWidth / originalImage.Width;
                    double heightRatio = (double)maxHeight / originalImage.Height;
                    // The smaller ratio makes both sides fit. For a 1000x500 image into 200x200,
                    // the ratios are 0.2 and 0.4, so 0.2 gives 200x100. Images smaller than the
                    // box are enlarged the same way.
                    double ratio = Math.Min(widthRatio, heightRatio);
                    // Casting to int truncates, so a side can come out one pixel under the exact
                    // scaled size.
                    int newWidth = (int)(originalImage.Width * ratio);
                    int newHeight = (int)(originalImage.Height * ratio);
                    using (Bitmap resizedImage = new Bitmap(newWidth, newHeight))
                    {
                        using (Graphics g = Graphics.FromImage(resizedImage))
                        {
                            g.DrawImage(originalImage, 0, 0, newWidth, newHeight);
                        }
                        ImageFormat format;
                        // RawFormat is compared against each known ImageFormat in turn to pick the
                        // matching encoder.
                        if (originalImage.RawFormat.Equals(ImageFormat.Jpeg))
                            format = ImageFormat.Jpeg;
                        else if (originalImage.RawFormat.Equals(ImageFormat.Png))
                            format = ImageFormat.Png;
                        else if (originalImage.RawFormat.Equals(ImageFormat.Gif))
                            format = ImageFormat.Gif;
                        else if (originalImage.RawFormat.Equals(ImageFormat.Bmp))
                            format = ImageFormat.Bmp;
                        else if (originalImage.RawFormat.Equals(ImageFormat.Tiff))
                            format = ImageFormat.Tiff;
                        else
                            format = ImageFormat.Jpeg;
                        resizedImage.Save(outputPath, format);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
