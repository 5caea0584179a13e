/*
 * Runs each job of the UID02807BM model and checks two things: the line the job returns, and the
 * MORDTLM rows left behind. Run opens a writeable StreamContext and builds the model for a user
 * through TestDb.Model. It commits only when asked and always closes the context, so the later
 * Count, a separate scalar query, sees only committed work. Retrieve wraps the navigation event in
 * Run. Errors flattens a line's exceptions into "Name:Logistic" pairs. xUnit builds one instance
 * per Fact, so each test gets the db that TestDb.Create returns for it and seeds its own lines
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02807B.Tests
{
    /// <summary>The jobs of UID02807BM on a fresh database, each run in a writeable context as the screen runs it.</summary>
    public class ModelTests
    {
        private readonly string db = TestDb.Create();

        /// <summary>
        /// The job runs inside try, so a thrown LogisticException skips Commit but still reaches
        /// Close. AddNewKeepsNothingWhenRefused relies on this when it finds no rows afterwards.
        /// Passing commit: false lets a test show that work closed without Commit is not kept.
        /// </summary>
        private T Run<T>(Func<UID02807BM, T> job, string user = "DEMO", bool commit = true)
        {
            var trans = new StreamContext(db) { Writeable = true };
            try
            {
                T result = job(TestDb.Model(trans, user));
                if (commit) trans.Commit();
                return result;
            }
            finally
            {
                trans.Close();
            }
        }

        /// <summary>
        /// MO_DT is the current line that NEXT, PREV, PICKUP and ACTIVETAB move from, and the event
        /// name goes in UDEF_CODE. For example, Retrieve("NEXT", "MO-1", "00000001") asks for the
        /// line after 00000001 within order MO-1.
        /// </summary>
        private UID02807BE Retrieve(string code, string order, string line = "", string user = "DEMO")
        {
            return Run(m => m.Retrieves(new XEventArgs { UDEF_CODE = code }, new UID02807BE { MO_NO = order, MO_DT = line }), user);
        }

        private static string Errors(UID02807BE line)
        {
            // Distinct keeps one copy of a repeated "Name:Logistic" pair. The pairs stay in the
            // order the exceptions were added, and the assertions compare that order exactly.
            return string.Join(",", line.Exceptions.Select(e => e.Name + ":" + e.Logistic).Distinct());
        }

        private string Count(string where = "1")
        {
            // The where text goes into the SQL as given. The default "1" is always true, so
            // Count() counts every line.
            return TestDb.Scalar(db, "SELECT COUNT(*) FROM MORDTLM WHERE " + where);
        }

        [Fact]
        public void VerifyReportsEachMissingOrUnknownField()
        {
            // These values are ones Verify is expected not to find. The empty line misses all five
            // required fields, and this filled line gets DataNotFd on MO_NO, CTR_CODE and ITEM_NO
            // instead.
            var unknown = new UID02807BE { MO_NO = "MO-9", CTR_CODE = "WC9", ITEM_NO = "Z", MO_REQ_QTY = 1,
                MO_START_DATE = DateTime.Today, MO_REQ_DATE = DateTime.Today };
            var lines = Run(m => m.Verify(new List<UID02807BE> { new UID02807BE(), unknown, TestDb.Line("MO-1", "A") }));

            Assert.Equal("CTR_CODE:DataMiss,ITEM_NO:DataMiss,MO_REQ_QTY:DataMiss,MO_START_DATE:DataMiss,MO_REQ_DATE:DataMiss", Errors(lines[0]));
            Assert.Equal("MO_NO:DataNotFd,CTR_CODE:DataNotFd,ITEM_NO:DataNotFd", Errors(lines[1]));
            Assert.Empty(lines[2].Exceptions);
        }

        [Fact]
        public void DefaultTakesConfiguredValuesAndTheHeadersCompany()
        {
            // ZZDEFAULT rows are keyed by screen and column, and Default is expected to copy them
            // into the line as typed values: '3' becomes 3m and '2026-12-31' a DateTime. ITEM_NO,
            // set by the caller, stays B, and COMP_CODE is C2 for order MO-2, while MO-1 lines
            // show C1 in the other tests.
            TestDb.Exec(db, "INSERT INTO ZZDEFAULT VALUES ('UID02807B', 'MO_REQ_QTY', '3'), ('UID02807B', 'CTR_CODE', 'WC1'), ('UID02807B', 'MO_REQ_DATE', '2026-12-31')");
            UID02807BE line = Run(m => m.Default(new UID02807BE { MO_NO = "MO-2", ITEM_NO = "B" }));

            Assert.Equal(3m, line.MO_REQ_QTY);
            Assert.Equal("WC1", line.CTR_CODE);
            Assert.Equal(new DateTime(2026, 12, 31), line.MO_REQ_DATE);
            Assert.Equal("B", line.ITEM_NO);
            Assert.Equal("C2", line.COMP_CODE);
        }

        [Fact]
        public void RetrievesPageWithinTheOrderInTheSetOrder()
        {
            // MO_DT is drawn across all orders in insert order. MO-1 gets 00000001 and 00000003,
            // and MO-2 gets 00000002 in between.
            TestDb.Add(db, "MO-1", "A");
            TestDb.Add(db, "MO-2", "B");
            TestDb.Add(db, "MO-1", "B");

            UID02807BE first = Retrieve("FIRST", "MO-1");
            Assert.Equal("00000001", first.MO_DT);
            Assert.Equal("Verified", first.DATA_STATUS_CODE);
            Assert.Equal("Bolt|PCS|C1|DEMO", first.ITEM_NAME01 + "|" + first.UOM_CODE + "|" + first.COMP_CODE + "|" + first.UZADD_USER);
            Assert.NotEqual("", first.UZADD_DATE);
            // NEXT and PREV skip 00000002, which belongs to MO-2, so navigation stays inside the
            // order. Past either end the line carries DataEOF or DataBOF on MO_DT.
            Assert.Equal("00000003", Retrieve("NEXT", "MO-1", "00000001").MO_DT);
            Assert.Equal("MO_DT:DataEOF", Errors(Retrieve("NEXT", "MO-1", "00000003")));
            Assert.Equal("MO_DT:DataBOF", Errors(Retrieve("PREV", "MO-1", "00000001")));
            Assert.Equal("00000001", Retrieve("PREV", "MO-1", "00000003").MO_DT);
            Assert.Equal("00000003", Retrieve("LAST", "MO-1").MO_DT);
            // An order with no lines gives DataBlank rather than EOF. PICKUP is called with an
            // empty order yet still finds 00000002, and CANCEL with no line lands on the first
            // line of MO-1.
            Assert.Equal("MO_DT:DataBlank", Errors(Retrieve("FIRST", "MO-9")));
            Assert.Equal("00000002", Retrieve("PICKUP", "", "00000002").MO_DT);
            Assert.Equal("00000003", Retrieve("ACTIVETAB", "MO-1", "00000003").MO_DT);
            Assert.Equal("00000001", Retrieve("CANCEL", "MO-1").MO_DT);

            // Setting ZZOrderByAsc to NO reverses the order. FIRST becomes 00000003, NEXT from it
            // goes to 00000001, and PREV from 00000003 now hits the beginning.
            TestDb.Exec(db, "INSERT INTO ZZSETTING VALUES ('', 'ZZOrderByAsc', 'NO')");
            Assert.Equal("00000003", Retrieve("FIRST", "MO-1").MO_DT);
            Assert.Equal("00000001", Retrieve("NEXT", "MO-1", "00000003").MO_DT);
            Assert.Equal("MO_DT:DataBOF", Errors(Retrieve("PREV", "MO-1", "00000003")));
        }

        [Fact]
        public void LookupMatchesOneColumnOrAnyColumnOfTheList()
        {
            TestDb.Add(db, "MO-1", "A");
            TestDb.Add(db, "MO-1", "B");
            Func<string, string, string> lookup = (columns, text) =>
            {
                var args = new XEventArgs { UDEF_CODE = "LOOKUP" };
                args.Data["LOOKUP_COLUMN_NAME"] = columns;
                args.Data["LOOKUP_DATA"] = text;
                UID02807BE line = Run(m => m.Retrieves(args, new UID02807BE { MO_NO = "MO-1" }));
                return line.DATA_STATUS_CODE == "Verified" ? line.MO_DT : "none";
            };

            Assert.Equal("00000002", lookup("MORDTLM.ITEM_NO", "B"));
            Assert.Equal("none", lookup("MORDTLM.ITEM_NO", "MO-1"));
            Assert.Equal("00000002", lookup(";MORDTLM.MO_NO;MORDTLM.ITEM_NO", "B"));
            Assert.Equal("00000001", lookup(";MORDTLM.MO_NO;MORDTLM.ITEM_NO", "MO-1"));
        }

        [Fact]
        public void AddNewDrawsSerialsPerOrderAndStampsTheLine()
        {
            // The user and the order, work-centre and item rows all get security code S2 before
            // any line is added. The third line is then expected to carry S2 both in
            // USECURITY_CODE2 and in its stored ZSECURITY_CODE2.
            TestDb.Exec(db, "UPDATE ZZUSER SET SECURITY_CODE2 = 'S2'; UPDATE MORHDTM SET ZSECURITY_CODE2 = 'S2'; UPDATE CENTERM SET ZSECURITY_CODE2 = 'S2'; UPDATE PARTBLM SET ZSECURITY_CODE2 = 'S2'");
            UID02807BE first = TestDb.Add(db, "MO-1", "A");
            UID02807BE other = TestDb.Add(db, "MO-2", "A");
            UID02807BE second = TestDb.Add(db, "MO-1", "B");

            // SERIAL_NO counts per order: MO-1 gets 1 then 2, and MO-2 has its own 1. MO_DT counts
            // across all orders, giving 1, 2, 3.
            Assert.Equal("1 1 2", first.SERIAL_NO + " " + other.SERIAL_NO + " " + second.SERIAL_NO);
            Assert.Equal("00000001 00000002 00000003", first.MO_DT + " " + other.MO_DT + " " + second.MO_DT);
            Assert.Equal("Nut|C1|S2|DEMO", second.ITEM_NAME01 + "|" + second.COMP_CODE + "|" + second.USECURITY_CODE2 + "|" + second.UZADD_USER);
            // MO_REQ_QTY = 5 is the quantity of the line that TestDb.Add stores. ZSECURITY_RIGHT
            // 50 is the value every added line is checked for in these tests.
            Assert.Equal("1", Count("MO_DT = '00000003' AND SERIAL_NO = 2 AND ZADD_USER = 'DEMO' AND ZSECURITY_CODE2 = 'S2' AND ZSECURITY_RIGHT = 50 AND MO_REQ_QTY = 5"));
        }

        [Fact]
        public void AddNewKeepsNothingWhenRefused()
        {
            UID02807BE late = TestDb.Line("MO-1", "A");
            // A start date one day after the required date makes AddNew throw REQ_DATELessThan.
            // Because Run skips Commit on the throw, neither a MORDTLM row nor a ZZHDKEY row
            // remains.
            late.MO_START_DATE = late.MO_REQ_DATE.AddDays(1);
            var error = Assert.Throws<LogisticException>(() => Run(m => m.AddNew(late)));
            Assert.Equal("REQ_DATELessThan", error.Logistic);
            Assert.Equal("0 0", Count() + " " + TestDb.Scalar(db, "SELECT COUNT(*) FROM ZZHDKEY"));

            // With no ZZHDKEY row kept, the next draw is 00000001 again, which this bare MO-2 row
            // already holds. The collision comes back as DataExist on MO_DT rather than as a
            // throw.
            TestDb.Exec(db, "INSERT INTO MORDTLM (MO_NO, MO_DT) VALUES ('MO-2', '00000001')");
            Assert.Equal("MO_DT:DataExist", Errors(Run(m => m.AddNew(TestDb.Line("MO-1", "A")))));
            // A quantity of 0 counts as missing. The count stays at the one row inserted above.
            Assert.Equal("MO_REQ_QTY:DataMiss", Errors(Run(m => m.AddNew(TestDb.Line("MO-1", "A", 0)))));
            Assert.Equal("1", Count());
        }

        [Fact]
        public void UpdateRewritesTheLineAndKeepsItsOrigin()
        {
            TestDb.Add(db, "MO-1", "A");
            // EDITOR holds only the UPDATE right. The change keeps MO_DT 00000001 but switches the
            // item to B and the quantity to 9. Update is expected to keep SERIAL_NO, ZADD_USER and
            // ZSECURITY_RIGHT from the stored row, set ZCHG_USER and ZCHG_DATE, and refresh
            // ITEM_NAME01 from the new item.
            TestDb.User(db, "EDITOR", "UPDATE");
            UID02807BE change = TestDb.Line("MO-1", "B", 9);
            change.MO_DT = "00000001";
            change.MO_DT_RMKS = "urgent";
            UID02807BE line = Run(m => m.Update(change), "EDITOR");

            Assert.Equal("", Errors(line));
            Assert.Equal("DEMO|EDITOR|Nut", line.UZADD_USER + "|" + line.UZCHG_USER + "|" + line.ITEM_NAME01);
            Assert.Equal("1", Count("ITEM_NO = 'B' AND MO_REQ_QTY = 9 AND MO_DT_RMKS = 'urgent' AND SERIAL_NO = 1 AND ZADD_USER = 'DEMO' AND ZCHG_USER = 'EDITOR' AND ZCHG_DATE IS NOT NULL AND ZSECURITY_RIGHT = 50"));
            // A line without MO_DT gives DataMiss, and an MO_DT that does not exist gives
            // DataNotFd.
            Assert.Equal("MO_DT:DataMiss", Errors(Run(m => m.Update(TestDb.Line("MO-1", "B")))));
            change.MO_DT = "00000009";
            Assert.Equal("MO_DT:DataNotFd", Errors(Run(m => m.Update(change))));
        }

        [Fact]
        public void DeleteRemovesTheLineOnCommitOnly()
        {
            TestDb.Add(db, "MO-1", "A");
            // This Delete is never committed, so Close drops it and the row still counts. The
            // committed Delete then removes the row, and a third Delete finds nothing.
            Run(m => m.Delete(new UID02807BE { MO_DT = "00000001" }), commit: false);
            Assert.Equal("1", Count());
            Assert.Equal("", Errors(Run(m => m.Delete(new UID02807BE { MO_DT = "00000001" }))));
            Assert.Equal("0", Count());
            Assert.Equal("MO_DT:DataNotFd", Errors(Run(m => m.Delete(new UID02807BE { MO_DT = "00000001" }))));
        }

        [Fact]
        public void SearchReturnsTheQueryRowsWithTheirKeys()
        {
            // Twelve lines are added, the first for MO-2, so MO-1's eleven lines start at
            // 00000002. T1 and V1 name the column and value to filter on.
            for (int i = 0; i < 12; i++) TestDb.Add(db, i == 0 ? "MO-2" : "MO-1", "A");
            var args = new XEventArgs { Top = 20 };
            args.Data["T1"] = "MORDTLM.MO_NO";
            args.Data["V1"] = "MO-1";
            Wxf rows = Run(m => m.Search(args, new UID02807BE())).Wxf;

            // Top 20 exceeds the 11 matching rows, so all of them come back. PK_DATA holds the row
            // key as Base64 pieces that Spliter reads back with the same separators.
            Assert.Equal(11, rows.Count);
            Assert.Equal("MO-1|00000002|Bolt", rows[0, "MO_NO"] + "|" + rows[0, "MO_DT"] + "|" + rows[0, "ITEM_NAME01"]);
            var key = new Spliter((string)rows[0, "PK_DATA"]) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
            key.Split();
            Assert.Equal("00000002", key["MO_DT"]);

            // With the filter cleared all 12 lines match, yet Top 2 gives 3 rows, so Search is
            // expected to return one row more than Top here.
            args.Top = 2;
            args.Data["T1"] = "";
            Assert.Equal(3, Run(m => m.Search(args, new UID02807BE())).Wxf.Count);
        }

        [Fact]
        public void UserDefineReturnsTheLineUnchanged()
        {
            var line = TestDb.Line("MO-1", "A");
            // Assert.Same checks that the very instance passed in comes back, with no exceptions
            // added to it.
            Assert.Same(line, Run(m => m.UserDefine(new XEventArgs(), line)));
            Assert.Empty(line.Exceptions);
        }

        [Fact]
        public void EachJobNeedsItsRight()
        {
            TestDb.Add(db, "MO-1", "A");
            // NONE has no rights. Each job reports the missing right as an exception named after
            // the screen code UID02807B instead of throwing. The final count shows line A is still
            // there with item A: neither updated to B nor deleted.
            TestDb.User(db, "NONE", "");
            Func<UID02807BE> line = () => { var l = TestDb.Line("MO-1", "B"); l.MO_DT = "00000001"; return l; };

            Assert.Equal("UID02807B:NotAccessRight", Errors(Retrieve("FIRST", "MO-1", "", "NONE")));
            Assert.Equal("UID02807B:NotAccessRight", Errors(Run(m => m.Search(new XEventArgs(), new UID02807BE()), "NONE")));
            Assert.Equal("UID02807B:NotAddnewRight", Errors(Run(m => m.AddNew(TestDb.Line("MO-1", "B")), "NONE")));
            Assert.Equal("UID02807B:NotUpdateRight", Errors(Run(m => m.Update(line()), "NONE")));
            Assert.Equal("UID02807B:NotDeleteRight", Errors(Run(m => m.Delete(line()), "NONE")));
            Assert.Equal("1", Count("ITEM_NO = 'A'"));
        }

        [Fact]
        public void DataPermissionHidesLinesOfOtherCodesOrHigherRight()
        {
            TestDb.Add(db, "MO-1", "A");
            // LOW has the rights but a right of 10, while the stored line has ZSECURITY_RIGHT 50.
            // The line is hidden from LOW: reads give DataBlank, and Update and Delete give
            // DataNotFd. CODED has X as the first of six code values, and the seeded rows don't
            // carry X. So CODED neither sees the line nor finds the order, centre and item keys
            // when adding.
            TestDb.User(db, "LOW", "ACCESS,UPDATE,DELETE", right: 10);
            TestDb.User(db, "CODED", "ACCESS,ADDNEW", "'X', '', '', '', '', ''");
            var line = TestDb.Line("MO-1", "B");
            line.MO_DT = "00000001";

            Assert.Equal("MO_DT:DataBlank", Errors(Retrieve("FIRST", "MO-1", "", "LOW")));
            Assert.Equal("MO_DT:DataNotFd", Errors(Run(m => m.Update(line), "LOW")));
            Assert.Equal("MO_DT:DataNotFd", Errors(Run(m => m.Delete(new UID02807BE { MO_DT = "00000001" }), "LOW")));
            Assert.Equal("MO_DT:DataBlank", Errors(Retrieve("FIRST", "MO-1", "", "CODED")));
            Assert.Equal("MO_NO:DataNotFd,CTR_CODE:DataNotFd,ITEM_NO:DataNotFd", Errors(Run(m => m.AddNew(TestDb.Line("MO-1", "A")), "CODED")));
            Assert.Equal("1", Count("ITEM_NO = 'A'"));
        }

        [Fact]
        public void ContextsHoldTheirWorkUntilCommitAndReadersHoldNoLock()
        {
            // This context is never made writeable, yet it reads.
            var reader = new StreamContext(db);
            Assert.Equal("MO_DT:DataBlank", Errors(TestDb.Model(reader).Retrieves(new XEventArgs { UDEF_CODE = "FIRST" }, new UID02807BE { MO_NO = "MO-1" })));

            var writer = new StreamContext(db) { Writeable = true };
            UID02807BM model = TestDb.Model(writer);
            // Only the first AddNew is committed. Count reads one row while the second line is
            // still pending and again after Close, so Close drops the uncommitted line. The last
            // block shows RollBack drops it as well.
            model.AddNew(TestDb.Line("MO-1", "A"));
            writer.Commit();
            model.AddNew(TestDb.Line("MO-1", "B"));
            Assert.Equal("1", Count());
            writer.Close();
            Assert.Equal("1", Count());

            writer = new StreamContext(db) { Writeable = true };
            TestDb.Model(writer).AddNew(TestDb.Line("MO-1", "B"));
            writer.RollBack();
            writer.Close();
            Assert.Equal("1", Count());
        }
    }
}
