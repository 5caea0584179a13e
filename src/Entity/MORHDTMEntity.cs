/*
 * Holds one MORHDTM row as two string properties, MO_NO and COMP_CODE, each starting as "" and
 * mapped by its attribute to the column of that name. MORDTLMEntity maps an MO_NO column of its
 * own.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One MORHDTM row. The manufacturing order header; key: MO_NO.
    /// </summary>
    public class MORHDTMEntity : EntityObject
    {
        private string _MO_NO = "";
        [AttributeMapping(TableName = "MORHDTM",
            ColumnName = "MO_NO")]
        public string MO_NO
        {
            get { return _MO_NO; }
            set { _MO_NO = value; }
        }
        private string _COMP_CODE = "";
        [AttributeMapping(TableName = "MORHDTM",
            ColumnName = "COMP_CODE")]
        public string COMP_CODE
        {
            get { return _COMP_CODE; }
            set { _COMP_CODE = value; }
        }
    }
}
