/*
 * Settings editor for the dashboard data source, whose fields depend on the chosen data list type.
 * On the first request LoadSettings binds the type radio list and selects the stored type.
 * BindDataToPage then hides every optional section and reveals only those for that type: order,
 * album display and categories for Album, or an album list for Photo. Changing the type reruns
 * BindDataToPage. UpdateSettings always saves display size and type, but saves each optional
 * setting only when its section is visible, so settings belonging to the other type keep their
 * stored values.
 */
namespace NorteNor.Modules.PhotoAlbums
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using DotNetNuke.Entities.Modules;
    using System.Collections.Generic;
    using DotNetNuke.Services.Exceptions;

    public partial class Manager_DashBoardOptionEffect : baseModuleSettings
    {
        private void BindDataToPage ()
        {
            // Hiding every section first means a switch of type, or a type with no branch below,
            // leaves no stale section visible. UpdateSettings relies on this visibility to decide
            // what to save.
            this.divSequence.Visible       = false;
            this.divAlbumsDisplay.Visible  = false;
            this.divChooseAlbum.Visible    = false;
            this.divChooseCategories.Visible    = false;
            
            // A type must already be selected; LoadSettings binds and selects it before calling
            // this.
            int dlType = Convert.ToInt32( this.rblDataListType.Items[ this.rblDataListType.SelectedIndex ].Value );

            this.txtDisplaySize.Text       = Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] ) : "0";
            if( dlType == (int)EnumDataListType.Album ){
              
                WebHelper.BindList( this.rblSequence, typeof( EnumAlbumSequence ) );
                WebHelper.SelectedListByValue( this.rblSequence, Settings[ "PhotoAlbums_DashBoard_AlbumSequence" ] != null ? Convert.ToInt32( Settings[ "PhotoAlbums_DashBoard_AlbumSequence" ] ) : 0 );
                this.divSequence.Visible     = true;

                WebHelper.BindList( this.rblAlbumsDisplay, typeof( EnumAlbumsDisplay ) );
                WebHelper.SelectedListByValue( this.rblAlbumsDisplay, Settings[ "PhotoAlbums_DashBoard_AlbumsDisplay" ] != null ? Convert.ToInt32( Settings[ "PhotoAlbums_DashBoard_AlbumsDisplay" ] ) : 0 );
                this.divAlbumsDisplay.Visible = true;

                // Categories come from the module whose settings are being edited
                // (Settings_ModuleID).
                WebHelper.BindList < NorteNor_PhotoAlbums_Categorys > ( this.lboxChooseCategories, NorteNor_PhotoAlbums_Categorys.FindAllByModuleID( this.Settings_ModuleID ), "Name", "ID" );

                WebHelper.BindItem( this.lboxChooseCategories, "All Categories", "" );

                // Saved categories are a list of IDs, and an item is selected when its value is in
                // that list. When none are saved, the empty-valued All Categories entry is
                // selected.
                List < string > chooseCategories = WebHelper.GetList( Settings[ "PhotoAlbums_DashBoard_ChooseCategories" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_ChooseCategories" ] ) : "" );

                if( chooseCategories != null && chooseCategories.Count > 0 ) {
                    foreach( ListItem item in this.lboxChooseCategories.Items ) {
                        item.Selected = chooseCategories.Contains( item.Value );
                    }
                }
                else {
                    WebHelper.SelectedListByText(this.lboxChooseCategories, "All Categories");
                }
                
                this.divChooseCategories.Visible = true;
            }
            else if( dlType == (int)EnumDataListType.Photo ) {

                // Only published albums of the edited module are offered.
                WebHelper.BindList < NorteNor_PhotoAlbums_Album > ( this.lboxChooseAlbum, NorteNor_PhotoAlbums_Album.FindAllByModuleID( this.Settings_ModuleID, (int)EnumAlbumStatus.Published ), "Title", "ID" );

                WebHelper.BindItem( this.lboxChooseAlbum, "All Albums", "" );
                
                // Uses the same selection rule as categories, falling back to the All Albums
                // entry.
                List < string > chooseAlbum = WebHelper.GetList( Settings[ "PhotoAlbums_DashBoard_ChooseAlbum" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_ChooseAlbum" ] ) : "");

                if( chooseAlbum != null && chooseAlbum.Count > 0 ) {
                    foreach( ListItem item in this.lboxChooseAlbum.Items ) {
                        item.Selected = chooseAlbum.Contains( item.Value );
                    }
                }
                else {
                    WebHelper.SelectedListByText( this.lboxChooseAlbum, "All Albums" );
                }

                this.divChooseAlbum.Visible = true;
            }
        }
        override public void LoadSettings ()
        {
            try {
                if( !IsPostBack ) {
                    WebHelper.BindList( this.rblDataListType, typeof( EnumDataListType ) );

                    int dataListType = Settings[ "PhotoAlbums_DashBoard_DataListType" ] != null ? Convert.ToInt32( Settings[ "PhotoAlbums_DashBoard_DataListType" ] ) : 0;
                    WebHelper.SelectedListByValue( this.rblDataListType, dataListType );

                    BindDataToPage();
                }
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
        override public void UpdateSettings ()
        {
            try {
                ModuleController controller = new ModuleController();

                controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_DisplaySize", this.txtDisplaySize.Text );

                controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_DataListType", this.rblDataListType.Items[ this.rblDataListType.SelectedIndex ].Value );
                
                // Sections hidden for the current type are not saved. For example, switching from
                // Album to Photo keeps the old album order and categories in settings.
                if( this.divSequence.Visible )
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_AlbumSequence", this.rblSequence.Items[ this.rblSequence.SelectedIndex ].Value );
                
                if( this.divAlbumsDisplay.Visible )
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_AlbumsDisplay", this.rblAlbumsDisplay.Items[ this.rblAlbumsDisplay.SelectedIndex ].Value );
                
                if( this.divChooseCategories.Visible ) {
                    // Multi-select list boxes are read from the raw form post, so all selected
                    // values are captured as one comma-joined string.
                    string selListValue = WebHelper.GetStringParam( Request, this.lboxChooseCategories.UniqueID, "" );
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_ChooseCategories", selListValue ); 
                }
                if( divChooseAlbum.Visible )
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_ChooseAlbum", WebHelper.GetStringParam( Request, this.lboxChooseAlbum.UniqueID, "" ) );
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
        
        #region UI event
        /// <summary>
        /// Rebinds for the newly selected type, reloading stored settings into the revealed
        /// sections, so edits made there before the switch are lost.
        /// </summary>
        protected void rblDataListType_SelectedIndexChanged ( object sender, EventArgs e )
        {
            BindDataToPage();
        }
        #endregion
    }
}
