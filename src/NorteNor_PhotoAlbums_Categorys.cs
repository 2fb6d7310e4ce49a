/*
 * Maps one category of a module's category tree to an entity and adds static queries for it.
 * ParentID 0 marks a root category; siblings share ModuleId and ParentID and are ordered by Sort
 * ascending, which is the order MoveField changes. Lookups build a QueryParam with SearchParam
 * conditions or pass a field name and value to the inherited Find.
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
	///相册分类表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册分类表")]
	[BindTable("NorteNor_PhotoAlbums_Categorys", Description = "相册分类表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Categorys:Entity<NorteNor_PhotoAlbums_Categorys>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _PortalId;
		private int _ParentID;
		private int _Sort;
		private int _ArticleCount;
		private int _ChildCount;
		private int _AdditionalPicture;
		private DateTime _LastTime;
		private int _LastUser;

		/// <summary>
		/// 按主键取得数据对象
		/// </summary>
		/// <returns></returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static NorteNor_PhotoAlbums_Categorys FindByKeyForEdit(int __ID)
		{
			// A missing key gives a fresh blank entity with ID 0 instead of null.
			NorteNor_PhotoAlbums_Categorys entity = Entity<NorteNor_PhotoAlbums_Categorys>.Find(new string[] { _.ID }, new object[] { __ID });
			if (entity == null)
			{
				entity = new NorteNor_PhotoAlbums_Categorys();
			}
			return entity;
		}

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		public static NorteNor_PhotoAlbums_Categorys FindByID(int id)
		{
			return Find(_.ID, id);
		}

		/// <summary>
		/// Every category of a module, ordered by Sort ascending.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Categorys> FindAllByModuleID(int ModuleId)
		{
			Int32 TotalCount = 0;

			QueryParam QPR = new QueryParam();

			QPR.Orderfld = _.Sort;
			QPR.OrderType = (int)EnumOrderType.Asc;

			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// Number of the published albums of the module in this category.
		/// </summary>
		public int ViewArticleCount(basePortalModule Module)
		{
			string ids = NorteNor_PhotoAlbums_Category_Relationships.BuilderAlbumIDs(ID);
			QueryParam QPR = new QueryParam();
			QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Album._.ID, ids, SearchType.In));
			QPR.Where.Add(new SearchParam("ModuleId", Module.Settings_ModuleID, SearchType.Equal));
			QPR.Where.Add(new SearchParam("Status", (int)EnumAlbumStatus.Published, SearchType.Equal));
			QPR.Where.Add(new SearchParam("PublishTime", DateTime.Now, SearchType.LtEqual));
			QPR.Where.Add(new SearchParam("EndTime", DateTime.Now, SearchType.GtEqual));
			return NorteNor_PhotoAlbums_Album.FindCount(QPR);
		}

		/// <summary>
		/// Gives the children of a category its own parent, so that they stay in the tree once it is
		/// deleted. Returns the number of children moved.
		/// </summary>
		public static int MoveChildrenToParent(NorteNor_PhotoAlbums_Categorys DataItem)
		{
			Int32 changes = 0;
			if (DataItem == null || DataItem.ID <= 0) return changes;

			foreach (NorteNor_PhotoAlbums_Categorys child in FindAll(_.ParentID, DataItem.ID))
			{
				if (child.ModuleId != DataItem.ModuleId) continue;
				child.ParentID = DataItem.ParentID;
				if (child.Update() > 0) changes++;
			}
			return changes;
		}

		/// <summary>
		/// Looks up the highest Sort of the module's categories; a module without categories gives 0.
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
			// A null or non-numeric result leaves maxSort at 0.
			if (Val != null) int.TryParse(Val.ToString(), out maxSort);

			return maxSort;
		}

		/// <summary>
		/// Moves a category among its siblings (same module and ParentID, in Sort order): Up and Down
		/// by one place, Top and Bottom to the ends; the other move types change nothing. The siblings'
		/// existing Sort values are handed out again in the new order (made strictly increasing first,
		/// so equal values can be reordered too), and only rows whose Sort changes are updated. Returns
		/// the number of rows updated.
		/// </summary>
		public static int MoveField(NorteNor_PhotoAlbums_Categorys DataItem, EnumMoveType MoveType, int ModuleId)
		{
			Int32 changes = 0;
			if (DataItem == null || DataItem.ID <= 0) return changes;

			Int32 TotalCount = 0;

			QueryParam QPR = new QueryParam();

			QPR.Orderfld = String.Format("{0},{1}", _.Sort, _.ID);
			QPR.OrderType = (int)EnumOrderType.Asc;

			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			QPR.Where.Add(new SearchParam(_.ParentID, DataItem.ParentID, SearchType.Equal));
			List<NorteNor_PhotoAlbums_Categorys> siblings = FindAll(QPR, out TotalCount);

			int index = siblings.FindIndex(r => r.ID == DataItem.ID);
			if (index < 0) return changes;

			int[] sorts = new int[siblings.Count];
			for (int i = 0; i < siblings.Count; i++)
			{
				sorts[i] = siblings[i].Sort;
				if (i > 0 && sorts[i] <= sorts[i - 1]) sorts[i] = sorts[i - 1] + 1;
			}

			NorteNor_PhotoAlbums_Categorys item = siblings[index];
			siblings.RemoveAt(index);
			switch (MoveType)
			{
				case EnumMoveType.Up: index = Math.Max(0, index - 1); break;
				case EnumMoveType.Down: index = Math.Min(siblings.Count, index + 1); break;
				case EnumMoveType.Top: index = 0; break;
				case EnumMoveType.Bottom: index = siblings.Count; break;
			}
			siblings.Insert(index, item);

			for (int i = 0; i < siblings.Count; i++)
			{
				if (siblings[i].Sort != sorts[i])
				{
					siblings[i].Sort = sorts[i];
					siblings[i].Update();
					changes++;
				}
			}
			DataItem.Sort = sorts[index];

			return changes;
		}

		#region 取得/设置 字段值
		[Description("分类编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "分类编号", DefaultValue = "", Order = 1)]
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
		[Description("上级分类编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ParentID", Description = "上级分类编号", DefaultValue = "0", Order = 4)]
		public int ParentID
		{
			get
			{
				return _ParentID;
			}
			set
			{
				if (OnPropertyChange(_.ParentID, value)) { _ParentID = value; }
			}
		}
		[Description("分类名称")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("Name", Description = "分类名称", DefaultValue = "", Order = 5)]
		public String Name
		{
			get
			{
				return _Name;
			}
			set
			{
				if (OnPropertyChange(_.Name, value)) { _Name = value; }
			}
		}
		private string _Name = String.Empty;
		[Description("分类描述")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("ContentText", Description = "分类描述", DefaultValue = "", Order = 6)]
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
		private string _ContentText = String.Empty;
		[Description("友好网址")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("FriendlyUrl", Description = "友好网址", DefaultValue = "", Order = 7)]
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
		private string _FriendlyUrl = String.Empty;
		[Description("排序")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Sort", Description = "排序", DefaultValue = "", Order = 8)]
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
		[Description("相册数量")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ArticleCount", Description = "相册数量", DefaultValue = "0", Order = 9)]
		public int ArticleCount
		{
			get
			{
				return _ArticleCount;
			}
			set
			{
				if (OnPropertyChange(_.ArticleCount, value)) { _ArticleCount = value; }
			}
		}
		[Description("子分类数量")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ChildCount", Description = "子分类数量", DefaultValue = "0", Order = 10)]
		public int ChildCount
		{
			get
			{
				return _ChildCount;
			}
			set
			{
				if (OnPropertyChange(_.ChildCount, value)) { _ChildCount = value; }
			}
		}
		[Description("分类图片")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AdditionalPicture", Description = "分类图片", DefaultValue = "0", Order = 11)]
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
		[Description("最后更新时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("LastTime", Description = "最后更新时间", DefaultValue = "", Order = 12)]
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
		[BindColumn("LastUser", Description = "最后更新用户", DefaultValue = "", Order = 13)]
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
		[BindColumn("LastIP", Description = "最后更新IP", DefaultValue = "", Order = 14)]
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
		private string _LastIP = "127.0.0.1";
		#endregion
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
				switch(name)
				{
					case "ID": return _ID;
					case "ModuleId": return _ModuleId;
					case "PortalId": return _PortalId;
					case "ParentID": return _ParentID;
					case "Name": return _Name;
					case "ContentText": return _ContentText;
					case "FriendlyUrl": return _FriendlyUrl;
					case "Sort": return _Sort;
					case "ArticleCount": return _ArticleCount;
					case "ChildCount": return _ChildCount;
					case "AdditionalPicture": return _AdditionalPicture;
					case "LastTime": return _LastTime;
					case "LastUser": return _LastUser;
					case "LastIP": return _LastIP;
					default: return base[name];
				}
			}
			set
			{
				switch (name)
				{
					case "ID": _ID = Convert.ToInt32(value); break;
					case "ModuleId": _ModuleId = Convert.ToInt32(value); break;
					case "PortalId": _PortalId = Convert.ToInt32(value); break;
					case "ParentID": _ParentID = Convert.ToInt32(value); break;
					case "Name": _Name = Convert.ToString(value); break;
					case "ContentText": _ContentText = Convert.ToString(value); break;
					case "FriendlyUrl": _FriendlyUrl = Convert.ToString(value); break;
					case "Sort": _Sort = Convert.ToInt32(value); break;
					case "ArticleCount": _ArticleCount = Convert.ToInt32(value); break;
					case "ChildCount": _ChildCount = Convert.ToInt32(value); break;
					case "AdditionalPicture": _AdditionalPicture = Convert.ToInt32(value); break;
					case "LastTime": _LastTime = Convert.ToDateTime(value); break;
					case "LastUser": _LastUser = Convert.ToInt32(value); break;
					case "LastIP": _LastIP = Convert.ToString(value); break;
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
			/// 分类编号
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
			/// 上级分类编号
			/// </summary>
			public const String ParentID = "ParentID";
			/// <summary>
			/// 分类名称
			/// </summary>
			public const String Name = "Name";
			/// <summary>
			/// 分类描述
			/// </summary>
			public const String ContentText = "ContentText";
			/// <summary>
			/// 友好网址
			/// </summary>
			public const String FriendlyUrl = "FriendlyUrl";
			/// <summary>
			/// 排序
			/// </summary>
			public const String Sort = "Sort";
			/// <summary>
			/// 相册数量
			/// </summary>
			public const String ArticleCount = "ArticleCount";
			/// <summary>
			/// 子分类数量
			/// </summary>
			public const String ChildCount = "ChildCount";
			/// <summary>
			/// 分类图片
			/// </summary>
			public const String AdditionalPicture = "AdditionalPicture";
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
		}
		#endregion
	}
}
