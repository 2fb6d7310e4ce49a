/*
 * Extends the standard drop-down with a bracketed placeholder item valued "0" at index 0, added on
 * init and again after every data bind, and shows only the selected text when disabled. IsAddEmpty
 * turns the placeholder on or off, and IsAddAll picks AllText or EditText for it. These must be
 * set before Init or DataBind to take effect. EnumType binds an enum table in one call.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorteNor.Modules.PhotoAlbums.WebControls
{
    [ToolboxData("<{0}:CustDropDownList runat=\"server\"> </{0}:CustDropDownList>")]
    public class CustDropDownList : DropDownList
    {
        private bool blAddEmpty = true;
        private bool blAddAll = false;
        private string strAllText = "all";
        private string strEditText = "Select";

        protected override void OnInit(EventArgs e)
        {
            AddDefaultItem();
            base.OnInit(e);
        }

        public override void DataBind()
        {
            // Binding first puts the placeholder ahead of the bound items. When a data source is
            // bound and AppendDataBoundItems is false, the base list clears its items, which also
            // drops the placeholder added in OnInit; otherwise the first item is kept and not added again.
            ListItem first = (this.Items.Count > 0) ? this.Items[0] : null;
            base.DataBind();
            if (this.Items.Count == 0 || this.Items[0] != first) AddDefaultItem();
        }

        private void AddDefaultItem()
        {
            if (blAddEmpty)
            {
                if (blAddAll)
                {
                    InsertItem(strAllText.Trim(), "0");
                }
                else
                {
                    InsertItem(strEditText.Trim(), "0");
                }
            }
        }

        protected void InsertItem(string Text, string Value)
        {
            // With the defaults (IsAddEmpty true, IsAddAll false, EditText "Select") the item is
            // "[Select]" with value "0".
            this.Items.Insert(0, new ListItem("[" + Text + "]", Value));
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.Enabled)
            {
                base.Render(writer);
            }
            else
            {
                // A drop-down that has items but no explicit selection reports its first item as
                // selected, so a disabled list usually shows the placeholder, e.g. "[Select]". The
                // empty string covers a list with no items.
                string strSelectText = (this.SelectedItem == null) ? "" : this.SelectedItem.Text;
                System.Web.UI.WebControls.Label label = new Label();
                label.Text = System.Web.HttpUtility.HtmlEncode(strSelectText);
                label.RenderControl(writer);
            }
        }

        protected override ControlCollection CreateControlCollection()
        {
            // Returns an ordinary collection in place of the base drop-down's empty one, so child
            // controls can be added.
            return new ControlCollection(this);
        }

		#region "Custom Properties"
        /// <summary>
        /// 是否添加空白选项
        /// </summary>
        [Category("CustProperty"), Description("是否添加空选择项")]
        public bool IsAddEmpty
        {
            get
            {
                return blAddEmpty;
            }
            set
            {
                blAddEmpty = value;
            }
        }

        /// <summary>
        /// 空白选项为:全部
        /// </summary>
        [Category("CustProperty"), Description("空选择项为[全部]设为true,空选择项为[请选择]设为false")]
        public bool IsAddAll
        {
            get
            {
                return blAddAll;
            }
            set
            {
                blAddAll = value;
            }
        }

        /// <summary>
        /// Add All值
        /// </summary>
        [Category("CustProperty"), Description("查询时，空选择的文本，例如：全部")]
        public string AllText
        {
            get
            {
                return strAllText;
            }
            set
            {
                strAllText = value;
            }
        }

        /// <summary>
        /// Add Select值
        /// </summary>
        [Category("CustProperty"), Description("编辑时，空选择的文本，例如：请选择")]
        public string EditText
        {
            get
            {
                return strEditText;
            }
            set
            {
                strEditText = value;
            }
        }

        /// <summary>
        /// 枚举类型
        /// </summary>
        [Category("CustProperty"), Description("下拉框绑定的枚举类型")]
        public Type EnumType
        {
            set
            {
                this.DataSource = EnumHelper.GetEnumTable(value).DefaultView;
                this.DataTextField = "Text";
                this.DataValueField = "Value";
                this.DataBind();
            }
        }
		#endregion

    }
}
