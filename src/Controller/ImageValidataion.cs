using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// Describes the required size and bit depth of a PNG and checks image files against it.
    /// </summary>
    public class ImageValidataion
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public bool Support24Bpp { get; set; }

        public bool Support32Bpp { get; set; }

        public string SupportedFormat
        {
            get
            {
                // If neither depth is allowed, the text still says "32bit", even though Validate
                // would then reject every image.
                string supportString = (Support24Bpp && Support32Bpp) ? "32bit or 24bit" :
                                       Support24Bpp ? "24bit" : "32bit";
                return String.Format("{0}x{1}, {2} non-interlaced png",
                    Width, Height, supportString);
            }
        }

        public ImageValidataion() { }

        public ImageValidataion(int w, int h, bool support24bpp, bool support32bpp)
        {
            Width = w;
            Height = h;
            Support24Bpp = support24bpp;
            Support32Bpp = support32bpp;
        }

        /// <summary>
        /// Checks the given image matches the validation criteria
        /// </summary>
        /// <returns>Returns true if the image matched the validation criteria</returns>
        public bool Validate(string filePath, ref string errorString)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    errorString = String.Format("Image '{0}' does not exist", filePath);
                    return false;
                }

                // The image is never disposed, so the file can stay locked until garbage
                // collection frees it.
                Image image = Image.FromStream(File.OpenRead(filePath));

                // check the image pixel format is one of the supported ones
                bool bppMatch24 = image.PixelFormat.Equals(PixelFormat.Format24bppRgb);
                // Any of the three 32-bit GDI+ formats counts as 32-bit, whether it has alpha or
                // not.
                bool bppMatch32 = image.PixelFormat.Equals(PixelFormat.Format32bppArgb) || 
                                  image.PixelFormat.Equals(PixelFormat.Format32bppPArgb) ||
                                  image.PixelFormat.Equals(PixelFormat.Format32bppRgb);

                bool bppSupported = (Support24Bpp && bppMatch24 || Support32Bpp && bppMatch32);

                // Every failure sets errorString, and a successful check sets it to empty.
                if ((image.Width != Width) || (image.Height != Height) || !bppSupported)
                {
                    // get the description of the expected image format
                    string imageFormat = SupportedFormat;

                    // get the error string with the format description, the image path, and the actual 
                    // image properties
                    errorString = String.Format("The image '{0}' must be {1} (was: {2}x{3} {4})",
                        filePath, imageFormat, image.Width, image.Height, image.PixelFormat.ToString());

                    return false;
                }
                else
                {
                    // image's dimensions & format are correct
                    errorString = "";
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Load failures, such as a file that is not a valid image, are reported through
                // errorString instead of being thrown.
                errorString = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Checks the given image matches the validation criteria, and logs any errors if it doesn't
        /// </summary>
        /// <returns>Returns true if the image matched the validation criteria</returns>
        public bool ValidateAndLog(string filePath)
        {
            string error = "";
            if (!Validate(filePath, ref error))
            {
                LogController.Log(error);
                return false;
            }

            return true;
        }

    }
}
