// Stand-in for the framework's business helpers (Ixlelin.Framework.Business), written for this screen:
// only the members that the screen calls, reading the stand-in tables of stubs/framework.sql.
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    /// <summary>The defaults configured for a screen's columns (table ZZDEFAULT).</summary>
    public class ZZDefault : BLogic
    {
        private readonly XConvert _Convert = new XConvert();
        public string UID_CODE { get; set; }

        public string getDefault(string column, string value)
        {
            return Configured(column) ?? value;
        }

        public int getDefault(string column, int value)
        {
            string text = Configured(column);
            return text == null ? value : _Convert.ToInt(text);
        }

        public decimal getDefault(string column, decimal value)
        {
            string text = Configured(column);
            return text == null ? value : _Convert.ToDecimal(text);
        }

        public DateTime getDefault(string column, DateTime value)
        {
            string text = Configured(column);
            return text == null ? value : _Convert.ToDateTime(text);
        }

        private string Configured(string column)
        {
            var rows = VContexts.Load(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @uid AND COLUMN_NAME = @column",
                new Dictionary<string, object> { { "@uid", UID_CODE }, { "@column", column } });
            return rows.Count == 0 ? null : rows[0].getValue("DEFAULT_VALUE");
        }
    }

    /// <summary>The rights that users hold on screens (table ZZRIGHT).</summary>
    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public bool AccessRight(string uid, string logonId, string right)
        {
            return VContexts.Load(Trans, "SELECT 1 FROM ZZRIGHT WHERE LOGON_ID = @user AND UID_CODE = @uid AND RIGHT_CODE = @right",
                new Dictionary<string, object> { { "@user", logonId }, { "@uid", uid }, { "@right", right } }).Count > 0;
        }
    }

    /// <summary>
    /// The user's security codes and right (table ZZUSER), and the rows they reach: a row's
    /// ZSECURITY_CODE1..6 must equal each code the user holds (an empty code matches any), and its
    /// ZSECURITY_RIGHT must not be above the user's.
    /// </summary>
    public class ZZDataPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string TABLE_NAME { get; set; }
        public string ZZLOGON_ID { get; set; }
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        public void DataAccessRight()
        {
            ACCESS_AUTH = VContexts.Load(Trans, "SELECT * FROM ZZUSER WHERE LOGON_ID = @user",
                new Dictionary<string, object> { { "@user", ZZLOGON_ID } }).FirstOrDefault() ?? new VContexts();
        }

        public void AccessCondition(Condition condition)
        {
            Narrow(condition, "");
        }

        public void UpdateCondition(Condition condition)
        {
            Narrow(condition, "");
        }

        public void DeleteCondition(Condition condition)
        {
            Narrow(condition, "");
        }

        /// <summary>Narrows the condition; a prefix "TABLE." names the table's columns in a join.</summary>
        internal void Narrow(Condition condition, string prefix)
        {
            for (int i = 1; i <= 6; i++)
            {
                string code = ACCESS_AUTH.getValue("SECURITY_CODE" + i);
                if (code != "") condition.Equals(prefix + "ZSECURITY_CODE" + i, code);
            }
            condition.LessThan(prefix + "ZSECURITY_RIGHT", ACCESS_AUTH.getInteger("SECURITY_RIGHT") + 1);
        }
    }

    /// <summary>Settings (table ZZSETTING): the user's own, else the site's (LOGON_ID '').</summary>
    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; }
        public StreamContext Trans { get; set; }

        public bool getBoolean(string name, string defaultValue)
        {
            var rows = VContexts.Load(Trans, "SELECT SETTING_VALUE AS VALUE FROM ZZSETTING WHERE SETTING_NAME = @name AND LOGON_ID IN (@user, '') ORDER BY LOGON_ID DESC",
                new Dictionary<string, object> { { "@name", name }, { "@user", ZZLOGON_ID ?? "" } });
            var value = new VContexts();
            value.Values["VALUE"] = rows.Count > 0 ? rows[0].getValue("VALUE") : defaultValue;
            return value.getBoolean("VALUE");
        }
    }

    /// <summary>Loads a stored query (table ZZSQL) by its code into oZZQLite.</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        /// <summary>The most rows the statement returns; 0 for no limit.</summary>
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string queryCode)
        {
            VContexts query = VContexts.Load(Trans, "SELECT * FROM ZZSQL WHERE USQL_CODE = @code",
                new Dictionary<string, object> { { "@code", queryCode } }).First();
            oZZQLite = new ZZQLite(Trans, query, Restrict);
        }
    }

    /// <summary>
    /// A stored query with the filters added to it. The filter values are bound on the context, so
    /// SQLStatement carries only their names.
    /// </summary>
    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly VContexts _Query;
        private readonly int _Restrict;
        private readonly List<string> _Where = new List<string>();

        internal ZZQLite(StreamContext trans, VContexts query, int restrict)
        {
            _Trans = trans;
            _Query = query;
            _Restrict = restrict;
            // SELECT_TEXT lists "TABLE.COLUMN" or "TABLE.COLUMN AS NAME", separated by commas.
            AttributeMappings = query.getValue("SELECT_TEXT").Split(',').Select(item =>
            {
                string[] words = item.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] column = words[0].Split('.');
                return new AttributeMapping { TableName = column[0], ColumnName = column[1], Name = words.Length == 3 ? words[2] : column[1] };
            }).ToList();
        }

        public List<AttributeMapping> AttributeMappings { get; private set; }
        public string SQLStatement { get; private set; }
        internal string TABLE_NAME
        {
            get { return _Query.getValue("TABLE_NAME"); }
        }

        /// <summary>
        /// A search match of the text: on one column, or with the key "ZZLOOKUP_ANY_COLUMN" on any
        /// column of a ";"-list. An empty column or text adds nothing.
        /// </summary>
        public void AddXWhereClause(string key, string columns, string text)
        {
            if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(text)) return;
            var names = key == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';').Where(c => c != "").ToArray() : new[] { columns };
            if (names.Length > 0) _Where.Add(string.Join(" OR ", names.Select(c => StreamContext.Like(c, text, _Trans.Bindings))));
        }

        internal void AddCondition(Condition condition)
        {
            string sql = condition.ToSql(_Trans.Bindings);
            if (sql != "") _Where.Add(sql);
        }

        public void Make()
        {
            SQLStatement = "SELECT " + _Query.getValue("SELECT_TEXT") + " FROM " + _Query.getValue("FROM_TEXT")
                + (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where.Select(w => "(" + w + ")")))
                + (_Query.getValue("ORDER_TEXT") == "" ? "" : " ORDER BY " + _Query.getValue("ORDER_TEXT"))
                + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        /// <summary>Whether the column of the last getDefault is in its table's key.</summary>
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column);
        }
    }

    /// <summary>
    /// Draws serials (table ZZHDKEY): LAST_NO counts per prefix, table and link value; DT_NO, the new
    /// row's key, counts per prefix and table, so it is unique in the table.
    /// </summary>
    public class ZZHDKeyLib
    {
        private string _LnkColumn = "";
        public StreamContext Trans { get; set; }
        public string LNK_COLUMN_VALUE { get; set; }
        public string PREFIX_CODE { get; set; }
        public int LAST_NO { get; private set; }
        public string DT_NO { get; private set; }

        public void LNK_COLUMN(string column, string value)
        {
            _LnkColumn = column;
            LNK_COLUMN_VALUE = value;
        }

        public void getSerial(string table)
        {
            LAST_NO = Next(table, _LnkColumn, LNK_COLUMN_VALUE ?? "");
            DT_NO = Next(table, "", "").ToString("D8");
        }

        private int Next(string table, string column, string value)
        {
            var args = new Dictionary<string, object> { { "@prefix", PREFIX_CODE }, { "@table", table }, { "@column", column }, { "@value", value } };
            Trans.Execute("INSERT INTO ZZHDKEY (PREFIX_CODE, TABLE_NAME, LNK_COLUMN, LNK_VALUE, LAST_NO) VALUES (@prefix, @table, @column, @value, 1)"
                + " ON CONFLICT (PREFIX_CODE, TABLE_NAME, LNK_COLUMN, LNK_VALUE) DO UPDATE SET LAST_NO = LAST_NO + 1", args);
            return VContexts.Load(Trans, "SELECT LAST_NO FROM ZZHDKEY WHERE PREFIX_CODE = @prefix AND TABLE_NAME = @table AND LNK_COLUMN = @column AND LNK_VALUE = @value", args)[0].getInteger("LAST_NO");
        }
    }
}
