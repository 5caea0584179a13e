// Stand-in for the framework's data layer (Dot.StreamObject), written for this screen: only the members
// that the screen calls, working on a SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx)
            : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    public class EntityObject
    {
        /// <summary>True once the row was loaded from or saved to the database.</summary>
        public bool Verified { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        private string _Name;
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        /// <summary>The field's name in a query result; the column name unless given.</summary>
        public string Name
        {
            get { return _Name ?? ColumnName; }
            set { _Name = value; }
        }
    }

    /// <summary>
    /// One database. A writeable context holds one connection and transaction from its first statement
    /// until Commit, RollBack or Close, and begins a new one after Commit; any other context opens a
    /// connection for each statement, so it never holds the database.
    /// </summary>
    public class StreamContext
    {
        private static readonly Regex Identifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");
        private readonly string _DbName;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        /// <summary>Values that queries built on this context (ZZQLite) refer to by name.</summary>
        internal readonly Dictionary<string, object> Bindings = new Dictionary<string, object>();

        public StreamContext(string dbName)
        {
            _DbName = dbName;
        }

        public bool Writeable { get; set; }

        public void Commit()
        {
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            if (_Connection != null) _Connection.Close();
            _Connection = null;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            var args = new Dictionary<string, object>();
            string sql = "SELECT * FROM " + TableOf(criteria.EntityType) + criteria.ToSql(args);
            var names = new List<string>();
            return Query(sql, args, 0, names).Select(row => Fill(criteria.EntityType, names, row)).ToList();
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return RetrieveEntitys(criteria).FirstOrDefault();
        }

        /// <summary>Fills the entity from the row with its key, and sets Verified when there is one.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            var args = new Dictionary<string, object>();
            string table = TableOf(entity.GetType());
            var names = new List<string>();
            var rows = Query("SELECT * FROM " + table + " WHERE " + KeyClause(entity, args), args, 1, names);
            entity.Verified = rows.Count > 0;
            if (entity.Verified) Copy(entity, names, rows[0]);
        }

        /// <summary>Inserts a new row, or updates the loaded one by its key.</summary>
        public void SaveChanges(EntityObject entity)
        {
            var args = new Dictionary<string, object>();
            var columns = Mappings(entity.GetType()).ToList();
            foreach (var m in columns) args["@" + m.Value.ColumnName] = m.Key.GetValue(entity, null);
            string table = TableOf(entity.GetType());
            if (entity.Verified)
            {
                var keyArgs = new Dictionary<string, object>();
                Execute("UPDATE " + table + " SET " + string.Join(", ", columns.Select(m => m.Value.ColumnName + " = @" + m.Value.ColumnName))
                    + " WHERE " + KeyClause(entity, keyArgs), args.Concat(keyArgs).ToDictionary(a => a.Key, a => a.Value));
            }
            else
            {
                Execute("INSERT INTO " + table + " (" + string.Join(", ", columns.Select(m => m.Value.ColumnName)) + ") VALUES ("
                    + string.Join(", ", columns.Select(m => "@" + m.Value.ColumnName)) + ")", args);
            }
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            var args = new Dictionary<string, object>();
            Execute("DELETE FROM " + TableOf(entity.GetType()) + " WHERE " + KeyClause(entity, args), args);
            entity.Verified = false;
        }

        /// <summary>The key columns of a table, as its schema declares them.</summary>
        internal List<string> KeyColumns(string table)
        {
            var names = new List<string>();
            return Query("PRAGMA table_info(" + Column(table) + ")", new Dictionary<string, object>(), 0, names)
                .Where(row => Convert.ToInt32(row[names.IndexOf("pk")]) > 0)
                .Select(row => (string)row[names.IndexOf("name")]).ToList();
        }

        internal List<object[]> Query(string sql, IDictionary<string, object> args, int top, List<string> names)
        {
            return Run(sql, args, command =>
            {
                var rows = new List<object[]>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++) names.Add(reader.GetName(i));
                    while ((top <= 0 || rows.Count < top) && reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        internal int Execute(string sql, IDictionary<string, object> args)
        {
            return Run(sql, args, command => command.ExecuteNonQuery());
        }

        /// <summary>A column or table name as given, refused unless it is a plain (table.)name.</summary>
        internal static string Column(string name)
        {
            if (!Identifier.IsMatch(name)) throw new ArgumentException("Not a column name: " + name);
            return name;
        }

        /// <summary>A search match: the column contains the text.</summary>
        internal static string Like(string column, string text, IDictionary<string, object> args)
        {
            string name = "@p" + args.Count;
            args[name] = "%" + text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
            return Column(column) + " LIKE " + name + " ESCAPE '\\'";
        }

        internal static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull) return type == typeof(string) ? "" : Activator.CreateInstance(type);
            if (type == typeof(DateTime))
                return value is DateTime ? value : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static object ToDb(object value)
        {
            if (value is DateTime)
                return (DateTime)value == default(DateTime) ? (object)DBNull.Value : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            return value ?? DBNull.Value;
        }

        private T Run<T>(string sql, IDictionary<string, object> args, Func<SqliteCommand, T> work)
        {
            SqliteConnection connection = _Connection;
            if (connection == null)
            {
                connection = new SqliteConnection("Data Source=" + _DbName + ";FailIfMissing=True;Default Timeout=30");
                connection.Open();
                if (Writeable) _Connection = connection;
            }
            try
            {
                if (Writeable && _Transaction == null) _Transaction = connection.BeginTransaction();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = _Transaction;
                    foreach (var arg in args.Where(a => Regex.IsMatch(sql, Regex.Escape(a.Key) + @"\b")))
                        command.Parameters.Add(new SqliteParameter(arg.Key, ToDb(arg.Value)));
                    return work(command);
                }
            }
            finally
            {
                if (connection != _Connection) connection.Close();
            }
        }

        internal static IEnumerable<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties())
                foreach (AttributeMapping mapping in property.GetCustomAttributes(typeof(AttributeMapping), true))
                    yield return new KeyValuePair<PropertyInfo, AttributeMapping>(property, mapping);
        }

        private static string TableOf(Type type)
        {
            return Column(Mappings(type).First().Value.TableName);
        }

        private string KeyClause(EntityObject entity, IDictionary<string, object> args)
        {
            var keys = KeyColumns(TableOf(entity.GetType()));
            return string.Join(" AND ", Mappings(entity.GetType()).Where(m => keys.Contains(m.Value.ColumnName)).Select(m =>
            {
                string name = "@k" + args.Count;
                args[name] = m.Key.GetValue(entity, null);
                return m.Value.ColumnName + " = " + name;
            }));
        }

        private static EntityObject Fill(Type type, List<string> names, object[] row)
        {
            var entity = (EntityObject)Activator.CreateInstance(type);
            Copy(entity, names, row);
            entity.Verified = true;
            return entity;
        }

        private static void Copy(EntityObject entity, List<string> names, object[] row)
        {
            foreach (var m in Mappings(entity.GetType()))
            {
                int i = names.IndexOf(m.Value.ColumnName);
                if (i >= 0) m.Key.SetValue(entity, FromDb(row[i], m.Key.PropertyType), null);
            }
        }
    }

    public class CriteriaRetrieve
    {
        private readonly List<Condition> _Conditions = new List<Condition>();
        private readonly List<string> _OrderBy = new List<string>();

        public CriteriaRetrieve(Type entityType)
        {
            EntityType = entityType;
        }

        internal Type EntityType { get; private set; }

        /// <summary>The most rows to read; 0 reads all.</summary>
        public int Top { get; set; }

        public Condition NewCondition()
        {
            var condition = new Condition();
            _Conditions.Add(condition);
            return condition;
        }

        public void OrderBy(string column, bool ascending)
        {
            _OrderBy.Add(StreamContext.Column(column) + (ascending ? " ASC" : " DESC"));
        }

        internal string ToSql(IDictionary<string, object> args)
        {
            string where = string.Join(" AND ", _Conditions.Select(c => c.ToSql(args)).Where(s => s != ""));
            return (where == "" ? "" : " WHERE " + where)
                + (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// Terms that all must hold, and a group of sub-conditions of which one must hold.
    /// </summary>
    public class Condition
    {
        private readonly List<Func<IDictionary<string, object>, string>> _Terms = new List<Func<IDictionary<string, object>, string>>();
        private readonly List<Condition> _Group = new List<Condition>();

        public void Equals(string column, object value)
        {
            Compare(column, "=", value);
        }

        public void GreaterThan(string column, object value)
        {
            Compare(column, ">", value);
        }

        public void LessThan(string column, object value)
        {
            Compare(column, "<", value);
        }

        /// <summary>A search match on the column; an empty column adds nothing.</summary>
        public void Expression(string column, string text)
        {
            if (column == "") return;
            StreamContext.Column(column);
            _Terms.Add(args => StreamContext.Like(column, text, args));
        }

        public Condition NewCondition()
        {
            var condition = new Condition();
            _Group.Add(condition);
            return condition;
        }

        internal string ToSql(IDictionary<string, object> args)
        {
            var parts = _Terms.Select(term => term(args)).ToList();
            var group = _Group.Select(c => c.ToSql(args)).Where(s => s != "").ToList();
            if (group.Count > 0) parts.Add(string.Join(" OR ", group));
            return string.Join(" AND ", parts.Select(p => "(" + p + ")"));
        }

        private void Compare(string column, string op, object value)
        {
            StreamContext.Column(column);
            _Terms.Add(args =>
            {
                string name = "@p" + args.Count;
                args[name] = value;
                return column + " " + op + " " + name;
            });
        }
    }

    /// <summary>Reads the rows of a statement at once, at most Top of them (0 reads all).</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position;

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public string CommandText { get; set; }
        public int Top { get; set; }

        public void Open()
        {
            _Rows = _Trans.Query(CommandText, _Trans.Bindings, Top, new List<string>());
            _Position = 0;
        }

        public bool EOF
        {
            get { return _Position >= _Rows.Count; }
        }

        public object this[int column]
        {
            get { return _Rows[_Position][column]; }
        }

        public void MoveNext()
        {
            _Position++;
        }

        public void Close()
        {
            _Rows = new List<object[]>();
        }
    }
}
