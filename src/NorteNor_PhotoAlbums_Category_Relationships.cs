/*
 * Maps one row of the album-to-category link table to an entity and adds static queries for it.
 * Lookups either build a QueryParam with SearchParam conditions or pass a field name and value to the
 * inherited FindAll. The id helpers return comma lists of album IDs for SearchType.In conditions, and an
 * empty string when nothing matches. Update diffs an album's current links against the wanted category
 * ids, like AlbumPhoto.Update; the delete helper loads the rows first and deletes them one at a time.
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
	///相册分类关系表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册分类关系表")]
	[BindTable("NorteNor_PhotoAlbums_Category_Relationships", Description = "相册分类关系表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Category_Relationships:Entity<NorteNor_PhotoAlbums_Category_Relationships>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _AlbumID;
		private int _CategoryID;

		/// <summary>
		/// Every category link of an album, in insertion order.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Category_Relationships> FindAllByAlbumID(int AlbumID)
		{
			Int32 TotalCount = 0;

			QueryParam QPR = new QueryParam();

			QPR.Orderfld = _.ID;
			QPR.OrderType = (int)EnumOrderType.Asc;

			QPR.Where.Add(new SearchParam(_.AlbumID, AlbumID, SearchType.Equal));
			return FindAll(QPR, out TotalCount);
		}

		/// <summary>
		/// Comma list of the IDs of the albums linked to one category, for example "3,8"; empty when
		/// the category has no albums.
		/// </summary>
		public static string BuilderAlbumIDs(int CategoryID)
		{
			return JoinAlbumIDs(FindAll(_.CategoryID, CategoryID));
		}

		/// <summary>
		/// Comma list of the IDs of the albums linked to any category of a comma list of category IDs;
		/// entries that are not numbers are skipped, and the result is empty when nothing matches.
		/// </summary>
		public static string FindAlbumIDsByCategoryIDs(string CategoryIDs)
		{
			List<String> ids = new List<String>();
			if (!String.IsNullOrEmpty(CategoryIDs))
			{
				foreach (String item in WebHelper.GetList(CategoryIDs))
				{
					int id = 0;
					if (int.TryParse(item, out id) && !ids.Contains(id.ToString()))
					{
						ids.Add(id.ToString());
					}
				}
			}
			if (ids.Count == 0) return String.Empty;

			Int32 TotalCount = 0;

			QueryParam QPR = new QueryParam();

			QPR.Orderfld = _.ID;
			QPR.OrderType = (int)EnumOrderType.Asc;

			QPR.Where.Add(new SearchParam(_.CategoryID, String.Join(",", ids.ToArray()), SearchType.In));
			return JoinAlbumIDs(FindAll(QPR, out TotalCount));
		}

		/// <summary>
		/// Joins the distinct AlbumIDs of the links with commas, in the order first seen.
		/// </summary>
		private static string JoinAlbumIDs(List<NorteNor_PhotoAlbums_Category_Relationships> list)
		{
			List<String> albumIDs = new List<String>();
			foreach (NorteNor_PhotoAlbums_Category_Relationships item in list)
			{
				String albumID = item.AlbumID.ToString();
				if (!albumIDs.Contains(albumID)) albumIDs.Add(albumID);
			}
			return String.Join(",", albumIDs.ToArray());
		}

		public static int DeleteByAlbumID(int AlbumID)
		{
			Int32 count = 0;

			List<NorteNor_PhotoAlbums_Category_Relationships> list = FindAllByAlbumID(AlbumID);
			foreach (NorteNor_PhotoAlbums_Category_Relationships item in list)
			{
				// Only deletes that report affected rows are counted.
				if (item.Delete() > 0)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Links an imported album to the categories named in the export text: categories are separated
		/// by ";/" and the levels of one category path by ",/", for example "Travel,/Europe;/Family".
		/// Each path is walked from the root in the album's module, creating missing categories (with an
		/// empty FriendlyUrl, which the URL builder replaces by a slug of the name), and the
		/// album is linked to the last category of the path unless it already is. Returns the number of
		/// links inserted.
		/// </summary>
		public static Int32 InsertItem(NorteNor_PhotoAlbums_Album DataItem, string Categories)
		{
			Int32 changes = 0;
			if (DataItem == null || DataItem.ID <= 0 || String.IsNullOrEmpty(Categories)) return changes;

			List<NorteNor_PhotoAlbums_Category_Relationships> relationList = FindAllByAlbumID(DataItem.ID);

			foreach (String path in Categories.Split(new String[] { ";/" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int parentID = 0;
				int categoryID = 0;
				foreach (String level in path.Split(new String[] { ",/" }, StringSplitOptions.RemoveEmptyEntries))
				{
					String name = level.Trim();
					if (String.IsNullOrEmpty(name)) continue;

					QueryParam QPR = new QueryParam();
					QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Categorys._.Name, name, SearchType.Equal));
					QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Categorys._.ModuleId, DataItem.ModuleId, SearchType.Equal));
					QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Categorys._.ParentID, parentID, SearchType.Equal));
					NorteNor_PhotoAlbums_Categorys category = NorteNor_PhotoAlbums_Categorys.Find(QPR);
					if (category == null || category.ID <= 0)
					{
						category = new NorteNor_PhotoAlbums_Categorys();
						category.Name = name;
						category.ParentID = parentID;
						category.ModuleId = DataItem.ModuleId;
						category.PortalId = DataItem.PortalId;
						category.Sort = NorteNor_PhotoAlbums_Categorys.FindMaxSort(DataItem.ModuleId) + 1;
						category.LastIP = DataItem.LastIP;
						category.LastTime = DataItem.LastTime;
						category.LastUser = DataItem.LastUser;
						category.Insert();
					}
					parentID = categoryID = category.ID;
				}

				if (categoryID > 0 && !relationList.Exists(r => r.CategoryID == categoryID))
				{
					NorteNor_PhotoAlbums_Category_Relationships entity = new NorteNor_PhotoAlbums_Category_Relationships();
					entity.AlbumID = DataItem.ID;
					entity.CategoryID = categoryID;
					entity.Insert();
					relationList.Add(entity);

					changes++;
				}
			}

			return changes;
		}

		/// <summary>
		/// Syncs the category links of one album with a comma list of category ids. Example: existing 3
		/// and 5 with wanted "5,7" keeps 5, inserts 7, deletes 3 and returns 2. Entries that are not
		/// numbers are skipped; an empty list removes every link of the album and returns 0.
		/// </summary>
		public static Int32 Update(int AlbumID, string CategoryIDs)
		{
			Int32 changes = 0;
			//读取现有的列表，用于进行比较。
			List<NorteNor_PhotoAlbums_Category_Relationships> relationList = FindAllByAlbumID(AlbumID);

			if (!String.IsNullOrEmpty(CategoryIDs))
			{
				//现有的新分类列表
				List<int> newCategoryList = new List<int>();
				foreach (String item in WebHelper.GetList(CategoryIDs))
				{
					int id = 0;
					if (int.TryParse(item, out id) && !newCategoryList.Contains(id))
					{
						newCategoryList.Add(id);
					}
				}

				//移除已经存在的关系列表中的项目。
				foreach (NorteNor_PhotoAlbums_Category_Relationships item in relationList.ToArray())
				{
					if (newCategoryList.Contains(item.CategoryID))
					{
						newCategoryList.Remove(item.CategoryID);
						relationList.Remove(item);
					}
				}

				//把新增的分类增加到关系表中
				foreach (int categoryID in newCategoryList)
				{
					NorteNor_PhotoAlbums_Category_Relationships entity = new NorteNor_PhotoAlbums_Category_Relationships();
					entity.AlbumID = AlbumID;
					entity.CategoryID = categoryID;
					entity.Insert();

					changes++;
				}
				//从数据库中删除已经移除的数据项
				foreach (NorteNor_PhotoAlbums_Category_Relationships item in relationList)
				{
					item.Delete();
					changes++;
				}
			}
			else
			{
				//为空则全部删除
				foreach (NorteNor_PhotoAlbums_Category_Relationships item in relationList)
				{
					item.Delete();
				}
			}

			return changes;
		}

		#region 取得/设置 字段值
		[Description("关系编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "关系编号", DefaultValue = "", Order = 1)]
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
		[Description("相册编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AlbumID", Description = "相册编号", DefaultValue = "", Order = 2)]
		public int AlbumID
		{
			get
			{
				return _AlbumID;
			}
			set
			{
				if (OnPropertyChange(_.AlbumID, value)) { _AlbumID = value; }
			}
		}
		[Description("分类编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("CategoryID", Description = "分类编号", DefaultValue = "", Order = 3)]
		public int CategoryID
		{
			get
			{
				return _CategoryID;
			}
			set
			{
				if (OnPropertyChange(_.CategoryID, value)) { _CategoryID = value; }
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
					case "AlbumID": return _AlbumID;
					case "CategoryID": return _CategoryID;
					default: return base[name];
				}
			}
			set
			{
				switch (name)
				{
					case "ID": _ID = Convert.ToInt32(value); break;
					case "AlbumID": _AlbumID = Convert.ToInt32(value); break;
					case "CategoryID": _CategoryID = Convert.ToInt32(value); break;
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
			/// 关系编号
			/// </summary>
			public const String ID = "ID";
			/// <summary>
			/// 相册编号
			/// </summary>
			public const String AlbumID = "AlbumID";
			/// <summary>
			/// 分类编号
			/// </summary>
			public const String CategoryID = "CategoryID";
		}
		#endregion
	}
}
