/*
 * Shows the image photos linked to the album in AlbumID and saves the order the user sets for
 * them. The Repeater is bound only on the first load. On save, the client posts the new order as a
 * JSON array in the nestable_output hidden field. SetDataItem matches each array entry to an
 * existing link and writes its position into Sort. After saving, a script closes the parent's
 * modal and reloads the parent page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;

using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Framework.JavaScriptLibraries;
using System.Collections.Generic;

using DotNetNuke.Common.Utilities;

namespace NorteNor.Modules.PhotoAlbums
{
  public partial class Resource_GallerySort : basePortalModule
  {
    MessageTips mTips = new MessageTips();
    public int AlbumID = WebHelper.GetIntParam(HttpContext.Current.Request, "AlbumID", 0);
    /// <summary>
    /// Runs a new query on each read, so code that changes items should take one snapshot, as
    /// SetDataItem does.
    /// </summary>
    public List<NorteNor_PhotoAlbums_AlbumPhoto> Relationships
    {
      get
      {
        return NorteNor_PhotoAlbums_AlbumPhoto.FindAllByAlbumID(AlbumID, (int)EnumAlbumFileType.Image);
      }
    }
    #region 页面 GridView BindDataList()
    private void BindDataList()
    {
      RepeaterFields.DataSource = Relationships;
      RepeaterFields.DataBind();
    }
    #endregion

    private void BindPageItem()
    {
    }


    private void SetDataItem()
    {
      // Reads the raw posted value under the hidden field's UniqueID, the form field name the
      // browser posts it under.
      string json_data_str = WebHelper.GetStringParam(this.Request, nestable_output.UniqueID, "");
      if (!string.IsNullOrEmpty(json_data_str))
      {
        
        System.Web.Script.Serialization.JavaScriptSerializer jss =   new System.Web.Script.Serialization.JavaScriptSerializer();
        List<NorteNor_PhotoAlbums_AlbumPhoto> json_fields = jss.Deserialize<List<NorteNor_PhotoAlbums_AlbumPhoto>>(json_data_str);
        if (json_fields != null && json_fields.Count > 0)
        {
          List<NorteNor_PhotoAlbums_AlbumPhoto> list = Relationships;
          for (int i = 0; i < json_fields.Count; i++)
          {
            // Each item's Sort becomes its index in the posted array. For [{ID:7},{ID:3}], link 7
            // gets 0 and link 3 gets 1. IDs that are not linked to this album are ignored, and a
            // row is updated only when its Sort changes.
            NorteNor_PhotoAlbums_AlbumPhoto relationship=list.Find(r=>r.ID==json_fields[i].ID);
            if (relationship != null && relationship.ID > 0)
            {
              if (relationship.Sort != i)
              {
                relationship.Sort = i;
                relationship.Update();
              } 
            }
          }
        }
      
      }
    }


    #region  Page_Load(object sender, EventArgs e)
    protected void Page_Load(object sender, EventArgs e)
    {
      try
      {
        if (!IsPostBack)
        {
          BindDataList();
          BindPageItem();
        }
      }
      catch (Exception exc)
      {
        Exceptions.ProcessModuleLoadException(this, exc);
      }
    }
    #endregion


    protected void RepeaterFields_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

      if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
      {
        NorteNor_PhotoAlbums_AlbumPhoto relationship = e.Item.DataItem as NorteNor_PhotoAlbums_AlbumPhoto;
        // Rows whose photo cannot be found keep their template's blank name and image.
        NorteNor_PhotoAlbums_Photo photo = NorteNor_PhotoAlbums_Photo.FindByID(relationship.PhotoID);
        if (photo != null && photo.ID > 0)
        {
          Literal liName = e.Item.FindControl("liName") as Literal;
          // The file name is shortened with leftx to 20 characters with "..." and then
          // HTML-encoded.
          liName.Text = HttpUtility.HtmlEncode(WebHelper.leftx(photo.FileName,20,"..."));
          Image imgPicture = e.Item.FindControl("imgPicture") as Image;
          imgPicture.ImageUrl = GetPhotoExtension(photo);
        }
      }
    }
    protected void cmdUpdate_Click(object sender, EventArgs e)
    {
      try
      {
        // Saves the order before the success message and module sync, so the parent reloads with
        // the new order.
        SetDataItem();
        mTips.LoadMessage("SortPhotosSuccess", EnumTips.Success, this, "");
        SynchronizeModule();
        Response.Write("<script>window.parent.$('#AddAlbums_Modal').modal('hide'); window.parent.location.replace(window.parent.location.href);</script>");
      }
      catch (Exception exc)
      {
        Exceptions.ProcessModuleLoadException(this, exc);
      }
    }
  }
}
