namespace NorteNor.Modules.PhotoAlbums
{
    public partial class Manager_DashBoardOptionEffect
    {
        protected global::System.Web.UI.WebControls.TextBox txtDisplaySize;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDataListType;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChooseCategories;
        protected global::System.Web.UI.WebControls.ListBox lboxChooseCategories;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSequence;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSequence;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAlbumsDisplay;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAlbumsDisplay;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divChooseAlbum;
        protected global::System.Web.UI.WebControls.ListBox lboxChooseAlbum;
    }
}
