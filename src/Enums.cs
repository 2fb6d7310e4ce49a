/*
 * Enums the code uses beyond those of Enum.cs, in the same style: each member carries a TextAttribute
 * with its label, except aliases, which share a value with the member before them and are left out
 * of lists (see EnumHelper). Values are the numbers the callers compare with stored integers and
 * literals; where only the name matters (EnumControlType, EnumVerification) they are free.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Kinds of input of a skin or effect setting. ControlHelper compares the names, through ToString,
    /// with SettingEntity.ControlType, so the names must not change.
    /// </summary>
    public enum EnumControlType
    {
        [TextAttribute("TextBox")]
        TextBox = 0,
        [TextAttribute("RichTextBox")]
        RichTextBox = 1,
        [TextAttribute("CheckBox")]
        CheckBox = 2,
        [TextAttribute("CheckBoxList")]
        CheckBoxList = 3,
        [TextAttribute("DatePicker")]
        DatePicker = 4,
        [TextAttribute("ColorPicker")]
        ColorPicker = 5,
        [TextAttribute("IconPicker")]
        IconPicker = 6,
        [TextAttribute("DropDownList")]
        DropDownList = 7,
        [TextAttribute("DropDownList_Group")]
        DropDownList_Group = 8,
        [TextAttribute("FileUpload")]
        FileUpload = 9,
        [TextAttribute("Urls")]
        Urls = 10,
        [TextAttribute("Label")]
        Label = 11,
        [TextAttribute("ListBox")]
        ListBox = 12,
        [TextAttribute("RadioButtonList")]
        RadioButtonList = 13
    }

    /// <summary>
    /// Validation rules of a setting. ControlHelper compares the name with SettingEntity.Verification:
    /// "optional" means no rule.
    /// </summary>
    public enum EnumVerification
    {
        [TextAttribute("optional")]
        optional = 0
    }

    /// <summary>
    /// QueryParam.OrderType takes Asc 0 or Desc 1 (Ascending and DESC are aliases of them). The
    /// OrderBy members are compared with the sort setting, so they take the EnumSortby numbers 1 to 5;
    /// OrderBy_Sort therefore shares 1 with Desc.
    /// </summary>
    public enum EnumOrderType
    {
        [TextAttribute("Ascending")]
        Asc = 0,
        Ascending = 0,
        [TextAttribute("Descending")]
        Desc = 1,
        DESC = 1,
        [TextAttribute("Sort")]
        OrderBy_Sort = 1,
        [TextAttribute("Title:A to Z")]
        OrderByPhotoTitle_Asc = 2,
        [TextAttribute("Title:Z to A")]
        OrderByPhotoTitle_Desc = 3,
        [TextAttribute("Publish Time ASC")]
        OrderByPhotoCreateDate_Asc = 4,
        [TextAttribute("Publish Time DESC")]
        OrderByPhotoCreateDate_Desc = 5
    }

    /// <summary>
    /// Filters of the media library by the "type" parameter, which shares the numbers of EnumFileMate
    /// (Image 0, Video 1). All is -1, the parameter's default, which filters nothing.
    /// </summary>
    public enum EnumAlbumPhotoTypes
    {
        [TextAttribute("All")]
        All = -1,
        [TextAttribute("Image")]
        Images = 0,
        [TextAttribute("Video")]
        Video = 1
    }

    /// <summary>
    /// The other filters of the media library, again with the numbers of EnumFileMate: Zip 3 and Doc 4.
    /// </summary>
    public enum EnumFileType
    {
        [TextAttribute("Zip")]
        Zip = 3,
        [TextAttribute("Doc")]
        Txt = 4
    }

    /// <summary>
    /// Normal is 1, the value of EnumFileStatus.Approved: a file shown in albums.
    /// </summary>
    public enum Photo_Status
    {
        [TextAttribute("Normal")]
        Normal = 1
    }

    /// <summary>
    /// Album orders compared with the sort setting, so numbered as EnumSortby: SORT 1 to PUBLISHDESC 5.
    /// </summary>
    public enum Photo_Albums_Sort
    {
        [TextAttribute("Sort")]
        SORT = 1,
        [TextAttribute("Title:A to Z")]
        ALPHASC = 2,
        [TextAttribute("Title:Z to A")]
        ALPHDESC = 3,
        [TextAttribute("Publish Time ASC")]
        PUBLISHASC = 4,
        [TextAttribute("Publish Time DESC")]
        PUBLISHDESC = 5
    }

    /// <summary>
    /// DESC is 1, the descending value of QueryParam.OrderType.
    /// </summary>
    public enum Ordering
    {
        [TextAttribute("DESC")]
        DESC = 1
    }

    /// <summary>
    /// Published is 1, EnumAlbumStatus.Published: the albums given to the site search.
    /// </summary>
    public enum ArticleStatus
    {
        [TextAttribute("Published")]
        Published = 1
    }

    /// <summary>
    /// 公开 ("public") is 1, EnumAlbumStatus.Published: the albums counted in a category.
    /// </summary>
    public enum NorteNor_PhotoAlbums_ArticleStatus
    {
        [TextAttribute("Public")]
        公开 = 1
    }
}
