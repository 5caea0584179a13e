// Stand-in for the framework's helpers (Ixlelin.Framework.Util), written for this screen: only the
// members that the screen calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    /// <summary>Conversions between the form's text and the entity's values, in one invariant format.</summary>
    public class XConvert
    {
        private const string DateFormat = "yyyy-MM-dd";
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public string ToString(string value)
        {
            return value ?? "";
        }

        public string ToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public string ToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The date as the form shows it; an unset date gives "".</summary>
        public string ToString(DateTime value)
        {
            return value == default(DateTime) ? "" : value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == default(DateTime) ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public int ToInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public decimal ToDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>Bad or empty text gives an unset date.</summary>
        public DateTime ToDateTime(string text)
        {
            DateTime value;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : default(DateTime);
        }
    }

    public class Util
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty(decimal value)
        {
            return value == 0;
        }

        public static bool IsNullOrEmpty(DateTime value)
        {
            return value == default(DateTime);
        }
    }

    /// <summary>Writes to the standard error, which the web server keeps in its log.</summary>
    public class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string text)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + ": " + text);
        }

        public static void Error(string file, string text)
        {
            Console.Error.WriteLine("ERROR " + file + ": " + text);
        }

        public static void Error(string file, Exception e)
        {
            Error(file, e.ToString());
        }
    }

    /// <summary>Reads "name=value" pairs joined by Separator, each one Base64-encoded when DecodeBase64.</summary>
    public class Spliter
    {
        private readonly string _Text;
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string piece in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
                int at = pair.IndexOf(Separatorb);
                if (at > 0) _Values[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
        }

        public string this[string name]
        {
            get { string value; return _Values.TryGetValue(name, out value) ? value : ""; }
        }
    }

    /// <summary>One row of named values; a missing name reads as "", 0 or false.</summary>
    public class VContexts
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string getValue(string name)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : "";
        }

        public int getInteger(string name)
        {
            int value;
            return int.TryParse(getValue(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public bool getBoolean(string name)
        {
            string value = getValue(name).ToUpperInvariant();
            return value == "YES" || value == "Y" || value == "TRUE" || value == "1";
        }

        /// <summary>The rows of a statement, one VContexts a row.</summary>
        internal static List<VContexts> Load(StreamContext trans, string sql, IDictionary<string, object> args)
        {
            var names = new List<string>();
            var rows = new List<VContexts>();
            foreach (object[] row in trans.Query(sql, args, 0, names))
            {
                var context = new VContexts();
                for (int i = 0; i < names.Count; i++) context.Values[names[i]] = (string)StreamContext.FromDb(row[i], typeof(string));
                rows.Add(context);
            }
            return rows;
        }
    }
}
