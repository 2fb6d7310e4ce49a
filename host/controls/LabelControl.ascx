<%@ Control Language="C#" ClassName="LabelControl" %>
<%-- The host's field label, as DotNetNuke's: text and help from the module's resources (ID.Text, ID.Help). --%>
<script runat="server">
    public string ControlName { get; set; }
    public string ResourceKey { get; set; }
    public string Suffix { get; set; }
    public string Text { get; set; }
    public string HelpText { get; set; }

    protected override void Render(HtmlTextWriter writer)
    {
        Control parent = Parent;
        while (parent != null && !(parent is DotNetNuke.Entities.Modules.PortalModuleBase)) parent = parent.Parent;
        string file = parent != null ? ((DotNetNuke.Entities.Modules.PortalModuleBase)parent).LocalResourceFile : null;
        string key = ResourceKey ?? ID;
        string text = DotNetNuke.Services.Localization.Localization.GetString(key + ".Text", file) ?? Text ?? key;
        string help = DotNetNuke.Services.Localization.Localization.GetString(key + ".Help", file) ?? HelpText;
        Control target = ControlName != null && NamingContainer != null ? NamingContainer.FindControl(ControlName) : null;
        writer.Write("<label{0}{1}>{2}{3}</label>",
            target != null ? " for=\"" + target.ClientID + "\"" : "",
            help != null ? " title=\"" + HttpUtility.HtmlAttributeEncode(help) + "\"" : "",
            HttpUtility.HtmlEncode(text), HttpUtility.HtmlEncode(Suffix));
    }
</script>
