/*
 * The descriptor of a package folder (Skins/, SkinEffects/ or Effects/<Name>/SkinDB.xml). SettingName
 * is Skin, SkinEffect or Effect: templates are read from {ModulePath}{SettingName}s/{Name}/.
 */
using System;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// 皮肤与效果的描述
    /// </summary>
    [Serializable()]
    [XmlEntityAttributes("NorteNor_PhotoAlbums//XmlDB")]
    public class XmlDBEntity
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Thumbnails { get; set; }
        public string DemoUrl { get; set; }
        public string DataListOption { get; set; }
        public string SettingName { get; set; }
        public bool DisplayEffect { get; set; }
    }
}
