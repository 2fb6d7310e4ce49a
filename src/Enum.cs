/*
 * Declares the option lists used across the add-on, each member tagged with a TextAttribute
 * carrying its display label. Where a member has an explicit value, that number, not its position,
 * is what casts and stored integers map to. A member without one takes the previous value plus
 * one. CustDropDownList.EnumType can bind any of these lists. Its placeholder item also has value
 * "0", the same value as members such as Hide, No, Album or Draft. A member without a TextAttribute
 * is left out of the lists (see EnumHelper): an alias of another member's value, or a value that
 * only filters.
 */
using NorteNor.Modules.PhotoAlbums;
namespace NorteNor.Modules.PhotoAlbums
{
	public enum EnumStatus
	{
		[TextAttribute("Hide")]
		Hide = 0,
		[TextAttribute("Activation")]
		Activation = 1
	}

	/// <summary>
	/// Yes is declared first but has value 1 and No has value 0, so the number decides:
	/// (EnumYesNo)0 is No.
	/// </summary>
	public enum EnumYesNo
	{
		[TextAttribute("Yes")]
		Yes = 1,
		[TextAttribute("No")]
		No = 0
	}

	public enum EnumDataListType
	{		
		[TextAttribute("Album list")]
		Album = 0,
		[TextAttribute("Photo list")]
		Photo = 1
	}

	/// <summary>
	/// Horizontal is 1 and Vertical is 0, again the reverse of declaration order.
	/// </summary>
	public enum EnumControlDirection
	{
		[TextAttribute("Horizontal")]
		Horizontal = 1,
		[TextAttribute("Vertical")]
		Vertical = 0
	}

	/// <summary>
	/// Values run 0 to 3 in order. The trailing comma after Alert adds no member.
	/// </summary>
	public enum EnumTips{
		[TextAttribute("Success")]
		Success = 0,
		[TextAttribute("Warning")]
		Warning = 1,
		[TextAttribute("Error")]
		Error = 2,
		[TextAttribute("Alert")]
		Alert = 3,
	}

	/// <summary>
	/// Image is 0 and Attachment is 1. EnumFileMate also has Image at 0, but its value 1 is Video.
	/// </summary>
	public enum EnumAlbumFileType{
		[TextAttribute("Image")]
		Image = 0,
		[TextAttribute("Attachment")]
		Attachment = 1
	}

	/// <summary>
	/// Five states numbered 0 to 4. The member Lock carries the label "Locked", so name and label
	/// differ for value 3. Drafts is an alias of Draft, and AllArticle (-1) is no state but the
	/// album list's filter for all of them; neither has a label, so neither is listed.
	/// </summary>
	public enum EnumAlbumStatus
	{
		AllArticle = -1,
		[TextAttribute("Draft")]
		Draft = 0,
		Drafts = 0,
		[TextAttribute("Published")]
		Published = 1,
        [TextAttribute("Pending")]
        Pending = 2,
        [TextAttribute("Locked")]
        Lock = 3,
        [TextAttribute("RecycleBin")]
        RecycleBin = 4
    }

    /// <summary>
    /// Reuses the values of Draft (0) and Published (1) from EnumAlbumStatus, so a value cast
    /// between the two enums keeps its meaning for those states.
    /// </summary>
    public enum EnumAlbumStatusByUser
    {
        [TextAttribute("Draft")]
        Draft = 0,
        [TextAttribute("Published")]
        Published = 1
    }

    /// <summary>
    /// Default is 0, followed by Latest 1, Hottest_Comments 2 and Hottest_View 3.
    /// </summary>
    public enum EnumAlbumSequence
    {
        [TextAttribute("Default")]
        Default = 0,
        [TextAttribute("Latest")]
        Latest = 1,
        [TextAttribute("Hottest Comments")]
        Hottest_Comments = 2,
        [TextAttribute("Hottest View")]
        Hottest_View = 3
    }

    /// <summary>
    /// No member has value 1: Public is 0 and Only_you is 2, so a stored 1 casts to an unnamed
    /// value.
    /// </summary>
    public enum EnumAlbumsDisplay
    {
        [TextAttribute("Public")]
        Public = 0,
        [TextAttribute("Only you")]
        Only_you = 2
    }

    /// <summary>
    /// Six orderings numbered 0 to 5. Name and Name_Desc sort by title, Time and Time_Desc by
    /// publish time.
    /// </summary>
    public enum EnumSortby
    {
        [TextAttribute("Default")]
        Default = 0,
        [TextAttribute("Sort")]
        SortField = 1,
        [TextAttribute("Title:A to Z")]
        Name = 2,
        [TextAttribute("Title:Z to A")]
        Name_Desc = 3,
        [TextAttribute("Publish Time ASC")]
        Time = 4,
        [TextAttribute("Publish Time DESC")]
        Time_Desc = 5
    }


    /// <summary>
    /// Pending is 0, Approved 1 and Recycle 2. In EnumCommentStatus, Recycle is 3 because Spam sits
    /// before it.
    /// </summary>
    public enum EnumFileStatus
    {
        [TextAttribute("Pending")]
        Pending = 0,
        [TextAttribute("Approved")]
        Approved = 1,
        [TextAttribute("Recycle")]
        Recycle = 2
    }

    /// <summary>
    /// Only Link has an explicit value, so the rest follow as Picture 1, iFrame 2, Video 3, Flash
    /// 4, YouTube 5, Vimeo 6 and QuickTime 7. Inserting a member shifts every value after it.
    /// </summary>
    public enum EnumLinkMeta
    {
        /// <summary>
        /// Link
        /// </summary>
        [TextAttribute("Link")]
        Link = 0,
        /// <summary>
        /// Picture
        /// </summary>
        [TextAttribute("Picture")]
        Picture,
        /// <summary>
        /// iFrame
        /// </summary>
        [TextAttribute("iFrame")]
        iFrame,
        /// <summary>
        /// video
        /// </summary>
        [TextAttribute("Video")]
        Video,
        /// <summary>
        /// Flash
        /// </summary>
        [TextAttribute("Flash")]
        Flash,
        /// <summary>
        /// YouTube
        /// </summary>
        [TextAttribute("YouTube")]
        YouTube,
        /// <summary>
        /// Vimeo
        /// </summary>
        [TextAttribute("Vimeo")]
        Vimeo,
        /// <summary>
        /// QuickTime
        /// </summary>
        [TextAttribute("QuickTime")]
        QuickTime
    }

    /// <summary>
    /// Starts at 1, so Page is 2 and Files is 3, and no member has value 0.
    /// </summary>
    public enum EnumUrlControls
    {
        /// <summary>
        /// A Link To An External Resource
        /// </summary>
        [TextAttribute("URL ( A Link To An External Resource )")]
        Url = 1,
        /// <summary>
        /// A Page On Your Site
        /// </summary>
        [TextAttribute("Page ( A Page On Your Site )")]
        Page,
        /// <summary>
        /// From the media library
        /// </summary>
        [TextAttribute("Files ( From the media library )")]
        Files
    }

    /// <summary>
    /// self is 0 and blank is 1. The labels keep the leading underscore that the member names lack.
    /// </summary>
    public enum EnumLinkTarget
    {
        /// <summary>
        /// _self
        /// </summary>
        [TextAttribute("_self")]
        self = 0,
        /// <summary>
        /// _blank
        /// </summary>
        [TextAttribute("_blank")]
        blank
    }

    /// <summary>
    /// G to X take the values 0 to 3 in declaration order.
    /// </summary>
    public enum EnumAvatarRating
    {
        /// <summary>
        /// Suitable for all audiences
        /// </summary>
        [TextAttribute("G — Suitable for all audiences")]
        G = 0,
        /// <summary>
        /// Possibly offensive, usually for audiences 13 and above
        /// </summary>
        [TextAttribute("PG — Possibly offensive, usually for audiences 13 and above")]
        PG,
        /// <summary>
        /// Intended for adult audiences above 17
        /// </summary>
        [TextAttribute("R — Intended for adult audiences above 17")]
        R,
        /// <summary>
        /// AEven more mature than above
        /// </summary>
        [TextAttribute("X — Even more mature than above")]
        X
    }

    /// <summary>
    /// Pending is 0, Approved 1, Spam 2 and Recycle 3. AkismetFilter.Report treats comment status 1
    /// as ham and any other status as spam.
    /// </summary>
    public enum EnumCommentStatus
    {
        /// <summary>
        /// Pending
        /// </summary>
        [TextAttribute("Pending")]
        Pending = 0,
        /// <summary>
        /// Approved
        /// </summary>
        [TextAttribute("Approved")]
        Approved,
        /// <summary>
        /// Spam
        /// </summary>
        [TextAttribute("Spam")]
        Spam,
        /// <summary>
        /// Recycle
        /// </summary>
        [TextAttribute("Recycle")]
        Recycle
    }

    public enum EnumDefaultAvatar
    {
        /// <summary>
        /// mm: (mystery-man) a simple, cartoon-style silhouetted outline of a person (does not vary by email hash)
        /// </summary>
        [TextAttribute("mm: (mystery-man) a simple, cartoon-style silhouetted outline of a person (does not vary by email hash)")]
        mm = 0,
        /// <summary>
        /// identicon: a geometric pattern based on an email hash
        /// </summary>
        [TextAttribute("identicon: a geometric pattern based on an email hash")]
        identicon,
        /// <summary>
        /// monsterid: a generated "monster" with different colors, faces, etc
        /// </summary>
        [TextAttribute("monsterid: a generated 'monster' with different colors, faces, etc")]
        monsterid,
        /// <summary>
        /// wavatar: generated faces with differing features and backgrounds
        /// </summary>
        [TextAttribute("wavatar: generated faces with differing features and backgrounds")]
        wavatar,
        /// <summary>
        /// retro: awesome generated, 8-bit arcade-style pixelated faces
        /// </summary>
        [TextAttribute("retro: awesome generated, 8-bit arcade-style pixelated faces")]
        retro
    }

    public enum EnumViewType
    {
        /// <summary>
        /// Normal
        /// </summary>
        [TextAttribute("Normal")]
        Normal = 0,
        /// <summary>
        /// Module
        /// </summary>
        [TextAttribute("Module")]
        Module = 1
    }

    /// <summary>
    /// Summary is 0 and FullText is 1.
    /// </summary>
    public enum EnumFeedArticle
    {
        /// <summary>
        /// Summary
        /// </summary>
        [TextAttribute("Summary")]
        Summary = 0,
        /// <summary>
        /// Full text
        /// </summary>
        [TextAttribute("Full text")]
        FullText = 1
    }

    /// <summary>
    /// Numbering starts with fb_tw_p1_sc at 1 and runs large_toolbox 2, small_toolbox 3 and button
    /// 4. CustomButton is declared last but set to 0, so it is the lowest value and the default of
    /// the type.
    /// </summary>
    public enum EnumSharingTool
    {
        /// <summary>
        /// fb_tw_p1_sc
        /// </summary>
        [TextAttribute("fb_tw_p1_sc")]
        fb_tw_p1_sc = 1,
        /// <summary>
        /// large_toolbox
        /// </summary>
        [TextAttribute("large_toolbox")]
        large_toolbox,
        /// <summary>
        /// small_toolbox
        /// </summary>
        [TextAttribute("small_toolbox")]
        small_toolbox,
        /// <summary>
        /// button
        /// </summary>
        [TextAttribute("button")]
        button,
        /// <summary>
        ///  Custom Button
        /// </summary>
        [TextAttribute("Custom Button")]
        CustomButton = 0
    }

    /// <summary>
    /// Starts at 1, so always is 1 through yearly 6, and no member has value 0.
    /// </summary>
    public enum EnumSitemapChangefreq
    {
        /// <summary>
        /// always
        /// </summary>
        [TextAttribute("always")]
        always = 1,
        /// <summary>
        /// hourly
        /// </summary>
        [TextAttribute("hourly")]
        hourly,
        /// <summary>
        /// daily
        /// </summary>
        [TextAttribute("daily")]
        daily,
        /// <summary>
        /// weekly
        /// </summary>
        [TextAttribute("weekly")]
        weekly,
        /// <summary>
        /// monthly
        /// </summary>
        [TextAttribute("monthly")]
        monthly,
        /// <summary>
        /// yearly
        /// </summary>
        [TextAttribute("yearly")]
        yearly
    }

    /// <summary>
    /// Image to Doc take 0 to 4 and Other jumps to 9, leaving 5 to 8 unnamed.
    /// </summary>
    public enum EnumFileMate
    {
        /// <summary>
        /// Image
        /// </summary>
        [TextAttribute("Image")]
        Image = 0,
        /// <summary>
        /// Video
        /// </summary>
        [TextAttribute("Video")]
        Video = 1,
        /// <summary>
        /// Audio
        /// </summary>
        [TextAttribute("Audio")]
        Audio = 2,
        /// <summary>
        /// Zip
        /// </summary>
        [TextAttribute("Zip")]
        Zip = 3,
        /// <summary>
        /// Doc
        /// </summary>
        [TextAttribute("Doc")]
        Doc = 4,
        /// <summary>
        /// Other
        /// </summary>
        [TextAttribute("Other")]
        Other = 9
    }

    /// <summary>
    /// Six move actions numbered 0 to 5 in declaration order.
    /// </summary>
    public enum EnumMoveType
    {
        /// <summary>
        /// Up
        /// </summary>
        [TextAttribute("Up")]
        Up = 0,
        /// <summary>
        /// Down
        /// </summary>
        [TextAttribute("Down")]
        Down = 1,
        /// <summary>
        /// Top
        /// </summary>
        [TextAttribute("Top")]
        Top = 2,
        /// <summary>
        /// Bottom
        /// </summary>
        [TextAttribute("Bottom")]
        Bottom = 3,
        /// <summary>
        /// Promote
        /// </summary>
        [TextAttribute("Promote")]
        Promote = 4,
        /// <summary>
        /// Demote
        /// </summary>
        [TextAttribute("Demote")]
        Demote = 5
    }

    /// <summary>
    /// January is 1, so each value equals its calendar month number: for example, 8 is August.
    /// No member has value 0.
    /// </summary>
    public enum EnumMonth
    {
        /// <summary>
        /// January
        /// </summary>
        [TextAttribute("January")]
        January = 1,
        /// <summary>
        /// February
        /// </summary>
        [TextAttribute("February")]
        February,
        /// <summary>
        /// March
        /// </summary>
        [TextAttribute("March")]
        March,
        /// <summary>
        /// April
        /// </summary>
        [TextAttribute("April")]
        April,
        /// <summary>
        /// May
        /// </summary>
        [TextAttribute("May")]
        May,
        /// <summary>
        /// June
        /// </summary>
        [TextAttribute("June")]
        June,
        /// <summary>
        /// July
        /// </summary>
        [TextAttribute("July")]
        July,
        /// <summary>
        /// August
        /// </summary>
        [TextAttribute("August")]
        August,
        /// <summary>
        /// September
        /// </summary>
        [TextAttribute("September")]
        September,
        /// <summary>
        /// October
        /// </summary>
        [TextAttribute("October")]
        October,
        /// <summary>
        /// November
        /// </summary>
        [TextAttribute("November")]
        November,
        /// <summary>
        /// December
        /// </summary>
        [TextAttribute("December")]
        December
    }

}
