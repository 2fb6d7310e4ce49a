/*
 * One entry of an option list read from XML (Resource/xml/SelectIcons.xml).
 */
namespace NorteNor.Modules.PhotoAlbums
{
    [XmlEntityAttributes("NorteNor_PhotoAlbums//OptionItemList//OptionItemItem")]
    public class OptionItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
