/*
 * Maps one tag of a module to an entity and adds static queries for it.
 * ContentText is the tag text and QuoteCount the number of the module's albums that carry it. The two
 * Update overloads make sure every tag of a comma list exists for the module and set the QuoteCounts;
 * tags are matched by their trimmed text. Lookups build a QueryParam with SearchParam conditions.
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
	///相册标签表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册标签表")]
	[BindTable("NorteNor_PhotoAlbums_Tags", Description = "相册标签表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Tags:Entity<NorteNor_PhotoAlbums_Tags>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _PortalId;
		private int _QuoteCount;

		/// <summary>
		/// 按主键取得数据对象
		/// </summary>
		/// <returns></returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static NorteNor_PhotoAlbums_Tags FindByKeyForEdit(int __ID)
		{
			// A missing key gives a fresh blank entity with ID 0 instead of null.
			NorteNor_PhotoAlbums_Tags entity = Entity<NorteNor_PhotoAlbums_Tags>.Find(new string[] { _.ID }, new object[] { __ID });
			if (entity == null)
			{
				entity = new NorteNor_PhotoAlbums_Tags();
			}
			return entity;
		}

		/// <summary>
		/// The first PageSize tags of a module (0 or less gives all), ordered by Orderfld (a column such
		/// as "ID" or "QuoteCount", or " newid() " for a random order) in the direction OrderType gives.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Tags> ViewTagList(string Orderfld, int OrderType, int PageSize, int ModuleId)
		{
			Int32 TotalCount = 0;

			QueryParam QPR = new QueryParam();

			if (!String.IsNullOrEmpty(Orderfld))
			{
				QPR.Orderfld = Orderfld;
			}
			QPR.OrderType = OrderType;
			QPR.PageIndex = 1;
			QPR.PageSize = PageSize;

			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// Saves the tags of an album: see Update(string, int, int).
		/// </summary>
		public static Int32 Update(NorteNor_PhotoAlbums_Album DataItem)
		{
			if (DataItem == null) return 0;
			return Update(DataItem.Tags, DataItem.ModuleId, DataItem.PortalId);
		}

		/// <summary>
		/// Makes sure every tag of a comma list exists for the module (a tag listed twice is made once),
		/// then sets the QuoteCount of each tag of the module to the number of the module's albums that
		/// carry it. Returns the number of tags inserted or updated.
		/// </summary>
		public static Int32 Update(string TagList, int ModuleId, int PortalId)
		{
			Int32 changes = 0;

			List<String> doneList = new List<String>();
			foreach (String tag in WebHelper.GetList(TagList))
			{
				if (doneList.Contains(tag)) continue;
				doneList.Add(tag);

				QueryParam QPR = new QueryParam();
				QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
				QPR.Where.Add(new SearchParam(_.ContentText, tag, SearchType.Equal));
				NorteNor_PhotoAlbums_Tags entity = Find(QPR);

				if (entity == null || entity.ID <= 0)
				{
					entity = new NorteNor_PhotoAlbums_Tags();
					entity.ContentText = tag;
					entity.ModuleId = ModuleId;
					entity.PortalId = PortalId;
					if (entity.Insert() > 0) changes++;
				}
			}

			List<NorteNor_PhotoAlbums_Album> albums = NorteNor_PhotoAlbums_Album.FindAll(NorteNor_PhotoAlbums_Album._.ModuleId, ModuleId);
			foreach (NorteNor_PhotoAlbums_Tags entity in FindAll(_.ModuleId, ModuleId))
			{
				int count = albums.FindAll(a => WebHelper.GetList(a.Tags).Contains(entity.ContentText)).Count;
				if (entity.QuoteCount == count) continue;
				entity.QuoteCount = count;
				if (entity.Update() > 0) changes++;
			}

			return changes;
		}

		#region 取得/设置 字段值
		[Description("标签编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "标签编号", DefaultValue = "", Order = 1)]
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
		[Description("标签名称")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("ContentText", Description = "标签名称", DefaultValue = "", Order = 4)]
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
		[Description("标签描述")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Description", Description = "标签描述", DefaultValue = "", Order = 5)]
		public String Description
		{
			get
			{
				return _Description;
			}
			set
			{
				if (OnPropertyChange(_.Description, value)) { _Description = value; }
			}
		}
		private string _Description = String.Empty;
		[Description("引用次数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("QuoteCount", Description = "引用次数", DefaultValue = "0", Order = 6)]
		public int QuoteCount
		{
			get
			{
				return _QuoteCount;
			}
			set
			{
				if (OnPropertyChange(_.QuoteCount, value)) { _QuoteCount = value; }
			}
		}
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
					case "ContentText": return _ContentText;
					case "Description": return _Description;
					case "QuoteCount": return _QuoteCount;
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
					case "ContentText": _ContentText = Convert.ToString(value); break;
					case "Description": _Description = Convert.ToString(value); break;
					case "QuoteCount": _QuoteCount = Convert.ToInt32(value); break;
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
			/// 标签编号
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
			/// 标签名称
			/// </summary>
			public const String ContentText = "ContentText";
			/// <summary>
			/// 标签描述
			/// </summary>
			public const String Description = "Description";
			/// <summary>
			/// 引用次数
			/// </summary>
			public const String QuoteCount = "QuoteCount";
		}
		#endregion
	}
}
