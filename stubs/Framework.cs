// Stand-in for the framework's core (Ixlelin.Framework), written for this screen: only the members that
// the screen calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    public class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        private static readonly string _DbName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"] ?? "");

        /// <summary>The database file of the site's setting DbName, relative to the site's folder.</summary>
        public static string DbName()
        {
            return _DbName;
        }

        /// <summary>The current request's value of that name; "" when absent.</summary>
        public static string XRequest(string name)
        {
            return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
        }
    }

    public class XEventArgs
    {
        public int Top { get; set; }
        public XEventData Data { get; private set; } = new XEventData();
        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
    }

    /// <summary>The event's named values; a missing name reads as "".</summary>
    public class XEventData
    {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string name]
        {
            get { string value; return _Values.TryGetValue(name, out value) ? value : ""; }
            set { _Values[name] = value; }
        }

        public int Count
        {
            get { return _Values.Count; }
        }
    }

    /// <summary>
    /// Rows of named values: declare the columns, then for each row AddNew, set the values and
    /// PK_DATA, and Update to keep it. Count and this[row, name] read the kept rows back.
    /// </summary>
    public class Wxf
    {
        internal readonly List<AttributeMapping> Columns = new List<AttributeMapping>();
        private readonly List<Dictionary<string, object>> _Rows = new List<Dictionary<string, object>>();
        private Dictionary<string, object> _Row = new Dictionary<string, object>();

        public void XDeclareStart()
        {
            Columns.Clear();
        }

        public void XDeclare(AttributeMapping mapping)
        {
            Columns.Add(mapping);
        }

        public void XDeclareFinal()
        {
            _Rows.Clear();
        }

        public void AddNew()
        {
            _Row = new Dictionary<string, object>();
        }

        public object this[string name]
        {
            get { object value; return _Row.TryGetValue(name, out value) ? value : null; }
            set { _Row[name] = value; }
        }

        public string PK_DATA
        {
            get { return (string)this["PK_DATA"] ?? ""; }
            set { this["PK_DATA"] = value; }
        }

        public void Update()
        {
            if (!_Rows.Contains(_Row)) _Rows.Add(_Row);
        }

        public int Count
        {
            get { return _Rows.Count; }
        }

        public object this[int row, string name]
        {
            get { object value; return _Rows[row].TryGetValue(name, out value) ? value : null; }
        }
    }
}
