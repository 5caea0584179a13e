/*
 * Business logic for the detail rows of the MORDTLM table, each keyed by MO_DT and tied to a
 * header row in MORHDTM by MO_NO, with item data read from PARTBLM and a centre code checked
 * against CENTERM. A caller constructs the class, sets the inherited ZZLiveBlock, Trans and
 * ZZLOGON_ID, and then calls Initialize, so every helper shares that transaction and user before
 * any other method runs. Search, Retrieves, AddNew, Update and Delete first check a screen right
 * through _DocsPermission, and every Condition built here is passed to _DataPermission before its
 * query runs. Problems are mostly reported by adding LogisticException objects to the entity's
 * Exceptions list and returning the entity, but a start date later than the required date is
 * thrown instead. The fields objRetrieveEntity, objCondition and objEntityContainer are shared
 * scratch state that each lookup overwrites, and each lookup sets _DataPermission.TABLE_NAME again
 * before its permission call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Trans, ZZLiveBlock and ZZLOGON_ID come from BLogic, and none of the helper fields below can
    /// use them until Initialize has copied them in.
    /// </summary>
    public class UID02807BM : BLogic
    {
        /// <summary>
        /// Source tag passed as the first argument of each ZZTrace.Debug call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02807BM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Scratch query objects. Each lookup replaces all three, so no value here carries meaning
        /// from one lookup to the next.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;

        /// <summary>
        /// Supplies the per-field default values used by Default, keyed by the screen code set in
        /// the constructor.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// The lookups below reassign TABLE_NAME, so at any moment it holds whichever table was
        /// last named on this instance.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Screen-level right checks keyed by screen code, logon id and an action name: ACCESS,
        /// ADDNEW, UPDATE or DELETE.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();

        /// <summary>
        /// Turns the audit timestamps of stored rows into the string fields of the screen entity.
        /// </summary>
        private XConvert _Convert = new XConvert();

        #region "Constructors..."

        /// <summary>
        /// Sets only the screen code for defaults. Everything that needs the transaction or the
        /// user is wired later in Initialize.
        /// </summary>
        public UID02807BM()
        {
			objDefault.UID_CODE = "UID02807B";
        }

        /// <summary>
        /// Copies the inherited live block, transaction and logon id into each helper, so it must
        /// run after those values are set and before any other method. Calling it again rewires the
        /// helpers to the current values. It also points the permission helper at MORDTLM and calls
        /// DataAccessRight once.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            _DataPermission.TABLE_NAME = "MORDTLM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            this._DocsPermission.Trans = this.Trans;

            this._Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            this._Setting.Trans = this.Trans;
        }

        #endregion "Constructors..."

        #region "Verify data base on criteria..."

        /// <summary>
        /// Checks the required fields and the referenced codes, adding one LogisticException per
        /// problem rather than stopping at the first, and returns the same entity it was given. A
        /// missing field gets DataMiss with an empty value. A code with no matching row, or with a
        /// row that is not Verified, gets DataNotFd with the code as its value. A successful lookup
        /// replaces the entity's code with the stored one.
        /// </summary>
        public UID02807BE Verify(UID02807BE _Entity)
        {
            // Trim needs MO_DT to be non-null; a null here throws before any check runs.
            _Entity.MO_DT = _Entity.MO_DT.Trim();
            // None of the five required-field checks returns early, so an entity missing several
            // fields comes back with one DataMiss for each.
            if (Util.IsNullOrEmpty(_Entity.CTR_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("CTR_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.MO_REQ_QTY))
            {
                _Entity.Exceptions.Add(new LogisticException("MO_REQ_QTY", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.MO_START_DATE))
            {
                _Entity.Exceptions.Add(new LogisticException("MO_START_DATE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.MO_REQ_DATE))
            {
                _Entity.Exceptions.Add(new LogisticException("MO_REQ_DATE", "DataMiss", ""));
            }

            //	Ref MO_NO In MORHDTMEntity
            if (!Util.IsNullOrEmpty(_Entity.MO_NO))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORHDTMEntity));
                // Top = 1 limits the lookup to one row, and only index 0 is read below.
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("MO_NO", _Entity.MO_NO);
                
				//Permission check
                _DataPermission.TABLE_NAME = "MORHDTM";
                // The condition goes through the permission helper for MORHDTM before the query. A
                // header that this filtering hides comes back as no row, and that is reported
                // exactly like a missing header.
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("MO_NO", "DataNotFd", _Entity.MO_NO));
                }
                else
                {
                    MORHDTMEntity oMORHDTMEntity = (MORHDTMEntity)this.objEntityContainer[0];
                    // A row that is returned but not Verified is treated the same as no row at
                    // all.
                    if (oMORHDTMEntity.Verified)
                    {
                        // Copies the stored value back, so the entity holds the code exactly as it
                        // is stored.
                        _Entity.MO_NO = oMORHDTMEntity.MO_NO;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("MO_NO", "DataNotFd", _Entity.MO_NO));
                    }
                }
            }

            //	Ref CTR_CODE In CENTERMEntity
            if (!Util.IsNullOrEmpty(_Entity.CTR_CODE))
            {
                // Uses the same lookup pattern against CENTERM. It runs only when CTR_CODE is
                // present, so an empty CTR_CODE yields DataMiss but never DataNotFd.
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(CENTERMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("CTR_CODE", _Entity.CTR_CODE);
                
				//Permission check
                _DataPermission.TABLE_NAME = "CENTERM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("CTR_CODE", "DataNotFd", _Entity.CTR_CODE));
                }
                else
                {
                    CENTERMEntity oCENTERMEntity = (CENTERMEntity)this.objEntityContainer[0];
                    if (oCENTERMEntity.Verified)
                    {
                        _Entity.CTR_CODE = oCENTERMEntity.CTR_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("CTR_CODE", "DataNotFd", _Entity.CTR_CODE));
                    }
                }
            }
            
            //	Ref ITEM_NO In PARTBLMEntity
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                // Item lookup against PARTBLM, following the same rules as the header lookup.
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
                
				//Permission check
                _DataPermission.TABLE_NAME = "PARTBLM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                }
                else
                {
                    PARTBLMEntity oPARTBLMEntity = (PARTBLMEntity)this.objEntityContainer[0];
                    if (oPARTBLMEntity.Verified)
                    {
                        _Entity.ITEM_NO = oPARTBLMEntity.ITEM_NO;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                    }
                }
            }
            
            //	Ref ITEM_NO In PARTBLMEntity
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
                
				//Permission check
                _DataPermission.TABLE_NAME = "PARTBLM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                }
                else
                {
                    PARTBLMEntity oPARTBLMEntity = (PARTBLMEntity)this.objEntityContainer[0];
                    if (oPARTBLMEntity.Verified)
                    {
                        _Entity.ITEM_NO = oPARTBLMEntity.ITEM_NO;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                    }
                }
            }

            return _Entity;
        }

        /// <summary>
        /// Verifies each entity in order and returns a new list holding the same entity objects.
        /// Entities with exceptions are kept, and an empty input gives an empty list.
        /// </summary>
        public List<UID02807BE> Verify(List<UID02807BE> _Entitys)
        {
            List<UID02807BE> oUID02807BEList = new List<UID02807BE>();
            foreach (UID02807BE _Entity in _Entitys)
            {
                oUID02807BEList.Add(this.Verify(_Entity));
            }

            return oUID02807BEList;
        }

        #endregion "Verify data base on criteria..."

        #region "Default value function for all attribute in entity"

        /// <summary>
        /// Runs each editable field through objDefault, passing the field name and its current
        /// value. It then fills COMP_CODE from the header when MO_NO names a header that passes the
        /// permission check and is Verified. A missing header leaves the defaulted entity as it is
        /// and adds no exception.
        /// </summary>
        public UID02807BE Default(UID02807BE _Entity)
        {
            _Entity.MO_DT = objDefault.getDefault("MO_DT", _Entity.MO_DT);
            _Entity.SERIAL_NO = objDefault.getDefault("SERIAL_NO", _Entity.SERIAL_NO);
            _Entity.CTR_CODE = objDefault.getDefault("CTR_CODE", _Entity.CTR_CODE);
            _Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
            _Entity.ITEM_NO = objDefault.getDefault("ITEM_NO", _Entity.ITEM_NO);
            _Entity.ITEM_NAME01 = objDefault.getDefault("ITEM_NAME01", _Entity.ITEM_NAME01);
            _Entity.UOM_CODE = objDefault.getDefault("UOM_CODE", _Entity.UOM_CODE);
            _Entity.ITEM_NAME02 = objDefault.getDefault("ITEM_NAME02", _Entity.ITEM_NAME02);
            _Entity.MO_REQ_QTY = objDefault.getDefault("MO_REQ_QTY", _Entity.MO_REQ_QTY);
            _Entity.MO_START_DATE = objDefault.getDefault("MO_START_DATE", _Entity.MO_START_DATE);
            _Entity.MO_REQ_DATE = objDefault.getDefault("MO_REQ_DATE", _Entity.MO_REQ_DATE);
            _Entity.MO_DT_RMKS = objDefault.getDefault("MO_DT_RMKS", _Entity.MO_DT_RMKS);
        
            ZZTrace.Debug(ZFILE_NAME, "_Entity.MO_NO=" + _Entity.MO_NO);
            // The header's COMP_CODE overwrites the value that the defaulting step just set.
            if (!Util.IsNullOrEmpty(_Entity.MO_NO))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORHDTMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("MO_NO", _Entity.MO_NO);
                
				//Permission check
                _DataPermission.TABLE_NAME = "MORHDTM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "MORHDTM" + this.objEntityContainer.Count);
                if (this.objEntityContainer.Count > 0)
                {
                    MORHDTMEntity oMORHDTMEntity = (MORHDTMEntity)this.objEntityContainer[0];
                    if (oMORHDTMEntity.Verified)
                    {
                        _Entity.MO_NO = oMORHDTMEntity.MO_NO;
                        _Entity.COMP_CODE = oMORHDTMEntity.COMP_CODE;
                    }
                    else
                    {
                        //  DATA_NOTFOUND
                    }
                }
                else
                {
                    //  DATA_NOTFOUND
                }
            }
            
            return _Entity;
        }

        /// <summary>
        /// Defaults each entity in order and returns a new list holding the same objects; an empty
        /// input gives an empty list.
        /// </summary>
        public List<UID02807BE> Default(List<UID02807BE> _Entitys)
        {
            List<UID02807BE> oUID02807BEList = new List<UID02807BE>();
            foreach (UID02807BE _Entity in _Entitys)
            {
                oUID02807BEList.Add(this.Default(_Entity));
            }

            return oUID02807BEList;
        }

        #endregion "Default value function for all attribute in entity"

        #region "Transaction behavior"

        #region "Search data list by ..."

        /// <summary>
        /// Builds a list query from the statement QID02807B plus up to three caller filters. The
        /// rows go into a Wxf grid on the entity; the entity's own fields are not filled.
        /// </summary>
        public UID02807BE Search(XEventArgs objEventArgs, UID02807BE _Entity)
        {
			// Without the ACCESS right, the entity comes back with NotAccessRight and no query
			// runs.
			if(!_DocsPermission.AccessRight("UID02807B", ZZLOGON_ID, "ACCESS")) 
			{
				_Entity.Exceptions.Add(new LogisticException("UID02807B", "NotAccessRight", ""));
				return _Entity;
			}
            
            // The statement builder is bound to the screen code, transaction and live block.
            // Process is called with QID02807B before oZZQLite is read, and the filters and Make
            // then act on that object.
            ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();
            oZZSQLStatement.Trans = this.Trans;
            oZZSQLStatement.UID_CODE = "UID02807B";
            oZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;			
            // The SQL limit and the reader limit are both one more than the caller asked for. For
            // Top = 20, up to 21 rows are read into the grid.
            oZZSQLStatement.Restrict = objEventArgs.Top + 1;              
            oZZSQLStatement.Process("QID02807B");
            ZZQLite oZZQLite = oZZSQLStatement.oZZQLite;
            // Each event data pair Tn and Vn, for n = 1 to 3, is handed to AddXWhereClause as one
            // extra filter before Make renders the final SQL text.
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            oZZQLite.Make();

            QueryRows oResult = new QueryRows(this.Trans);
            oResult.CommandText = oZZQLite.SQLStatement;
            // The reader reads as many rows as the statement is limited to.
            oResult.Top = objEventArgs.Top + 1;
            oResult.Open();

            Wxf oWxf = new Wxf();
            // Columns are declared in AttributeMappings order, and the declaration is closed
            // before any row is added.
            oWxf.XDeclareStart();
            foreach (AttributeMapping oAttributeMapping in oZZQLite.AttributeMappings)
            {
                oWxf.XDeclare(oAttributeMapping);
            }
            oWxf.XDeclareFinal();

            ZZCOLUMN oZZCOLUMN = new ZZCOLUMN();
            oZZCOLUMN.Trans = this.Trans;
            // Values are read by position i, which relies on the result columns being in the same
            // order as oZZQLite.AttributeMappings.
            while (!oResult.EOF)
            {
                string PK_DATA = "";
                oWxf.AddNew();
                int i = 0;
                foreach (AttributeMapping oAttributeMapping in oZZQLite.AttributeMappings)
                {
                    object tableValue = oResult[i];
                    oWxf[oAttributeMapping.Name] = tableValue;

                    // Looks up the metadata of each mapped column. When the column is flagged as a
                    // primary key, its name and value are Base64-encoded together and appended to
                    // PK_DATA with a '|' separator. For two key columns A and B, the row gets
                    // Base64("A=v1")|Base64("B=v2").
                    oZZCOLUMN.getDefault(oAttributeMapping.TableName, oAttributeMapping.ColumnName);
                    if (oZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if (PK_DATA != "")
                        {
                            PK_DATA += "|";
                        }
                        PK_DATA += ZZGeneral.Base64Encoder(oAttributeMapping.ColumnName + "=" + tableValue);
                    }
                    i++;
                }
                oWxf.PK_DATA = PK_DATA;
                // AddNew, the field assignments and Update bracket one grid row, and the reader
                // then advances to the next result row.
                oWxf.Update();
                oResult.MoveNext();
            }

            oResult.Close();

            _Entity.Wxf = oWxf;
            return _Entity;
        }

        #endregion

        #region "Retrieve data from data source"

        /// <summary>
        /// Fetches one detail row for record navigation or lookup, chosen by
        /// objEventArgs.UDEF_CODE, and copies it into the entity together with header and item
        /// data. Up to objEventArgs.Top rows are requested, but only the first one is used.
        /// </summary>
        public UID02807BE Retrieves(XEventArgs objEventArgs, UID02807BE _Entity)
        {
			if(!_DocsPermission.AccessRight("UID02807B", ZZLOGON_ID, "ACCESS")) 
			{
				_Entity.Exceptions.Add(new LogisticException("UID02807B", "NotAccessRight", ""));
				return _Entity;
			}

            List<UID02807BE> oUID02807BEs = new List<UID02807BE>();
            CriteriaRetrieve oCriteriaRetrieve = new CriteriaRetrieve(typeof(MORDTLMEntity));
            oCriteriaRetrieve.Top = objEventArgs.Top;
            this.objCondition = oCriteriaRetrieve.NewCondition();
    
            // The sort direction comes from the ZZOrderByAsc setting, read with "YES" as the
            // second argument. Every mode sorts on MO_DT, so navigation order is MO_DT order.
            bool ZZOrderByAsc = this._Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
                case "LAST":
                    oCriteriaRetrieve.OrderBy("MO_DT", !ZZOrderByAsc);
                    break;
                // Take ascending order, rows A1, A2 and A3, and a current MO_DT of A2. NEXT asks
                // for MO_DT > A2 sorted ascending and gets A3. A non-empty P_DATA replaces MO_DT
                // as the starting key.
                case "NEXT":
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc)
                            this.objCondition.GreaterThan("MO_DT", _Entity.MO_DT);
                        else
                            this.objCondition.LessThan("MO_DT", _Entity.MO_DT);
                    }
                    else
                    {
                        if (ZZOrderByAsc)
                            this.objCondition.GreaterThan("MO_DT", _Entity.P_DATA);
                        else
                            this.objCondition.LessThan("MO_DT", _Entity.P_DATA);
                    }
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
                // PREV filters the other way and reverses the sort, so the nearest earlier key
                // comes first: from A2 it asks for MO_DT < A2 sorted descending and gets A1.
                // Unlike NEXT, it ignores P_DATA.
                case "PREV":
                    if (ZZOrderByAsc)
                        this.objCondition.LessThan("MO_DT", _Entity.MO_DT);
                    else
                        this.objCondition.GreaterThan("MO_DT", _Entity.MO_DT);
                    oCriteriaRetrieve.OrderBy("MO_DT", !ZZOrderByAsc);
                    break;
                case "CANCEL":
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
                // A ';' is appended before the column list is split on ';'. So "ITEM_NO;CTR_CODE"
                // becomes ITEM_NO, CTR_CODE and an empty entry, and each entry in the loop gets an
                // Expression against the same LOOKUP_DATA.
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string lookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string lookupData = objEventArgs.Data["LOOKUP_DATA"];
                    lookupColumnName += ";";
                    string[] sLookUpColumnName = lookupColumnName.Split(';');
                    for (int i = 0; i < sLookUpColumnName.Length; i++)
                    {
                        string columnName = sLookUpColumnName[i];
                        // When the event data holds more than one entry, each column's expression
                        // goes into its own nested condition made from objCondition; otherwise it
                        // is added to objCondition directly.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objOrCondition = this.objCondition.NewCondition();
                            objOrCondition.Expression(columnName, lookupData);
                        }
                        else
                        {
                            this.objCondition.Expression(columnName, lookupData);
                        }
                    }
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
                // Fetches the row with this exact MO_DT, or the first row in sort order when MO_DT
                // is empty.
                case "ACTIVETAB":
                    if (_Entity.MO_DT != "")
                    {
                        this.objCondition.Equals("MO_DT", _Entity.MO_DT);
                    }
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
                // Any other code, including an empty or null one, behaves like ACTIVETAB.
                default:
                    if (_Entity.MO_DT != "")
                    {
                        this.objCondition.Equals("MO_DT", _Entity.MO_DT);
                    }
                    oCriteriaRetrieve.OrderBy("MO_DT", ZZOrderByAsc);
                    break;
            }
            // Permission filtering and the optional MO_NO filter are added after the switch. They
            // therefore narrow every mode, including FIRST and LAST, which add no key filter of
            // their own.
            _DataPermission.AccessCondition(this.objCondition);
            // A non-empty MO_NO keeps navigation within the detail rows of that one header.
            if (!Util.IsNullOrEmpty(_Entity.MO_NO))
            {
                this.objCondition.Equals("MO_NO", _Entity.MO_NO);
            }

            //	Retrieve data from data source.
            List<MORDTLMEntity> oMORDTLMEntityList = this.Trans.RetrieveEntitys<MORDTLMEntity>(oCriteriaRetrieve);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + oMORDTLMEntityList.Count);
            // An empty result becomes an exception only for NEXT (DataEOF), PREV (DataBOF) and
            // FIRST or LAST (DataBlank). LOOKUP, ACTIVETAB and other codes return the entity
            // unchanged with no exception, and CANCEL also marks it Verified.
            if (oMORDTLMEntityList.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                //	END-OF-FILE
                _Entity.Exceptions.Add(new LogisticException("MO_DT", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (oMORDTLMEntityList.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                //	BEGIN-OF-FILE
                _Entity.Exceptions.Add(new LogisticException("MO_DT", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (oMORDTLMEntityList.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                //	DATA-BLANK
                _Entity.Exceptions.Add(new LogisticException("MO_DT", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (oMORDTLMEntityList.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }            
            else if (oMORDTLMEntityList.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (oMORDTLMEntityList.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is used. For LAST this is the final row in MO_DT order, and
                // for PREV it is the nearest earlier row, because both reversed the sort.
                MORDTLMEntity oMORDTLMEntity = oMORDTLMEntityList[0];
                // Sets the trace flag to true; nothing in this class sets it back.
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.MO_NO = oMORDTLMEntity.MO_NO;
                _Entity.MO_DT = oMORDTLMEntity.MO_DT;
                _Entity.SERIAL_NO = oMORDTLMEntity.SERIAL_NO;
                _Entity.CTR_CODE = oMORDTLMEntity.CTR_CODE;
                _Entity.ITEM_NO = oMORDTLMEntity.ITEM_NO;
                _Entity.MO_REQ_QTY = oMORDTLMEntity.MO_REQ_QTY;
                _Entity.MO_START_DATE = oMORDTLMEntity.MO_START_DATE;
                _Entity.MO_REQ_DATE = oMORDTLMEntity.MO_REQ_DATE;
                _Entity.MO_DT_RMKS = oMORDTLMEntity.MO_DT_RMKS;
                //	For Audit Trail
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZADD_DATE);
                _Entity.UZADD_USER = oMORDTLMEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = oMORDTLMEntity.ZCHG_USER;
                //	For Security code
                _Entity.USECURITY_CODE1 = oMORDTLMEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = oMORDTLMEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = oMORDTLMEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = oMORDTLMEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = oMORDTLMEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = oMORDTLMEntity.ZSECURITY_CODE6;
                ZZTrace.Debug(ZFILE_NAME, "_Entity.MO_NO=" + _Entity.MO_NO);
                // The header and item lookups below reuse objCondition. That no longer affects the
                // main query, which has already run.
                if (!Util.IsNullOrEmpty(_Entity.MO_NO))
                {
                    this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORHDTMEntity));
                    this.objRetrieveEntity.Top = 1;
                    this.objCondition = this.objRetrieveEntity.NewCondition();
                    this.objCondition.Equals("MO_NO", _Entity.MO_NO);
                    
                    //Permission check
                    _DataPermission.TABLE_NAME = "MORHDTM";
                    this._DataPermission.AccessCondition(this.objCondition);

                    //  Interface ITransaction method can use.
                    this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                    ZZTrace.Debug(ZFILE_NAME, "MORHDTM" + this.objEntityContainer.Count);
                    if (this.objEntityContainer.Count > 0)
                    {
                        MORHDTMEntity oMORHDTMEntity = (MORHDTMEntity)this.objEntityContainer[0];
                        if (oMORHDTMEntity.Verified)
                        {
                            _Entity.MO_NO = oMORHDTMEntity.MO_NO;
                            _Entity.COMP_CODE = oMORHDTMEntity.COMP_CODE;
                        }
                        else
                        {
                            //  DATA_NOTFOUND
                        }
                    }
                    else
                    {
                        //  DATA_NOTFOUND
                    }
                }
                ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
                // Item names and unit of measure are filled only from a Verified PARTBLM row;
                // otherwise those fields keep whatever the entity held before.
                if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
                {
                    this.objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                    this.objRetrieveEntity.Top = 1;
                    this.objCondition = this.objRetrieveEntity.NewCondition();
                    this.objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
                    
                    //Permission check
                    _DataPermission.TABLE_NAME = "PARTBLM";
                    this._DataPermission.AccessCondition(this.objCondition);

                    //  Interface ITransaction method can use.
                    this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                    ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + this.objEntityContainer.Count);
                    if (this.objEntityContainer.Count > 0)
                    {
                        PARTBLMEntity oPARTBLMEntity = (PARTBLMEntity)this.objEntityContainer[0];
                        if (oPARTBLMEntity.Verified)
                        {
                            _Entity.ITEM_NO = oPARTBLMEntity.ITEM_NO;
                            _Entity.ITEM_NAME01 = oPARTBLMEntity.ITEM_NAME01;
                            _Entity.ITEM_NAME02 = oPARTBLMEntity.ITEM_NAME02;
                            _Entity.UOM_CODE = oPARTBLMEntity.UOM_CODE;
                        }
                        else
                        {
                            //  DATA_NOTFOUND
                        }
                    }
                    else
                    {
                        //  DATA_NOTFOUND
                    }
                }
                // Verified is set once a detail row was found, even if the header or item lookup
                // found nothing.
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            return _Entity;
        }

        #endregion "Retrieve data from data source"

        #region "Addnew data into data source"

        /// <summary>
        /// Inserts a new detail row with a generated MO_DT and serial number, after the ADDNEW
        /// right check and Verify. Any MO_DT the caller sent is replaced by the generated key.
        /// </summary>
        public UID02807BE AddNew(UID02807BE _Entity)
        {
			if(!_DocsPermission.AccessRight("UID02807B", ZZLOGON_ID, "ADDNEW")) 
			{
				_Entity.Exceptions.Add(new LogisticException("UID02807B", "NotAddnewRight", ""));
				return _Entity;
			}
			
			//  กำหนด ATVT_CODE ให้ถูกต้อง
			_Entity.ATVT_CODE = "ADDNEW";
			
			//  เช็คก่อนว่าข้อมูลถูกต้องหรือไม่
			_Entity = this.Verify(_Entity);
			// Any exception from Verify stops the insert before a serial number is drawn.
			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}

			MORDTLMEntity oMORDTLMEntity = new MORDTLMEntity();

			//	Join serial number linkage value
			ZZHDKeyLib oZZHDKeyLib = new ZZHDKeyLib();
			oZZHDKeyLib.Trans = this.Trans;
			oZZHDKeyLib.LNK_COLUMN("MO_NO", _Entity.MO_NO);
			oZZHDKeyLib.LNK_COLUMN_VALUE = _Entity.MO_NO;
			oZZHDKeyLib.PREFIX_CODE = "UID02807B";
			// The link column and link value are set to MO_NO before getSerial runs for MORDTLM.
			// The call yields LAST_NO, later stored as SERIAL_NO, and DT_NO, which becomes MO_DT.
			oZZHDKeyLib.getSerial("MORDTLM");
			int LAST_NO = oZZHDKeyLib.LAST_NO;
			_Entity.MO_DT = oZZHDKeyLib.DT_NO;

			oMORDTLMEntity.MO_DT = _Entity.MO_DT;
			// Reads into the same object using the MO_DT just set on it. If a row with the
			// generated key already exists, Verified is true and DataExist is returned without
			// saving.
			this.Trans.RetrieveEntity(oMORDTLMEntity);
			if (oMORDTLMEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataExist", _Entity.MO_DT));
				return _Entity;
			}

			
			oMORDTLMEntity.ZADD_DATE = DateTime.Now;
			oMORDTLMEntity.ZADD_USER = ZZLOGON_ID;
			//	For security code
			_DataPermission.TABLE_NAME = "MORDTLM";
			_DataPermission.DataAccessRight();
			oMORDTLMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			oMORDTLMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			oMORDTLMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			oMORDTLMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			oMORDTLMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			oMORDTLMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			oMORDTLMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			// Copies the audit and security values back into the entity's display fields.
			// ZCHG_DATE and ZCHG_USER are copied as the new object holds them, since nothing here
			// sets them.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZADD_DATE);
			_Entity.UZADD_USER = oMORDTLMEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = oMORDTLMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = oMORDTLMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = oMORDTLMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = oMORDTLMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = oMORDTLMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = oMORDTLMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = oMORDTLMEntity.ZSECURITY_CODE6;
            // A start date later than the required date throws rather than adding to Exceptions,
            // so the caller gets no entity back. The serial number has already been drawn at this
            // point.
            if (_Entity.MO_START_DATE > _Entity.MO_REQ_DATE)
            {
                throw new LogisticException("START_DATE", "REQ_DATELessThan", "Validate");
            }

            oMORDTLMEntity.MO_NO = _Entity.MO_NO;
            oMORDTLMEntity.MO_DT = _Entity.MO_DT;
            oMORDTLMEntity.CTR_CODE = _Entity.CTR_CODE;
            oMORDTLMEntity.ITEM_NO = _Entity.ITEM_NO;
            oMORDTLMEntity.MO_REQ_QTY = _Entity.MO_REQ_QTY;
            oMORDTLMEntity.MO_START_DATE = _Entity.MO_START_DATE;
            oMORDTLMEntity.MO_REQ_DATE = _Entity.MO_REQ_DATE;
            oMORDTLMEntity.MO_DT_RMKS = _Entity.MO_DT_RMKS;
            oMORDTLMEntity.SERIAL_NO = LAST_NO;
            _Entity.SERIAL_NO = LAST_NO;
            // SaveChanges writes the row. The header and item lookups after it only fill display
            // fields and do not touch the saved row.
            this.Trans.SaveChanges(oMORDTLMEntity);

            ZZTrace.Debug(ZFILE_NAME, "_Entity.MO_NO=" + _Entity.MO_NO);
            if (!Util.IsNullOrEmpty(_Entity.MO_NO))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORHDTMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("MO_NO", _Entity.MO_NO);
                
                //Permission check
                _DataPermission.TABLE_NAME = "MORHDTM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "MORHDTM" + this.objEntityContainer.Count);
                if (this.objEntityContainer.Count > 0)
                {
                    MORHDTMEntity oMORHDTMEntity = (MORHDTMEntity)this.objEntityContainer[0];
                    if (oMORHDTMEntity.Verified)
                    {
                        _Entity.MO_NO = oMORHDTMEntity.MO_NO;
                        _Entity.COMP_CODE = oMORHDTMEntity.COMP_CODE;
                    }
                    else
                    {
                        //  DATA_NOTFOUND
                    }
                }
                else
                {
                    //  DATA_NOTFOUND
                }
            }
            ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
                
                //Permission check
                _DataPermission.TABLE_NAME = "PARTBLM";
                this._DataPermission.AccessCondition(this.objCondition);

                //  Interface ITransaction method can use.
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + this.objEntityContainer.Count);
                if (this.objEntityContainer.Count > 0)
                {
                    PARTBLMEntity oPARTBLMEntity = (PARTBLMEntity)this.objEntityContainer[0];
                    if (oPARTBLMEntity.Verified)
                    {
                        _Entity.ITEM_NO = oPARTBLMEntity.ITEM_NO;
                        _Entity.ITEM_NAME01 = oPARTBLMEntity.ITEM_NAME01;
                        _Entity.ITEM_NAME02 = oPARTBLMEntity.ITEM_NAME02;
                        _Entity.UOM_CODE = oPARTBLMEntity.UOM_CODE;
                    }
                    else
                    {
                        //  DATA_NOTFOUND
                    }
                }
                else
                {
                    //  DATA_NOTFOUND
                }
            }
            
            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }

        #endregion "Addnew data into data source"

        #region "Update data in data source"

        /// <summary>
        /// Overwrites the editable fields of an existing detail row found by MO_DT, after the
        /// UPDATE right check and Verify. MO_NO is copied from the entity as well, so a different
        /// value replaces the stored one.
        /// </summary>
        public UID02807BE Update(UID02807BE _Entity)
        {
			if(!_DocsPermission.AccessRight("UID02807B", ZZLOGON_ID, "UPDATE")) 
			{
				_Entity.Exceptions.Add(new LogisticException("UID02807B", "NotUpdateRight", ""));
				return _Entity;
			}
						
			//  กำหนด ATVT_CODE ให้ถูกต้อง
			_Entity.ATVT_CODE = "UPDATE";
			
			// An empty MO_DT is recorded but does not return at once. Verify still runs, so its
			// errors are reported alongside DataMiss before the check below returns.
			if (_Entity.MO_DT == "")
			{
				_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataMiss", ""));
			}
			
			//  เช็คก่อนว่าข้อมูลถูกต้องหรือไม่
			_Entity = this.Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}

			this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORDTLMEntity));
			this.objCondition = this.objRetrieveEntity.NewCondition();
			this.objCondition.Equals("MO_DT", _Entity.MO_DT);
			//	For security code
			_DataPermission.UpdateCondition(this.objCondition);

			//  Interface ITransaction method can use.
			EntityObject oEntityObject = this.Trans.RetrieveEntity(this.objRetrieveEntity);
			// No row, or a row that is not Verified, gives DataNotFd with an empty value. Because
			// the condition went through UpdateCondition, a row that this filtering hides is
			// reported the same way.
			if (oEntityObject != null)
			{
				MORDTLMEntity oMORDTLMEntity = (MORDTLMEntity)oEntityObject;
				if (oMORDTLMEntity.Verified)
				{
					oMORDTLMEntity.ZCHG_DATE = DateTime.Now;
					oMORDTLMEntity.ZCHG_USER = ZZLOGON_ID;
					// The date check runs after the ZCHG fields are set on the loaded object but
					// before SaveChanges, so a throw here saves nothing.
					if (_Entity.MO_START_DATE > _Entity.MO_REQ_DATE)
                    {
                        throw new LogisticException("START_DATE", "REQ_DATELessThan", "Validate");
                    }
					
					oMORDTLMEntity.MO_NO = _Entity.MO_NO;
					oMORDTLMEntity.MO_DT = _Entity.MO_DT;
					oMORDTLMEntity.CTR_CODE = _Entity.CTR_CODE;
					oMORDTLMEntity.ITEM_NO = _Entity.ITEM_NO;
					oMORDTLMEntity.MO_REQ_QTY = _Entity.MO_REQ_QTY;
					oMORDTLMEntity.MO_START_DATE = _Entity.MO_START_DATE;
					oMORDTLMEntity.MO_REQ_DATE = _Entity.MO_REQ_DATE;
					oMORDTLMEntity.MO_DT_RMKS = _Entity.MO_DT_RMKS;
					this.Trans.SaveChanges(oMORDTLMEntity);

                    ZZTrace.Debug(ZFILE_NAME, "_Entity.MO_NO=" + _Entity.MO_NO);
                    if (!Util.IsNullOrEmpty(_Entity.MO_NO))
                    {
                        this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORHDTMEntity));
                        this.objRetrieveEntity.Top = 1;
                        this.objCondition = this.objRetrieveEntity.NewCondition();
                        this.objCondition.Equals("MO_NO", _Entity.MO_NO);
                        
                        //Permission check
                        _DataPermission.TABLE_NAME = "MORHDTM";
                        this._DataPermission.AccessCondition(this.objCondition);

                        //  Interface ITransaction method can use.
                        this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                        ZZTrace.Debug(ZFILE_NAME, "MORHDTM" + this.objEntityContainer.Count);
                        if (this.objEntityContainer.Count > 0)
                        {
                            MORHDTMEntity oMORHDTMEntity = (MORHDTMEntity)this.objEntityContainer[0];
                            if (oMORHDTMEntity.Verified)
                            {
                                _Entity.MO_NO = oMORHDTMEntity.MO_NO;
                                _Entity.COMP_CODE = oMORHDTMEntity.COMP_CODE;
                            }
                            else
                            {
                                //  DATA_NOTFOUND
                            }
                        }
                        else
                        {
                            //  DATA_NOTFOUND
                        }
                    }
                    ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);
                    if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
                    {
                        this.objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                        this.objRetrieveEntity.Top = 1;
                        this.objCondition = this.objRetrieveEntity.NewCondition();
                        this.objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);
                        
                        //Permission check
                        _DataPermission.TABLE_NAME = "PARTBLM";
                        this._DataPermission.AccessCondition(this.objCondition);

                        //  Interface ITransaction method can use.
                        this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                        ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + this.objEntityContainer.Count);
                        if (this.objEntityContainer.Count > 0)
                        {
                            PARTBLMEntity oPARTBLMEntity = (PARTBLMEntity)this.objEntityContainer[0];
                            if (oPARTBLMEntity.Verified)
                            {
                                _Entity.ITEM_NO = oPARTBLMEntity.ITEM_NO;
                                _Entity.ITEM_NAME01 = oPARTBLMEntity.ITEM_NAME01;
                                _Entity.ITEM_NAME02 = oPARTBLMEntity.ITEM_NAME02;
                                _Entity.UOM_CODE = oPARTBLMEntity.UOM_CODE;
                            }
                            else
                            {
                                //  DATA_NOTFOUND
                            }
                        }
                        else
                        {
                            //  DATA_NOTFOUND
                        }
                    }
					// Audit and security fields come from the saved object, so the ZADD values are
					// those of the original insert and the ZCHG values are the ones just set.
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZADD_DATE);
					_Entity.UZADD_USER = oMORDTLMEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oMORDTLMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = oMORDTLMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = oMORDTLMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = oMORDTLMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = oMORDTLMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = oMORDTLMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = oMORDTLMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = oMORDTLMEntity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataNotFd", ""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataNotFd", ""));
			}
            return _Entity;
        }

        #endregion "Update data in data source"

        #region "Delete data in data source"

        /// <summary>
        /// Removes the detail row with the given MO_DT after the DELETE right check; unlike AddNew
        /// and Update, it does not run Verify. On success the entity comes back without exceptions,
        /// and DATA_STATUS_CODE is not set.
        /// </summary>
        public UID02807BE Delete(UID02807BE _Entity)
        {
			if(!_DocsPermission.AccessRight("UID02807B", ZZLOGON_ID, "DELETE")) 
			{
				_Entity.Exceptions.Add(new LogisticException("UID02807B", "NotDeleteRight", ""));
				return _Entity;
			}
			
			//  กำหนด ATVT_CODE ให้ถูกต้อง
			_Entity.ATVT_CODE = "DELETE";
			
			if (_Entity.MO_DT == "")
			{
				_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataMiss", ""));
				return _Entity;
			}
			
			this.objRetrieveEntity = new CriteriaRetrieve(typeof(MORDTLMEntity));
			this.objCondition = this.objRetrieveEntity.NewCondition();
			this.objCondition.Equals("MO_DT", _Entity.MO_DT);
			//	For security code
			_DataPermission.DeleteCondition(this.objCondition);

			//  Interface ITransaction method can use.
			EntityObject oEntityObject = this.Trans.RetrieveEntity(this.objRetrieveEntity);
			// A missing row, or one that is not Verified, gives DataNotFd. The condition went
			// through DeleteCondition, so a row that this filtering hides is reported the same
			// way.
			if (oEntityObject != null)
			{
				if (oEntityObject.Verified)
				{
					this.Trans.DeleteEntity(oEntityObject);
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataNotFd", ""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("MO_DT", "DataNotFd", ""));
			}
            return _Entity;
        }
        #endregion

        /// <summary>
        /// Accepts a custom event and returns the entity unchanged, with no right check and no
        /// query.
        /// </summary>
        public UID02807BE UserDefine(XEventArgs objEventArgs, UID02807BE _Entity)
        {
            return _Entity;
        }

        #endregion "Transaction behavior"

    }
}
