/*
 * Provides a module control's settings, loading module-level and tab-module-level hashtables from
 * ModuleController on first access and caching them per instance. Settings merges the two into one
 * table. LoadSettings and UpdateSettings are empty virtual hooks for subclasses.
 */
using System.Collections;
using System.ComponentModel;
using System.Web.UI;

using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;

namespace NorteNor.Modules.PhotoAlbums
{
	public class baseModuleSettings : basePortalModule
	{
		private Hashtable _moduleSettings;
		private Hashtable _settings;
		private Hashtable _tabModuleSettings;
		public Hashtable ModuleSettings
		{
			get
			{
				if (_moduleSettings == null)
				{
					_moduleSettings = new ModuleController().GetModuleSettings(ModuleId);
				}
				return _moduleSettings;
			}
		}

		public Hashtable TabModuleSettings
		{
			get
			{
				if (_tabModuleSettings == null)
				{
					_tabModuleSettings = new ModuleController().GetTabModuleSettings(TabModuleId);
				}
				return _tabModuleSettings;
			}
		}

		/// <summary>
		/// Built once and cached, so settings saved later on this instance are not seen here.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Hashtable Settings
		{
			get
			{
				if (_settings == null)
				{
					_settings = new Hashtable();
					foreach (string key in ModuleSettings.Keys)
					{
						_settings[key] = ModuleSettings[key];
					}

					// Tab-module values are copied second and override module values with the same
					// key. For example, module Size=10 and tab-module Size=20 give Size=20.
					foreach (string key in TabModuleSettings.Keys)
					{
						_settings[key] = TabModuleSettings[key];
					}
				}
				return _settings;
			}
		}

		public virtual void LoadSettings()
		{

		}
	
		public virtual void UpdateSettings()
		{

		}



	}
}
