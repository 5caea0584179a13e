/*
 * Handles the UID02807B page's server events by moving one UID02807BE entity between the view
 * object UID02807BV and the business object UID02807BM. OnInit must run first: it initializes the
 * view from the HTTP context and copies its database name, event arguments, status and logon id
 * onward. Process opens a writable StreamContext on that database, gives it to the business object
 * and runs base.Process. It attempts a rollback on any exception and closes the context in every
 * case. Each event handler passes the view's entity to the matching business call and always hands
 * the returned Exceptions list to the view.
 */
using System;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Trans, DbName, ZZEventArgs and ZZVIEW_STATUS_CODE are not declared here; they come from
    /// BaseAction.
    /// </summary>
    public class UID02807BUI : BaseAction
    {
        private const string ZFILE_NAME = "UID02807BC";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// One instance is shared by all handlers on this object, so values OnRetrieve puts in
        /// UDEF_CODE or Data are still set when OnUserDef fills the other fields.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        /// <summary>
        /// OnInit gives it the logon id, and Process gives it the transaction and ZZLiveBlock
        /// before calling its Initialize.
        /// </summary>
        private UID02807BM _UID02807BM = new UID02807BM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        //--- Application Specifics ---
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID02807BV _UID02807BV = new UID02807BV();

        public UID02807BUI()
        {
        }
        /// <summary>
        /// 取得資料
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            // UDEF_CODE carries the event code into Retrieves; OnDelete passes "NEXT", which
            // matches none of the branches below.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            // This is the view's own entity object, not a copy, so the MO_DT and MO_NO assignments
            // below change what the view holds even when the retrieval result is not taken.
            UID02807BE eUID02807BE = _UID02807BV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // An empty column option falls back to MO_DT, "ZZLOOKUP_ANY_COLUMN" expands to a
                // fixed column list, and any other value is used as the column name itself.
                if (_UID02807BV.ZZWebOption != "")
                {
                    if (_UID02807BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        // The lookup text and column go into the event arguments for this
                        // retrieval and into the UID02807B panel context, which the ACTIVETAB
                        // branch reads back.
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02807BV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02807BV.ZZWebOption;
                        _UID02807BV.ZZPanels["UID02807B", "lookup"] = _UID02807BV.ZZLookup;
                        _UID02807BV.ZZPanels["UID02807B", "column"] = _UID02807BV.ZZWebOption;
                    }
                    else
                    {
                        // Each append starts with ';', so the result is
                        // ";MORDTLM.MO_NO;MORDTLM.MO_DT;MORDTLM.CTR_CODE;MORDTLM.ITEM_NO;MORDTLM.MO_DT_RMKS".
                        // The panel stores the marker, not this list, so a LOOKUP after ACTIVETAB
                        // rebuilds it.
                        string cLookup_Column = "";
                        cLookup_Column += ";MORDTLM.MO_NO";
                        cLookup_Column += ";MORDTLM.MO_DT";
                        cLookup_Column += ";MORDTLM.CTR_CODE";
                        cLookup_Column += ";MORDTLM.ITEM_NO";
                        cLookup_Column += ";MORDTLM.MO_DT_RMKS";
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02807BV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cLookup_Column;
                        _UID02807BV.ZZPanels["UID02807B", "lookup"] = _UID02807BV.ZZLookup;
                        _UID02807BV.ZZPanels["UID02807B", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02807BV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "MO_DT";
                    _UID02807BV.ZZPanels["UID02807B", "lookup"] = _UID02807BV.ZZLookup;
                    // The panel column is the column looked up, which ACTIVETAB later reads back as
                    // ZZWebOption.
                    _UID02807BV.ZZPanels["UID02807B", "column"] = "MO_DT";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // The splitter uses '|' and '=' as its two separators with DecodeBase64 on,
                // matching the "MO_DT=" text that PK_DATA encodes; only MO_DT is read, and other
                // keys are ignored.
                Spliter objSpliter = new Spliter(_UID02807BV.ZZEventOpts);
                objSpliter.Separator = '|';
                objSpliter.Separatorb = '=';
                objSpliter.DecodeBase64 = true;
                objSpliter.Split();

                eUID02807BE.MO_DT = objSpliter["MO_DT"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup text, column and stage from the panel context; no branch
                // here stores the "stage" key.
                _UID02807BV.ZZLookup = _UID02807BV.ZZPanels["UID02807B", "lookup"];
                _UID02807BV.ZZWebOption = _UID02807BV.ZZPanels["UID02807B", "column"];
                _UID02807BV.ZZEventStage = _UID02807BV.ZZPanels["UID02807B", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02807BV.ZZPanels.getVContexts("UID02807B", "view_status");

                eUID02807BE.MO_NO = _UID02807BV.ZZPanels["UID02807A", "XMO_NO"];
            }

            // Runs for every event code: MO_NO always comes from the UID02807A panel's XMO_NO,
            // replacing whatever the view or the branches above held.
            eUID02807BE.MO_NO = _UID02807BV.ZZPanels["UID02807A", "XMO_NO"];
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

            // The returned entity may be a different object from the one passed in; the view takes
            // it over only in the status check below.
            eUID02807BE = _UID02807BM.Retrieves(_XEventArgs, eUID02807BE);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + eUID02807BE.DATA_STATUS_CODE);

            foreach (LogisticException msg in eUID02807BE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + msg.Name + " - " + msg.Logistic + " - " + msg.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + eUID02807BE.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, eUID02807BE.MO_DT);


            // Both branches apply the same rule. Only a "Verified" result puts the returned
            // entity, event status and stage into the view. Otherwise the view keeps its entity,
            // still carrying the MO_NO and any MO_DT set above.
            if (cDefined_Code == "LOOKUP")
            {
                if (eUID02807BE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02807BV.Entity = eUID02807BE;
                    _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                    _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
                }
            }
            else
            {
                if (eUID02807BE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02807BV.Entity = eUID02807BE;
                    _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                    _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
                }
            }

            // Runs whatever the status, so an unverified retrieval still shows its exceptions, and
            // an empty list replaces earlier ones.
            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }
        /// <summary>
        /// 取得預設值
        /// </summary>
        public override void OnDefault()
        {
            UID02807BE eUID02807BE;
            // When exceptions come back, there is no commit and the view keeps its entity; only
            // its exception list changes.
            eUID02807BE = _UID02807BM.Default(_UID02807BV.Entity);
            if (eUID02807BE.Exceptions.Count == 0)
            {
                // Commit runs before the view is touched, so if it throws, the view's entity and
                // status stay as they were.
                Trans.Commit();
                _UID02807BV.Entity = eUID02807BE;
                _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
            }

            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }
        /// <summary>
        /// 更改一筆記錄
        /// </summary>
        public override void OnUpdate()
        {
            UID02807BE eUID02807BE;
            // Follows the OnDefault pattern, as OnAddNew does; the trace lines only log the
            // status, each exception and the count.
            eUID02807BE = _UID02807BM.Update(_UID02807BV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + eUID02807BE.DATA_STATUS_CODE);

            foreach (LogisticException msg in eUID02807BE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + msg.Name + " - " + msg.Logistic + " - " + msg.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + eUID02807BE.Exceptions.Count);

            if (eUID02807BE.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02807BV.Entity = eUID02807BE;
                _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
            }

            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }  //方法 OnUpdate
        /// <summary>
        /// 新增一筆記錄
        /// </summary>
        public override void OnAddNew()
        {
            UID02807BE eUID02807BE;
            eUID02807BE = _UID02807BM.AddNew(_UID02807BV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + eUID02807BE.DATA_STATUS_CODE);

            foreach (LogisticException msg in eUID02807BE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + msg.Name + " - " + msg.Logistic + " - " + msg.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + eUID02807BE.Exceptions.Count);

            if (eUID02807BE.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02807BV.Entity = eUID02807BE;
                _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
            }

            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }
        /// <summary>
        /// 刪除一筆記錄
        /// </summary>
        public override void OnDelete()
        {
            UID02807BE eUID02807BE;
            // After a successful delete and commit, OnRetrieve("NEXT") reloads for the UID02807A
            // panel's XMO_NO on the same transaction. It sets the view's exceptions from that
            // retrieval, but the last line here replaces them with the delete's empty list.
            eUID02807BE = _UID02807BM.Delete(_UID02807BV.Entity);
            if (eUID02807BE.Exceptions.Count == 0)
            {
                Trans.Commit();
                OnRetrieve("NEXT");
                _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
            }

            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }
        /// <summary>
        /// 其他額外功能事件
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            UID02807BE eUID02807BE;
            // Fills the shared event arguments with the defined code, action code, current view
            // status and the fixed sender "UID02807B" before UserDefine runs.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02807BV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02807B";
            eUID02807BE = _UID02807BM.UserDefine(_XEventArgs, _UID02807BV.Entity);
            // Unlike the editing handlers, this one calls no Trans.Commit. On an empty exception
            // list it takes the returned entity, status and stage, and traces the two codes.
            if (eUID02807BE.Exceptions.Count == 0)
            {
                _UID02807BV.Entity = eUID02807BE;
                _UID02807BV.ZZVIEW_STATUS_CODE = _UID02807BV.ZZEventStatus;
                _UID02807BV.ZZVIEW_STAGEU_CODE = _UID02807BV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }

            _UID02807BV.Exceptions = eUID02807BE.Exceptions;
        }

        //--- Application Specific ---
        /// <summary>
        /// 在動作層處理必要事務
        /// </summary>
        public override void Process()
        {
            try
            {
                // A new writable context is opened on DbName for each call, so OnInit must already
                // have set DbName.
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;

                _UID02807BM.Trans = Trans;

                _UID02807BM.ZZLiveBlock = _UID02807BV.ZZLiveBlock;
                _UID02807BM.Initialize();

                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");

            }
            catch (LogisticException Exc)
            {
                // Business exceptions are shown to the user. Other exceptions are shown with their
                // own message, below.
                _UID02807BV.Exceptions.Add(Exc);
                ZZTrace.Error(ZFILE_NAME, Exc);
                // A failed rollback is logged but swallowed, so the original business exception
                // stays the one in the view.
                try
                {
                    Trans.RollBack();
                }
                catch (Exception eTran)
                {
                    ZZTrace.Error(ZFILE_NAME, eTran);
                }
            }
            catch (Exception e)
            {
                // Other exceptions are wrapped in a LogisticException with sender "UID02807B" and
                // their message, so the view shows them in the same list; a failing rollback here
                // is discarded without logging.
                _UID02807BV.Exceptions.Add(new LogisticException("UID02807B", e.Message, ""));
                ZZTrace.Error(ZFILE_NAME, e);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception)
                {

                }
            }
            finally
            {

                // Runs on every path, so the context opened above is closed whether or not an
                // exception occurred.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");

            }
        }
        /// <summary>
        /// 建構元
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {
            // The view is initialized first because every value copied below comes from it;
            // setValue runs only after those copies.
            _UID02807BV.OnInit(objHttpContext);
            DbName = _UID02807BV.DbName;
            ZZEventArgs = _UID02807BV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02807BV.ZZVIEW_STATUS_CODE;
            _UID02807BM.ZZLOGON_ID = _UID02807BV.ZZLOGON_ID;
            _UID02807BV.setValue();
        }
        /// <summary>
        /// 決定顯示頁面
        /// </summary>
        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
            _UID02807BV.getValue();
            _UID02807BV.Render(objTextWriter);
        }
    }
}
