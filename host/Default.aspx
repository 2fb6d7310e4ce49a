<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Xml.Linq" %>
<%@ Import Namespace="DotNetNuke.Common" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules" %>
<%@ Import Namespace="DotNetNuke.Entities.Modules.Actions" %>
<%@ Import Namespace="DotNetNuke.Entities.Portals" %>
<%@ Import Namespace="DotNetNuke.Entities.Tabs" %>
<%@ Import Namespace="DotNetNuke.Entities.Users" %>
<%@ Import Namespace="DotNetNuke.Security" %>
<%--
  The example host's one page: it does DotNetNuke's part for the module. It reads tabid, mid and ctl
  from the query string, sets the portal, tab, module and current user, and loads the control that the
  module's manifest names for that module and key. Choosing a user (?signin=name) is the sign-in
  stand-in: no passwords.
--%>
<script runat="server">
    int tabId;
    ModuleSettingsBase settingsControl;

    readonly Dictionary<string, XElement> desktopModules = new Dictionary<string, XElement>();

    /// <summary>The desktopModule of the manifests in the module's folder, read once a request.</summary>
    XElement DesktopModule(ModuleInfo module)
    {
        XElement desktopModule;
        if (!desktopModules.TryGetValue(module.ModuleName, out desktopModule))
        {
            DesktopModuleInfo desktop = new DesktopModuleController().GetDesktopModuleByModuleName(module.ModuleName);
            desktopModule = Directory.GetFiles(Server.MapPath("~/DesktopModules/" + desktop.FolderName), "*.dnn")
                .SelectMany(manifest => XDocument.Load(manifest).Descendants("desktopModule"))
                .FirstOrDefault(d => (string)d.Element("moduleName") == module.ModuleName);
            desktopModules[module.ModuleName] = desktopModule;
        }
        return desktopModule;
    }

    /// <summary>controlSrc of the manifest for the module's definition and the key.</summary>
    string ControlSrc(ModuleInfo module, string key)
    {
        XElement desktopModule = DesktopModule(module);
        var control = desktopModule == null ? null : desktopModule.Descendants("moduleDefinition").Where(d => (string)d.Element("friendlyName") == module.ModuleDefinition)
            .Descendants("moduleControl").FirstOrDefault(c => ((string)c.Element("controlKey") ?? "") == key);
        return control != null ? "~/" + (string)control.Element("controlSrc") : null;
    }

    /// <summary>The manifest's business controller of the module's desktop module, made as DNN makes it.</summary>
    object BusinessController(ModuleInfo module)
    {
        XElement desktopModule = DesktopModule(module);
        string name = desktopModule == null ? null : (string)desktopModule.Element("businessControllerClass");
        Type type = string.IsNullOrEmpty(name) ? null : Type.GetType(name, false);
        return type != null ? Activator.CreateInstance(type) : null;
    }

    /// <summary>DNN's own pages for a module: export its content, import content into it, list its search items.</summary>
    bool HostControl(ModuleInfo module, string key, PlaceHolder container)
    {
        if (key == "ExportModule")
        {
            IPortable portable = (IPortable)BusinessController(module);
            container.Controls.Add(new LiteralControl("<textarea id=\"export\" rows=\"20\" cols=\"100\">" + Server.HtmlEncode(portable.ExportModule(module.ModuleID)) + "</textarea>"));
        }
        else if (key == "ImportModule")
        {
            TextBox content = new TextBox { ID = "txtImport", TextMode = TextBoxMode.MultiLine, Rows = 20, Columns = 100 };
            Button import = new Button { ID = "cmdImport", Text = "Import" };
            import.Click += (sender, args) =>
            {
                try
                {
                    ((IPortable)BusinessController(module)).ImportModule(module.ModuleID, content.Text, module.Version, UserController.GetCurrentUserInfo().UserID);
                    Response.Redirect(Globals.NavigateURL(tabId), false);
                }
                catch (Exception)
                {
                    container.Controls.AddAt(0, new LiteralControl("<p class=\"error\">The content could not be imported.</p>"));
                }
            };
            container.Controls.Add(content);
            container.Controls.Add(import);
        }
        else if (key == "SearchItems")
        {
            ISearchable searchable = (ISearchable)BusinessController(module);
            container.Controls.Add(new LiteralControl("<ul class=\"search-items\">"));
            foreach (DotNetNuke.Services.Search.SearchItemInfo item in searchable.GetSearchItems(module))
                container.Controls.Add(new LiteralControl(string.Format("<li><b>{0}</b> ({1}, {2:yyyy-MM-dd}): {3}</li>", Server.HtmlEncode(item.Title), Server.HtmlEncode(item.GUID), item.PubDate, Server.HtmlEncode(item.Description))));
            container.Controls.Add(new LiteralControl("</ul>"));
        }
        else
            return false;
        return true;
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        string signin = Request.QueryString["signin"];
        if (signin != null)
        {
            Response.Cookies.Add(new HttpCookie("signin", signin));
            Response.Redirect(Request.Url.AbsolutePath + "?" + string.Join("&", Request.QueryString.AllKeys.Where(k => k != "signin").Select(k => k + "=" + Server.UrlEncode(Request.QueryString[k]))));
        }
        HttpCookie cookie = Request.Cookies["signin"];
        UserInfo user = UserController.GetUsers(0).Cast<UserInfo>().FirstOrDefault(u => cookie != null && u.Username == cookie.Value) ?? new UserInfo();
        Context.Items["UserInfo"] = user;

        ArrayList tabs = new TabController().GetTabs(0);
        if (!int.TryParse(Request.QueryString["tabid"], out tabId)) tabId = ((TabInfo)tabs[0]).TabID;
        PortalSettings portal = new PortalSettings(tabId, new PortalAliasInfo { PortalID = 0, HTTPAlias = Request.Url.Authority });
        Context.Items["PortalSettings"] = portal;
        Title = portal.PortalName + (portal.ActiveTab != null ? " > " + portal.ActiveTab.TabName : "");

        foreach (TabInfo tab in tabs)
            phMenu.Controls.Add(new LiteralControl(string.Format("<a href=\"{0}\"{1}>{2}</a> ", Globals.NavigateURL(tab.TabID), tab.TabID == tabId ? " class=\"active\"" : "", Server.HtmlEncode(tab.TabName))));
        litUser.Text = Server.HtmlEncode(user.UserID > 0 ? user.DisplayName : "Anonymous");
        foreach (UserInfo u in UserController.GetUsers(0))
            phUsers.Controls.Add(new LiteralControl(string.Format("<a href=\"?tabid={0}&signin={1}\">{2}</a> | ", tabId, u.Username, Server.HtmlEncode(u.Username))));
        phUsers.Controls.Add(new LiteralControl(string.Format("<a href=\"?tabid={0}&signin=\">anonymous</a>", tabId)));

        string key = Request.QueryString["ctl"] ?? "";
        int mid;
        int.TryParse(Request.QueryString["mid"], out mid);
        foreach (ModuleInfo module in new ModuleController().GetTabModules(tabId).Values)
        {
            if (module.IsDeleted || (key != "" && module.ModuleID != mid)) continue;
            bool editable = PortalSecurity.IsInRoles(module.AuthorizedEditRoles);
            PlaceHolder container = new PlaceHolder();
            phPane.Controls.Add(new LiteralControl(string.Format("<div class=\"module\" id=\"module{0}\"><h2>{1}</h2>", module.ModuleID, Server.HtmlEncode(module.ModuleTitle))));
            if (editable && key == "")
            {
                // DNN's menu of the module: its Settings, and export, import and search for a business controller that offers them
                object controller = BusinessController(module);
                var keys = new[] { "Settings", "ExportModule", "ImportModule", "SearchItems" }.Where(k => k == "Settings" ? ControlSrc(module, k) != null
                    : k == "SearchItems" ? controller is ISearchable : controller is IPortable);
                foreach (string hostKey in keys)
                    phPane.Controls.Add(new LiteralControl(string.Format("<a class=\"action\" href=\"{0}\">{1}</a> ", Globals.NavigateURL(tabId, hostKey, "mid=" + module.ModuleID), hostKey)));
            }
            phPane.Controls.Add(container);
            phPane.Controls.Add(new LiteralControl("</div>"));
            if (editable && key != "" && HostControl(module, key, container))
                continue;
            string src = ControlSrc(module, key);
            if (src == null || (key != "" && !editable))
            {
                container.Controls.Add(new LiteralControl(src == null ? "<p>No such control.</p>" : "<p>Access denied: you may not edit this module.</p>"));
                continue;
            }
            try
            {
                PortalModuleBase control = (PortalModuleBase)LoadControl(src);
                control.ID = "ctr" + module.ModuleID;
                control.ModuleConfiguration = module;
                container.Controls.Add(control);
                settingsControl = control as ModuleSettingsBase;
                // the module's action menu: its actions that are visible to this user
                IActionable actionable = control as IActionable;
                if (actionable != null && editable && key == "")
                    foreach (ModuleAction action in actionable.ModuleActions)
                        if (action.Visible && !string.IsNullOrEmpty(action.Url))
                            phPane.Controls.AddAt(phPane.Controls.IndexOf(container), new LiteralControl(string.Format("<a class=\"action\" href=\"{0}\">{1}</a> ", action.Url, Server.HtmlEncode(action.Title))));
            }
            catch (Exception exc)
            {
                container.Controls.Add(new LiteralControl("<p class=\"error\">The module could not be loaded: " + Server.HtmlEncode(exc.Message) + "</p>"));
            }
        }
        pnlUpdate.Visible = settingsControl != null;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (settingsControl != null) settingsControl.LoadSettings();
        // DNN's page always has ASP.NET's __doPostBack, which the actions of __dnn_KeyDown call
        ClientScript.GetPostBackEventReference(this, "");
    }

    protected void cmdUpdate_Click(object sender, EventArgs e)
    {
        settingsControl.UpdateSettings();
        Response.Redirect(Globals.NavigateURL(tabId), false);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta id="MetaDescription" runat="server" name="DESCRIPTION" />
    <meta id="MetaKeywords" runat="server" name="KEYWORDS" />
    <asp:PlaceHolder ID="CSS" runat="server" />
    <style>
        body { font-family: sans-serif; margin: 0; }
        #top { background: #234; color: #fff; padding: 8px 16px; }
        #top a { color: #9cf; margin-right: 8px; } #top a.active { color: #fff; font-weight: bold; }
        #pane { padding: 16px; } .module { border: 1px solid #ccc; margin-bottom: 16px; padding: 8px; }
        .dnnFormItem label { display: inline-block; min-width: 200px; }
    </style>
    <script>
        // DNN's client script: a text box's onkeydown runs the action (an escaped script) on that key
        function __dnn_KeyDown(keyCode, action, e) {
            if ((e || window.event).keyCode == keyCode) { eval(unescape(action)); return false; }
            return true;
        }
    </script>
</head>
<body>
    <form id="Form" runat="server">
        <div id="top">
            <asp:PlaceHolder ID="phMenu" runat="server" />
            <span style="float:right">Signed in as <asp:Literal ID="litUser" runat="server" />. Sign in as: <asp:PlaceHolder ID="phUsers" runat="server" /></span>
        </div>
        <div id="pane">
            <asp:PlaceHolder ID="phPane" runat="server" />
            <asp:Panel ID="pnlUpdate" runat="server" Visible="false">
                <asp:LinkButton ID="cmdUpdate" runat="server" Text="Update" OnClick="cmdUpdate_Click" CssClass="dnnPrimaryAction" />
                <a href="<%= Globals.NavigateURL(tabId) %>">Cancel</a>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
