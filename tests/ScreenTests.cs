/*
 * Drives the UID02807BUI page as an IHttpHandler through a hand-built HttpContext and checks the
 * HTML it writes. Page carries every value, posted fields included, in the query string. Post
 * builds that query as the page's buttons would, and Box, Messages and Key pull form values, error
 * texts and row keys out of the output. Calls under one ZZLiveBlock build on each other: the order
 * opened with UID02807A.XMO_NO is still shown by later requests that name no order.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02807B.Tests
{
    /// <summary>The screen's jobs through UID02807BUI, called with an HttpContext as the host calls it.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// The test seeds and counts the database created under the name ZZGeneral.DbName()
        /// returns, and this class passes the handler no context of its own.
        /// </summary>
        private readonly string db = TestDb.Create(ZZGeneral.DbName());

        private static string Page(string query)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("UID02807B.aspx", "http://127.0.0.1/UID02807B.aspx", query), new HttpResponse(output));
            // Current is set only around ProcessRequest and reset to null afterwards, so each call
            // starts without a current context.
            HttpContext.Current = context;
            ((IHttpHandler)new UID02807BUI()).ProcessRequest(context);
            HttpContext.Current = null;
            return output.ToString();
        }

        /// <summary>Posts an event as the page's buttons do: the event, the status to go to, the view's status.</summary>
        private static string Post(string liveBlock, string eventName, string status, string view, params string[] fields)
        {
            // Each field is "name=value", and only the part after the first '=' is URL-encoded. A
            // Base64 key that ends in '=', as ZZEventOpts carries for PICKUP, keeps its padding.
            return Page("ZZLiveBlock=" + liveBlock + "&IsPostBack=1&ZZEventArgs=" + eventName + "&ZZEventStatus=" + status + "&ZZVIEW_STATUS_CODE=" + view
                + string.Concat(fields.Select(f => "&" + f.Split('=')[0] + "=" + HttpUtility.UrlEncode(f.Substring(f.IndexOf('=') + 1)))));
        }

        private static string Box(string page, string name)
        {
            // Matches an input whose name is directly followed by its value attribute. Gives ""
            // when there is none.
            return Regex.Match(page, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string Messages(string page)
        {
            // Takes the text of each class="error" element up to its first '<', trims it and joins
            // the pieces with ','.
            return string.Join(",", Regex.Matches(page, "class=\"error\">([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value.Trim()));
        }

        private static string Key(string line)
        {
            // The key as the grid's PICKUP links carry it: a single Base64 piece for MO_DT, the
            // form Spliter reads with DecodeBase64.
            return ZZGeneral.Base64Encoder("MO_DT=" + line);
        }

        /// <summary>
        /// A line complete except for its quantity. Each test appends the quantity or line number
        /// it needs, and a SAVE without one fails on Quantity.
        /// </summary>
        private static readonly string[] Line = { "Txt_MORDTLM_MO_NO=MO-1", "Txt_MORDTLM_CTR_CODE=WC1", "Txt_MORDTLM_ITEM_NO=B",
            "Txt_MORDTLM_MO_START_DATE=2026-12-15", "Txt_MORDTLM_MO_REQ_DATE=2026-12-20" };

        [Fact]
        public void OpenShowsTheFormToolbarAndGridOfTheHeaderTabsOrder()
        {
            // Opening MO-1 shows its first line, MO_DT as a hidden input, and a grid with only
            // that order's rows, the current one marked. The captions check sorts by position,
            // where missing ones get -1 and are then dropped by Where. So every listed caption
            // must be present and in the listed order, or the lengths differ.
            TestDb.Add(db, "MO-1", "A");
            TestDb.Add(db, "MO-2", "B");
            string page = Page("ZZLiveBlock=DEMO&UID02807A.XMO_NO=MO-1");

            Assert.Equal("MO-1|00000001|A", Box(page, "Txt_MORDTLM_MO_NO") + "|" + Box(page, "Txt_MORDTLM_MO_DT") + "|" + Box(page, "Txt_MORDTLM_ITEM_NO"));
            Assert.Contains("<input type=\"hidden\" name=\"Txt_MORDTLM_MO_DT\"", page);
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", page);
            string[] captions = { "Order No.", "Line No.", "Work centre *", "Company", "Item *", "Quantity *", "Required date *", "Remarks", "Security code 1", "Added by" };
            Assert.Equal(captions, captions.OrderBy(c => page.IndexOf("<th>" + c + "</th>")).Where(c => page.Contains("<th>" + c + "</th>")));
            Assert.Equal("ADDNEW,UPDATE,DELETE,FIRST,PREV,NEXT,LAST", string.Join(",", Regex.Matches(page, "<button type=\"button\" name=\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value)));
            Assert.Contains("<tr class=\"current\"><td><a href=\"javascript:ZZEvent('PICKUP','VIEW','" + Key("00000001") + "')\">MO-1", page);
            Assert.DoesNotContain(Key("00000002"), page);
            Assert.Equal("", Messages(page));

            TestDb.User(db, "VIEWER", "ACCESS");
            // VIEWER, with only ACCESS, sees MO-2 but not the Security code 1 field. A bare DEMO
            // request afterwards still shows MO-1.
            page = Page("ZZLiveBlock=VIEWER&UID02807A.XMO_NO=MO-2");
            Assert.Equal("MO-2", Box(page, "Txt_MORDTLM_MO_NO"));
            Assert.DoesNotContain("Security code 1", page);
            Assert.Equal("MO-1", Box(Page("ZZLiveBlock=DEMO"), "Txt_MORDTLM_MO_NO"));
        }

        [Fact]
        public void SiteFieldsAndTheLookupColumnsFollowTheirSettings()
        {
            // ZZLOOKUP_ANY_COLUMN set to NO replaces the hidden any-column field with a select of
            // single columns, five options in all. ZZCDF rows add fields whose input type follows
            // CDF_TP_CODE: D date, L checkbox, N number, T text. ORDINAL sets the position: 104500
            // puts Due between Line No. and Work centre, and the small ordinals put Note ahead of
            // Order No.
            TestDb.Exec(db, "INSERT INTO ZZSETTING VALUES ('', 'ZZLOOKUP_ANY_COLUMN', 'NO');"
                + "INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02807B', 'D1', 'D', 'Due', 104500),"
                + "('UID02807B', 'L1', 'L', 'Rush', 1), ('UID02807B', 'N1', 'N', 'Weight', 2), ('UID02807B', 'T1', 'T', 'Note', 3)");
            string page = Page("ZZLiveBlock=DEMO");

            Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"MORDTLM.MO_NO\">Order No.</option>", page);
            Assert.Equal(5, Regex.Matches(page, "<option ").Count);
            Assert.Contains("<th>Due</th><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_D1\"", page);
            Assert.Contains("<th>Rush</th><td colspan=\"1\"><input type=\"checkbox\" name=\"Txt_CDF_L1\"", page);
            Assert.Contains("<th>Weight</th><td colspan=\"1\"><input type=\"number\" name=\"Txt_CDF_N1\"", page);
            Assert.Contains("<th>Note</th><td colspan=\"1\"><input type=\"text\" name=\"Txt_CDF_T1\"", page);
            Assert.True(page.IndexOf("<th>Line No.") < page.IndexOf("<th>Due") && page.IndexOf("<th>Due") < page.IndexOf("<th>Work centre"));
            Assert.True(page.IndexOf("<th>Note") < page.IndexOf("<th>Order No."));
        }

        [Fact]
        public void AddTwoLinesFromTheForm()
        {
            // After the open fixes MO-1, the work centre is readonly in VIEW. The ADDNEW post
            // turns it into a data-add field, while the order number stays readonly with MO-1.
            Page("ZZLiveBlock=DEMO&UID02807A.XMO_NO=MO-1");
            Assert.Contains("name=\"Txt_MORDTLM_CTR_CODE\" value=\"\" size=\"8\" readonly", Page("ZZLiveBlock=DEMO"));
            string page = Post("DEMO", "ADDNEW", "ADDNEW", "VIEW", "Txt_MORDTLM_MO_NO=MO-1");
            Assert.Equal("ADDNEW", Box(page, "ZZVIEW_STATUS_CODE"));
            Assert.Contains("name=\"Txt_MORDTLM_CTR_CODE\" value=\"\" size=\"8\" data-add", page);
            Assert.Contains("name=\"Txt_MORDTLM_MO_NO\" value=\"MO-1\" size=\"12\" readonly", page);

            // A SAVE from ADDNEW without quantity is refused. The page stays in ADDNEW with the
            // typed values and nothing is stored.
            page = Post("DEMO", "SAVE", "VIEW", "ADDNEW", Line);
            Assert.Equal("Quantity: DataMiss", Messages(page));
            Assert.Equal("ADDNEW|WC1|2026-12-20", Box(page, "ZZVIEW_STATUS_CODE") + "|" + Box(page, "Txt_MORDTLM_CTR_CODE") + "|" + Box(page, "Txt_MORDTLM_MO_REQ_DATE"));
            Assert.Equal("0", TestDb.Scalar(db, "SELECT COUNT(*) FROM MORDTLM"));

            // A SQLite trigger aborts every insert, so the database's own error text reaches the
            // page as a message and the form stays in ADDNEW.
            TestDb.Exec(db, "CREATE TRIGGER Refuse BEFORE INSERT ON MORDTLM BEGIN SELECT RAISE(ABORT, 'lines are closed'); END");
            page = Post("DEMO", "SAVE", "VIEW", "ADDNEW", Line.Concat(new[] { "Txt_MORDTLM_MO_REQ_QTY=2.5" }).ToArray());
            Assert.Contains("lines are closed", Messages(page));
            Assert.Equal("ADDNEW", Box(page, "ZZVIEW_STATUS_CODE"));
            TestDb.Exec(db, "DROP TRIGGER Refuse");

            // The refused attempt used no number, so the accepted save gets 00000001 with serial 1
            // and the item name, and returns to VIEW. The next save gets 00000002 with serial 2,
            // and both rows show in the grid.
            page = Post("DEMO", "SAVE", "VIEW", "ADDNEW", Line.Concat(new[] { "Txt_MORDTLM_MO_REQ_QTY=2.5" }).ToArray());
            Assert.Equal("", Messages(page));
            Assert.Equal("VIEW|00000001|1|Nut", Box(page, "ZZVIEW_STATUS_CODE") + "|" + Box(page, "Txt_MORDTLM_MO_DT") + "|" + Box(page, "Txt_MORDTLM_SERIAL_NO") + "|" + Box(page, "Txt_VARIABLE_ITEM_NAME01"));
            page = Post("DEMO", "SAVE", "VIEW", "ADDNEW", Line.Concat(new[] { "Txt_MORDTLM_MO_REQ_QTY=4" }).ToArray());
            Assert.Equal("00000002|2", Box(page, "Txt_MORDTLM_MO_DT") + "|" + Box(page, "Txt_MORDTLM_SERIAL_NO"));
            Assert.Equal(2, Regex.Matches(page, "<tr( class=\"current\")?><td><a").Count);
        }

        [Fact]
        public void BrowseEditLookUpPickAndDeleteLines()
        {
            TestDb.Add(db, "MO-1", "A");
            TestDb.Add(db, "MO-1", "B");
            Page("ZZLiveBlock=DEMO&UID02807A.XMO_NO=MO-1");
            // go posts a navigation event from a given line and returns the line the form shows
            // afterwards.
            System.Func<string, string, string> go = (eventName, line) => Box(Post("DEMO", eventName, "VIEW", "VIEW", "Txt_MORDTLM_MO_DT=" + line), "Txt_MORDTLM_MO_DT");

            Assert.Equal("00000001 00000002 00000001 00000002", go("FIRST", "") + " " + go("NEXT", "00000001") + " " + go("PREV", "00000002") + " " + go("LAST", ""));
            Assert.Equal("DataEOF DataEOF", Messages(Post("DEMO", "NEXT", "VIEW", "VIEW", "Txt_MORDTLM_MO_DT=00000002")).Split(':')[1].Trim());

            // UPDATE only switches the view. The SAVE from UPDATE writes item B and quantity 8
            // over 00000001, and the changed-by label shows DEMO.
            Assert.Equal("UPDATE", Box(Post("DEMO", "UPDATE", "UPDATE", "VIEW", "Txt_MORDTLM_MO_DT=00000001"), "ZZVIEW_STATUS_CODE"));
            string page = Post("DEMO", "SAVE", "VIEW", "UPDATE", Line.Concat(new[] { "Txt_MORDTLM_MO_DT=00000001", "Txt_MORDTLM_MO_REQ_QTY=8" }).ToArray());
            Assert.Equal("VIEW|8|DEMO", Box(page, "ZZVIEW_STATUS_CODE") + "|" + Box(page, "Txt_MORDTLM_MO_REQ_QTY") + "|" + Regex.Match(page, "id=\"Txt_MORDTLM_UZCHG_USER\">(\\w*)").Groups[1].Value);
            Assert.Equal("1", TestDb.Scalar(db, "SELECT COUNT(*) FROM MORDTLM WHERE MO_DT = '00000001' AND ITEM_NO = 'B' AND MO_REQ_QTY = 8"));

            // An empty Txt_Quick_Field with text 01 finds 00000001, and the next plain request
            // lists only that key, so the lookup also narrows later grids. ZZLOOKUP_ANY_COLUMN
            // with 02 does the same for 00000002.
            Assert.Equal("00000001", Box(Post("DEMO", "LOOKUP", "VIEW", "VIEW", "Txt_Quick_Field=", "Txt_Quick_Lookup=01"), "Txt_MORDTLM_MO_DT"));
            page = Page("ZZLiveBlock=DEMO");
            Assert.Contains(Key("00000001"), page);
            Assert.DoesNotContain(Key("00000002"), page);
            Assert.Equal("00000002", Box(Post("DEMO", "LOOKUP", "VIEW", "VIEW", "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=02"), "Txt_MORDTLM_MO_DT"));
            page = Page("ZZLiveBlock=DEMO");
            Assert.Contains(Key("00000002"), page);
            Assert.DoesNotContain(Key("00000001"), page);

            // PICKUP takes its key from ZZEventOpts. Deleting the shown line moves the form to the
            // remaining line, 00000002.
            Assert.Equal("00000001", Box(Post("DEMO", "PICKUP", "VIEW", "VIEW", "ZZEventOpts=" + Key("00000001")), "Txt_MORDTLM_MO_DT"));
            page = Post("DEMO", "DELETE", "VIEW", "VIEW", "Txt_MORDTLM_MO_DT=00000001");
            Assert.Equal("00000002", Box(page, "Txt_MORDTLM_MO_DT"));
            Assert.Equal("0", TestDb.Scalar(db, "SELECT COUNT(*) FROM MORDTLM WHERE MO_DT = '00000001'"));
        }

        [Fact]
        public void TheGridShowsFifteenLinesAPage()
        {
            // Sixteen rows go straight into MORDTLM with MO_DT L01 to L16. Fifteen fill the first
            // page, the pager link sets Wxf_PAGE to 2, and posting that shows the one row left.
            for (int i = 1; i <= 16; i++) TestDb.Exec(db, "INSERT INTO MORDTLM (MO_NO, MO_DT, ZSECURITY_RIGHT) VALUES ('MO-1', 'L" + i.ToString("00") + "', 0)");
            string page = Page("ZZLiveBlock=DEMO&UID02807A.XMO_NO=MO-1");
            Assert.Equal(15, Regex.Matches(page, "<tr( class=\"current\")?><td><a").Count);
            Assert.Contains("Wxf_PAGE.value=2;ZZEvent('','VIEW')", page);

            page = Post("DEMO", "", "VIEW", "VIEW", "Wxf_PAGE=2");
            Assert.Single(Regex.Matches(page, "<tr( class=\"current\")?><td><a"));
            Assert.Equal("2", Box(page, "Wxf_PAGE"));
        }

        [Fact]
        public void AUserWithoutTheRightIsRefused()
        {
            // VIEWER holds ACCESS only, so a SAVE in ADDNEW reports NotAddnewRight and stays in
            // ADDNEW. NOBODY, never set up through TestDb.User, gets NotAccessRight and a page
            // without PICKUP links. The count shows nothing was added.
            TestDb.Add(db, "MO-1", "A");
            TestDb.User(db, "VIEWER", "ACCESS");
            Page("ZZLiveBlock=VIEWER&UID02807A.XMO_NO=MO-1");
            string page = Post("VIEWER", "SAVE", "VIEW", "ADDNEW", Line.Concat(new[] { "Txt_MORDTLM_MO_REQ_QTY=1" }).ToArray());
            Assert.Equal("UID02807B: NotAddnewRight", Messages(page));
            Assert.Equal("ADDNEW", Box(page, "ZZVIEW_STATUS_CODE"));

            page = Page("ZZLiveBlock=NOBODY&UID02807A.XMO_NO=MO-1");
            Assert.Equal("UID02807B: NotAccessRight", Messages(page));
            Assert.DoesNotContain("PICKUP", page);
            Assert.Equal("1", TestDb.Scalar(db, "SELECT COUNT(*) FROM MORDTLM"));
        }
    }
}
