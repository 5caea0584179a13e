/*
 * Builds throwaway SQLite databases for tests and drives the UID02807B model against them. Create
 * runs two SQL scripts from the base directory plus seed rows, then returns the path that every
 * other helper takes. User adds sign-on and rights rows. Exec and Scalar open a fresh connection
 * per call. Add opens a writeable StreamContext, builds a model through Model and a line through
 * Line, commits, and closes the context even when AddNew throws.
 */
using System;
using System.IO;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;

namespace UID02807B.Tests
{
    /// <summary>A fresh database from the project's SQL, with two orders, a work centre and two items.</summary>
    static class TestDb
    {
        public static string Create(string path = null)
        {
            // A null path gets a new GUID file name in the temp folder, so tests never share a
            // database.
            path = path ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // Clearing the file first means a given path starts from an empty database instead of
            // keeping earlier rows.
            File.Delete(path);
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The framework script comes before the screen's script, and both come before the seed
            // rows, all in one command.
            Exec(path, File.ReadAllText(Path.Combine(folder, "framework.sql")) + File.ReadAllText(Path.Combine(folder, "UID02807B.sql"))
                + "INSERT INTO MORHDTM (MO_NO, COMP_CODE) VALUES ('MO-1', 'C1'), ('MO-2', 'C2');"
                + "INSERT INTO CENTERM (CTR_CODE) VALUES ('WC1');"
                + "INSERT INTO PARTBLM (ITEM_NO, ITEM_NAME01, UOM_CODE) VALUES ('A', 'Bolt', 'PCS'), ('B', 'Nut', 'PCS');");
            return path;
        }

        /// <summary>Adds a signed-on user holding the rights given, with right 50 unless said.</summary>
        public static void User(string path, string user, string rights, string codes = "'', '', '', '', '', ''", int right = 50)
        {
            // The codes argument is spliced in as a comma-separated SQL value list between the
            // user id and the right.
            Exec(path, "INSERT INTO ZZLIVE VALUES ('" + user + "', '" + user + "', 'EN'); INSERT INTO ZZUSER VALUES ('" + user + "', " + codes + ", " + right + ");");
            // Empty entries are dropped, so "" grants no rights and "X,,Y" grants two.
            foreach (string code in rights.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                Exec(path, "INSERT INTO ZZRIGHT VALUES ('" + user + "', 'UID02807B', '" + code + "');");
        }

        public static void Exec(string path, string sql)
        {
            // Each call uses its own connection, so its changes are visible to later connections
            // on the same path.
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        public static string Scalar(string path, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // A NULL or missing result comes back as an empty string.
                    return Convert.ToString(command.ExecuteScalar());
                }
            }
        }

        public static UID02807BM Model(StreamContext trans, string user = "DEMO")
        {
            var model = new UID02807BM { Trans = trans, ZZLOGON_ID = user, ZZLiveBlock = user };
            model.Initialize();
            return model;
        }

        public static UID02807BE Line(string order, string item, decimal quantity = 5)
        {
            // WC1 matches the only work centre Create seeds.
            return new UID02807BE { MO_NO = order, CTR_CODE = "WC1", ITEM_NO = item, MO_REQ_QTY = quantity,
                MO_START_DATE = new DateTime(2026, 12, 15), MO_REQ_DATE = new DateTime(2026, 12, 20) };
        }

        /// <summary>Adds a line through the model and commits it, as the screen's save does.</summary>
        public static UID02807BE Add(string path, string order, string item, decimal quantity = 5)
        {
            var trans = new StreamContext(path) { Writeable = true };
            try
            {
                UID02807BE line = Model(trans).AddNew(Line(order, item, quantity));
                // A throwing AddNew skips Commit, and only Close runs.
                trans.Commit();
                return line;
            }
            finally
            {
                trans.Close();
            }
        }
    }
}
