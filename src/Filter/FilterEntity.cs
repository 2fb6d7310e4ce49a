/*
 * Holds one comment filter's registration data: its name, DLL name and class name as given to the
 * constructor. It also keeps counts of checks, spam hits and errors, which start at zero. The
 * counts are plain settable integers, and the class does no counting itself, so callers must
 * update them.
 */
using System.Web;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Users;
using DotNetNuke.Entities.Portals;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using NorteNor.Modules.PhotoAlbums.Filter;

namespace NorteNor.Modules.PhotoAlbums.Filter
{
	#region FilterEntity class
	/// <summary>
	/// 监测实体
	/// </summary>
	public class FilterEntity	
	{
		private string _FilterName = string.Empty;
		private string _DllName = string.Empty;
		private string _ClassName = string.Empty;
		private int _CheckCount = 0;
		private int _SpamCount = 0;
		private int _ErrorCount = 0;

		public string FilterName
		{
            get { return _FilterName; }
            set { _FilterName = value; }
		}

		public string DllName
		{
            get { return _DllName; }
            set { _DllName = value; }
		}

		public string ClassName
		{
            get { return _ClassName; }
            set { _ClassName = value; }
		}

		public int CheckCount
		{
            get { return _CheckCount; }
            set { _CheckCount = value; }
		}

		public int SpamCount
		{
            get { return _SpamCount; }
            set { _SpamCount = value; }
		}

		public int ErrorCount
		{
            get { return _ErrorCount; }
            set { _ErrorCount = value; }
		}

		/// <summary>
		/// Sets the three names through the properties. The counters keep their zero defaults.
		/// </summary>
		public FilterEntity(string __FilterName, string __DllName, string __ClassName)
		{
			FilterName = __FilterName;
			DllName = __DllName;
			ClassName = __ClassName;
		}
	}
    #endregion
}
