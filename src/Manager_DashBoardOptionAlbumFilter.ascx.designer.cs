namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_DashBoardOptionAlbumFilter
    {
        protected global::System.Web.UI.WebControls.TextBox txtDisplaySize;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChooseCategories;
        protected global::System.Web.UI.WebControls.ListBox lboxChooseCategories;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSequence;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSequence;
    }
}
