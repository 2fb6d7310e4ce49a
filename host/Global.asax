<%@ Application Language="C#" %>
<%-- As DotNetNuke installs the module: its tables are made on the first start. --%>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        NorteNor.Modules.PhotoAlbums.DAL.Create("SiteSqlServer");
    }
</script>
