// 建立日期：8/13/2015 3:21:44 AM

using System;
using System.Collections.Generic;
using Ixlelin.Framework;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Carries the field values of one record between the UID02807B screen and its business layer.
    /// Each property with an AttributeMapping names a column of the MORDTLM or VARIABLE table, and
    /// each backing field starts at an empty string, zero, DateTime.MinValue or a new object, so a
    /// fresh instance holds no nulls until a setter assigns one. The members without a mapping
    /// carry status, security and audit values. After a retrieval, the action layer takes this
    /// entity only when DATA_STATUS_CODE reads "Verified". It commits an edit only when the
    /// Exceptions list comes back empty.
    /// </summary>
    public class UID02807BE : EntityObject
    {
        /// <summary>
        /// The action layer overwrites MO_NO before every retrieval with the XMO_NO value kept in
        /// the UID02807A panel context, so a value the page sets here does not survive a retrieve.
        /// </summary>
        private string _MO_NO = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_NO")]
        public string MO_NO
        {
            get { return _MO_NO; }
            set { _MO_NO = value; }
        }
        /// <summary>
        /// MO_DT is the lookup column used when no column option is given, the only key a PICKUP
        /// event reads back, and the sole input of PK_DATA.
        /// </summary>
        private string _MO_DT = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_DT")]
        public string MO_DT
        {
            get { return _MO_DT; }
            set { _MO_DT = value; }
        }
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
        private string _COMP_CODE = "";
        /// <summary>
        /// Unlike the MORDTLM properties around it, this one maps to the VARIABLE table name, as do
        /// ITEM_NAME01, UOM_CODE and ITEM_NAME02; the attribute is their only link to a column, so
        /// keep its TableName when editing.
        /// </summary>
        [AttributeMapping(TableName = "VARIABLE",
            ColumnName = "COMP_CODE")]
        public string COMP_CODE
        {
            get { return _COMP_CODE; }
            set { _COMP_CODE = value; }
        }
        private string _ITEM_NO = "";
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get { return _ITEM_NO; }
            set { _ITEM_NO = value; }
        }
        private string _ITEM_NAME01 = "";
        [AttributeMapping(TableName = "VARIABLE",
            ColumnName = "ITEM_NAME01")]
        public string ITEM_NAME01
        {
            get { return _ITEM_NAME01; }
            set { _ITEM_NAME01 = value; }
        }
        private string _UOM_CODE = "";
        [AttributeMapping(TableName = "VARIABLE",
            ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get { return _UOM_CODE; }
            set { _UOM_CODE = value; }
        }
        private string _ITEM_NAME02 = "";
        [AttributeMapping(TableName = "VARIABLE",
            ColumnName = "ITEM_NAME02")]
        public string ITEM_NAME02
        {
            get { return _ITEM_NAME02; }
            set { _ITEM_NAME02 = value; }
        }
        private decimal _MO_REQ_QTY = new decimal(0);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_REQ_QTY")]
        public decimal MO_REQ_QTY
        {
            get { return _MO_REQ_QTY; }
            set { _MO_REQ_QTY = value; }
        }
        /// <summary>
        /// DateTime is a value type, so an unset date stays at DateTime.MinValue rather than null;
        /// compare with default(DateTime) to detect a missing date.
        /// </summary>
        private DateTime _MO_START_DATE = default(DateTime);
        [AttributeMapping(TableName = "MORDTLM",
            ColumnName = "MO_START_DATE")]
        public DateTime MO_START_DATE
        {
            get { return _MO_START_DATE; }
            set { _MO_START_DATE = value; }
        }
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
        /// Business calls report failures by adding to this list. The action layer commits only
        /// when its Count is zero, and it passes the list to the view in every case.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// From here on the properties carry no AttributeMapping, so they name no table column.
        /// </summary>
        private string _DATA_ATVT_CODE = "";
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }
        /// <summary>
        /// A retrieved entity reaches the view only once this equals "Verified", a case-sensitive
        /// string comparison, so a new entity counts as unverified.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
        private string _ATVT_CODE = "";
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        /// <summary>
        /// -- 19
        /// </summary>
        private string _P_DATA = "";
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }
        /// <summary>
        /// Created eagerly, so reading Wxf on a new entity gives an object rather than null.
        /// </summary>
        private Wxf _Wxf = new Wxf();
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }
        /// <summary>
        /// Computed on each read from MO_DT: for MO_DT "A01" the encoder receives "MO_DT=A01". The
        /// PICKUP branch of UID02807BUI reads MO_DT back with its splitter set to '=' and base64
        /// decoding.
        /// </summary>
        public string PK_DATA
        {
            get { return ZZGeneral.Base64Encoder("MO_DT=" + MO_DT); }
        }

        private string _USECURITY_CODE1 = "";
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }
        private string _USECURITY_CODE2 = "";
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        private string _USECURITY_CODE3 = "";
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        private string _USECURITY_CODE4 = "";
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        private string _USECURITY_CODE5 = "";
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }
        private string _USECURITY_CODE6 = "";
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }
        private int _USECURITY_RIGHT = 50;
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        /// <summary>
        /// The audit values are held as strings rather than DateTime, so this class does no parsing
        /// or formatting. The setters do not enforce the length noted in each summary.
        /// </summary>
        private string _UZADD_DATE = "";
        /// <summary>
        /// -- ADD_DATE 14
        /// </summary>
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }
        private string _UZADD_USER = "";
        /// <summary>
        /// -- ADD_USER 6
        /// </summary>
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        private string _UZCHG_DATE = "";
        /// <summary>
        /// -- CHG_DATE 14
        /// </summary>
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }
        private string _UZCHG_USER = "";
        /// <summary>
        /// -- CHG_USER 6
        /// </summary>
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }

    }

}
