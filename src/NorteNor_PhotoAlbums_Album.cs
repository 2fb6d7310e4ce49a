/*
 * Maps one row of the album table to an entity and adds the static queries the module runs on it.
 * Lookups build a QueryParam with SearchParam conditions, or pass a field name and value to the
 * inherited Find and FindAll. The front-end lists (related, random, author, calendar) only return
 * albums the public may see: Status 1, PublishTime already passed, EndTime not yet passed and
 * ViewStatus 0. Manager screens show albums ordered by "Sort desc, ID desc", so the highest Sort is
 * on top; FindAllByModuleID and SortItems follow that order.
 * Photos is not a column: import fills it from the XML and ImportPicture reads it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using CommonLibrary;

namespace NorteNor.Modules.PhotoAlbums
{
	/// <summary>
	///相册表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册表")]
    [BindTable("NorteNor_PhotoAlbums_Album", Description = "相册表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Album:Entity<NorteNor_PhotoAlbums_Album>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// A new album starts published now and disabled ten years later, the same defaults the
		/// album editor offers, so an import that carries no EndTime still shows on the front end.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _PortalId;
		private string _Title = String.Empty;
		private string _Summary = String.Empty;
		private string _ContentText = String.Empty;
		private string _Tags = String.Empty;
		private int _Sort;
		private int _Status;
		private int _ViewStatus;
		private int _ViewCount;
		private int _CommentCount;
		private int _PhotoCount;
		private int _AlbumSize;
		private int _AdditionalPicture;
		private string _Question = String.Empty;
		private string _Answer = String.Empty;
		private string _Password = String.Empty;
		private string _Location = String.Empty;
		private string _Location_X = String.Empty;
		private string _Location_Y = String.Empty;
		private int _LocationStatus;
		private string _Extension1 = String.Empty;
		private string _Extension2 = String.Empty;
		private string _Extension3 = String.Empty;
		private string _Extension4 = String.Empty;
		private string _Options = String.Empty;
		private DateTime _PublishTime = DateTime.Now;
		private DateTime _EndTime = DateTime.Now.AddYears(10);
		private DateTime _CreateTime;
		private int _CreateUser;
		private DateTime _LastTime;
		private int _LastUser;
		private string _LastIP = "127.0.0.1";
		private string _FriendlyUrl = String.Empty;
		private string _SearchTitle = String.Empty;
		private string _SearchDescription = String.Empty;
		private string _SearchKeywords = String.Empty;

        /// <summary>
        /// 按主键取得数据对象
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NorteNor_PhotoAlbums_Album FindByKeyForEdit(int __ID)
        {
            // A missing key gives a fresh blank entity with ID 0 instead of null, so an edit form
            // can bind to it either way.
            NorteNor_PhotoAlbums_Album entity = Entity<NorteNor_PhotoAlbums_Album>.Find(new string[] { _.ID }, new object[] { __ID });
            if (entity == null)
            {
                entity = new NorteNor_PhotoAlbums_Album();
            }
            return entity;
        }

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		public static NorteNor_PhotoAlbums_Album FindByID(int id)
		{
			return Find(_.ID, id);
		}

		/// <summary>
		/// Conditions shared by the front-end lists: albums of the module that are published, inside
		/// their PublishTime..EndTime window and public.
		/// </summary>
		private static QueryParam PublishedQuery(int ModuleId)
		{
			QueryParam QPR = new QueryParam();
			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			QPR.Where.Add(new SearchParam(_.Status, (int)EnumAlbumStatus.Published, SearchType.Equal));
			QPR.Where.Add(new SearchParam(_.PublishTime, DateTime.Now, SearchType.LtEqual));
			QPR.Where.Add(new SearchParam(_.EndTime, DateTime.Now, SearchType.GtEqual));
			QPR.Where.Add(new SearchParam(_.ViewStatus, (int)EnumAlbumsDisplay.Public, SearchType.Equal));
			return QPR;
		}

		/// <summary>
		/// Albums of a module with the given Status (a negative status gives every status), in the
		/// manager order: highest Sort first, then newest ID.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Album> FindAllByModuleID(int ModuleId, int Status)
		{
			Int32 TotalCount = 0;
			QueryParam QPR = new QueryParam();
			QPR.Orderfld = String.Format("{0} desc,{1}", _.Sort, _.ID);
			QPR.OrderType = (int)EnumOrderType.Desc;
			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			if (Status >= 0)
			{
				QPR.Where.Add(new SearchParam(_.Status, Status, SearchType.Equal));
			}
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// Up to Top public albums of the module that share at least one tag with DataItem (a tag
		/// matches when it is contained in the other album's Tags), newest first, DataItem itself
		/// left out. An album without tags gives an empty list.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Album> FindAllByLikeTags(NorteNor_PhotoAlbums_Album DataItem, int ModuleId, int Top)
		{
			List<NorteNor_PhotoAlbums_Album> list = new List<NorteNor_PhotoAlbums_Album>();
			if (DataItem == null || String.IsNullOrEmpty(DataItem.Tags)) return list;

			// One query a tag, its value a parameter; the newest Top of their union are the albums that match any tag.
			foreach (String tag in WebHelper.GetList(DataItem.Tags))
			{
				Int32 TotalCount = 0;
				QueryParam QPR = PublishedQuery(ModuleId);
				QPR.Where.Add(new SearchParam(_.ID, DataItem.ID, SearchType.Ne));
				QPR.Where.Add(new SearchParam(_.Tags, tag, SearchType.Like));
				QPR.Orderfld = _.ID;
				QPR.OrderType = (int)EnumOrderType.Desc;
				QPR.PageSize = Top;
				list.AddRange(FindAll(QPR, out TotalCount).FindAll(a => !list.Exists(b => b.ID == a.ID)));
			}
			list.Sort((a, b) => b.ID.CompareTo(a.ID));
			return Top > 0 && list.Count > Top ? list.GetRange(0, Top) : list;
		}

		/// <summary>
		/// Top public albums of the module in random order.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Album> FindAllByRandom(int ModuleId, int Top)
		{
			Int32 TotalCount = 0;
			QueryParam QPR = PublishedQuery(ModuleId);
			QPR.Orderfld = " newid() ";
			QPR.OrderType = (int)EnumOrderType.Asc;
			QPR.PageSize = Top;
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// The author's latest public album of the module by PublishTime, or a blank album (ID 0)
		/// when the author has none.
		/// </summary>
		public static NorteNor_PhotoAlbums_Album FindAuthorByNewAlbum(int AuthorID, int ModuleId)
		{
			QueryParam QPR = PublishedQuery(ModuleId);
			QPR.Where.Add(new SearchParam(_.CreateUser, AuthorID, SearchType.Equal));
			QPR.Orderfld = String.Format("{0} desc,{1}", _.PublishTime, _.ID);
			QPR.OrderType = (int)EnumOrderType.Desc;
			NorteNor_PhotoAlbums_Album entity = Find(QPR);
			if (entity == null)
			{
				entity = new NorteNor_PhotoAlbums_Album();
			}
			return entity;
		}

		/// <summary>
		/// Every public album of the module, latest PublishTime first, for the calendar effect
		/// template, which marks the days that have albums.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Album> FindCalendars(int ModuleId)
		{
			Int32 TotalCount = 0;
			QueryParam QPR = PublishedQuery(ModuleId);
			QPR.Orderfld = _.PublishTime;
			QPR.OrderType = (int)EnumOrderType.Desc;
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// Number of albums of the module with the given Status; a negative status
		/// (EnumAlbumStatus.AllArticle) counts every status. With OnlyOwner only the albums created
		/// by UserID are counted, as the manager list shows them to users who are not admins.
		/// </summary>
		public static int FindCountByStatus(int ModuleId, int Status, bool OnlyOwner, int UserID)
		{
			QueryParam QPR = new QueryParam();
			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			if (Status >= 0)
			{
				QPR.Where.Add(new SearchParam(_.Status, Status, SearchType.Equal));
			}
			if (OnlyOwner)
			{
				QPR.Where.Add(new SearchParam(_.CreateUser, UserID, SearchType.Equal));
			}
			return FindCount(QPR);
		}

		/// <summary>
		/// The highest Sort of the module's albums, 0 when it has none.
		/// </summary>
		public static int FindMaxSort(int ModuleId)
		{
			int maxSort = 0;
			QueryParam QPR = new QueryParam();
			QPR.ReturnFields = _.Sort;
			QPR.Orderfld = _.Sort;
			QPR.OrderType = (int)EnumOrderType.Desc;
			QPR.PageSize = 1;
			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));

			object Val = FindScalar(QPR);
			if (Val != null && int.TryParse(Val.ToString(), out maxSort)) { };
			return maxSort;
		}

		/// <summary>
		/// Moves an album one place up or down among the albums of the module with that Status (a
		/// negative status: all of them), in the manager order "Sort desc, ID desc", by swapping Sort
		/// with its neighbour. When both have the same Sort only DataItem changes, to one above or
		/// below the neighbour. Gives false when there is nothing to swap with; other move types are
		/// not handled.
		/// </summary>
		public static bool SortItems(NorteNor_PhotoAlbums_Album DataItem, EnumMoveType MoveType, int ModuleId, int Status)
		{
			if (DataItem == null || DataItem.ID <= 0) return false;
			if (MoveType != EnumMoveType.Up && MoveType != EnumMoveType.Down) return false;
			bool up = MoveType == EnumMoveType.Up;

			QueryParam QPR = new QueryParam();
			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			if (Status >= 0)
			{
				QPR.Where.Add(new SearchParam(_.Status, Status, SearchType.Equal));
			}
			// The neighbour above has a higher Sort, or the same Sort and a higher ID; the one below
			// the other way round. The closest one comes first.
			QPR.WhereSql.Append(" ( ");
			QPR.WhereSql.Append(new SearchParam(_.Sort, DataItem.Sort, up ? SearchType.Gt : SearchType.Lt).ToSql());
			QPR.WhereSql.Append(" Or ( ");
			QPR.WhereSql.Append(new SearchParam(_.Sort, DataItem.Sort, SearchType.Equal).ToSql());
			QPR.WhereSql.Append(" And ");
			QPR.WhereSql.Append(new SearchParam(_.ID, DataItem.ID, up ? SearchType.Gt : SearchType.Lt).ToSql());
			QPR.WhereSql.Append(" ) ) ");
			QPR.Orderfld = up ? String.Format("{0},{1}", _.Sort, _.ID) : String.Format("{0} desc,{1}", _.Sort, _.ID);
			QPR.OrderType = up ? (int)EnumOrderType.Asc : (int)EnumOrderType.Desc;

			NorteNor_PhotoAlbums_Album neighbour = Find(QPR);
			if (neighbour == null || neighbour.ID <= 0) return false;

			if (neighbour.Sort == DataItem.Sort)
			{
				DataItem.Sort = up ? neighbour.Sort + 1 : neighbour.Sort - 1;
				DataItem.Update();
			}
			else
			{
				int sort = neighbour.Sort;
				neighbour.Sort = DataItem.Sort;
				DataItem.Sort = sort;
				neighbour.Update();
				DataItem.Update();
			}
			return true;
		}

		#region 取得/设置 字段值
		[Description("相册编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "相册编号", DefaultValue = "", Order = 1)]
		public int ID
		{
			get
			{
				return _ID;
			}
			set
			{
				if (OnPropertyChange(_.ID, value)) { _ID = value; }
			}
		}
		[Description("模块编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ModuleId", Description = "模块编号", DefaultValue = "", Order = 2)]
		public int ModuleId
		{
			get
			{
				return _ModuleId;
			}
			set
			{
				if (OnPropertyChange(_.ModuleId, value)) { _ModuleId = value; }
			}
		}
		[Description("站点编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("PortalId", Description = "站点编号", DefaultValue = "", Order = 3)]
		public int PortalId
		{
			get
			{
				return _PortalId;
			}
			set
			{
				if (OnPropertyChange(_.PortalId, value)) { _PortalId = value; }
			}
		}
		[Description("相册标题")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("Title", Description = "相册标题", DefaultValue = "", Order = 4)]
		public String Title
		{
			get
			{
				return _Title;
			}
			set
			{
				if (OnPropertyChange(_.Title, value)) { _Title = value; }
			}
		}
		[Description("相册摘要")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Summary", Description = "相册摘要", DefaultValue = "", Order = 5)]
		public String Summary
		{
			get
			{
				return _Summary;
			}
			set
			{
				if (OnPropertyChange(_.Summary, value)) { _Summary = value; }
			}
		}
		[Description("相册内容")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("ContentText", Description = "相册内容", DefaultValue = "", Order = 6)]
		public String ContentText
		{
			get
			{
				return _ContentText;
			}
			set
			{
				if (OnPropertyChange(_.ContentText, value)) { _ContentText = value; }
			}
		}
		[Description("标签")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Tags", Description = "标签", DefaultValue = "", Order = 7)]
		public String Tags
		{
			get
			{
				return _Tags;
			}
			set
			{
				if (OnPropertyChange(_.Tags, value)) { _Tags = value; }
			}
		}
		[Description("排序")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Sort", Description = "排序", DefaultValue = "0", Order = 8)]
		public int Sort
		{
			get
			{
				return _Sort;
			}
			set
			{
				if (OnPropertyChange(_.Sort, value)) { _Sort = value; }
			}
		}
		[Description("状态")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Status", Description = "状态", DefaultValue = "0", Order = 9)]
		public int Status
		{
			get
			{
				return _Status;
			}
			set
			{
				if (OnPropertyChange(_.Status, value)) { _Status = value; }
			}
		}
		[Description("查看权限")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ViewStatus", Description = "查看权限", DefaultValue = "0", Order = 10)]
		public int ViewStatus
		{
			get
			{
				return _ViewStatus;
			}
			set
			{
				if (OnPropertyChange(_.ViewStatus, value)) { _ViewStatus = value; }
			}
		}
		[Description("浏览次数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ViewCount", Description = "浏览次数", DefaultValue = "0", Order = 11)]
		public int ViewCount
		{
			get
			{
				return _ViewCount;
			}
			set
			{
				if (OnPropertyChange(_.ViewCount, value)) { _ViewCount = value; }
			}
		}
		[Description("评论数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("CommentCount", Description = "评论数", DefaultValue = "0", Order = 12)]
		public int CommentCount
		{
			get
			{
				return _CommentCount;
			}
			set
			{
				if (OnPropertyChange(_.CommentCount, value)) { _CommentCount = value; }
			}
		}
		[Description("图片数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("PhotoCount", Description = "图片数", DefaultValue = "0", Order = 13)]
		public int PhotoCount
		{
			get
			{
				return _PhotoCount;
			}
			set
			{
				if (OnPropertyChange(_.PhotoCount, value)) { _PhotoCount = value; }
			}
		}
		[Description("相册大小(KB)")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AlbumSize", Description = "相册大小(KB)", DefaultValue = "0", Order = 14)]
		public int AlbumSize
		{
			get
			{
				return _AlbumSize;
			}
			set
			{
				if (OnPropertyChange(_.AlbumSize, value)) { _AlbumSize = value; }
			}
		}
		[Description("封面图片")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AdditionalPicture", Description = "封面图片", DefaultValue = "0", Order = 15)]
		public int AdditionalPicture
		{
			get
			{
				return _AdditionalPicture;
			}
			set
			{
				if (OnPropertyChange(_.AdditionalPicture, value)) { _AdditionalPicture = value; }
			}
		}
		[Description("访问问题")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Question", Description = "访问问题", DefaultValue = "", Order = 16)]
		public String Question
		{
			get
			{
				return _Question;
			}
			set
			{
				if (OnPropertyChange(_.Question, value)) { _Question = value; }
			}
		}
		[Description("访问答案")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Answer", Description = "访问答案", DefaultValue = "", Order = 17)]
		public String Answer
		{
			get
			{
				return _Answer;
			}
			set
			{
				if (OnPropertyChange(_.Answer, value)) { _Answer = value; }
			}
		}
		[Description("访问密码")]
		[DataObjectField(false, false, true, 100)]
		[BindColumn("Password", Description = "访问密码", DefaultValue = "", Order = 18)]
		public String Password
		{
			get
			{
				return _Password;
			}
			set
			{
				if (OnPropertyChange(_.Password, value)) { _Password = value; }
			}
		}
		[Description("位置")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Location", Description = "位置", DefaultValue = "", Order = 19)]
		public String Location
		{
			get
			{
				return _Location;
			}
			set
			{
				if (OnPropertyChange(_.Location, value)) { _Location = value; }
			}
		}
		[Description("位置经度")]
		[DataObjectField(false, false, true, 50)]
		[BindColumn("Location_X", Description = "位置经度", DefaultValue = "", Order = 20)]
		public String Location_X
		{
			get
			{
				return _Location_X;
			}
			set
			{
				if (OnPropertyChange(_.Location_X, value)) { _Location_X = value; }
			}
		}
		[Description("位置纬度")]
		[DataObjectField(false, false, true, 50)]
		[BindColumn("Location_Y", Description = "位置纬度", DefaultValue = "", Order = 21)]
		public String Location_Y
		{
			get
			{
				return _Location_Y;
			}
			set
			{
				if (OnPropertyChange(_.Location_Y, value)) { _Location_Y = value; }
			}
		}
		[Description("位置状态")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("LocationStatus", Description = "位置状态", DefaultValue = "0", Order = 22)]
		public int LocationStatus
		{
			get
			{
				return _LocationStatus;
			}
			set
			{
				if (OnPropertyChange(_.LocationStatus, value)) { _LocationStatus = value; }
			}
		}
		[Description("扩展字段1")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Extension1", Description = "扩展字段1", DefaultValue = "", Order = 23)]
		public String Extension1
		{
			get
			{
				return _Extension1;
			}
			set
			{
				if (OnPropertyChange(_.Extension1, value)) { _Extension1 = value; }
			}
		}
		[Description("扩展字段2")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Extension2", Description = "扩展字段2", DefaultValue = "", Order = 24)]
		public String Extension2
		{
			get
			{
				return _Extension2;
			}
			set
			{
				if (OnPropertyChange(_.Extension2, value)) { _Extension2 = value; }
			}
		}
		[Description("扩展字段3")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Extension3", Description = "扩展字段3", DefaultValue = "", Order = 25)]
		public String Extension3
		{
			get
			{
				return _Extension3;
			}
			set
			{
				if (OnPropertyChange(_.Extension3, value)) { _Extension3 = value; }
			}
		}
		[Description("扩展字段4")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Extension4", Description = "扩展字段4", DefaultValue = "", Order = 26)]
		public String Extension4
		{
			get
			{
				return _Extension4;
			}
			set
			{
				if (OnPropertyChange(_.Extension4, value)) { _Extension4 = value; }
			}
		}
		[Description("相册选项集合")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Options", Description = "相册选项集合", DefaultValue = "", Order = 27)]
		public String Options
		{
			get
			{
				return _Options;
			}
			set
			{
				if (OnPropertyChange(_.Options, value)) { _Options = value; }
			}
		}
		[Description("发布时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("PublishTime", Description = "发布时间", DefaultValue = "", Order = 28)]
		public DateTime PublishTime
		{
			get
			{
				return _PublishTime;
			}
			set
			{
				if (OnPropertyChange(_.PublishTime, value)) { _PublishTime = value; }
			}
		}
		[Description("失效时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("EndTime", Description = "失效时间", DefaultValue = "", Order = 29)]
		public DateTime EndTime
		{
			get
			{
				return _EndTime;
			}
			set
			{
				if (OnPropertyChange(_.EndTime, value)) { _EndTime = value; }
			}
		}
		[Description("创建时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("CreateTime", Description = "创建时间", DefaultValue = "", Order = 30)]
		public DateTime CreateTime
		{
			get
			{
				return _CreateTime;
			}
			set
			{
				if (OnPropertyChange(_.CreateTime, value)) { _CreateTime = value; }
			}
		}
		[Description("创建用户")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("CreateUser", Description = "创建用户", DefaultValue = "", Order = 31)]
		public int CreateUser
		{
			get
			{
				return _CreateUser;
			}
			set
			{
				if (OnPropertyChange(_.CreateUser, value)) { _CreateUser = value; }
			}
		}
		[Description("最后更新时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("LastTime", Description = "最后更新时间", DefaultValue = "", Order = 32)]
		public DateTime LastTime
		{
			get
			{
				return _LastTime;
			}
			set
			{
				if (OnPropertyChange(_.LastTime, value)) { _LastTime = value; }
			}
		}
		[Description("最后更新用户")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("LastUser", Description = "最后更新用户", DefaultValue = "", Order = 33)]
		public int LastUser
		{
			get
			{
				return _LastUser;
			}
			set
			{
				if (OnPropertyChange(_.LastUser, value)) { _LastUser = value; }
			}
		}
		[Description("最后更新IP")]
		[DataObjectField(false, false, false, 50)]
		[BindColumn("LastIP", Description = "最后更新IP", DefaultValue = "", Order = 34)]
		public String LastIP
		{
			get
			{
				return _LastIP;
			}
			set
			{
				if (OnPropertyChange(_.LastIP, value)) { _LastIP = value; }
			}
		}
		[Description("友好链接")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("FriendlyUrl", Description = "友好链接", DefaultValue = "", Order = 35)]
		public String FriendlyUrl
		{
			get
			{
				return _FriendlyUrl;
			}
			set
			{
				if (OnPropertyChange(_.FriendlyUrl, value)) { _FriendlyUrl = value; }
			}
		}
		[Description("SEO标题")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("SearchTitle", Description = "SEO标题", DefaultValue = "", Order = 36)]
		public String SearchTitle
		{
			get
			{
				return _SearchTitle;
			}
			set
			{
				if (OnPropertyChange(_.SearchTitle, value)) { _SearchTitle = value; }
			}
		}
		[Description("SEO描述")]
		[DataObjectField(false, false, true, 1000)]
		[BindColumn("SearchDescription", Description = "SEO描述", DefaultValue = "", Order = 37)]
		public String SearchDescription
		{
			get
			{
				return _SearchDescription;
			}
			set
			{
				if (OnPropertyChange(_.SearchDescription, value)) { _SearchDescription = value; }
			}
		}
		[Description("SEO关键字")]
		[DataObjectField(false, false, true, 1000)]
		[BindColumn("SearchKeywords", Description = "SEO关键字", DefaultValue = "", Order = 38)]
		public String SearchKeywords
		{
			get
			{
				return _SearchKeywords;
			}
			set
			{
				if (OnPropertyChange(_.SearchKeywords, value)) { _SearchKeywords = value; }
			}
		}
		#endregion
		#region 关联映射

		/// <summary>
		/// Photos read from an import file; not a column, and null unless import set it.
		/// </summary>
		private List<NorteNor_PhotoAlbums_Photo> _Photos;
		[XmlIgnore]
		public List<NorteNor_PhotoAlbums_Photo> Photos
		{
			get { return _Photos; }
			set { _Photos = value; }
		}
		#endregion 关联映射
		#region 字段名

		/// <summary>
		/// 取得/设置 对象指定属性的值。
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override Object this[String name]
		{
			get
			{
				// Names not listed fall through to the base indexer.
				switch(name)
				{
					case "ID": return _ID;
					case "ModuleId": return _ModuleId;
					case "PortalId": return _PortalId;
					case "Title": return _Title;
					case "Summary": return _Summary;
					case "ContentText": return _ContentText;
					case "Tags": return _Tags;
					case "Sort": return _Sort;
					case "Status": return _Status;
					case "ViewStatus": return _ViewStatus;
					case "ViewCount": return _ViewCount;
					case "CommentCount": return _CommentCount;
					case "PhotoCount": return _PhotoCount;
					case "AlbumSize": return _AlbumSize;
					case "AdditionalPicture": return _AdditionalPicture;
					case "Question": return _Question;
					case "Answer": return _Answer;
					case "Password": return _Password;
					case "Location": return _Location;
					case "Location_X": return _Location_X;
					case "Location_Y": return _Location_Y;
					case "LocationStatus": return _LocationStatus;
					case "Extension1": return _Extension1;
					case "Extension2": return _Extension2;
					case "Extension3": return _Extension3;
					case "Extension4": return _Extension4;
					case "Options": return _Options;
					case "PublishTime": return _PublishTime;
					case "EndTime": return _EndTime;
					case "CreateTime": return _CreateTime;
					case "CreateUser": return _CreateUser;
					case "LastTime": return _LastTime;
					case "LastUser": return _LastUser;
					case "LastIP": return _LastIP;
					case "FriendlyUrl": return _FriendlyUrl;
					case "SearchTitle": return _SearchTitle;
					case "SearchDescription": return _SearchDescription;
					case "SearchKeywords": return _SearchKeywords;
					default: return base[name];
				}
			}
			set
			{
                switch (name)
                {
					// Writes through the indexer go straight to the fields and bypass
					// OnPropertyChange.
					case "ID": _ID = Convert.ToInt32(value); break;
					case "ModuleId": _ModuleId = Convert.ToInt32(value); break;
					case "PortalId": _PortalId = Convert.ToInt32(value); break;
					case "Title": _Title = Convert.ToString(value); break;
					case "Summary": _Summary = Convert.ToString(value); break;
					case "ContentText": _ContentText = Convert.ToString(value); break;
					case "Tags": _Tags = Convert.ToString(value); break;
					case "Sort": _Sort = Convert.ToInt32(value); break;
					case "Status": _Status = Convert.ToInt32(value); break;
					case "ViewStatus": _ViewStatus = Convert.ToInt32(value); break;
					case "ViewCount": _ViewCount = Convert.ToInt32(value); break;
					case "CommentCount": _CommentCount = Convert.ToInt32(value); break;
					case "PhotoCount": _PhotoCount = Convert.ToInt32(value); break;
					case "AlbumSize": _AlbumSize = Convert.ToInt32(value); break;
					case "AdditionalPicture": _AdditionalPicture = Convert.ToInt32(value); break;
					case "Question": _Question = Convert.ToString(value); break;
					case "Answer": _Answer = Convert.ToString(value); break;
					case "Password": _Password = Convert.ToString(value); break;
					case "Location": _Location = Convert.ToString(value); break;
					case "Location_X": _Location_X = Convert.ToString(value); break;
					case "Location_Y": _Location_Y = Convert.ToString(value); break;
					case "LocationStatus": _LocationStatus = Convert.ToInt32(value); break;
					case "Extension1": _Extension1 = Convert.ToString(value); break;
					case "Extension2": _Extension2 = Convert.ToString(value); break;
					case "Extension3": _Extension3 = Convert.ToString(value); break;
					case "Extension4": _Extension4 = Convert.ToString(value); break;
					case "Options": _Options = Convert.ToString(value); break;
					case "PublishTime": _PublishTime = Convert.ToDateTime(value); break;
					case "EndTime": _EndTime = Convert.ToDateTime(value); break;
					case "CreateTime": _CreateTime = Convert.ToDateTime(value); break;
					case "CreateUser": _CreateUser = Convert.ToInt32(value); break;
					case "LastTime": _LastTime = Convert.ToDateTime(value); break;
					case "LastUser": _LastUser = Convert.ToInt32(value); break;
					case "LastIP": _LastIP = Convert.ToString(value); break;
					case "FriendlyUrl": _FriendlyUrl = Convert.ToString(value); break;
					case "SearchTitle": _SearchTitle = Convert.ToString(value); break;
					case "SearchDescription": _SearchDescription = Convert.ToString(value); break;
					case "SearchKeywords": _SearchKeywords = Convert.ToString(value); break;
					default: base[name] = value; break;
                }
			}
		}

		/// <summary>
		/// 字段名
		/// </summary>
		public class _
		{
			/// <summary>
			/// 相册编号
			/// </summary>
			public const String ID = "ID";
			/// <summary>
			/// 模块编号
			/// </summary>
			public const String ModuleId = "ModuleId";
			/// <summary>
			/// 站点编号
			/// </summary>
			public const String PortalId = "PortalId";
			/// <summary>
			/// 相册标题
			/// </summary>
			public const String Title = "Title";
			/// <summary>
			/// 相册摘要
			/// </summary>
			public const String Summary = "Summary";
			/// <summary>
			/// 相册内容
			/// </summary>
			public const String ContentText = "ContentText";
			/// <summary>
			/// 标签
			/// </summary>
			public const String Tags = "Tags";
			/// <summary>
			/// 排序
			/// </summary>
			public const String Sort = "Sort";
			/// <summary>
			/// 状态
			/// </summary>
			public const String Status = "Status";
			/// <summary>
			/// 查看权限
			/// </summary>
			public const String ViewStatus = "ViewStatus";
			/// <summary>
			/// 浏览次数
			/// </summary>
			public const String ViewCount = "ViewCount";
			/// <summary>
			/// 评论数
			/// </summary>
			public const String CommentCount = "CommentCount";
			/// <summary>
			/// 图片数
			/// </summary>
			public const String PhotoCount = "PhotoCount";
			/// <summary>
			/// 相册大小(KB)
			/// </summary>
			public const String AlbumSize = "AlbumSize";
			/// <summary>
			/// 封面图片
			/// </summary>
			public const String AdditionalPicture = "AdditionalPicture";
			/// <summary>
			/// 访问问题
			/// </summary>
			public const String Question = "Question";
			/// <summary>
			/// 访问答案
			/// </summary>
			public const String Answer = "Answer";
			/// <summary>
			/// 访问密码
			/// </summary>
			public const String Password = "Password";
			/// <summary>
			/// 位置
			/// </summary>
			public const String Location = "Location";
			/// <summary>
			/// 位置经度
			/// </summary>
			public const String Location_X = "Location_X";
			/// <summary>
			/// 位置纬度
			/// </summary>
			public const String Location_Y = "Location_Y";
			/// <summary>
			/// 位置状态
			/// </summary>
			public const String LocationStatus = "LocationStatus";
			/// <summary>
			/// 扩展字段1
			/// </summary>
			public const String Extension1 = "Extension1";
			/// <summary>
			/// 扩展字段2
			/// </summary>
			public const String Extension2 = "Extension2";
			/// <summary>
			/// 扩展字段3
			/// </summary>
			public const String Extension3 = "Extension3";
			/// <summary>
			/// 扩展字段4
			/// </summary>
			public const String Extension4 = "Extension4";
			/// <summary>
			/// 相册选项集合
			/// </summary>
			public const String Options = "Options";
			/// <summary>
			/// 发布时间
			/// </summary>
			public const String PublishTime = "PublishTime";
			/// <summary>
			/// 失效时间
			/// </summary>
			public const String EndTime = "EndTime";
			/// <summary>
			/// 创建时间
			/// </summary>
			public const String CreateTime = "CreateTime";
			/// <summary>
			/// 创建用户
			/// </summary>
			public const String CreateUser = "CreateUser";
			/// <summary>
			/// 最后更新时间
			/// </summary>
			public const String LastTime = "LastTime";
			/// <summary>
			/// 最后更新用户
			/// </summary>
			public const String LastUser = "LastUser";
			/// <summary>
			/// 最后更新IP
			/// </summary>
			public const String LastIP = "LastIP";
			/// <summary>
			/// 友好链接
			/// </summary>
			public const String FriendlyUrl = "FriendlyUrl";
			/// <summary>
			/// SEO标题
			/// </summary>
			public const String SearchTitle = "SearchTitle";
			/// <summary>
			/// SEO描述
			/// </summary>
			public const String SearchDescription = "SearchDescription";
			/// <summary>
			/// SEO关键字
			/// </summary>
			public const String SearchKeywords = "SearchKeywords";
	}
		#endregion
	}
}
