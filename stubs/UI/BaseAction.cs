// Stand-in for the framework's page layer (Ixlelin.Framework.UI), written for this screen: only the
// members that the screen calls. XLiveManagement stands in for the sign-in service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// One screen's action. The host calls it as an IHttpHandler: OnInit, Process, Render. Process sends
    /// the request's event (ZZEventArgs) to its handler; a request with no event opens the tab.
    /// </summary>
    public class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public virtual void OnInit(HttpContext context) { }
        public virtual void Render(HtmlTextWriter writer) { }
        public virtual void OnRetrieve(string code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string action, string code) { }

        public virtual void Process()
        {
            switch (ZZEventArgs ?? "")
            {
                case "":
                    OnRetrieve("ACTIVETAB");
                    break;
                case "FIRST": case "PREV": case "NEXT": case "LAST": case "CANCEL":
                case "LOOKUP": case "PICKUP": case "ACTIVETAB": case "RETRIEVE":
                    OnRetrieve(ZZEventArgs);
                    break;
                case "ADDNEW":
                    OnDefault();
                    break;
                case "UPDATE":
                    OnRetrieve("RETRIEVE");
                    break;
                case "SAVE":
                    if (ZZVIEW_STATUS_CODE == "ADDNEW") OnAddNew();
                    else if (ZZVIEW_STATUS_CODE == "UPDATE") OnUpdate();
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                default:
                    OnUserDef(ZZEventArgs, "");
                    break;
            }
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            OnInit(context);
            Process();
            context.Response.ContentType = "text/html; charset=utf-8";
            var writer = new HtmlTextWriter(context.Response.Output);
            Render(writer);
            writer.Flush();
        }
    }

    /// <summary>The request's status values; the page posts them back with each event.</summary>
    public class XStatus
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void OnInit(HttpContext context)
        {
            foreach (string name in new[] { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts", "ZZLiveBlock",
                "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" })
                Values[name] = context.Request[name] ?? "";
        }

        public string this[string name]
        {
            get { string value; return Values.TryGetValue(name, out value) ? value : ""; }
            set { Values[name] = value; }
        }
    }

    /// <summary>Stand-in for the sign-in service: the user and language of a live block (table ZZLIVE).</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement Instance = new XLiveManagement();
        public string DbName { get; set; }

        public static XLiveManagement getInstance()
        {
            return Instance;
        }

        public VContexts this[string liveBlock]
        {
            get
            {
                return VContexts.Load(new StreamContext(DbName), "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @block",
                    new Dictionary<string, object> { { "@block", liveBlock } }).FirstOrDefault() ?? new VContexts();
            }
        }
    }

    /// <summary>
    /// The window's shared panel store of one live block (table ZZPANEL). The window keeps what was
    /// changed when it renders; a link sets a value with a parameter PANEL.KEY=value.
    /// </summary>
    public class WebPanels
    {
        private readonly Dictionary<Tuple<string, string>, string> _Values = new Dictionary<Tuple<string, string>, string>();
        private readonly HashSet<Tuple<string, string>> _Changed = new HashSet<Tuple<string, string>>();

        public string this[string panel, string key]
        {
            get { string value; return _Values.TryGetValue(Tuple.Create(panel, key), out value) ? value : ""; }
            set
            {
                if (this[panel, key] != (value ?? "")) _Changed.Add(Tuple.Create(panel, key));
                _Values[Tuple.Create(panel, key)] = value ?? "";
            }
        }

        public VContexts getVContexts(string panel, string key)
        {
            var contexts = new VContexts();
            var values = HttpUtility.ParseQueryString(this[panel, key]);
            foreach (string name in values.AllKeys.Where(n => n != null)) contexts.Values[name] = values[name];
            return contexts;
        }

        public void setValue(string panel, string key, VContexts contexts)
        {
            this[panel, key] = string.Join("&", contexts.Values.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
        }

        internal void Load(StreamContext trans, string liveBlock, HttpRequest request)
        {
            foreach (VContexts row in VContexts.Load(trans, "SELECT PANEL, KEY, VALUE FROM ZZPANEL WHERE LIVE_BLOCK = @block",
                new Dictionary<string, object> { { "@block", liveBlock } }))
                _Values[Tuple.Create(row.getValue("PANEL"), row.getValue("KEY"))] = row.getValue("VALUE");
            if (request == null) return;
            foreach (string name in request.QueryString.AllKeys.Where(n => n != null && Regex.IsMatch(n, @"^\w+\.\w+$")))
                this[name.Split('.')[0], name.Split('.')[1]] = request.QueryString[name];
        }

        internal void Save(StreamContext trans, string liveBlock)
        {
            if (string.IsNullOrEmpty(liveBlock)) return;
            foreach (var key in _Changed)
                trans.Execute("INSERT OR REPLACE INTO ZZPANEL (LIVE_BLOCK, PANEL, KEY, VALUE) VALUES (@block, @panel, @key, @value)",
                    new Dictionary<string, object> { { "@block", liveBlock }, { "@panel", key.Item1 }, { "@key", key.Item2 }, { "@value", _Values[key] } });
            _Changed.Clear();
        }
    }

    public class dbTab
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }

        /// <summary>Loads the panel store of the request's live block.</summary>
        public void Create()
        {
            Panels = new WebPanels();
            Panels.Load(Trans, ZZGeneral.XRequest("ZZLiveBlock"), HttpContext.Current?.Request);
        }
    }

    /// <summary>Label texts (table ZZCAPTION); a label with no text shows its id.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<Tuple<string, string>, string> _Texts = new Dictionary<Tuple<string, string>, string>();
        public string DbName { get; set; }

        public void LoadCaption()
        {
            foreach (VContexts row in VContexts.Load(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION", new Dictionary<string, object>()))
                _Texts[Tuple.Create(row.getValue("UID_CODE"), row.getValue("LABEL_ID"))] = row.getValue("CAPTION");
        }

        public string Caption(string uid, string label)
        {
            string text;
            return _Texts.TryGetValue(Tuple.Create(uid, label), out text) ? text : label;
        }

        public string Caption(string label)
        {
            return Caption("", label);
        }
    }
}
