namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_Option_AddThis
    {
        protected global::System.Web.UI.WebControls.CheckBox cbSharingToolEnable;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSharingTool;
        protected global::System.Web.UI.WebControls.TextBox txtCustomSharingTool;
        protected global::System.Web.UI.WebControls.TextBox txtAddThisProfileID;
        protected global::System.Web.UI.WebControls.Button cmdUpdate;
        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
