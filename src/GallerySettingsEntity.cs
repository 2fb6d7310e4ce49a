/*
 * One module setting as it is exported and imported with the albums (name and value).
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 模块设置项
    /// </summary>
    [Serializable()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//GallerySettingsEntityList//GallerySettingsEntityItem")]
    public class GallerySettingsEntity
    {
        public string SettingName { get; set; }
        public string SettingValue { get; set; }

        public GallerySettingsEntity()
        { }

        public GallerySettingsEntity(string _SettingName, string _SettingValue)
        {
            SettingName = _SettingName;
            SettingValue = _SettingValue;
        }
    }
}
