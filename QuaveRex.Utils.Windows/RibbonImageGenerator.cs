/*
 * Draws a diagonal corner ribbon with a text label and returns it as a base64 PNG. A 207x206
 * transparent bitmap gets a white band first, and then the colored band on top of it, so a thin
 * white rim shows. The label is drawn in white, centered on the image center and rotated 45
 * degrees. The font falls back to a second family when the first cannot be made, and its size is
 * scaled by the display DPI.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Utils.Windows
{
    public class RibbonImageGenerator : IRibbonImageGenerator
    {
        private const int RibbonImageWidth = 207;
        private const int RibbonImageHeight = 206;
        private const int RibbonBreadth = 75;
        private const int RibbonBorderSize = 2;
        private const int TextOffsetHeight = 25;
        private const int FontSize = 16;
        private const int RotateAngle = 45;
        private const string MainFontFamily = "Open Sans";
        private const string StandbyFontFamily = "Microsoft Sans Serif";

        /// <summary>
        /// The band runs from the top edge, x 2 to 75, to the right edge, y 131 to 204, which is
        /// the top-right corner of the image.
        /// </summary>
        private readonly PointF[] _ribbonVertexes = {
            new PointF(RibbonBorderSize, 0),
            new PointF(RibbonBreadth, 0),
            new PointF(RibbonImageWidth, RibbonImageHeight - RibbonBreadth),
            new PointF(RibbonImageWidth, RibbonImageHeight - RibbonBorderSize)
        };

        /// <summary>
        /// Each corner sits 2 pixels off the colored band's matching corner. Because it is filled
        /// first, white shows only where it reaches past the colored band.
        /// </summary>
        private readonly PointF[] _borderRibbonVertexes = {
            new PointF(0, RibbonBorderSize),
            new PointF(RibbonBreadth + RibbonBorderSize, RibbonBorderSize),
            new PointF(RibbonImageWidth - RibbonBorderSize, RibbonImageHeight - RibbonBreadth - RibbonBorderSize),
            new PointF(RibbonImageWidth - RibbonBorderSize, RibbonImageHeight)
        };

        public string GenerateImageBase64(string text, string hexColor)
        {
            using (Bitmap bmp = new Bitmap(RibbonImageWidth, RibbonImageHeight))
            using (Graphics graphics = Graphics.FromImage(bmp))
            using (Font font = GetFont(MainFontFamily) ?? GetFont(StandbyFontFamily))
            {
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.SmoothingMode = SmoothingMode.HighQuality;

                DrawRibbon(graphics, hexColor);
                AddText(graphics, text, font, hexColor);

                // Pending drawing is flushed before the bitmap is encoded.
                graphics.Flush();

                return ImageToBase64(bmp, ImageFormat.Png);
            }
        }

        private Font GetFont(string fontFamilyName)
        {
            try
            {
                using (FontFamily fontFamily = new FontFamily(fontFamilyName))
                    return fontFamily.IsStyleAvailable(FontStyle.Regular) ? new Font(fontFamilyName, GetScaledFontSize(), FontStyle.Regular) : null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private float GetScaledFontSize()
        {
            // On Windows the DPI comes from the screen's device context, and elsewhere from a 1x1
            // bitmap.
            using (Graphics graphics = OperatingSystem.IsWindows() ? Graphics.FromHwnd(IntPtr.Zero) : Graphics.FromImage(new Bitmap(1, 1)))
            {
                float dpiX = graphics.DpiX;
                float dpiY = graphics.DpiY;
                float dpi = (dpiX + dpiY) / 2;
                // The averaged DPI divided by 100 scales down the 16. At 96 dpi the size is 16 /
                // 0.96 ≈ 16.67, and at 144 dpi it is 16 / 1.44 ≈ 11.11.
                return FontSize / (dpi / 100);
            }
        }

        private void DrawRibbon(Graphics graphics, string hexColor)
        {
            using SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(hexColor));
            // White with the requested color's alpha, so a translucent color also gives a
            // translucent rim.
            Color whiteColor = Color.FromArgb(brush.Color.A, 255, 255, 255);
            using SolidBrush borderBrush = new SolidBrush(whiteColor);

            graphics.Clear(Color.Transparent);
            graphics.FillPolygon(borderBrush, _borderRibbonVertexes);
            graphics.FillPolygon(brush, _ribbonVertexes);
            graphics.Save();
        }

        private void AddText(Graphics graphics, string text, Font textFont, string hexColor)
        {
            using SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(hexColor));
            Color whiteColor = Color.FromArgb(brush.Color.A, 255, 255, 255);
            using SolidBrush textBrush = new SolidBrush(whiteColor);

            // Measured before the transforms are applied; the size is used to center the text.
            SizeF size = graphics.MeasureString(text, textFont);

            // The origin moves to the image center and then rotates, so drawing at minus half the
            // width and height centers the text there. The extra −25 moves it perpendicular to its
            // baseline, toward the top-right corner where the band lies.
            graphics.TranslateTransform(RibbonImageWidth / 2f, RibbonImageHeight / 2f);

            graphics.RotateTransform(RotateAngle);

            graphics.DrawString(text, textFont, textBrush, (-size.Width/2), (-size.Height/2) - TextOffsetHeight);
        }

        private string ImageToBase64(Image image, ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // The PNG bytes are encoded whole as one base64 string.
                return Convert.ToBase64String(imageBytes);
            }
        }
    }
}
