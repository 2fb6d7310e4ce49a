/*
 * One option of a package or of an album (SkinSetting.xml, EffectSetting.xml, ItemSetting.xml): the
 * control ControlHelper builds for it, its list, its check and its default value.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 配置项
    /// </summary>
    [Serializable()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//Settings//SettingItem")]
    public class SettingEntity
    {
        public SettingEntity()
        {
            Name = Alias = Description = Group = ControlType = DefaultValue = ListContent = Direction = Verification = "";
        }

        public string Name { get; set; }
        public string Alias { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public string ControlType { get; set; }
        public string DefaultValue { get; set; }
        public string ListContent { get; set; }
        public string Direction { get; set; }
        public bool Required { get; set; }
        public int Rows { get; set; }
        public int Width { get; set; }
        public string Verification { get; set; }
    }
}
