/*
 * Reads the EXIF tags of a picture (camera, date taken, exposure, size) into Metadata, which the
 * upload handler, the service and the synchronisation store as XML in the photo's Exif column.
 * A tag the picture lacks stays empty. FromStream loads an uploaded picture with its tags: Mono's
 * GDI+ (libgdiplus) reads them only from a file, so the stream goes through a temporary one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// EXIF信息
    /// </summary>
    public class EXIFMetaData
    {
        /// <summary>
        /// The EXIF values of one picture, as text
        /// </summary>
        [Serializable]
        public class Metadata
        {
            public string Make { get; set; }
            public string Model { get; set; }
            public string Software { get; set; }
            public string DateTime { get; set; }
            public string DateTimeOriginal { get; set; }
            public string Orientation { get; set; }
            public string ExposureTime { get; set; }
            public string FNumber { get; set; }
            public string ISOSpeed { get; set; }
            public string FocalLength { get; set; }
            public string Flash { get; set; }
            public string Width { get; set; }
            public string Height { get; set; }
        }

        /// <summary>
        /// The picture of the stream, EXIF tags included; the stream is left at its start
        /// </summary>
        public static Image FromStream(Stream stream)
        {
            string temporary = Path.GetTempFileName();
            try
            {
                using (FileStream file = File.Create(temporary)) stream.CopyTo(file);
                if (stream.CanSeek) stream.Position = 0;
                using (Image image = Image.FromFile(temporary)) return (Image)image.Clone();
            }
            finally
            {
                File.Delete(temporary);
            }
        }

        public Metadata GetEXIFMetaData(Image img)
        {
            Metadata data = new Metadata();
            data.Width = img.Width.ToString();
            data.Height = img.Height.ToString();
            foreach (PropertyItem item in img.PropertyItems)
            {
                switch (item.Id)
                {
                    case 0x010F: data.Make = Text(item); break;
                    case 0x0110: data.Model = Text(item); break;
                    case 0x0131: data.Software = Text(item); break;
                    case 0x0132: data.DateTime = Text(item); break;
                    case 0x9003: data.DateTimeOriginal = Text(item); break;
                    case 0x0112: data.Orientation = Number(item); break;
                    case 0x829A: data.ExposureTime = Number(item); break;
                    case 0x829D: data.FNumber = Number(item); break;
                    case 0x8827: data.ISOSpeed = Number(item); break;
                    case 0x920A: data.FocalLength = Number(item); break;
                    case 0x9209: data.Flash = Number(item); break;
                }
            }
            return data;
        }

        /// <summary>
        /// An ASCII tag, without its closing zero
        /// </summary>
        private static string Text(PropertyItem item)
        {
            return item.Value == null ? "" : Encoding.ASCII.GetString(item.Value).TrimEnd('\0', ' ');
        }

        /// <summary>
        /// A short, long or rational tag: "n" or "n/d"
        /// </summary>
        private static string Number(PropertyItem item)
        {
            byte[] v = item.Value;
            if (v == null) return "";
            switch (item.Type)
            {
                case 3: return v.Length >= 2 ? BitConverter.ToUInt16(v, 0).ToString() : "";
                case 4: return v.Length >= 4 ? BitConverter.ToUInt32(v, 0).ToString() : "";
                case 5: return v.Length >= 8 ? string.Format("{0}/{1}", BitConverter.ToUInt32(v, 0), BitConverter.ToUInt32(v, 4)) : "";
                case 10: return v.Length >= 8 ? string.Format("{0}/{1}", BitConverter.ToInt32(v, 0), BitConverter.ToInt32(v, 4)) : "";
            }
            return Text(item);
        }
    }
}
