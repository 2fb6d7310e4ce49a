/*
 * Wraps a photo record to expose its file size as short text, plus its image width and height. It
 * returns zero values when no photo with an ID above 0 is set.
 */
using System;


namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 图片文件信息
    /// </summary>
    public class FileMore
    {
        public NorteNor_PhotoAlbums_Photo PhotoItem
        {
            get { return _PhotoItem; }
            set { _PhotoItem = value; }
        }

        /// <summary>
        /// The default constructor keeps this new, empty photo; the setter may replace it with
        /// null, which the getters check.
        /// </summary>
        private NorteNor_PhotoAlbums_Photo _PhotoItem = new NorteNor_PhotoAlbums_Photo();

        public FileMore(NorteNor_PhotoAlbums_Photo __PhotoItem)
        {
            _PhotoItem = __PhotoItem;
        }
        public FileMore()
        {

        }

        public string Size
        {
            get
            {
                string str_Result = "0kb";
                if(PhotoItem !=null && PhotoItem.ID>0 && PhotoItem.FileSize>0)
                {
                    // FileSize is scaled as kilobytes: above 1048576 it is divided into gb, above
                    // 1024 into mb, and otherwise shown as kb. E.g. 2048 gives "2.00mb" under a
                    // culture with two N decimals, 500 gives "500kb", and 0 gives "0kb".
                    if (PhotoItem.FileSize > 1048576)
                    {
                        str_Result= string.Format("{0:N}gb", Convert.ToSingle(PhotoItem.FileSize) / 1048576);
                    }
                    else if (PhotoItem.FileSize > 1024)
                    {
                        str_Result= string.Format("{0:N}mb", Convert.ToSingle(PhotoItem.FileSize) / 1024);
                    }
                    else
                    {
                        str_Result= string.Format("{0}kb", PhotoItem.FileSize);
                    }
                }
                return str_Result;
               
            }

        }
        public int ImageWidth
        {
            get { return PhotoItem!=null && PhotoItem.ID>0? PhotoItem.ImageWidth:0; }

        }
        public int ImageHeight
        {
            get { return PhotoItem != null && PhotoItem.ID > 0 ? PhotoItem.ImageHeight : 0; }

        }

    }
}
