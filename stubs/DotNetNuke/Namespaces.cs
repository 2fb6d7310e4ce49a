/*
 * Stand-in for the DotNetNuke host program (not the real DotNetNuke): namespaces the module only
 * imports. Each holds one internal type so that it exists; internal, so that no name of it can clash
 * with a name the importing files use.
 */
namespace DotNetNuke.Common.Lists { internal class Placeholder { } }
namespace DotNetNuke.Entities.Controllers { internal class Placeholder { } }
namespace DotNetNuke.Entities.Icons { internal class Placeholder { } }
namespace DotNetNuke.Entities.Modules.Settings { internal class Placeholder { } }
namespace DotNetNuke.Entities.Profile { internal class Placeholder { } }
namespace DotNetNuke.Entities.Urls { internal class Placeholder { } }
namespace DotNetNuke.Entities.Users.Membership { internal class Placeholder { } }
namespace DotNetNuke.Framework.JavaScriptLibraries { internal class Placeholder { } }
namespace DotNetNuke.Security.Roles { internal class Placeholder { } }
namespace DotNetNuke.Services { internal class Placeholder { } }
namespace DotNetNuke.Services.Mail { internal class Placeholder { } }
namespace DotNetNuke.Services.Tokens { internal class Placeholder { } }
namespace DotNetNuke.UI.Modules { internal class Placeholder { } }
namespace DotNetNuke.UI.Skins { internal class Placeholder { } }
namespace DotNetNuke.UI.Skins.Controls { internal class Placeholder { } }
namespace DotNetNuke.UI.WebControls { internal class Placeholder { } }
namespace DotNetNuke.Web.UI.WebControls { internal class Placeholder { } }
