/*
 * Holds one MORDTLM row as a set of properties. Each property wraps its own private field and
 * carries an AttributeMapping that names MORDTLM and the column it stands for. Fields start as
 * empty strings, zero or default(DateTime) rather than null, so a new instance reads as a blank
 * row until its values are set. Setters store what they are given unchanged, with no trimming,
 * range check or null check, so a string property set to null reads back null.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One MORDTLM row. Key: MO_DT.
    /// </summary>
    public class MORDTLMEntity : EntityObject
    {
        /// <summary>
        /// MO_NO is also mapped in MORHDTMEntity, to a column of that table. This class keeps its
        /// own copy, and nothing here links the two values.
        /// </summary>
        private string _MO_NO = "";
        /// <summary>
        /// The ColumnName string, not the property name, names the column. Renaming the property
        /// leaves it mapped to MO_NO, while editing the string moves it to another column.
        /// </summary>
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_NO")]
        public string MO_NO
        {
            get { return _MO_NO; }
            set { _MO_NO = value; }
        }
        private string _MO_DT = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_DT")]
        public string MO_DT
        {
            get { return _MO_DT; }
            set { _MO_DT = value; }
        }
        /// <summary>
        /// The field starts at 0, so a serial that was never set cannot be told apart from one that
        /// was set to 0.
        /// </summary>
        private int _SERIAL_NO = 0;
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "SERIAL_NO")]
        public int SERIAL_NO
        {
            get { return _SERIAL_NO; }
            set { _SERIAL_NO = value; }
        }
        private string _CTR_CODE = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "CTR_CODE")]
        public string CTR_CODE
        {
            get { return _CTR_CODE; }
            set { _CTR_CODE = value; }
        }
        private string _ITEM_NO = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get { return _ITEM_NO; }
            set { _ITEM_NO = value; }
        }
        /// <summary>
        /// new decimal(0) is the same value as 0m. Decimal keeps a quantity such as 2.5 exact,
        /// unlike double.
        /// </summary>
        private decimal _MO_REQ_QTY = new decimal(0);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_REQ_QTY")]
        public decimal MO_REQ_QTY
        {
            get { return _MO_REQ_QTY; }
            set { _MO_REQ_QTY = value; }
        }
        /// <summary>
        /// default(DateTime) is 0001-01-01 00:00:00 with Kind Unspecified. A date that was never
        /// set reads as that value, so compare against default(DateTime) to detect it.
        /// </summary>
        private DateTime _MO_START_DATE = default(DateTime);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_START_DATE")]
        public DateTime MO_START_DATE
        {
            get { return _MO_START_DATE; }
            set { _MO_START_DATE = value; }
        }
        /// <summary>
        /// This has the same default as MO_START_DATE. Nothing in this class keeps MO_REQ_DATE on
        /// or after MO_START_DATE.
        /// </summary>
        private DateTime _MO_REQ_DATE = default(DateTime);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_REQ_DATE")]
        public DateTime MO_REQ_DATE
        {
            get { return _MO_REQ_DATE; }
            set { _MO_REQ_DATE = value; }
        }
        private string _MO_DT_RMKS = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_DT_RMKS")]
        public string MO_DT_RMKS
        {
            get { return _MO_DT_RMKS; }
            set { _MO_DT_RMKS = value; }
        }
        /// <summary>
        /// ZADD_USER through ZCHG_DATE change only through their setters. Nothing in this class
        /// fills them when the row is created or changed.
        /// </summary>
        private string _ZADD_USER = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }
        private DateTime _ZADD_DATE = default(DateTime);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }
        private string _ZCHG_USER = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }
        private DateTime _ZCHG_DATE = default(DateTime);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }
        /// <summary>
        /// The six ZSECURITY_CODE properties and ZSECURITY_RIGHT each map one to one onto a column
        /// of the same name, each with its own field. They share no code, so a further code would
        /// need its own field, property and attribute.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }
        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }
        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }
        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }
        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }
        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }
        private int _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }
}
