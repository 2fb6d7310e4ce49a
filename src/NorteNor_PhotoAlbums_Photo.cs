/*
 * Maps one row of the media-library table (images, videos, archives, documents) to an entity and
 * adds the static queries the module runs on it. Lookups build a QueryParam with SearchParam
 * conditions, or pass a field name and value to the inherited Find and FindAll.
 * An album's photos are the rows linked to it in the album-to-item link table, in the link's Sort
 * order; the album's cover (AdditionalPicture) is not read here. The library's type filter works on
 * FileSuffix, stored without the dot; the type numbers are those of EnumAlbumPhotoTypes and
 * EnumFileType.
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
	///照片管理
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("照片管理")]
    [BindTable("NorteNor_PhotoAlbums_Photo", Description = "照片管理", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Photo:Entity<NorteNor_PhotoAlbums_Photo>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _PortalId;
		private int _AlbumID;
		private string _Name = String.Empty;
		private string _Title = String.Empty;
		private string _Description = String.Empty;
		private string _ContentText = String.Empty;
		private string _Tags = String.Empty;
		private string _FileName = String.Empty;
		private string _FileSuffix = String.Empty;
		private string _FileMeta = String.Empty;
		private int _FileSize;
		private string _FileUrl = String.Empty;
		private int _ImageWidth;
		private int _ImageHeight;
		private string _Exif = String.Empty;
		private int _Sort;
		private int _Status;
		private int _ViewStatus;
		private int _RelationID;
		private string _Location = String.Empty;
		private string _Location_X = String.Empty;
		private string _Location_Y = String.Empty;
		private int _LocationStatus;
		private string _Extension1 = String.Empty;
		private string _Extension2 = String.Empty;
		private string _Extension3 = String.Empty;
		private string _Extension4 = String.Empty;
		private DateTime _CreateTime;
		private int _CreateUser;
		private DateTime _LastTime;
		private int _LastUser;
		private string _LastIP = "127.0.0.1";

        /// <summary>
        /// 按主键取得数据对象
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NorteNor_PhotoAlbums_Photo FindByKeyForEdit(int __ID)
        {
            // A missing key gives a fresh blank entity with ID 0 instead of null, so an edit form
            // can bind to it either way.
            NorteNor_PhotoAlbums_Photo entity = Entity<NorteNor_PhotoAlbums_Photo>.Find(new string[] { _.ID }, new object[] { __ID });
            if (entity == null)
            {
                entity = new NorteNor_PhotoAlbums_Photo();
            }
            return entity;
        }

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		public static NorteNor_PhotoAlbums_Photo FindByID(int id)
		{
			return Find(_.ID, id);
		}

		/// <summary>
		/// The photos linked to the album, in the links' Sort order. Links whose photo no longer
		/// exists are skipped; a missing or unsaved album gives an empty list.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Photo> GetPhotosByAlbum(NorteNor_PhotoAlbums_Album DataItem)
		{
			List<NorteNor_PhotoAlbums_Photo> list = new List<NorteNor_PhotoAlbums_Photo>();
			if (DataItem == null || DataItem.ID <= 0) return list;

			foreach (NorteNor_PhotoAlbums_AlbumPhoto item in NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(DataItem.ID, (int)EnumAlbumFileType.Image))
			{
				NorteNor_PhotoAlbums_Photo photo = item.PhotoItem;
				if (photo != null && photo.ID > 0)
				{
					list.Add(photo);
				}
			}
			return list;
		}

		/// <summary>
		/// The photos of the published albums of the module whose IDs are in the comma list AlbumIDs
		/// (an empty list, or one without a valid ID, means every published album of the module),
		/// album by album in the manager order and each album's photos in its own order. A photo in
		/// several of the albums is given once.
		/// </summary>
		public static List<NorteNor_PhotoAlbums_Photo> GetPhotosByAlbum(string AlbumIDs, int ModuleId)
		{
			// Only numbers reach the In condition, which the ORM writes into the SQL as it is.
			List<String> ids = new List<String>();
			if (!String.IsNullOrEmpty(AlbumIDs))
			{
				foreach (String s in WebHelper.GetList(AlbumIDs))
				{
					int id = 0;
					if (int.TryParse(s, out id)) ids.Add(id.ToString());
				}
			}

			Int32 TotalCount = 0;
			QueryParam QPR = new QueryParam();
			QPR.Orderfld = String.Format("{0} desc,{1}", NorteNor_PhotoAlbums_Album._.Sort, NorteNor_PhotoAlbums_Album._.ID);
			QPR.OrderType = (int)EnumOrderType.Desc;
			QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Album._.ModuleId, ModuleId, SearchType.Equal));
			QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Album._.Status, (int)EnumAlbumStatus.Published, SearchType.Equal));
			if (ids.Count > 0)
			{
				QPR.Where.Add(new SearchParam(NorteNor_PhotoAlbums_Album._.ID, String.Join(",", ids.ToArray()), SearchType.In));
			}

			List<NorteNor_PhotoAlbums_Photo> list = new List<NorteNor_PhotoAlbums_Photo>();
			List<int> seen = new List<int>();
			foreach (NorteNor_PhotoAlbums_Album album in NorteNor_PhotoAlbums_Album.FindAll(QPR, out TotalCount))
			{
				foreach (NorteNor_PhotoAlbums_Photo photo in GetPhotosByAlbum(album))
				{
					if (seen.Contains(photo.ID)) continue;
					seen.Add(photo.ID);
					list.Add(photo);
				}
			}
			return list;
		}

		/// <summary>
		/// Number of library items of a type (see ByType; a negative type counts every item). A
		/// ModuleId of 0 or less counts the items of every module.
		/// </summary>
		public static int FindCountByType(int ModuleId, int FileType)
		{
			QueryParam QPR = new QueryParam();
			if (ModuleId > 0)
			{
				QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			}
			QPR.Where = ByType(QPR.Where, FileType);
			return FindCount(QPR);
		}

		/// <summary>
		/// Adds to Where the condition that selects one type of library item by its FileSuffix and
		/// returns the same list. Images, Video, Zip and Txt (documents) have a list of suffixes;
		/// a negative type or any other number adds nothing.
		/// </summary>
		public static List<SearchParam> ByType(List<SearchParam> Where, int FileType)
		{
			if (Where == null) Where = new List<SearchParam>();
			String suffixes = null;
			switch (FileType)
			{
				case (int)EnumAlbumPhotoTypes.Images: suffixes = "jpg,jpeg,gif,png,bmp"; break;
				case (int)EnumAlbumPhotoTypes.Video: suffixes = "mp4,mkv,avi,ogv,webm,m4v,flv,swf"; break;
				case (int)EnumFileType.Zip: suffixes = "zip,rar,7z,gz,tar"; break;
				case (int)EnumFileType.Txt: suffixes = "txt,doc,docx,xls,xlsx,ppt,pptx,pdf,rtf"; break;
			}
			if (suffixes != null)
			{
				// Each suffix is listed in lower and upper case, since SQLite compares text case by
				// case; the list is a quoted one for the In condition.
				StringBuilder sb = new StringBuilder();
				foreach (String suffix in WebHelper.GetList(suffixes))
				{
					if (sb.Length > 0) sb.Append(",");
					sb.AppendFormat("'{0}','{1}'", suffix, suffix.ToUpperInvariant());
				}
				Where.Add(new SearchParam(_.FileSuffix, sb.ToString(), SearchType.In));
			}
			return Where;
		}

		#region 取得/设置 字段值
		[Description("图片编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "图片编号", DefaultValue = "", Order = 1)]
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
		[Description("上传相册编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AlbumID", Description = "上传相册编号", DefaultValue = "0", Order = 4)]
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
		[Description("文件名(无扩展名)")]
		[DataObjectField(false, false, true, 260)]
		[BindColumn("Name", Description = "文件名(无扩展名)", DefaultValue = "", Order = 5)]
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
		[Description("图片标题")]
		[DataObjectField(false, false, true, 260)]
		[BindColumn("Title", Description = "图片标题", DefaultValue = "", Order = 6)]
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
		[Description("图片描述")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Description", Description = "图片描述", DefaultValue = "", Order = 7)]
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
		[Description("图片内容")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("ContentText", Description = "图片内容", DefaultValue = "", Order = 8)]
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
		[BindColumn("Tags", Description = "标签", DefaultValue = "", Order = 9)]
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
		[Description("文件名")]
		[DataObjectField(false, false, true, 260)]
		[BindColumn("FileName", Description = "文件名", DefaultValue = "", Order = 10)]
		public String FileName
		{
			get
			{
				return _FileName;
			}
			set
			{
				if (OnPropertyChange(_.FileName, value)) { _FileName = value; }
			}
		}
		[Description("文件扩展名")]
		[DataObjectField(false, false, true, 50)]
		[BindColumn("FileSuffix", Description = "文件扩展名", DefaultValue = "", Order = 11)]
		public String FileSuffix
		{
			get
			{
				return _FileSuffix;
			}
			set
			{
				if (OnPropertyChange(_.FileSuffix, value)) { _FileSuffix = value; }
			}
		}
		[Description("文件类型(MIME)")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("FileMeta", Description = "文件类型(MIME)", DefaultValue = "", Order = 12)]
		public String FileMeta
		{
			get
			{
				return _FileMeta;
			}
			set
			{
				if (OnPropertyChange(_.FileMeta, value)) { _FileMeta = value; }
			}
		}
		[Description("文件大小(KB)")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("FileSize", Description = "文件大小(KB)", DefaultValue = "0", Order = 13)]
		public int FileSize
		{
			get
			{
				return _FileSize;
			}
			set
			{
				if (OnPropertyChange(_.FileSize, value)) { _FileSize = value; }
			}
		}
		[Description("来源地址")]
		[DataObjectField(false, false, true, 1000)]
		[BindColumn("FileUrl", Description = "来源地址", DefaultValue = "", Order = 14)]
		public String FileUrl
		{
			get
			{
				return _FileUrl;
			}
			set
			{
				if (OnPropertyChange(_.FileUrl, value)) { _FileUrl = value; }
			}
		}
		[Description("图片宽度")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ImageWidth", Description = "图片宽度", DefaultValue = "0", Order = 15)]
		public int ImageWidth
		{
			get
			{
				return _ImageWidth;
			}
			set
			{
				if (OnPropertyChange(_.ImageWidth, value)) { _ImageWidth = value; }
			}
		}
		[Description("图片高度")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ImageHeight", Description = "图片高度", DefaultValue = "0", Order = 16)]
		public int ImageHeight
		{
			get
			{
				return _ImageHeight;
			}
			set
			{
				if (OnPropertyChange(_.ImageHeight, value)) { _ImageHeight = value; }
			}
		}
		[Description("EXIF信息")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("Exif", Description = "EXIF信息", DefaultValue = "", Order = 17)]
		public String Exif
		{
			get
			{
				return _Exif;
			}
			set
			{
				if (OnPropertyChange(_.Exif, value)) { _Exif = value; }
			}
		}
		[Description("排序")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Sort", Description = "排序", DefaultValue = "0", Order = 18)]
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
		[BindColumn("Status", Description = "状态", DefaultValue = "0", Order = 19)]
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
		[BindColumn("ViewStatus", Description = "查看权限", DefaultValue = "0", Order = 20)]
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
		[Description("关联相册编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("RelationID", Description = "关联相册编号", DefaultValue = "0", Order = 21)]
		public int RelationID
		{
			get
			{
				return _RelationID;
			}
			set
			{
				if (OnPropertyChange(_.RelationID, value)) { _RelationID = value; }
			}
		}
		[Description("位置")]
		[DataObjectField(false, false, true, 500)]
		[BindColumn("Location", Description = "位置", DefaultValue = "", Order = 22)]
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
		[BindColumn("Location_X", Description = "位置经度", DefaultValue = "", Order = 23)]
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
		[BindColumn("Location_Y", Description = "位置纬度", DefaultValue = "", Order = 24)]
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
		[BindColumn("LocationStatus", Description = "位置状态", DefaultValue = "0", Order = 25)]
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
		[BindColumn("Extension1", Description = "扩展字段1", DefaultValue = "", Order = 26)]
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
		[BindColumn("Extension2", Description = "扩展字段2", DefaultValue = "", Order = 27)]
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
		[BindColumn("Extension3", Description = "扩展字段3", DefaultValue = "", Order = 28)]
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
		[BindColumn("Extension4", Description = "扩展字段4", DefaultValue = "", Order = 29)]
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
				// Names not listed fall through to the base indexer.
				switch(name)
				{
					case "ID": return _ID;
					case "ModuleId": return _ModuleId;
					case "PortalId": return _PortalId;
					case "AlbumID": return _AlbumID;
					case "Name": return _Name;
					case "Title": return _Title;
					case "Description": return _Description;
					case "ContentText": return _ContentText;
					case "Tags": return _Tags;
					case "FileName": return _FileName;
					case "FileSuffix": return _FileSuffix;
					case "FileMeta": return _FileMeta;
					case "FileSize": return _FileSize;
					case "FileUrl": return _FileUrl;
					case "ImageWidth": return _ImageWidth;
					case "ImageHeight": return _ImageHeight;
					case "Exif": return _Exif;
					case "Sort": return _Sort;
					case "Status": return _Status;
					case "ViewStatus": return _ViewStatus;
					case "RelationID": return _RelationID;
					case "Location": return _Location;
					case "Location_X": return _Location_X;
					case "Location_Y": return _Location_Y;
					case "LocationStatus": return _LocationStatus;
					case "Extension1": return _Extension1;
					case "Extension2": return _Extension2;
					case "Extension3": return _Extension3;
					case "Extension4": return _Extension4;
					case "CreateTime": return _CreateTime;
					case "CreateUser": return _CreateUser;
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
					// Writes through the indexer go straight to the fields and bypass
					// OnPropertyChange.
					case "ID": _ID = Convert.ToInt32(value); break;
					case "ModuleId": _ModuleId = Convert.ToInt32(value); break;
					case "PortalId": _PortalId = Convert.ToInt32(value); break;
					case "AlbumID": _AlbumID = Convert.ToInt32(value); break;
					case "Name": _Name = Convert.ToString(value); break;
					case "Title": _Title = Convert.ToString(value); break;
					case "Description": _Description = Convert.ToString(value); break;
					case "ContentText": _ContentText = Convert.ToString(value); break;
					case "Tags": _Tags = Convert.ToString(value); break;
					case "FileName": _FileName = Convert.ToString(value); break;
					case "FileSuffix": _FileSuffix = Convert.ToString(value); break;
					case "FileMeta": _FileMeta = Convert.ToString(value); break;
					case "FileSize": _FileSize = Convert.ToInt32(value); break;
					case "FileUrl": _FileUrl = Convert.ToString(value); break;
					case "ImageWidth": _ImageWidth = Convert.ToInt32(value); break;
					case "ImageHeight": _ImageHeight = Convert.ToInt32(value); break;
					case "Exif": _Exif = Convert.ToString(value); break;
					case "Sort": _Sort = Convert.ToInt32(value); break;
					case "Status": _Status = Convert.ToInt32(value); break;
					case "ViewStatus": _ViewStatus = Convert.ToInt32(value); break;
					case "RelationID": _RelationID = Convert.ToInt32(value); break;
					case "Location": _Location = Convert.ToString(value); break;
					case "Location_X": _Location_X = Convert.ToString(value); break;
					case "Location_Y": _Location_Y = Convert.ToString(value); break;
					case "LocationStatus": _LocationStatus = Convert.ToInt32(value); break;
					case "Extension1": _Extension1 = Convert.ToString(value); break;
					case "Extension2": _Extension2 = Convert.ToString(value); break;
					case "Extension3": _Extension3 = Convert.ToString(value); break;
					case "Extension4": _Extension4 = Convert.ToString(value); break;
					case "CreateTime": _CreateTime = Convert.ToDateTime(value); break;
					case "CreateUser": _CreateUser = Convert.ToInt32(value); break;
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
			/// 图片编号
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
			/// 上传相册编号
			/// </summary>
			public const String AlbumID = "AlbumID";
			/// <summary>
			/// 文件名(无扩展名)
			/// </summary>
			public const String Name = "Name";
			/// <summary>
			/// 图片标题
			/// </summary>
			public const String Title = "Title";
			/// <summary>
			/// 图片描述
			/// </summary>
			public const String Description = "Description";
			/// <summary>
			/// 图片内容
			/// </summary>
			public const String ContentText = "ContentText";
			/// <summary>
			/// 标签
			/// </summary>
			public const String Tags = "Tags";
			/// <summary>
			/// 文件名
			/// </summary>
			public const String FileName = "FileName";
			/// <summary>
			/// 文件扩展名
			/// </summary>
			public const String FileSuffix = "FileSuffix";
			/// <summary>
			/// 文件类型(MIME)
			/// </summary>
			public const String FileMeta = "FileMeta";
			/// <summary>
			/// 文件大小(KB)
			/// </summary>
			public const String FileSize = "FileSize";
			/// <summary>
			/// 来源地址
			/// </summary>
			public const String FileUrl = "FileUrl";
			/// <summary>
			/// 图片宽度
			/// </summary>
			public const String ImageWidth = "ImageWidth";
			/// <summary>
			/// 图片高度
			/// </summary>
			public const String ImageHeight = "ImageHeight";
			/// <summary>
			/// EXIF信息
			/// </summary>
			public const String Exif = "Exif";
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
			/// 关联相册编号
			/// </summary>
			public const String RelationID = "RelationID";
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
	}
		#endregion
	}
}
