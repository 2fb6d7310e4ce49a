/*
 * Settings editor for the dashboard album filter: how many items to show, the album order and
 * which categories to include, all stored as module settings. LoadSettings fills the controls from
 * Settings only on the first request. UpdateSettings writes them back, skipping the order and
 * category settings when their containers are hidden.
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
    public partial class Manager_DashBoardOptionAlbumFilter : baseModuleSettings
    {
        /// <summary>
        /// Missing settings fall back to "0" for display size, 0 for the sequence and the All
        /// Categories entry for categories.
        /// </summary>
        private void BindDataToPage ()
        {
            this.txtDisplaySize.Text       = Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_DisplaySize" ] ) : "0";
            
            WebHelper.BindList( this.rblSequence, typeof( EnumAlbumSequence ) );
            WebHelper.SelectedListByValue( this.rblSequence, Settings[ "PhotoAlbums_DashBoard_AlbumSequence" ] != null ? Convert.ToInt32( Settings[ "PhotoAlbums_DashBoard_AlbumSequence" ] ) : 0 );

            WebHelper.BindList < NorteNor_PhotoAlbums_Categorys > ( this.lboxChooseCategories, NorteNor_PhotoAlbums_Categorys.FindAllByModuleID( this.Settings_ModuleID ), "Name", "ID" );

            // The All Categories entry carries an empty value.
            WebHelper.BindItem( this.lboxChooseCategories, "All Categories", "" );

            // The stored value is a list of category IDs, and each list item is selected exactly
            // when its value appears in it. An empty or missing setting selects All Categories
            // instead.
            List < string > chooseCategories = WebHelper.GetList( Settings[ "PhotoAlbums_DashBoard_ChooseCategories" ] != null ? Convert.ToString( Settings[ "PhotoAlbums_DashBoard_ChooseCategories" ] ) : "" );

            if( chooseCategories != null && chooseCategories.Count > 0 ) {
                foreach( ListItem item in this.lboxChooseCategories.Items ) {
                    item.Selected = chooseCategories.Contains( item.Value );
                }
            }
            else {
                WebHelper.SelectedListByText( this.lboxChooseCategories, "All Categories" );
            }
            
        }
        override public void LoadSettings ()
        {
            try {
                if( !IsPostBack ) {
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

                if( this.divSequence.Visible )
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_AlbumSequence", this.rblSequence.Items[ this.rblSequence.SelectedIndex ].Value );
                
                if( this.divChooseCategories.Visible ) {
                    // The list box is read from the raw form post, so every selected value is
                    // saved as one comma-joined string rather than only the first selection.
                    string selListValue = WebHelper.GetStringParam(Request, this.lboxChooseCategories.UniqueID,"" );
                    controller.UpdateModuleSetting( ModuleId, "PhotoAlbums_DashBoard_ChooseCategories", selListValue ); 
                }
            }
            catch( Exception exc ) {
                ProcessModuleLoadException( exc );
            }
        }
        
        #region UI event
        /// <summary>
        /// Reloads all controls from the stored Settings, which discards any unsaved edits.
        /// </summary>
        protected void rblDataListType_SelectedIndexChanged ( object sender, EventArgs e )
        {
            BindDataToPage();
        }
        #endregion
    }
}
