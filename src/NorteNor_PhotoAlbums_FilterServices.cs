/*
 * Maps one anti-spam filter service registered for a module to an entity.
 * DllName and ClassName name the assembly and type that Activator.CreateInstance loads as the
 * comment filter; CheckCount, SpamCount and ErrorCount are its statistics, reset from the back office.
 * Entity<T>.FindByKeyForEdit(object) of the base class serves the back office's lookups by key.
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
	///反垃圾过滤服务表
	/// </summary>
	[Serializable]
	[DataObject]
	[Description("反垃圾过滤服务表")]
	[BindTable("NorteNor_PhotoAlbums_FilterServices", Description = "反垃圾过滤服务表", ConnName = "SiteSqlServer")]
	public class NorteNor_PhotoAlbums_FilterServices:Entity<NorteNor_PhotoAlbums_FilterServices>
	{
		/// <summary>
		/// Backing fields for the mapped columns; the indexer below reads and writes them directly.
		/// </summary>
		private int _ID;
		private int _ModuleId;
		private int _CheckCount;
		private int _SpamCount;
		private int _ErrorCount;

		/// <summary>
		/// 根据ID查找数据对象
		/// </summary>
		public static NorteNor_PhotoAlbums_FilterServices FindByID(int id)
		{
			return Find(_.ID, id);
		}

		/// <summary>
		/// 新建过滤服务: a row registering a filter for the module, with zero statistics; it is not
		/// inserted, the caller does that
		/// </summary>
		public static NorteNor_PhotoAlbums_FilterServices NewFilterServices(string FilterName, string DllName, string ClassName, basePortalModule Module)
		{
			NorteNor_PhotoAlbums_FilterServices item = new NorteNor_PhotoAlbums_FilterServices();
			item.ModuleId = Module.ModuleId;
			item.FilterName = FilterName;
			item.DllName = DllName;
			item.ClassName = ClassName;
			item.CheckCount = 0;
			item.SpamCount = 0;
			item.ErrorCount = 0;
			return item;
		}

		#region 取得/设置 字段值
		[Description("服务编号")]
		[DataObjectField(true, true, false, 10)]
		[BindColumn("ID", Description = "服务编号", DefaultValue = "", Order = 1)]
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
		[Description("服务名称")]
		[DataObjectField(false, false, true, 100)]
		[BindColumn("FilterName", Description = "服务名称", DefaultValue = "", Order = 3)]
		public String FilterName
		{
			get
			{
				return _FilterName;
			}
			set
			{
				if (OnPropertyChange(_.FilterName, value)) { _FilterName = value; }
			}
		}
		private string _FilterName = String.Empty;
		[Description("程序集名称")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("DllName", Description = "程序集名称", DefaultValue = "", Order = 4)]
		public String DllName
		{
			get
			{
				return _DllName;
			}
			set
			{
				if (OnPropertyChange(_.DllName, value)) { _DllName = value; }
			}
		}
		private string _DllName = String.Empty;
		[Description("类名")]
		[DataObjectField(false, false, true, 200)]
		[BindColumn("ClassName", Description = "类名", DefaultValue = "", Order = 5)]
		public String ClassName
		{
			get
			{
				return _ClassName;
			}
			set
			{
				if (OnPropertyChange(_.ClassName, value)) { _ClassName = value; }
			}
		}
		private string _ClassName = String.Empty;
		[Description("检查次数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("CheckCount", Description = "检查次数", DefaultValue = "0", Order = 6)]
		public int CheckCount
		{
			get
			{
				return _CheckCount;
			}
			set
			{
				if (OnPropertyChange(_.CheckCount, value)) { _CheckCount = value; }
			}
		}
		[Description("垃圾次数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("SpamCount", Description = "垃圾次数", DefaultValue = "0", Order = 7)]
		public int SpamCount
		{
			get
			{
				return _SpamCount;
			}
			set
			{
				if (OnPropertyChange(_.SpamCount, value)) { _SpamCount = value; }
			}
		}
		[Description("错误次数")]
		[DataObjectField(false, false, false, 10)]
		[BindColumn("ErrorCount", Description = "错误次数", DefaultValue = "0", Order = 8)]
		public int ErrorCount
		{
			get
			{
				return _ErrorCount;
			}
			set
			{
				if (OnPropertyChange(_.ErrorCount, value)) { _ErrorCount = value; }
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
					case "FilterName": return _FilterName;
					case "DllName": return _DllName;
					case "ClassName": return _ClassName;
					case "CheckCount": return _CheckCount;
					case "SpamCount": return _SpamCount;
					case "ErrorCount": return _ErrorCount;
					default: return base[name];
				}
			}
			set
			{
				switch (name)
				{
					case "ID": _ID = Convert.ToInt32(value); break;
					case "ModuleId": _ModuleId = Convert.ToInt32(value); break;
					case "FilterName": _FilterName = Convert.ToString(value); break;
					case "DllName": _DllName = Convert.ToString(value); break;
					case "ClassName": _ClassName = Convert.ToString(value); break;
					case "CheckCount": _CheckCount = Convert.ToInt32(value); break;
					case "SpamCount": _SpamCount = Convert.ToInt32(value); break;
					case "ErrorCount": _ErrorCount = Convert.ToInt32(value); break;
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
			/// 服务编号
			/// </summary>
			public const String ID = "ID";
			/// <summary>
			/// 模块编号
			/// </summary>
			public const String ModuleId = "ModuleId";
			/// <summary>
			/// 服务名称
			/// </summary>
			public const String FilterName = "FilterName";
			/// <summary>
			/// 程序集名称
			/// </summary>
			public const String DllName = "DllName";
			/// <summary>
			/// 类名
			/// </summary>
			public const String ClassName = "ClassName";
			/// <summary>
			/// 检查次数
			/// </summary>
			public const String CheckCount = "CheckCount";
			/// <summary>
			/// 垃圾次数
			/// </summary>
			public const String SpamCount = "SpamCount";
			/// <summary>
			/// 错误次数
			/// </summary>
			public const String ErrorCount = "ErrorCount";
		}
		#endregion
	}
}
