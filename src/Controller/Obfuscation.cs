/*
 * Swaps real output for placeholders when Project.PreSubmission is set and passes values through
 * unchanged otherwise. This covers localized strings, file names and images, which are either
 * copied or drawn as placeholder PNGs. Object ids are hashed instead when HashIds is set, and a
 * null project always means pass-through. PlaceholderImageMeta carries the size, colors and font
 * size that CreatePlaceholderImage draws with.
 */
using System;
using LORVIVIO.Base.Security.Cryptography;
using ServiceConfig.Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ServiceConfig.Controller
{
    /// <summary>
    /// The default constructor leaves Width and Height at zero, and the Bitmap constructor rejects
    /// a zero size, so these must be set before drawing.
    /// </summary>
    public class PlaceholderImageMeta
    {
        public int Width;
        public int Height;
        public Color FillColor;
        public Color TextColor;
        public float FontSize = 28.0f;

        public static readonly Color AchievementColor = Color.PowderBlue;

        public PlaceholderImageMeta() { }

        public PlaceholderImageMeta(int width, int height, Color fillColor, Color textColor, float fontSize)
        {
            this.Width = width;
            this.Height = height;
            this.FillColor = fillColor;
            this.TextColor = textColor;
            this.FontSize = fontSize;
        }
    }

    public class Obfuscation
    {
        /// <summary>
        /// Returns the id unchanged when the project is null or HashIds is false.
        /// </summary>
        public static string GetOutputObjectId(string objectId, Project project)
        {
            if (project == null || project.HashIds == false)
            {
                return objectId;
            }

            return HashObjectId(objectId);
        }

        public static string HashObjectId(string objectId)
        {
            // Lowercasing makes the hash case-insensitive. The result is "0x" plus eight
            // zero-padded lowercase hex digits, so a hash of 255 gives "0x000000ff".
            uint hash = HashLiteral.ComputeHash(objectId.ToLower(), 0);
            return string.Format("0x{0:x8}", hash);
        }

        public static int HashObjectIdToInt(string objectId)
        {
            // The same hash cast to int, so in an unchecked context values above int.MaxValue come
            // out negative.
            return (int)HashLiteral.ComputeHash(objectId.ToLower(), 0);
        }

        /// <summary>
        /// In presub mode, builds one entry per localization as "&lt;id&gt;&lt;suffix&gt;
        /// (&lt;locale&gt;)", with the id hashed when HashIds is set. For example, "trophy_01",
        /// "_name" and "en-US" give "trophy_01_name (en-US)".
        /// </summary>
        public static PS5LocString GetLocString(GameConfigString text, string objectId, string suffix, Project project)
        {
            if (project != null && project.PreSubmission)
            {
                PS5LocString outputString = new PS5LocString();

                foreach( LocalizationString locstring in text.Localizations )
                {
                    string locText = string.Format("{0}{1} ({2})", GetOutputObjectId(objectId, project), suffix, locstring.Locale);
                    outputString.Set(locText, locstring.Locale);
                }

                return outputString;
            }

            // Not pre-sub: return the untampered string
            return new PS5LocString(text);
        }

        /// <summary>
        /// Same as the overload above, but every locale gets the fixed replacement text instead of
        /// an id and suffix.
        /// </summary>
        public static PS5LocString GetLocString(GameConfigString text, string replacement, Project project)
        {
            if (project != null && project.PreSubmission)
            {
                PS5LocString outputString = new PS5LocString();

                foreach (LocalizationString locstring in text.Localizations)
                {
                    string locText = string.Format("{0} ({1})", replacement, locstring.Locale);
                    outputString.Set(locText, locstring.Locale);
                }

                return outputString;
            }

            // Not pre-sub: return the untampered string
            return new PS5LocString(text);
        }

        /// <summary>
        /// Drops the directory and lowercases the result. In presub mode the replacement name takes
        /// the place of the file name, so "Icons\Trophy.PNG" with "Ach_3" gives "ach_3.png". A null
        /// or empty source is returned as is.
        /// </summary>
        public static string GetDestFileName(string source, string replacement, Project project)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            string ext = System.IO.Path.GetExtension(source).ToLower();
            string filename = System.IO.Path.GetFileNameWithoutExtension(source).ToLower();

            if (project == null || !project.PreSubmission)
            {
                return filename + ext;
            }
            else
            {
                return replacement.ToLower() + ext;
            }
        }

        public static void CopyImage(string source, string dest, PlaceholderImageMeta meta, string placeholderText, ServiceConfig.Model.Project project)
        {
            if (string.IsNullOrEmpty(source))
            {
                return;
            }

            // An existing destination is never overwritten, whether by a copy or by a placeholder.
            if (System.IO.File.Exists(dest))
            {
                return;
            }

            if (project == null || !project.PreSubmission)
            {
                System.IO.File.Copy(source, dest, true);
            }
            else
            {
                CreatePlaceholderImage(meta, placeholderText, dest);
            }
        }

        /// <summary>
        /// Draws a left-to-right gradient from FillColor to black with the text centered on top,
        /// then saves it as a 24bpp PNG.
        /// </summary>
        public static void CreatePlaceholderImage(PlaceholderImageMeta meta, string text, string path)
        {
            RectangleF rect = RectangleF.FromLTRB(0.0f, 0.0f, meta.Width, meta.Height);

            // Text alignment options
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Setup stuff

            PixelFormat pf = PixelFormat.Format24bppRgb;
            Font font = new Font(new FontFamily("Consolas"), meta.FontSize);

            Brush fillBrushText = new SolidBrush(meta.TextColor);

            // Height / 2 is integer division, so an odd height rounds down.
            PointF gradientStart = new PointF(0.0f, meta.Height / 2);
            PointF gradientEnd = new PointF(meta.Width, meta.Height / 2);
            Color baseColor = Color.Black;

            // Gradient brush for the fill
            LinearGradientBrush fillBrushGradient = new LinearGradientBrush(gradientStart, gradientEnd, meta.FillColor, baseColor);

            // Draw on the image
            Bitmap bitmap = new Bitmap(meta.Width, meta.Height, pf);
            Graphics g = Graphics.FromImage(bitmap);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.FillRectangle(fillBrushGradient, rect);
            g.DrawString(text, font, fillBrushText, rect, sf);
            // The Graphics object is disposed before saving so the drawing is complete when the
            // bitmap is written.
            g.Dispose();

            // Save as png

            Encoder enc = Encoder.ColorDepth;
            EncoderParameters ep = new EncoderParameters(1);
            ep.Param[0] = new EncoderParameter(enc, (byte)24);

            ImageCodecInfo ici = null;

            foreach (ImageCodecInfo ice in ImageCodecInfo.GetImageEncoders())
            {
                if (ice.MimeType == "image/png")
                {
                    ici = ice;
                    break;
                }
            }

            // ici stays null if no PNG encoder is found. The file goes through a stream, as Mono
            // maps a path's \ only for file access.
            using (System.IO.Stream file = System.IO.File.Create(path))
            {
                bitmap.Save(file, ici, ep);
            }
            bitmap.Dispose();
            ep.Dispose();
            font.Dispose();
            fillBrushText.Dispose();
            fillBrushGradient.Dispose();
            sf.Dispose();
        }
    }
}
