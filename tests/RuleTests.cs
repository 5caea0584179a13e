/*
 * Checks the lower-level pieces the model jobs stand on, each against a database from
 * TestDb.Create. The pieces are condition trees built with CriteriaRetrieve and entity loading and
 * saving by key through StreamContext. Also covered are Spliter reading PK_DATA-style keys and
 * XConvert round trips between form text and values.
 */
using System;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Xunit;

namespace UID02807B.Tests
{
    /// <summary>The rules that the jobs rest on: conditions, key lookup, serials, keys and conversions.</summary>
    public class RuleTests
    {
        private readonly string db = TestDb.Create();

        [Fact]
        public void SubConditionsAreOredAndThatGroupIsAndedWithTheTerms()
        {
            TestDb.Add(db, "MO-1", "A");
            TestDb.Add(db, "MO-1", "B");
            TestDb.Add(db, "MO-2", "B");
            var criteria = new CriteriaRetrieve(typeof(MORDTLMEntity));
            Condition condition = criteria.NewCondition();
            condition.NewCondition().Expression("ITEM_NO", "A");
            condition.NewCondition().Expression("MORDTLM.MO_NO", "2");
            condition.NewCondition().Expression("", "nothing");
            condition.GreaterThan("MO_DT", "00000001");
            criteria.OrderBy("MO_DT", false);

            var lines = new StreamContext(db).RetrieveEntitys<MORDTLMEntity>(criteria);
            Assert.Equal("00000003", string.Join(",", lines.Select(l => l.MO_DT)));
            Assert.True(lines[0].Verified);
            // Column text that carries more than a column name is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => condition.Expression("ITEM_NO OR 1=1", "x"));
        }

        [Fact]
        public void AnEntityIsFoundByItsKeyAndSavedInPlace()
        {
            var trans = new StreamContext(db);
            var item = new PARTBLMEntity { ITEM_NO = "B" };
            trans.RetrieveEntity(item);
            Assert.True(item.Verified);
            Assert.Equal("Nut", item.ITEM_NAME01);

            item.ITEM_NAME01 = "Hex nut";
            trans.SaveChanges(item);
            var again = new PARTBLMEntity { ITEM_NO = "B" };
            trans.RetrieveEntity(again);
            Assert.Equal("Hex nut", again.ITEM_NAME01);
            Assert.Equal("2", TestDb.Scalar(db, "SELECT COUNT(*) FROM PARTBLM"));

            var missing = new PARTBLMEntity { ITEM_NO = "Z" };
            trans.RetrieveEntity(missing);
            Assert.False(missing.Verified);
        }

        [Fact]
        public void SpliterReadsEveryPieceThatPkDataWrites()
        {
            // Only the first '=' of a pair splits it, so MO_DT's value keeps "a=b". A name absent
            // from the key reads as "".
            var key = new Spliter(ZZGeneral.Base64Encoder("MO_NO=MO-1") + "|" + ZZGeneral.Base64Encoder("MO_DT=a=b"))
                { Separator = '|', Separatorb = '=', DecodeBase64 = true };
            key.Split();
            Assert.Equal("MO-1|a=b|", key["MO_NO"] + "|" + key["MO_DT"] + "|" + key["SERIAL_NO"]);
        }

        [Fact]
        public void DatesAndNumbersRoundTripThroughTheForm()
        {
            // Dates go out as yyyy-MM-dd and parse back to the same day. Unparsable text becomes
            // the unset date, which prints as "", and unparsable numbers become 0.
            var convert = new XConvert();
            Assert.Equal(new DateTime(2026, 12, 15), convert.ToDateTime(convert.ToString(new DateTime(2026, 12, 15))));
            Assert.Equal("", convert.ToString(convert.ToDateTime("not a date")));
            Assert.Equal("", convert.ToDateTimeString(default(DateTime)));
            Assert.Equal("2026-12-15 08:30:00", convert.ToDateTimeString(new DateTime(2026, 12, 15, 8, 30, 0)));
            Assert.Equal(7.25m, convert.ToDecimal(convert.ToString(7.25m)));
            Assert.Equal(0m, convert.ToDecimal("seven"));
            Assert.Equal(12, convert.ToInt(convert.ToString(12)));
            Assert.Equal(0, convert.ToInt(""));
        }
    }
}
