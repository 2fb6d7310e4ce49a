/*
 * Maps one comment of an album to an entity and adds static queries for it.
 * A root comment has ParentID 0 and LevelID equal to its own ID (set after Insert); a reply carries the
 * root's ID in both ParentID and LevelID. Status holds EnumCommentStatus values: only Approved comments
 * count as effective and are shown on the album page.
 * Lookups build a QueryParam with SearchParam conditions or pass a field name and value to the inherited
 * Find and FindAll; the delete helper loads the matching rows first and deletes them one at a time.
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
	///相册评论表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("相册评论表")]
	[BindTable("NorteNor_PhotoAlbums_Comments", Description = "相册评论表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_Comments:Entity<NorteNor_PhotoAlbums_Comments>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _PortalId;
		private int _AlbumID;
		private int _ParentID;
		private int _LevelID;
		private int _UserID;
		private int _Status;
		private DateTime _CreateTime;

		/// <summary>
		/// 按主键取得数据对象
		/// </summary>
		/// <returns></returns>
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static NorteNor_PhotoAlbums_Comments FindByKeyForEdit(int __ID)
		{
			// A missing key gives a fresh blank entity with ID 0 instead of null.
			NorteNor_PhotoAlbums_Comments entity = Entity<NorteNor_PhotoAlbums_Comments>.Find(new string[] { _.ID }, new object[] { __ID });
			if (entity == null)
			{
				entity = new NorteNor_PhotoAlbums_Comments();
			}
			return entity;
		}

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		public static NorteNor_PhotoAlbums_Comments FindByID(int id)
		{
			return Find(_.ID, id);
		}

		/// <summary>
		/// Counts the comments of a module with the given status; -1 counts every status. With
		/// OnlyOwnAlbums only comments on albums created by UserId are counted.
		/// </summary>
		public static int FindCountByStatus(int ModuleId, int Status, bool OnlyOwnAlbums, int UserId)
		{
			QueryParam QPR = new QueryParam();

			QPR.Where.Add(new SearchParam(_.ModuleId, ModuleId, SearchType.Equal));
			if (OnlyOwnAlbums)
			{
				// Same sub-select as the comment list of the back office.
				string strSql = String.Format("select ID from {0} where CreateUser = {1} and ModuleId = {2}", Entity<NorteNor_PhotoAlbums_Album>.Meta.TableName, UserId, ModuleId);
				QPR.Where.Add(new SearchParam(_.AlbumID, strSql, SearchType.In));
			}
			if (Status >= 0)
			{
				QPR.Where.Add(new SearchParam(_.Status, Status, SearchType.Equal));
			}
			return FindCount(QPR);
		}

		/// <summary>
		/// Counts the approved comments of an album (the value kept in the album's CommentCount).
		/// </summary>
		public static int FindEffectiveCount(int AlbumID)
		{
			QueryParam QPR = new QueryParam();

			QPR.Where.Add(new SearchParam(_.AlbumID, AlbumID, SearchType.Equal));
			QPR.Where.Add(new SearchParam(_.Status, (int)EnumCommentStatus.Approved, SearchType.Equal));
			return FindCount(QPR);
		}

		/// <summary>
		/// Stores the approved count of an album in its CommentCount again, after a comment of it was
		/// moderated or deleted. Returns the rows updated (0 for an unknown album).
		/// </summary>
		public static int UpdateAlbumCommentCount(int AlbumID)
		{
			NorteNor_PhotoAlbums_Album album = NorteNor_PhotoAlbums_Album.FindByKeyForEdit(AlbumID);
			if (album.ID <= 0) return 0;
			album.CommentCount = FindEffectiveCount(AlbumID);
			return album.Update();
		}

		/// <summary>
		/// Deletes every comment of an album and returns how many deletes reported affected rows.
		/// </summary>
		public static int DeleteByAlbumID(int AlbumID)
		{
			Int32 count = 0;

			List<NorteNor_PhotoAlbums_Comments> list = FindAll(_.AlbumID, AlbumID);
			foreach (NorteNor_PhotoAlbums_Comments item in list)
			{
				if (item.Delete() > 0)
				{
					count++;
				}
			}

			return count;
		}

		#region 取得/设置 字段值
		[Description("评论编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "评论编号", DefaultValue = "", Order = 1)]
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
		[Description("相册编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("AlbumID", Description = "相册编号", DefaultValue = "", Order = 4)]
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
		[Description("回复的评论编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ParentID", Description = "回复的评论编号", DefaultValue = "0", Order = 5)]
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
		[Description("主评论编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("LevelID", Description = "主评论编号", DefaultValue = "0", Order = 6)]
		public int LevelID
		{
			get
			{
				return _LevelID;
			}
			set
			{
				if (OnPropertyChange(_.LevelID, value)) { _LevelID = value; }
			}
		}
		[Description("评论标题")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("Title", Description = "评论标题", DefaultValue = "", Order = 7)]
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
		[Description("评论内容")]
		[DataObjectField(false, false, true, 1073741823)]
		[BindColumn("ContentText", Description = "评论内容", DefaultValue = "", Order = 8)]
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
		[Description("评论用户编号")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("UserID", Description = "评论用户编号", DefaultValue = "", Order = 9)]
		public int UserID
		{
			get
			{
				return _UserID;
			}
			set
			{
				if (OnPropertyChange(_.UserID, value)) { _UserID = value; }
			}
		}
		[Description("评论用户名")]
		[DataObjectField(false, false, true, 100)]
		[BindColumn("UserName", Description = "评论用户名", DefaultValue = "", Order = 10)]
		public String UserName
		{
			get
			{
				return _UserName;
			}
			set
			{
				if (OnPropertyChange(_.UserName, value)) { _UserName = value; }
			}
		}
		private string _UserName = String.Empty;
		[Description("电子邮件")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("Email", Description = "电子邮件", DefaultValue = "", Order = 11)]
		public String Email
		{
			get
			{
				return _Email;
			}
			set
			{
				if (OnPropertyChange(_.Email, value)) { _Email = value; }
			}
		}
		private string _Email = String.Empty;
		[Description("个人网站")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("WebSite", Description = "个人网站", DefaultValue = "", Order = 12)]
		public String WebSite
		{
			get
			{
				return _WebSite;
			}
			set
			{
				if (OnPropertyChange(_.WebSite, value)) { _WebSite = value; }
			}
		}
		private string _WebSite = String.Empty;
		[Description("评论用户IP")]
		[DataObjectField(false, false, true, 50)]
		[BindColumn("UserIP", Description = "评论用户IP", DefaultValue = "", Order = 13)]
		public String UserIP
		{
			get
			{
				return _UserIP;
			}
			set
			{
				if (OnPropertyChange(_.UserIP, value)) { _UserIP = value; }
			}
		}
		private string _UserIP = String.Empty;
		[Description("状态")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("Status", Description = "状态", DefaultValue = "0", Order = 14)]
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
		[Description("评论时间")]
		[DataObjectField(false, false, false, 23)]
		[BindColumn("CreateTime", Description = "评论时间", DefaultValue = "", Order = 15)]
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
					case "AlbumID": return _AlbumID;
					case "ParentID": return _ParentID;
					case "LevelID": return _LevelID;
					case "Title": return _Title;
					case "ContentText": return _ContentText;
					case "UserID": return _UserID;
					case "UserName": return _UserName;
					case "Email": return _Email;
					case "WebSite": return _WebSite;
					case "UserIP": return _UserIP;
					case "Status": return _Status;
					case "CreateTime": return _CreateTime;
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
					case "AlbumID": _AlbumID = Convert.ToInt32(value); break;
					case "ParentID": _ParentID = Convert.ToInt32(value); break;
					case "LevelID": _LevelID = Convert.ToInt32(value); break;
					case "Title": _Title = Convert.ToString(value); break;
					case "ContentText": _ContentText = Convert.ToString(value); break;
					case "UserID": _UserID = Convert.ToInt32(value); break;
					case "UserName": _UserName = Convert.ToString(value); break;
					case "Email": _Email = Convert.ToString(value); break;
					case "WebSite": _WebSite = Convert.ToString(value); break;
					case "UserIP": _UserIP = Convert.ToString(value); break;
					case "Status": _Status = Convert.ToInt32(value); break;
					case "CreateTime": _CreateTime = Convert.ToDateTime(value); break;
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
			/// 评论编号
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
			/// 相册编号
			/// </summary>
			public const String AlbumID = "AlbumID";
			/// <summary>
			/// 回复的评论编号
			/// </summary>
			public const String ParentID = "ParentID";
			/// <summary>
			/// 主评论编号
			/// </summary>
			public const String LevelID = "LevelID";
			/// <summary>
			/// 评论标题
			/// </summary>
			public const String Title = "Title";
			/// <summary>
			/// 评论内容
			/// </summary>
			public const String ContentText = "ContentText";
			/// <summary>
			/// 评论用户编号
			/// </summary>
			public const String UserID = "UserID";
			/// <summary>
			/// 评论用户名
			/// </summary>
			public const String UserName = "UserName";
			/// <summary>
			/// 电子邮件
			/// </summary>
			public const String Email = "Email";
			/// <summary>
			/// 个人网站
			/// </summary>
			public const String WebSite = "WebSite";
			/// <summary>
			/// 评论用户IP
			/// </summary>
			public const String UserIP = "UserIP";
			/// <summary>
			/// 状态
			/// </summary>
			public const String Status = "Status";
			/// <summary>
			/// 评论时间
			/// </summary>
			public const String CreateTime = "CreateTime";
		}
		#endregion
	}
}
