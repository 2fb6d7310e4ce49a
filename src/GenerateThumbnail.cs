/*
 * Writes the thumbnail file of a picture, as the thumbnail service caches it. Modes: W keeps the
 * width and scales the height, H keeps the height and scales the width, Cut fills the whole box and
 * cuts off what overflows (from the centre), AUTO (and any other mode) fits the picture inside the
 * box. A width or height of 0 is taken from the picture's ratio. The file is written under a
 * temporary name and then moved, so a reader never gets half a file.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 生成缩略图
    /// </summary>
    public static class GenerateThumbnail
    {
        /// <summary>
        /// Makes the thumbnail of the picture file at ThumbnailPath; nothing when the file is no picture
        /// </summary>
        public static void PushThumbnail(string PictureFullUrl, string ThumbnailPath, int Width, int Height, string Mode)
        {
            if (Path.DirectorySeparatorChar == '/')
            {
                // the callers build Windows paths, and GDI+ (libgdiplus) opens and writes files by itself
                PictureFullUrl = PictureFullUrl.Replace('\\', '/');
                ThumbnailPath = ThumbnailPath.Replace('\\', '/');
            }
            if (!File.Exists(PictureFullUrl) || (Width <= 0 && Height <= 0)) return;
            try
            {
                using (Image source = Image.FromFile(PictureFullUrl))
                {
                    Rectangle from;
                    Size to = Measure(source.Size, Width, Height, (Mode ?? "").ToUpperInvariant(), out from);
                    using (Bitmap thumbnail = new Bitmap(to.Width, to.Height))
                    {
                        using (Graphics g = Graphics.FromImage(thumbnail))
                        {
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.SmoothingMode = SmoothingMode.HighQuality;
                            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                            g.Clear(Color.White);
                            g.DrawImage(source, new Rectangle(0, 0, to.Width, to.Height), from, GraphicsUnit.Pixel);
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(ThumbnailPath));
                        string temporary = ThumbnailPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
                        Save(thumbnail, temporary, Path.GetExtension(ThumbnailPath));
                        if (File.Exists(ThumbnailPath))
                            File.Delete(temporary);
                        else
                            File.Move(temporary, ThumbnailPath);
                    }
                }
            }
            catch (ArgumentException)
            {
                // not a picture GDI+ can read
            }
            catch (OutOfMemoryException)
            {
                // GDI+ says so of a file in a format it does not know
            }
        }

        /// <summary>
        /// Size of the thumbnail and the part of the picture drawn into it
        /// </summary>
        private static Size Measure(Size source, int width, int height, string mode, out Rectangle from)
        {
            from = new Rectangle(0, 0, source.Width, source.Height);
            double ratio = (double)source.Width / source.Height;
            if (width <= 0 || mode == "H") width = (int)Math.Round(height * ratio);
            else if (height <= 0 || mode == "W") height = (int)Math.Round(width / ratio);
            else if (mode == "CUT")
            {
                double box = (double)width / height;
                if (ratio > box)
                {
                    int w = (int)Math.Round(source.Height * box);
                    from = new Rectangle((source.Width - w) / 2, 0, w, source.Height);
                }
                else
                {
                    int h = (int)Math.Round(source.Width / box);
                    from = new Rectangle(0, (source.Height - h) / 2, source.Width, h);
                }
            }
            else if (ratio > (double)width / height)
                height = (int)Math.Round(width / ratio);
            else
                width = (int)Math.Round(height * ratio);
            return new Size(Math.Max(width, 1), Math.Max(height, 1));
        }

        /// <summary>
        /// Saves in the format of the file's extension, JPEG at quality 90 by default
        /// </summary>
        private static void Save(Bitmap thumbnail, string path, string extension)
        {
            switch ((extension ?? "").ToLowerInvariant())
            {
                case ".png": thumbnail.Save(path, ImageFormat.Png); return;
                case ".gif": thumbnail.Save(path, ImageFormat.Gif); return;
                case ".bmp": thumbnail.Save(path, ImageFormat.Bmp); return;
            }
            ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, 90L);
                thumbnail.Save(path, jpeg, parameters);
            }
        }
    }
}
