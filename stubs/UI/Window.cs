// Stand-in for the framework's page layer (Ixlelin.Framework.UI): the window, its toolbar and grid,
// written for this screen with only the members that it calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// The page: the status values, the toolbar, the messages, the lookup bar, the form and the grid in
    /// one HTML form. Each button posts its event and the status to go to through ZZEvent.
    /// </summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private readonly List<WebLookup> _Lookups = new List<WebLookup>();
        private readonly List<XForm> _Forms = new List<XForm>();
        private readonly List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
        private readonly List<WebBTNS> _ToolBars = new List<WebBTNS>();
        private string _Action = "";

        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZLiveBlock { get; set; }
        public string LOGON_LANG { get; set; }
        public string UID_CODE { get; set; }
        public string Template { get; set; }
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookups.Add(lookup); }
        public void AddWebForm(XForm form) { _Forms.Add(form); }
        public void AddWxfPanel(WebCellsPanel grid) { _Grids.Add(grid); }
        public void AddToolBar(WebBTNS buttons) { _ToolBars.Add(buttons); }

        /// <summary>Gives every box of the window the value posted under its name.</summary>
        public void OnInit(HttpContext context)
        {
            _Action = context.Request.Path;
            foreach (AComponent box in _Forms.SelectMany(f => f.Objects))
                box.Text = context.Request[box.Name] ?? "";
            foreach (WebLookup lookup in _Lookups)
            {
                lookup.Text = context.Request[WebLookup.Name] ?? "";
                lookup.XWebOption.Text = context.Request[lookup.XWebOption.Name] ?? "";
            }
        }

        public void Render(HtmlTextWriter writer)
        {
            string status = string.IsNullOrEmpty(VIEW_STATUS_CODE) ? "VIEW" : VIEW_STATUS_CODE;
            var captions = new ZZCaptions { DbName = DbName };
            captions.LoadCaption();
            _Panels.Save(Trans, ZZLiveBlock);

            writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title>"
                + "<style>th{text-align:left}.error{color:#b00}tr.current{background:#ffd}</style><script>"
                + "function ZZEvent(e,s,o){var f=document.getElementById('ZZForm');f.ZZEventArgs.value=e;f.ZZEventStatus.value=s;"
                + "f.ZZEventOpts.value=o||'';if(e=='ADDNEW'){f.querySelectorAll('[data-add]').forEach(function(b){b.value=''})}f.submit()}"
                + "</script></head><body><h1>" + UID_CODE + "</h1><form id=\"ZZForm\" method=\"post\" action=\"" + AComponent.Encode(_Action) + "\">");
            WindowsStatus["IsPostBack"] = "1";
            WindowsStatus["ZZEventStage"] = VIEW_STAGEU_CODE;
            foreach (string name in new[] { "ZZEventArgs", "ZZEventStatus", "ZZEventOpts" }) WindowsStatus[name] = "";
            foreach (var value in WindowsStatus.Values)
                writer.Write("<input type=\"hidden\" name=\"" + AComponent.Encode(value.Key) + "\" value=\"" + AComponent.Encode(value.Value) + "\">");

            writer.Write("<div class=\"toolbar\">");
            foreach (VContexts button in _ToolBars.SelectMany(t => t.Buttons).Where(b => b.getValue("VIEW_STATUS").Split(',').Contains(status)))
                writer.Write("<button type=\"button\" name=\"" + button.getValue("BTN_CODE") + "\" onclick=\"ZZEvent('" + button.getValue("BTN_CODE")
                    + "','" + button.getValue("EVENT_STATUS") + "')\">" + HttpUtility.HtmlEncode(captions.Caption(button.getValue("LABEL_ID"))) + "</button>");
            writer.Write("</div>");
            foreach (LogisticException e in Exceptions)
            {
                string name = captions.Caption(UID_CODE, "lbl_" + e.Name);
                writer.Write("<p class=\"error\">" + HttpUtility.HtmlEncode((name == "lbl_" + e.Name ? e.Name : name) + ": "
                    + captions.Caption(e.Logistic) + " " + e.Refx) + "</p>");
            }
            foreach (WebLookup lookup in _Lookups) lookup.Render(writer);
            foreach (XForm form in _Forms) form.Render(writer, status);
            foreach (WebCellsPanel grid in _Grids) grid.Render(writer, captions, status);
            writer.Write("</form></body></html>");
        }
    }

    /// <summary>
    /// The grid: the rows of a stored query (ZZSQL) with the where clauses added to it, that the live
    /// block's user may read, PageSize rows a page. A row's link picks it up by its PK_DATA.
    /// </summary>
    public class WebCellsPanel
    {
        private readonly List<KeyValuePair<string, string>> _Simple = new List<KeyValuePair<string, string>>();
        private readonly List<string[]> _Lookups = new List<string[]>();
        private string _LiveBlock = "";
        private Wxf _Rows = new Wxf();

        public string ZZMUKI_EDITION { get; set; }
        public string Name { get; set; } = "Wxf";
        public string UID_CODE { get; set; }
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; }
        public bool IsRender { get; set; }
        public string DbName { get; set; }
        public int PageSize { get; set; } = 15;
        public bool WxfLook_Up { get; set; }
        public StreamContext Trans { get; set; }
        /// <summary>The grid's own state: its PAGE.</summary>
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string ZZEventArgs { get; set; }
        public string Pointer_Value { get; set; }

        public void OnInit(HttpContext context)
        {
            _LiveBlock = context.Request["ZZLiveBlock"] ?? "";
            VIEW_STATUS.Values["PAGE"] = context.Request[Name + "_PAGE"] ?? "1";
        }

        public void AddSimpleWhereClause(string table, string column, string value)
        {
            _Simple.Add(new KeyValuePair<string, string>(table + "." + column, value));
        }

        public void AddXWhereClause(string key, string columns, string text)
        {
            _Lookups.Add(new[] { key, columns, text });
        }

        public void Process()
        {
            _Rows = new Wxf();
            if (!IsRender) return;
            var statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            _Rows.XDeclareStart();
            foreach (AttributeMapping mapping in query.AttributeMappings) _Rows.XDeclare(mapping);
            _Rows.XDeclareFinal();
            var live = XLiveManagement.getInstance();
            live.DbName = DbName;
            string user = live[_LiveBlock].getValue("LOGON_ID");
            if (!new ZZDocsPermission { Trans = Trans }.AccessRight(UID_CODE, user, "ACCESS")) return;
            var permission = new ZZDataPermission { Trans = Trans, ZZLOGON_ID = user, TABLE_NAME = query.TABLE_NAME };
            permission.DataAccessRight();
            var condition = new Condition();
            permission.Narrow(condition, query.TABLE_NAME + ".");
            foreach (var clause in _Simple) condition.Equals(clause.Key, clause.Value);
            query.AddCondition(condition);
            foreach (string[] lookup in _Lookups) query.AddXWhereClause(lookup[0], lookup[1], lookup[2]);
            query.Make();

            var rows = new QueryRows(Trans) { CommandText = query.SQLStatement };
            rows.Open();
            var column = new ZZCOLUMN { Trans = Trans };
            for (; !rows.EOF; rows.MoveNext())
            {
                _Rows.AddNew();
                var key = new List<string>();
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping mapping = query.AttributeMappings[i];
                    _Rows[mapping.Name] = rows[i];
                    column.getDefault(mapping.TableName, mapping.ColumnName);
                    if (column.PK_COLUMN_BIT) key.Add(ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + rows[i]));
                }
                _Rows.PK_DATA = string.Join("|", key);
                _Rows.Update();
            }
            rows.Close();
        }

        internal void Render(HtmlTextWriter writer, ZZCaptions captions, string status)
        {
            int pages = Math.Max(1, (_Rows.Count + PageSize - 1) / PageSize);
            int page = Math.Min(Math.Max(1, VIEW_STATUS.getInteger("PAGE")), pages);
            VIEW_STATUS.Values["PAGE"] = page.ToString(CultureInfo.InvariantCulture);
            var convert = new XConvert();
            writer.Write("<input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + page + "\"><table class=\"grid\" id=\"" + Name + "\"><tr>");
            foreach (AttributeMapping mapping in _Rows.Columns)
                writer.Write("<th>" + HttpUtility.HtmlEncode(captions.Caption(UID_CODE, "lbl_" + mapping.Name)) + "</th>");
            writer.Write("</tr>");
            for (int row = (page - 1) * PageSize; row < Math.Min(_Rows.Count, page * PageSize); row++)
            {
                string key = (string)_Rows[row, "PK_DATA"];
                writer.Write("<tr" + (key == Pointer_Value ? " class=\"current\"" : "") + ">");
                foreach (AttributeMapping mapping in _Rows.Columns)
                {
                    object value = _Rows[row, mapping.Name];
                    string text = value is DateTime ? convert.ToString((DateTime)value) : Convert.ToString(value, CultureInfo.InvariantCulture);
                    writer.Write("<td><a href=\"javascript:ZZEvent('PICKUP','VIEW','" + key + "')\">" + HttpUtility.HtmlEncode(text) + "</a></td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table><div class=\"pages\">");
            for (int i = 1; i <= pages; i++)
                writer.Write(i == page ? " " + i : " <a href=\"javascript:document.getElementById('ZZForm')." + Name + "_PAGE.value=" + i
                    + ";ZZEvent('','" + status + "')\">" + i + "</a>");
            writer.Write("</div>");
        }
    }

    /// <summary>A toolbar's buttons: BTN_CODE (the event), LABEL_ID, EVENT_STATUS, VIEW_STATUS.</summary>
    public class WebBTNS
    {
        internal List<VContexts> Buttons { get; set; } = new List<VContexts>();
    }

    /// <summary>Loads the buttons of the ";"-list BTNS_CODE (table ZZBTN) into XWebBTNS.</summary>
    public class dbToolbar
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

        public void Process()
        {
            XWebBTNS = new WebBTNS();
            foreach (string code in BTNS_CODE.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                XWebBTNS.Buttons.AddRange(VContexts.Load(Trans, "SELECT * FROM ZZBTN WHERE BTNS_CODE = @code ORDER BY ORDINAL",
                    new Dictionary<string, object> { { "@code", code } }));
        }
    }

    public class ZZBTNS : dbToolbar
    {
        public string BTN_CLASS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
    }
}
