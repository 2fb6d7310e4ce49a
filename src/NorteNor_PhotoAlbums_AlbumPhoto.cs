/*
 * Maps one row of the album-to-item link table to an entity and adds static queries for it.
 * Lookups either build a QueryParam with SearchParam conditions or pass a field name and value to
 * the inherited Find and FindAll. Update first reads an album's current links through
 * FindAllByAlbumID and then diffs them against the wanted ids, so both methods must use the same
 * type filter. The delete helpers load the matching rows first and then delete them one at a time.
 * FindPhoto and PhotoItem reach the linked photo through PhotoID.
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
	///相册图片关系表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册图片关系表")]
    [BindTable("NorteNor_PhotoAlbums_AlbumPhoto", Description = "相册图片关系表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_AlbumPhoto:Entity<NorteNor_PhotoAlbums_AlbumPhoto>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _AlbumID;
		private int _PhotoID;
		private int _Sort;
		private int _Type;
		private DateTime _LastTime;
		private int _LastUser;

        /// <summary>
        /// 按主键取得数据对象
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NorteNor_PhotoAlbums_AlbumPhoto FindByKeyForEdit(int __ID)
        {
            // A missing key gives a fresh blank entity with ID 0 instead of null, so an edit form
            // can bind to it either way.
            NorteNor_PhotoAlbums_AlbumPhoto entity = Entity<NorteNor_PhotoAlbums_AlbumPhoto>.Find(new string[] { _.ID }, new object[] { __ID });
            if (entity == null)
            {
                entity = new NorteNor_PhotoAlbums_AlbumPhoto();
            }
            return entity;
        }

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		
		public static NorteNor_PhotoAlbums_AlbumPhoto FindByID(int id)
		{
			return Find(_.ID, id);
		}
		
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static List<NorteNor_PhotoAlbums_AlbumPhoto> Search(string key, string orderClause, int startRowIndex, int maximumRows)
        {
            // The order clause goes through CheckOrderClause, which turns any clause it rejects
            // into null, so FindAll is then called without an ordering.
            return FindAll(SearchWhere(key), CheckOrderClause(orderClause), null, startRowIndex, maximumRows);
        }

        private static String CheckOrderClause(String orderClause)
        {
            // Null or empty passes through unchanged, which also means no ordering.
            if (String.IsNullOrEmpty(orderClause)) return orderClause;

            // Each comma-separated part must be a field name with an optional ASC or DESC, for
            // example "Sort desc, [ID]"; "Sort desc x" has three tokens and "Foo" is not in
            // Meta.Fields, so either one rejects the whole clause.
            foreach (String part in orderClause.Split(','))
            {
                String[] tokens = part.Trim().Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 1 || tokens.Length > 2) return null;
                if (tokens.Length == 2
                    && !String.Equals(tokens[1], "ASC", StringComparison.OrdinalIgnoreCase)
                    && !String.Equals(tokens[1], "DESC", StringComparison.OrdinalIgnoreCase)) return null;

                // Square brackets are stripped only for the lookup; the clause is returned exactly
                // as it was given.
                String name = tokens[0].TrimStart('[').TrimEnd(']');
                bool found = false;
                foreach (FieldItem item in Meta.Fields)
                {
                    if (String.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return null;
            }
            return orderClause;
        }

        public static int SearchCount(string key, string orderClause, int startRowIndex, int maximumRows)
        {
            // Only the key is used; the order and paging arguments are ignored, and 0, 0 is passed
            // for the range.
            return FindCount(SearchWhere(key), null, null, 0, 0);
        }

        private static String SearchWhere(String key)
        {
            // A null or empty key gives no filter, so both Search and SearchCount cover the whole
            // table.
            if (String.IsNullOrEmpty(key)) return null;

            // 单关键字查询
            key = key.Replace("'", "''");
			// Quotes are doubled before splitting. Each word adds one "And" group that ORs LIKE
			// tests over the String-typed fields, for example "1=1 And (A like '%cat%' Or B like
			// '%cat%') And (...dog...)" for "cat dog".
			String[] keys = key.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			StringBuilder sb = new StringBuilder();
            sb.Append("1=1");
            for (int i = 0; i < keys.Length; i++)
            {
                sb.Append(" And ");
				if (keys.Length > 1) sb.Append("(");
				int n = 0;
				foreach (FieldItem item in Meta.Fields)
				{
					// Only String properties are searched, and at most five of them per word, in
					// Meta.Fields order.
					if (item.Property.PropertyType != typeof(String)) continue;
					if (++n > 5) break;
					if (n > 1) sb.Append(" Or ");
					sb.AppendFormat("{0} like '%{1}%'", item.Name, keys[i]);
				}
				if (keys.Length > 1) sb.Append(")");
            }
            // A key made only of spaces yields no words, leaves just "1=1", and is treated as no
            // filter.
            if (sb.Length == "1=1".Length) return null;
            return sb.ToString();
        }

		
        public static List<NorteNor_PhotoAlbums_AlbumPhoto> FindAllByAlbumID(int AlbumID,int FileType)
        {
			Int32 TotalCount=0;
 
			QueryParam QPR=new QueryParam();
 
			// Results come back ordered by Sort with OrderType 0, and the total count is
			// discarded.
			QPR.Orderfld =_.Sort;
			QPR.OrderType=(int)EnumOrderType.Asc;
 
			QPR.Where.Add(new SearchParam(_.AlbumID, AlbumID, SearchType.Equal));
			// A negative FileType turns off the type filter, so -1 returns every link of the
			// album.
			if(FileType>=0)
			{
			QPR.Where.Add(new SearchParam(_.Type, FileType, SearchType.Equal));
			}
			return FindAll(QPR,out TotalCount);
        }
		
		
        public static List<NorteNor_PhotoAlbums_AlbumPhoto> FindAllByMultimediaID(int MultimediaID)
        {
            // Returns every link that points at the given item id, across all albums and types.
            return FindAll(_.PhotoID, MultimediaID);
        }

	


		
		/// <summary>
		/// Syncs the links of one album and type with a list of ids. Example: existing 3 and 5 with
		/// wanted "5,7" keeps 5, inserts 7, deletes 3 and returns 2. Links of other types are never
		/// read, so they are never touched.
		/// </summary>
		public static Int32 Update(int AlbumID, string PictureIDs,int FileType)
		{
			Int32 changes=0;
			//读取现有的列表，用于进行比较。
			List<NorteNor_PhotoAlbums_AlbumPhoto> relationList=FindAllByAlbumID(AlbumID,FileType);

			//对现有图片集合进行操作
			if(!String.IsNullOrEmpty(PictureIDs)){
				//现有的新图片列表
				List<String> newPictureList= WebHelper.GetList(PictureIDs);

				//先遍历一个副本列表
				String[] newPictureCache = newPictureList.ToArray(); 
				// The loops below walk these arrays because the original lists are changed inside
				// them.
				newPictureList.CopyTo(newPictureCache);
				NorteNor_PhotoAlbums_AlbumPhoto[] relationCache=relationList.ToArray(); 
				relationList.CopyTo(relationCache);

				//移除已经存在的关系列表中的项目。
				foreach(String pictureID in newPictureCache){
					foreach(NorteNor_PhotoAlbums_AlbumPhoto item in relationCache){
						// Matching is by exact string, so "05" does not match PhotoID 5 and would
						// be inserted as a new link. When an existing id is wanted twice, both
						// copies are dropped, while a new id wanted twice is inserted twice.
						if(item.PhotoID.ToString()==pictureID){
							relationList.Remove(item);
							newPictureList.Remove(pictureID);
						}
					}
				}

				//把新增的图片增加到关系表中
				foreach(String pictureID in newPictureList){
					//构造一个新的对象
					NorteNor_PhotoAlbums_AlbumPhoto entity=new NorteNor_PhotoAlbums_AlbumPhoto();
					// A non-numeric id throws here. Any inserts made before it are kept, and no
					// deletes have run yet.
					entity.PhotoID=Convert.ToInt32(pictureID);
					entity.AlbumID=AlbumID;
					entity.Type=FileType;
					entity.Insert();

					changes++;
				}
				//从数据库中删除已经移除的数据项
				foreach(NorteNor_PhotoAlbums_AlbumPhoto item in relationList){
					// Unlike the branch below, deletions here are added to the returned count.
					item.Delete();
					changes++;
				}
			}else{
				//为空则全部删除
				foreach(NorteNor_PhotoAlbums_AlbumPhoto item in relationList){
					// An empty id string removes every link of that album and type, and the method
					// returns 0.
					item.Delete();
				}
			}

			return changes;
		}
		
		/// <summary>
		/// Gives an empty photo object instead of null when this link is unsaved or has no PhotoID.
		/// PhotoItem calls this on every access.
		/// </summary>
		public NorteNor_PhotoAlbums_Photo FindPhoto(){
			NorteNor_PhotoAlbums_Photo item= new NorteNor_PhotoAlbums_Photo();
			if(ID>0 && PhotoID>0){
				item=NorteNor_PhotoAlbums_Photo.FindByKeyForEdit(PhotoID);
			}
			return item;
		}
		
		/// <summary>
		/// Looks up the highest Sort by the album's ID.
		/// </summary>
		public static int FindMaxSort(NorteNor_PhotoAlbums_Album DataItem){
			return FindMaxSort(DataItem.ID);
		}
		
         public static int FindMaxSort(int AlbumID)
         {

			int maxSort = 0;
			

			QueryParam QPR=new QueryParam();
 
			QPR.Orderfld =_.Sort;
			// A single row is requested, ordered by Sort with OrderType 1 where FindAllByAlbumID
			// uses 0, and FindScalar gives its value.
			QPR.OrderType=(int)EnumOrderType.Desc;
			QPR.PageSize=1;
 

			QPR.Where.Add(new SearchParam(_.AlbumID, AlbumID, SearchType.Equal));
			
			


			object Val=FindScalar(QPR);
			// A null or non-numeric result leaves maxSort at 0, because TryParse writes 0 when it
			// fails, so an album with no links also gives 0.
			if(Val!=null && int.TryParse(Val.ToString(), out maxSort)){};

			return maxSort;
 
         }


        public static int DeleteByAlbumID(int AlbumID)
        {
            Int32 count = 0;
			
			//并且之前的记录也要删除
			
			List<NorteNor_PhotoAlbums_AlbumPhoto> links=FindAllByAlbumID(AlbumID,-1);
			foreach(NorteNor_PhotoAlbums_AlbumPhoto item in links){
				// Only deletes that report affected rows are counted.
				if(item.Delete()>0){
					count++;
				}
			}
			
			return count;
        }
		
        public static int DeleteByPhotoID(int PhotoID)
        {
            Int32 count = 0;
			
 
			QueryParam QPR=new QueryParam();
 
			QPR.Orderfld =_.Sort;
			QPR.OrderType=(int)EnumOrderType.Asc;
 
			// Every album's link to this item is loaded and deleted; the Sort ordering does not
			// change the result.
			QPR.Where.Add(new SearchParam(_.PhotoID, PhotoID, SearchType.Equal));
			Int32 TotalCount=0;
			//并且之前的记录也要删除
			
			List<NorteNor_PhotoAlbums_AlbumPhoto> links=FindAll(QPR,out TotalCount);
			foreach(NorteNor_PhotoAlbums_AlbumPhoto item in links){
				if(item.Delete()>0){
					count++;
				}
			}
			
			return count;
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
				// The value is stored only when OnPropertyChange accepts the change; the other
				// property setters follow the same pattern.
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
		[Description("图片编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("PhotoID", Description = "图片编号", DefaultValue = "", Order = 3)]
		public int PhotoID
		{
			get
			{
				return _PhotoID;
			}
			set
			{
				if (OnPropertyChange(_.PhotoID, value)) { _PhotoID = value; }
			}
		}
		[Description("排序")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Sort", Description = "排序", DefaultValue = "", Order = 4)]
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
		[Description("类型")]
		[DataObjectField(false, false, false, 3)]
		[BindColumn("Type", Description = "类型", DefaultValue = "0", Order = 5)]
		public int Type
		{
			get
			{
				return _Type;
			}
			set
			{
				if (OnPropertyChange(_.Type, value)) { _Type = value; }
			}
		}
		[Description("最后更新时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("LastTime", Description = "最后更新时间", DefaultValue = "", Order = 6)]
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
		[BindColumn("LastUser", Description = "最后更新用户", DefaultValue = "", Order = 7)]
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
		[BindColumn("LastIP", Description = "最后更新IP", DefaultValue = "", Order = 8)]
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
		/// <summary>
		/// New entities start with this IP and empty Title, Description and Options until they are
		/// set.
		/// </summary>
		private string _LastIP = "127.0.0.1";
		[Description("图片标题")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("Title", Description = "图片标题", DefaultValue = "", Order = 9)]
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
		private string _Title = String.Empty;
		[Description("图片描述")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Description", Description = "图片描述", DefaultValue = "", Order = 10)]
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
		[Description("图片选项集合")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Options", Description = "图片选项集合", DefaultValue = "", Order = 11)]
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
		private string _Options = String.Empty;
		#endregion
		#region 关联映射

		/// <summary>
		/// 照片管理
		/// </summary>
		public NorteNor_PhotoAlbums_Photo PhotoItem { get { return FindPhoto(); } }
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
					case "AlbumID": return _AlbumID;
					case "PhotoID": return _PhotoID;
					case "Sort": return _Sort;
					case "Type": return _Type;
					case "LastTime": return _LastTime;
					case "LastUser": return _LastUser;
					case "LastIP": return _LastIP;
					case "Title": return _Title;
					case "Description": return _Description;
					case "Options": return _Options;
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
					case "AlbumID": _AlbumID = Convert.ToInt32(value); break;
					case "PhotoID": _PhotoID = Convert.ToInt32(value); break;
					case "Sort": _Sort = Convert.ToInt32(value); break;
					// Type goes through Int16 before it is stored, so values outside the short
					// range throw OverflowException even though the field is an int.
					case "Type": _Type = Convert.ToInt16(value); break;
					case "LastTime": _LastTime = Convert.ToDateTime(value); break;
					case "LastUser": _LastUser = Convert.ToInt32(value); break;
					case "LastIP": _LastIP = Convert.ToString(value); break;
					case "Title": _Title = Convert.ToString(value); break;
					case "Description": _Description = Convert.ToString(value); break;
					case "Options": _Options = Convert.ToString(value); break;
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
			/// 图片编号
			/// </summary>
			public const String PhotoID = "PhotoID";
			/// <summary>
			/// 排序
			/// </summary>
			public const String Sort = "Sort";
			/// <summary>
			/// 类型
			/// </summary>
			public const String Type = "Type";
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
			/// 图片标题
			/// </summary>
			public const String Title = "Title";
			/// <summary>
			/// 图片描述
			/// </summary>
			public const String Description = "Description";
			/// <summary>
			/// 图片选项集合
			/// </summary>
			public const String Options = "Options";
			
	}
		#endregion
	}
}
