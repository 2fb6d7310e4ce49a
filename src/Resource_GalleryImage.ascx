<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Resource_GalleryImage.ascx.cs" Inherits="NorteNor.Modules.PhotoAlbums.Resource_GalleryImage" %>
<script type="text/javascript">
    function SelectAll() {
        var all = document.getElementById('CheckboxAll');
        var boxes = document.getElementsByName('Checkbox');
        for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked;
    }
</script>
<div class="PhotoAlbums_GalleryImage">
    <div class="input-group">
        <asp:TextBox ID="txtSearch" runat="server" CssClass="form-control" placeholder="Search by name" />
        <span class="input-group-btn"><asp:Button ID="btnSearch" runat="server" CssClass="btn btn-default" OnClick="btnSearch_Click" Text="Search" /></span>
    </div>
    <asp:GridView ID="gvArticleList" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="table table-striped table-hover"
        GridLines="None" OnRowCreated="gvArticleList_RowCreated" OnRowDataBound="gvArticleList_RowDataBound" OnSorting="gvArticleList_Sorting">
        <Columns>
            <asp:TemplateField HeaderText="File" SortExpression="Name">
                <ItemTemplate>
                    <asp:Image ID="imgFileName" runat="server" Style="max-height:60px;max-width:80px;" />
                    <asp:HyperLink ID="hlFileName" runat="server" Target="_blank" />
                    <asp:Label ID="lblFileExtension" runat="server" CssClass="label label-default" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Last user" SortExpression="LastUser" />
            <asp:TemplateField HeaderText="Date" SortExpression="LastTime" />
            <asp:TemplateField HeaderText="Status" SortExpression="Status" />
        </Columns>
    </asp:GridView>
    <div class="PhotoAlbums_Pager">
        <asp:Label ID="lblRecordCount" runat="server" />
        <% for (int i = 1; i <= RecordPages && RecordPages > 1; i++) { %>
        <a href="<%= HttpUtility.HtmlAttributeEncode(CurrentUrl + "&PageIndex=" + i) %>" class="<%= i == PageIndex ? "active" : "" %>"><%= i %></a>
        <% } %>
    </div>
    <asp:Button ID="btnSubmit" runat="server" CssClass="btn btn-primary" OnClick="btnSubmit_Click" Text="Add to album" />
</div>
