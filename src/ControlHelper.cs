/*
 * Turns field definitions (SettingEntity) into HTML form controls for a DotNetNuke module and
 * reads their posted values back. ViewControl picks a builder from the field's ControlType string.
 * Most builders return markup, which it wraps in a Literal, while the Urls type loads a user
 * control. Each control's name and ID come from the field name plus the module ID, and
 * GetWebFormValue rebuilds that name to find the value in the request, so rendering and reading
 * must use the same module ID. The list-based controls share a 'Text:Value' option format, and
 * ViewVerification supplies their client-side validation classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using System.ComponentModel;

namespace NorteNor.Modules.PhotoAlbums
{
    /// <summary>
    /// Holds the module ID that suffixes each generated name and ID. It also holds the module used
    /// for paths, skin names and loading user controls.
    /// </summary>
    public class ControlHelper
    {
        public int ModuleId
        {
            get
            {
                return _ModuleId;
            }
            set
            {
                _ModuleId = value;
            }
        }
        public string IconPath
        {
            get
            {
                return _IconPath;
            }
            set
            {
                _IconPath = value;
            }
        }
        public basePortalModule BaseModule
        {
            get
            {
                return _baseModule;
            }
            set
            {
                _baseModule = value;
            }
        }
        /// <summary>
        /// Stays 0 until a constructor sets it; it becomes the suffix of control names and IDs.
        /// </summary>
        private int _ModuleId = 0;
        /// <summary>
        /// Default folder prefix for option icons. FormatIcon appends 's/' to it, so 'Skin'
        /// resolves to a 'Skins/' folder.
        /// </summary>
        private string _IconPath = "Skin";
        /// <summary>
        /// Starts as a fresh module instance, so BaseModule is not null when the helper is built
        /// from a module ID alone. GetWebFormValue builds a helper that way and calls only its
        /// naming methods.
        /// </summary>
        private basePortalModule _baseModule = new basePortalModule();
        /// <summary>
        /// Sets only the module ID, which is enough for ViewControlName and ViewControlID;
        /// BaseModule keeps its default instance.
        /// </summary>
        public ControlHelper(int __ModuleId)
        {
            ModuleId = __ModuleId;
        }
        /// <summary>
        /// Takes the module ID from the module's settings and keeps the module for paths, icon
        /// folders and LoadControl.
        /// </summary>
        public ControlHelper(basePortalModule __baseModule)
        {
            ModuleId = __baseModule.Settings_ModuleID;
            BaseModule = __baseModule;
        }

        /// <summary>
        /// Compares the field's ControlType with each enum name in turn and calls the matching
        /// builder. A type that contains lowercase 'text' falls back to a text box, and an
        /// unmatched type returns the empty Control created below.
        /// </summary>
        public Control ViewControl(SettingEntity FieldItem)
        {
            string ControlName = ViewControlName(FieldItem);
            string ControlID = ViewControlID(FieldItem);
            //字符串方式
            Control dControl = new Control();
            string strControl = string.Empty;
            if (FieldItem.ControlType == EnumControlType.CheckBox.ToString())
                strControl = ViewCreateCheckBox(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.CheckBoxList.ToString())
                strControl = ViewCreateCheckBoxList(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.DatePicker.ToString())
                strControl = ViewCreateDatePicker(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.ColorPicker.ToString())
                strControl = ViewCreateColorPicker(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.IconPicker.ToString())
                strControl = ViewCreateIconPicker(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.DropDownList.ToString())
                strControl = ViewCreateDropDownList(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.DropDownList_Group.ToString())
                strControl = ViewCreateDropDownListByGroup(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.FileUpload.ToString())
                strControl = ViewCreateFileUpload(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.Urls.ToString())
                dControl = ViewCreateUrls(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.Label.ToString())
                strControl = ViewCreateLabel(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.ListBox.ToString())
                strControl = ViewCreateListBox(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.RadioButtonList.ToString())
                strControl = ViewCreateRadioButtonList(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.RichTextBox.ToString())
                strControl = ViewCreateRichTextBox(FieldItem, ControlName, ControlID);
            else if (FieldItem.ControlType == EnumControlType.TextBox.ToString() || FieldItem.ControlType.IndexOf("text") >= 0)
                strControl = ViewCreateTextBox(FieldItem, ControlName, ControlID);

            // Only a builder that produced markup replaces dControl. The Urls branch leaves
            // strControl empty, so the user control it loaded is kept.
            if (!string.IsNullOrEmpty(strControl))
            {
                Literal literal = new Literal();
                literal.Text = strControl;
                dControl = literal;
            }

            return dControl;

        }

        public string ViewCreateTextBox(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            // More than one row switches to a textarea whose height is 20px per row; Rows 4 gives
            // height 80px and rows="4".
            if (FieldItem.Rows > 1)
            {
                sbHtml.AppendFormat("<textarea  name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
                sbHtml.AppendFormat(" class=\"form-control input_text {0}\"", ViewVerification(FieldItem));
                sbHtml.AppendFormat(" style=\"width:{0}px;height:{1}px;\" rows=\"{2}\"", FieldItem.Width, FieldItem.Rows * 20, FieldItem.Rows);
                sbHtml.Append(" >");
                if (!string.IsNullOrEmpty(FieldItem.DefaultValue))
                    sbHtml.Append(FieldItem.DefaultValue);
                sbHtml.Append("</textarea>");
            }
            else
            {
                sbHtml.AppendFormat("<input type=\"text\" name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
                sbHtml.AppendFormat(" class=\"form-control  input_text {0}\"", ViewVerification(FieldItem));
                sbHtml.AppendFormat(" style=\"width:{0}px;\"", FieldItem.Width);
                if (!string.IsNullOrEmpty(FieldItem.DefaultValue))
                    sbHtml.AppendFormat(" value=\"{0}\"", FieldItem.DefaultValue);
                sbHtml.Append(" />");
            }
            return sbHtml.ToString();
        }

        public string ViewCreateCheckBox(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<label class=\"checkbox-inline\" for=\"{0}\">", ControlID);
            sbHtml.AppendFormat("<input type=\"checkbox\" name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(" class=\"square-green grey {0}\"", ViewVerification(FieldItem));
            // The default may be '1' or '0', 'true' or 'false' in any case, or any text that
            // bool.TryParse accepts after lowercasing. Any other text leaves the box unchecked.
            if (!string.IsNullOrEmpty(FieldItem.DefaultValue))
            {
                bool isChecked = false;
                bool result;
                if (FieldItem.DefaultValue == "1" || FieldItem.DefaultValue.Equals(bool.TrueString, StringComparison.CurrentCultureIgnoreCase))
                    isChecked = true;
                else if (FieldItem.DefaultValue == "0" || FieldItem.DefaultValue.Equals(bool.FalseString, StringComparison.CurrentCultureIgnoreCase))
                    isChecked = false;
                else if (bool.TryParse(FieldItem.DefaultValue.ToLower(), out result))
                    isChecked = result;
                if (isChecked)
                    sbHtml.Append("checked=\"checked\"");
            }
            sbHtml.Append(" />");

            sbHtml.Append("</label>");
            return sbHtml.ToString();
        }

        public string ViewCreateCheckBoxList(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<span id=\"{1}\" name=\"{0}\" class=\"auto\">", ControlName, ControlID);
            if (!string.IsNullOrEmpty(FieldItem.ListContent))
            {
                // Commas, CRLF and CR are all turned into '|' before the list is split, so options
                // can be given one per line or separated by commas. Each entry is either
                // 'Text:Value' or a single word used as both.
                List<string> lines = Common.GetList(FieldItem.ListContent.Replace(",", "|").Replace("\r\n", "|").Replace("\r", "|"), "|");
                // Defaults form a list and each option value is looked up in it, so several boxes
                // can start checked.
                List<string> defaultValue = Common.GetList(FieldItem.DefaultValue);
                for (int i = 0; i < lines.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        string Text = lines[i];
                        string Value = lines[i];
                        // The text part of a 'Text:Value' entry can carry an icon as
                        // 'Label[*]file', which FormatIcon turns into an image tag.
                        if (lines[i].IndexOf(":") >= 0)
                        {
                            List<string> partOpt = Common.GetList(lines[i], ":");
                            Text = partOpt[0];
                            Value = partOpt[1];
                            Text = FormatIcon(Text);
                        }
                        // Each box gets the ID ControlID_i, for example Ctl_Tags_42_0, so each
                        // label targets its own box. All boxes share one name, so the post carries
                        // every checked value.
                        sbHtml.AppendFormat("<label  for=\"{0}_{1}\"  class=\"checkbox-inline\" >", ControlID, i);

                        string IsSelected = defaultValue.Count > 0 && defaultValue.Contains(Value) ? "checked=\"checked\"" : "";
                        sbHtml.AppendFormat("<input id=\"{1}_{2}\" type=\"checkbox\" name=\"{0}\"", ControlName, ControlID, i);
                        // A required list gets the minCheckbox[1] rule on every box instead of the
                        // class from ViewVerification.
                        if (FieldItem.Required)
                            sbHtml.AppendFormat(" class=\"square-green grey {0}\" ", "validate[minCheckbox[1]]");
                        sbHtml.AppendFormat("value=\"{0}\" {1} />", Value, IsSelected);
                        sbHtml.AppendFormat(" {0}</label>", Text);
                        // Vertical direction puts each option on its own line.
                        if (FieldItem.Direction == EnumControlDirection.Vertical.ToString())
                            sbHtml.Append("<br />");
                    }
                }
            }
            sbHtml.Append(" </span>");
            return sbHtml.ToString();
        }

        public string ViewCreateDatePicker(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            // Reuses the text box markup, then attaches a jQuery UI datepicker to the element ID
            // once the document is ready. The doubled braces in the format string emit literal
            // braces.
            sbHtml.Append(ViewCreateTextBox(FieldItem, ControlName, ControlID));
            sbHtml.Append("<script type=\"text/javascript\">");
            sbHtml.Append("jQuery(document).ready(function(){").AppendLine();
            sbHtml.Append("\t    jQuery(function() {").AppendLine();
            sbHtml.AppendFormat("\t\t    jQuery(\"#{0}\").datepicker({{showButtonPanel: true,changeMonth: true,changeYear: true}});", ControlID).AppendLine();
            sbHtml.Append("\t    });").AppendLine();
            sbHtml.Append("});").AppendLine();
            sbHtml.Append("</script>");
            return sbHtml.ToString();
        }


        public string ViewCreateColorPicker(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            // An empty default becomes '#ffffff' and is written back into FieldItem, so both the
            // swatch and the input show a colour, and later reads of this field see that value.
            if (string.IsNullOrEmpty(FieldItem.DefaultValue))
            {
                FieldItem.DefaultValue = "#ffffff";
            }
            sbHtml.Append("<div class=\"input-group\">");
            sbHtml.AppendFormat("<label class=\"input-group-addon color-picker-box tooltips\" for=\"{0}\" style=\"background-color: {1};\"> <i class=\"clip-eyedropper-2 \" ></i> </label>", ControlID, FieldItem.DefaultValue);

            sbHtml.AppendFormat("<input type=\"text\" name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(" class=\"form-control color-picker-auto input_text {0}\"", ViewVerification(FieldItem));
            // Leaves 40px for the swatch addon; a Width of 300 gives an input of 260px.
            sbHtml.AppendFormat(" style=\"width:{0}px;\"", FieldItem.Width - 40);
            if (!string.IsNullOrEmpty(FieldItem.DefaultValue))
                sbHtml.AppendFormat(" value=\"{0}\"", FieldItem.DefaultValue);
            sbHtml.Append(" />");
            sbHtml.Append("</div>");
            return sbHtml.ToString();
        }

        public string ViewCreateIconPicker(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<select id=\"{0}\" name=\"{1}\" class=\"form-control search-select search-select-auto {2}\" ", ControlID, ControlName, ViewVerification(FieldItem));
            sbHtml.AppendFormat(" style=\"width:{0}px;\" >", FieldItem.Width);
            //option items
            List<OptionItem> iconList = new List<OptionItem>();
            // With no ListContent, the options come from SelectIcons.xml in the module's
            // Resource/xml folder. Otherwise they come from the field's own list, parsed like the
            // other list controls but without icon formatting.
            if (string.IsNullOrEmpty(FieldItem.ListContent))
            {
                string configPath = BaseModule.Server.MapPath(string.Format("{0}Resource/xml/SelectIcons.xml", BaseModule.ModulePath));
                XmlFormat xmlFormat = new XmlFormat(configPath);
                iconList = xmlFormat.ToList<OptionItem>();
            }
            else if (!string.IsNullOrEmpty(FieldItem.ListContent))
            {
                List<string> lines = Common.GetList(FieldItem.ListContent.Replace(",", "|").Replace("\r\n", "|").Replace("\r", "|"), "|");
                for (int i = 0; i < lines.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        OptionItem o = new NorteNor.Modules.PhotoAlbums.OptionItem();
                        o.Text = lines[i];
                        o.Value = lines[i];
                        if (lines[i].IndexOf(":") >= 0)
                        {
                            List<string> partOpt = Common.GetList(lines[i], ":");
                            o.Text = partOpt[0];
                            o.Value = partOpt[1];
                        }
                        iconList.Add(o);
                    }
                }
            }
            //end option item
            foreach (OptionItem o in iconList)
            {
                // An option with an empty value renders disabled. The option whose value equals
                // DefaultValue, ignoring case, is marked selected.
                string isDisabled = string.IsNullOrEmpty(o.Value) ? "disabled=\"disabled\"" : "";
                string IsSelected = !string.IsNullOrEmpty(o.Value) && FieldItem.DefaultValue.Equals(o.Value, StringComparison.CurrentCultureIgnoreCase) ? "selected=\"selected\"" : "";
                sbHtml.AppendFormat("<option value=\"{0}\" {2} {3}> {1}</option>", o.Value, o.Text, IsSelected, isDisabled).AppendLine();
            }

            sbHtml.Append("</select>");
            return sbHtml.ToString();
        }

        public string ViewCreateDropDownList(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<select name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(" style=\"width:{0}px;\"", FieldItem.Width);
            sbHtml.AppendFormat(" class=\"form-control  input_text {0}\">", ViewVerification(FieldItem));
            if (!string.IsNullOrEmpty(FieldItem.ListContent))
            {
                List<string> lines = Common.GetList(FieldItem.ListContent.Replace(",", "|").Replace("\r\n", "|").Replace("\r", "|"), "|");
                for (int i = 0; i < lines.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        string Text = lines[i];
                        string Value = lines[i];
                        if (lines[i].IndexOf(":") >= 0)
                        {
                            List<string> partOpt = Common.GetList(lines[i], ":");
                            Text = partOpt[0];
                            Value = partOpt[1];
                        }
                        // Each option value is compared with the single DefaultValue, ignoring
                        // case, to mark the selected option.
                        string IsSelected = FieldItem.DefaultValue.Equals(Value, StringComparison.CurrentCultureIgnoreCase) ? "selected=\"selected\"" : "";
                        sbHtml.AppendFormat("<option {0} value=\"{1}\">{2}</option>", IsSelected, Value, Text);
                    }
                }
            }
            sbHtml.Append(" </select>");

            return sbHtml.ToString();
        }
        public string ViewCreateDropDownListByGroup(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            // Starts from the field's own list and appends each named category of this module. The
            // result is written back into FieldItem.ListContent before a normal drop-down is
            // built, so ListContent 'All' with categories A and B becomes 'All|A|B'. Each name
            // serves as both text and value unless it contains ':' or ','.
            StringBuilder sbBuilder = new StringBuilder(FieldItem.ListContent);
            List<NorteNor_PhotoAlbums_Categorys> cData = NorteNor_PhotoAlbums_Categorys.FindAllByModuleID(ModuleId);
            if (cData != null && cData.Count > 0)
            {
                foreach (NorteNor_PhotoAlbums_Categorys pData in cData)
                {
                    if (pData != null && !string.IsNullOrEmpty(pData.Name))
                    {
                        sbBuilder.AppendFormat("|{0}", pData.Name);
                    }
                }
                FieldItem.ListContent = sbBuilder.ToString();
            }

            return ViewCreateDropDownList(FieldItem, ControlName, ControlID);
        }
        public string ViewCreateFileUpload(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<input type=\"file\" name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            // A required field gets 'required,' in front of the ajaxUpload rule, giving
            // validate[required,ajax[ajaxUpload]]; otherwise the class is
            // validate[ajax[ajaxUpload]].
            sbHtml.AppendFormat(" class=\"file-input validate[{0}ajax[ajaxUpload]]\"", FieldItem.Required ? "required," : "");
            // Width is raised to at least 250px, so a Width of 200 renders as 250.
            sbHtml.AppendFormat(" style=\"width:{0}px;\"", FieldItem.Width < 250 ? 250 : FieldItem.Width);
            sbHtml.Append(" />");
            return sbHtml.ToString();
        }
        public Control ViewCreateUrls(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            // The RichUrls user control is loaded only if its .ascx file exists under the module
            // path. Otherwise an empty Literal is returned, so the caller still receives a
            // control.
            string controlUrl = BaseModule.ResolveClientUrl(string.Format("{0}Resource_RichUrls.ascx", BaseModule.ModulePath));
            if (System.IO.File.Exists(BaseModule.MapPath(controlUrl)))
            {

                Resource_RichUrls entry = new Resource_RichUrls();
                // LoadControl replaces the instance created above. The loaded control then gets
                // the module configuration, this field's control ID, its own resource file and the
                // field definition.
                entry = (Resource_RichUrls)BaseModule.LoadControl(controlUrl);
                entry.ModuleConfiguration = BaseModule.ModuleConfiguration;
                entry.ID = ControlID;
                entry.LocalResourceFile = DotNetNuke.Services.Localization.Localization.GetResourceFile(entry.Control, string.Format("{0}.resx", "Resource_RichUrls.ascx"));
                entry.FieldItem = FieldItem;
                return entry;
            }
            return new System.Web.UI.WebControls.Literal();
        }
        /// <summary>
        /// Shows DefaultValue as read-only text, with no validation class.
        /// </summary>
        public string ViewCreateLabel(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<span  name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(">{0}</span>", FieldItem.DefaultValue);
            return sbHtml.ToString();
        }
        public string ViewCreateListBox(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<select name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(" class=\"form-control input_text {0}\"", ViewVerification(FieldItem));
            sbHtml.AppendFormat(" style=\"width:{0}px;\"", FieldItem.Width);
            // Rows sets the visible height of the list, and multiple allows several selections.
            sbHtml.AppendFormat(" size=\"{0}\" multiple=\"multiple\">", FieldItem.Rows);
            if (!string.IsNullOrEmpty(FieldItem.ListContent))
            {
                // Unlike the other list controls, only line breaks separate entries here, so
                // commas remain part of an option.
                List<string> lines = Common.GetList(FieldItem.ListContent.Replace("\r\n", "|").Replace("\r", "|"), "|");
                List<string> defaultValue = Common.GetList(FieldItem.DefaultValue);
                for (int i = 0; i < lines.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        string Text = lines[i];
                        string Value = lines[i];
                        if (lines[i].IndexOf(":") >= 0)
                        {
                            List<string> partOpt = Common.GetList(lines[i], ":");
                            Text = partOpt[0];
                            Value = partOpt[1];
                        }
                        // Defaults form a list, so several options can start selected; an option
                        // with an empty value renders disabled.
                        string IsSelected = defaultValue.Count > 0 && defaultValue.Contains(Value) ? "selected=\"selected\"" : "";
                        string isDisabled = string.IsNullOrEmpty(Value) ? "disabled=\"disabled\"" : "";
                        sbHtml.AppendFormat("<option {0} {1} value=\"{2}\">{3}</option>", IsSelected, isDisabled, Value, Text);
                    }
                }
            }
            sbHtml.Append(" </select>");
            return sbHtml.ToString();

        }
        public string ViewCreateRadioButtonList(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            // The validation class goes on the wrapping span, not on each radio input.
            sbHtml.AppendFormat("<span id=\"{0}\"  class=\"{1} auto\" >", ControlID, ViewVerification(FieldItem));
            if (!string.IsNullOrEmpty(FieldItem.ListContent))
            {
                List<string> lines = Common.GetList(FieldItem.ListContent.Replace(",", "|").Replace("\r\n", "|").Replace("\r", "|"), "|");
                for (int i = 0; i < lines.Count; i++)
                {
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        string Text = lines[i];
                        string Value = lines[i];
                        string Description = string.Empty;
                        if (lines[i].IndexOf(":") >= 0)
                        {
                            List<string> partOpt = Common.GetList(lines[i], ":");
                            Text = partOpt[0];
                            Value = partOpt[1];
                            Text = FormatIcon(Text);
                        }
                        // Only an option whose value equals DefaultValue, ignoring case, starts
                        // checked. All radios share ControlName, so a single choice is posted.
                        string IsSelected = FieldItem.DefaultValue.Equals(Value, StringComparison.CurrentCultureIgnoreCase) ? "checked=\"checked\"" : "";

                        sbHtml.AppendFormat("<label  class=\"radio-inline\" for=\"{1}_{2}\" ><input id=\"{1}_{2}\"  type=\"radio\" name=\"{0}\" value=\"{3}\" {4} /> {5}</label>", ControlName, ControlID, i, Value, IsSelected, Text);
                        if (FieldItem.Direction == EnumControlDirection.Vertical.ToString())
                            sbHtml.Append("<br />");
                    }
                }
            }
            sbHtml.Append(" </span>");
            return sbHtml.ToString();
        }

        public string ViewCreateRichTextBox(SettingEntity FieldItem, string ControlName, string ControlID)
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.AppendFormat("<textarea  name=\"{0}\" id=\"{1}\"", ControlName, ControlID);
            sbHtml.AppendFormat(" class=\"form-control  input_text {0}\"", ViewVerification(FieldItem));
            // Height is 30px per row here, against 20px in plain text areas; Rows 5 gives 150px,
            // and the same size is passed to CKEditor.
            sbHtml.AppendFormat(" style=\"width:{0}px;height:{1}px;\" rows=\"{2}\"", FieldItem.Width, FieldItem.Rows * 30, FieldItem.Rows);
            sbHtml.Append(" >");
            if (!string.IsNullOrEmpty(FieldItem.DefaultValue))
                sbHtml.Append(FieldItem.DefaultValue);
            sbHtml.Append("</textarea>");
            sbHtml.Append("<script type=\"text/javascript\">").AppendLine();
            sbHtml.Append("jQuery(function ($) {").AppendLine();
            // Once jQuery is ready, CKEditor replaces the textarea found by this ID.
            sbHtml.AppendFormat(" CKEDITOR.replace('{0}', {{ height: '{1}px',width:'{2}px' }});", ControlID, FieldItem.Rows * 30, FieldItem.Width).AppendLine();
            sbHtml.Append(" });").AppendLine();
            sbHtml.Append("</script>").AppendLine();
            return sbHtml.ToString();
        }


        /// <summary>
        /// Builds the jQuery validation class. A custom rule is added only for a non-optional
        /// Verification on a control type not found in the list below. That list is checked with
        /// IndexOf, so any ControlType that appears as text inside it is excluded. For example, a
        /// required TextBox with Verification 'email' gives 'validate[required,custom[email]]', a
        /// required DropDownList gives 'validate[required]', and a field with neither gives ''.
        /// </summary>
        public string ViewVerification(SettingEntity FieldItem)
        {
            string verification = string.Empty;
            if (!string.IsNullOrEmpty(FieldItem.Verification) && FieldItem.Verification != EnumVerification.optional.ToString())
            {
                if ("DropDownList,ListBox,RadioButtonList,FileUpload,CheckBox,CheckBoxList,Label".IndexOf(FieldItem.ControlType) < 0)
                {
                    verification = string.Format("custom[{0}]", FieldItem.Verification);
                }
            }
            if (!string.IsNullOrEmpty(verification))
            {
                if (!FieldItem.Required)
                    return string.Format("validate[{0}]", (string.IsNullOrEmpty(verification) ? "optional" : verification));
                else
                    return string.Format("validate[required,{0}]", verification);
            }
            else
            {
                if (FieldItem.Required)
                    return "validate[required]";
                else
                    return "";
            }
        }
        /// <summary>
        /// Reads a posted value with the same naming scheme as ViewControl, so the module's ID must
        /// match the one the form was rendered with.
        /// </summary>
        public static string GetWebFormValue(SettingEntity fieldItem, basePortalModule bpm)
        {
            string FieldValue = string.Empty;
            ControlHelper ch = new ControlHelper(bpm.Settings_ModuleID);
            string ControlName = ch.ViewControlName(fieldItem);
            string ControlID = ch.ViewControlID(fieldItem);
            if (fieldItem.ControlType == EnumControlType.CheckBox.ToString())
            {
                FieldValue = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, ControlName, "");
                // A checkbox without a value attribute posts 'on' when checked and nothing when
                // unchecked, so the value is turned into 'true' or 'false'.
                FieldValue = !string.IsNullOrEmpty(FieldValue) && FieldValue == "on" ? "true" : "false";
            }
            else if (fieldItem.ControlType == EnumControlType.FileUpload.ToString())
            {
                System.Web.HttpPostedFile uploadFile = System.Web.HttpContext.Current.Request.Files[ControlName];
                if (uploadFile != null && uploadFile.ContentLength > 0)
                    FieldValue = string.Format("Url://{0}", FileSystemUtils.UploadFile(uploadFile, bpm));
            }
            else if (fieldItem.ControlType == EnumControlType.Urls.ToString())
            {
                string _rurlName = ControlHelper.GetRichUrlsName(fieldItem);
                // Rich URL values come from HttpContext.Items, under the key from GetRichUrlsName,
                // rather than from the request form.
                if (bpm.HttpContext.Items.Contains(_rurlName))
                {
                    FieldValue = Convert.ToString(bpm.HttpContext.Items[_rurlName]);
                }
            }
            else
            {
                FieldValue = WebHelper.GetStringParam(System.Web.HttpContext.Current.Request, ControlName, "");
            }
            return FieldValue;
        }  
        public static string GetRichUrlsName(SettingEntity fieldItem)
        {
            // Underscores and hyphens are removed, so a field named 'cover_image-1' gives
            // 'RichUrlscoverimage1'.
            return string.Format("RichUrls{0}", fieldItem.Name).Replace("_", "").Replace("-", "");
        }
        public string ViewLable(SettingEntity FieldItem, string Suffix)
        {
            // The label targets the control ID and shows the field alias followed by the optional
            // suffix.
            string ControlID = ViewControlID(FieldItem);
            return string.Format("<label for=\"{0}\">{1}{2}</label>", ControlID, FieldItem.Alias, Suffix);
        }
        public string ViewLable(SettingEntity FieldItem)
        {
            return ViewLable(FieldItem, "");
        }
        public string ViewControlName(SettingEntity FieldItem)
        {
            // The '$'-separated form is the posted field name; field Title in module 42 gives
            // 'Ctl$Title$42'.
            return string.Format("Ctl${0}${1}", FieldItem.Name, ModuleId);
        }
        public string ViewControlID(SettingEntity FieldItem)
        {
            // The underscore form is the element ID, for example 'Ctl_Title_42'. Labels, scripts
            // and the per-item IDs of list controls are built on it.
            return string.Format("Ctl_{0}_{1}", FieldItem.Name, ModuleId);
        }

        public string FormatIcon(string OptionText)
        {
            // 'Red[*]red.png' splits into the label 'Red' and the icon 'red.png'; text without the
            // marker is returned unchanged.
            if (!string.IsNullOrEmpty(OptionText) && OptionText.IndexOf("[*]")>=0)
            {
                List<string> OptionList = Common.GetList(OptionText, "[*]");
                OptionText = FormatIcon(OptionList[0], OptionList[1]);
            }
            return OptionText;
        }

        public string FormatIcon(string _Text, string _Icon)
        {
            // The folder name defaults to the skin name. It switches to the effect or skin-effect
            // name when IconPath is 'effect' or 'skineffect' in any case.
            string _Skin = BaseModule.Settings_SkinName;
            if (!string.IsNullOrEmpty(IconPath))
            {
                if (IconPath.ToLower() == "effect")
                {
                    _Skin = BaseModule.Settings_EffectName;
                }
                else if (IconPath.ToLower() == "skineffect")
                {
                    _Skin = BaseModule.Settings_SkinEffectName;
                }
            }
            // The src is ModulePath, then IconPath plus 's/', then the folder, '/images/' and the
            // icon file. With the default IconPath this gives
            // '{ModulePath}Skins/{SkinName}/images/red.png', and the text becomes the tooltip.
            return string.Format("<img src=\"{0}{4}s/{1}/images/{2}\" class=\"img-responsive tooltips\" title=\"{3}\" data-placement=\"top\" data-rel=\"tooltip\" data-original-title=\"{3}\" />", BaseModule.ModulePath, _Skin, _Icon, _Text, IconPath);
        }
    }
}
