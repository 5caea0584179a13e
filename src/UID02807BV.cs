/*
 * Drives a single web detail form over MORDTLM rows together with a paged grid beneath it. OnInit
 * reads the request status, creates the one StreamContext that every helper shares, and builds the
 * window. The window holds the lookup, the fixed and custom-field controls, the permission-gated
 * audit captions and the grid panel. setValue copies posted control text into the entity, and
 * getValue copies the entity back into the controls and the panel keys. Render builds the
 * toolbars, writes view status and stage back to the status store, filters the grid by panel value
 * and lookup text, and then renders the window. Render and the value copies depend on state that
 * OnInit fills in, so OnInit must run first.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel 
{
	public class UID02807BV
	{
		/// <summary>
		/// Tag passed to every ZZTrace call so that log lines from this form can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02807BV";
		/// <summary>
		/// Handed to the grid panel as its ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Stays null until OnInit creates it; every form control is added to it there.
		/// </summary>
		private XForm oXForm = null;
		
		/// <summary>
		/// Created in OnInit from DbName and then handed to the converter, permissions, panels,
		/// window, lookup, dependency and custom-field loaders, toolbars and grid, so all of them
		/// share one context per instance.
		/// </summary>
		private StreamContext Trans;
		
		/// <summary>
		/// OnInit replaces this with the panels that dbTab builds, so anything stored through
		/// ZZPanels before OnInit is lost.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Used once in OnInit to decide whether the audit and security captions are added to the
		/// form.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Request status store. OnInit seeds it and copies its event and view keys into
		/// properties, setValue reads "IsPostBack", and Render writes the view status and stage
		/// back into it.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Its Text is the search value typed by the user. It is exposed as ZZLookup and combined
		/// with _WebOption.Text in Render to filter the grid.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		/// <summary>
		/// Its Text names the column or columns to search. It is exposed as ZZWebOption, and its
		/// entries are added in OnInit.
		/// </summary>
		private WebOption _WebOption = new WebOption();
		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		/// <summary>
		/// The captions from here through USTAGE_CODE join the form only when the SECURITY_CODE
		/// permission check passes. getValue fills the audit captions either way, and Render sets
		/// the stage caption text.
		/// </summary>
		private WebCaption objMORDTLM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objMORDTLM_UZADD_DATE = new WebCaption();
		private WebCaption objMORDTLM_UZADD_USER = new WebCaption();
		private WebCaption objMORDTLM_UZCHG_DATE = new WebCaption();
		private WebCaption objMORDTLM_UZCHG_USER = new WebCaption();
		private WebCaption objMORDTLM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objMORDTLM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Hidden box added in OnInit with Index 102002.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objMORDTLM_XUID_CODE = new WebCaption();
		/// <summary>
		/// Receives each custom-field control that OnInit builds, in the order the custom-field
		/// rows come back.
		/// </summary>
		private List<AComponent> _ZZCDFComponents = new List<AComponent>();
		/// <summary>
		/// Handed to the window just before rendering.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
    	private string _ATVT_CODE = "";
    	/// <summary>
    	/// Reassigned to the same value at the start of OnInit.
    	/// </summary>
    	private string UID_CODE = "UID02807B";
 		private string _DbName="";
		/// <summary>
		/// Only reachable through the DATA_STATUS_CODE property. The toolbars in Render read the
		/// entity's DATA_STATUS_CODE instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";	    	
    	private	string _LOGON_LANG="";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
 		/// <summary>
 		/// OnInit gives it the live block and the shared context before any conversion in the shown
 		/// flow that follows OnInit.
 		/// </summary>
 		private XConvert _Convert = new XConvert();
	 	private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// Holds the current row. setValue fills it from the controls, getValue pushes it back, and
		/// Render uses its DATA_STATUS_CODE and PK_DATA.
		/// </summary>
		private UID02807BE _UID02807BEntity = new UID02807BE();
		private WebTextBox objMORDTLM_MO_NO = new WebTextBox();
		private WebBrowser objMORDTLM_MO_NOBrw = new WebBrowser();
		private WebTextBox objMORDTLM_MO_DT = new WebTextBox();
		private WebDigitBox objMORDTLM_SERIAL_NO = new WebDigitBox();
		private WebTextBox objMORDTLM_CTR_CODE = new WebTextBox();
		private WebBrowser objMORDTLM_CTR_CODEBrw = new WebBrowser();
		private WebTextBox objVARIABLE_COMP_CODE = new WebTextBox();
		private WebTextBox objMORDTLM_ITEM_NO = new WebTextBox();
		private WebBrowser objMORDTLM_ITEM_NOBrw = new WebBrowser();
		private WebTextBox objVARIABLE_ITEM_NAME01 = new WebTextBox();
		private WebTextBox objVARIABLE_UOM_CODE = new WebTextBox();
		private WebTextBox objVARIABLE_ITEM_NAME02 = new WebTextBox();
		private WebFloatBox objMORDTLM_MO_REQ_QTY = new WebFloatBox();
		private WebDateBox objMORDTLM_MO_START_DATE = new WebDateBox();
		private WebDateBox objMORDTLM_MO_REQ_DATE = new WebDateBox();
		private WebMemoBox objMORDTLM_MO_DT_RMKS = new WebMemoBox();
		
		public void setValue()
		{
			// Each field is read from its control's Text through _Convert, so the typed values
			// land in the entity in one pass. The entity keeps only what the controls held at call
			// time.
			_UID02807BEntity.MO_NO = _Convert.ToString(objMORDTLM_MO_NO.Text);
			_UID02807BEntity.MO_DT = _Convert.ToString(objMORDTLM_MO_DT.Text);
			// An empty "IsPostBack" value lets a non-empty lnk_MORDTLM_MO_DT request value replace
			// the MO_DT just read from the hidden box. On later postbacks the box value stands.
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				//-- kiem tra Array Drill_Down --
				if (ZZGeneral.XRequest("lnk_MORDTLM_MO_DT") != "")
				{
					_UID02807BEntity.MO_DT =ZZGeneral.XRequest("lnk_MORDTLM_MO_DT");
				}
			}
			// SERIAL_NO goes through ToInt, MO_REQ_QTY through ToDecimal and the two dates through
			// ToDateTime. Whatever those return for blank or malformed text is what the entity
			// stores.
			_UID02807BEntity.SERIAL_NO = _Convert.ToInt(objMORDTLM_SERIAL_NO.Text);
			_UID02807BEntity.CTR_CODE = _Convert.ToString(objMORDTLM_CTR_CODE.Text);
			_UID02807BEntity.COMP_CODE = _Convert.ToString(objVARIABLE_COMP_CODE.Text);
			_UID02807BEntity.ITEM_NO = _Convert.ToString(objMORDTLM_ITEM_NO.Text);
			_UID02807BEntity.ITEM_NAME01 = _Convert.ToString(objVARIABLE_ITEM_NAME01.Text);
			_UID02807BEntity.UOM_CODE = _Convert.ToString(objVARIABLE_UOM_CODE.Text);
			_UID02807BEntity.ITEM_NAME02 = _Convert.ToString(objVARIABLE_ITEM_NAME02.Text);
			_UID02807BEntity.MO_REQ_QTY = _Convert.ToDecimal(objMORDTLM_MO_REQ_QTY.Text);
			_UID02807BEntity.MO_START_DATE = _Convert.ToDateTime(objMORDTLM_MO_START_DATE.Text);
			_UID02807BEntity.MO_REQ_DATE = _Convert.ToDateTime(objMORDTLM_MO_REQ_DATE.Text);
			_UID02807BEntity.MO_DT_RMKS = _Convert.ToString(objMORDTLM_MO_DT_RMKS.Text);
		}

		/// <summary>
		/// Writes in the opposite direction to setValue.
		/// </summary>
		public void getValue()
		{
            // Publishes MO_NO and MO_DT under panel "UID02807B" with keys XMO_NO and XMO_DT. This
            // makes them readable through the shared panels object as well as the controls.
            objWebPanels["UID02807B", "XMO_NO"] = _Convert.ToString(_UID02807BEntity.MO_NO);
            objWebPanels["UID02807B", "XMO_DT"] = _Convert.ToString(_UID02807BEntity.MO_DT);
			objMORDTLM_MO_NO.Text = _Convert.ToString(_UID02807BEntity.MO_NO);
			objMORDTLM_MO_DT.Text = _Convert.ToString(_UID02807BEntity.MO_DT);
			objMORDTLM_SERIAL_NO.Text = _Convert.ToString(_UID02807BEntity.SERIAL_NO);
			objMORDTLM_CTR_CODE.Text = _Convert.ToString(_UID02807BEntity.CTR_CODE);
			objVARIABLE_COMP_CODE.Text = _Convert.ToString(_UID02807BEntity.COMP_CODE);
			objMORDTLM_ITEM_NO.Text = _Convert.ToString(_UID02807BEntity.ITEM_NO);
			objVARIABLE_ITEM_NAME01.Text = _Convert.ToString(_UID02807BEntity.ITEM_NAME01);
			objVARIABLE_UOM_CODE.Text = _Convert.ToString(_UID02807BEntity.UOM_CODE);
			objVARIABLE_ITEM_NAME02.Text = _Convert.ToString(_UID02807BEntity.ITEM_NAME02);
			objMORDTLM_MO_REQ_QTY.Text = _Convert.ToString(_UID02807BEntity.MO_REQ_QTY);
			objMORDTLM_MO_START_DATE.Text = _Convert.ToString(_UID02807BEntity.MO_START_DATE);
			objMORDTLM_MO_REQ_DATE.Text = _Convert.ToString(_UID02807BEntity.MO_REQ_DATE);
			objMORDTLM_MO_DT_RMKS.Text = _Convert.ToString(_UID02807BEntity.MO_DT_RMKS);
				// The audit and security captions take the entity strings directly, without
				// _Convert. They are filled even when the permission check in OnInit kept them off
				// the form.
				objMORDTLM_USECURITY_CODE1.Text = _UID02807BEntity.USECURITY_CODE1;
				objMORDTLM_USECURITY_CODE2.Text = _UID02807BEntity.USECURITY_CODE2;
				objMORDTLM_USECURITY_CODE3.Text = _UID02807BEntity.USECURITY_CODE3;
				objMORDTLM_USECURITY_CODE4.Text = _UID02807BEntity.USECURITY_CODE4;
				objMORDTLM_USECURITY_CODE5.Text = _UID02807BEntity.USECURITY_CODE5;
				objMORDTLM_USECURITY_CODE6.Text = _UID02807BEntity.USECURITY_CODE6;
				objMORDTLM_USECURITY_RIGHT.Text = _UID02807BEntity.USECURITY_RIGHT.ToString();
				objMORDTLM_UZADD_DATE.Text = _UID02807BEntity.UZADD_DATE;
				objMORDTLM_UZADD_USER.Text = _UID02807BEntity.UZADD_USER;
				objMORDTLM_UZCHG_DATE.Text = _UID02807BEntity.UZCHG_DATE;
				objMORDTLM_UZCHG_USER.Text = _UID02807BEntity.UZCHG_USER;
		}
		/// <summary>
		/// Builds every UI object. Its order matters: status values feed ZZLiveBlock, ZZLiveBlock
		/// and DbName feed the context, and the context feeds every later helper. The window's own
		/// OnInit runs last, after all its parts are attached.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			this.UID_CODE = "UID02807B";
	 		// DbName always comes from ZZGeneral here, replacing any value set through the
	 		// property earlier.
	 		this.DbName = ZZGeneral.DbName();
	 		_STATUS_DATA.OnInit(objHttpContext);
	 		// Records this form's UID and SQL code in the status store. "QID02807B" matches the
	 		// grid panel's USQL_CODE set later.
	 		_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
	 		_STATUS_DATA["ZZUSQL_CODE"] = "QID02807B";
			// These copies replace whatever the matching properties held before OnInit.
			// ZZLiveBlock must be set now because the live-block lookups below use it.
			this.ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			this.ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			this.LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			this.ZZEventStatus =  _STATUS_DATA["ZZEventStatus"];
			this.ZZEventStage = _STATUS_DATA["ZZEventStage"];
			this.ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			this.ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			this.ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			// Must follow the DbName assignment, since the context is opened on that name.
			this.Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456..." + "---" + this.ZZLiveBlock);
		   XLiveManagement xLiveManagement = XLiveManagement.getInstance();
		   xLiveManagement.DbName = this.DbName;
		   // The logon id always comes from the live block. The language falls back to the live
		   // block only when the status store gave an empty LOGON_LANG.
		   this.ZZLOGON_ID = xLiveManagement[this.ZZLiveBlock].getValue("LOGON_ID");
		   if (this.LOGON_LANG == "")
           {
               this.LOGON_LANG = xLiveManagement[this.ZZLiveBlock].getValue("LOGON_LANG");
		   }
		   _Convert.ZZLiveBlock = this.ZZLiveBlock;
		   _Convert.Trans = this.Trans;
		  
			this._Captions = new ZZCaptions();
			this._Captions.DbName = this.DbName;
			this._DocsPermission.Trans = this.Trans;

			// dbTab builds the panel set for this UID on the shared context. Its Panels then
			// become objWebPanels and are attached to the window.
			dbTab objPanels = new dbTab();
			objPanels.UID_CODE = UID_CODE;
			objPanels.Trans = this.Trans;
			objPanels.Create();
			objWebPanels = objPanels.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = this.Trans;
			oWindow.ZZLiveBlock = this.ZZLiveBlock;
			oWindow.LOGON_LANG = this.LOGON_LANG;
			
		    ZZSetting _ZZSetting = new ZZSetting();
			_ZZSetting.Trans	= this.Trans;	        
			_Captions.LoadCaption();
			_WebOption.Name ="Txt_Quick_Field";
			_WebOption.STATUS_CODE ="VIEW";
			_WebOption.VIEW_STATUS_CODE	="VIEW";
			// Reads the ZZLOOKUP_ANY_COLUMN setting with "YES" passed as its second argument. When
			// the result is true, an any-column entry is added and the option's STATUS_CODE and
			// VIEW_STAGEU_CODE become "HIDDEN" instead of "VIEW".
			bool _ZZLOOKUP_ANY_COLUMN = _ZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
			if(_ZZLOOKUP_ANY_COLUMN)
           {                
               _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
               _WebOption.STATUS_CODE ="HIDDEN";
			   _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
           }
			// These five column keys are the same five that Render joins into the any-column field
			// list, so adding a searchable column means changing both places.
			_WebOption.Add("MORDTLM.MO_NO", _Captions.Caption(UID_CODE, "lbl_MO_NO"));
			_WebOption.Add("MORDTLM.MO_DT", _Captions.Caption(UID_CODE, "lbl_MO_DT"));
			_WebOption.Add("MORDTLM.CTR_CODE", _Captions.Caption(UID_CODE, "lbl_CTR_CODE"));
			_WebOption.Add("MORDTLM.ITEM_NO", _Captions.Caption(UID_CODE, "lbl_ITEM_NO"));
			_WebOption.Add("MORDTLM.MO_DT_RMKS", _Captions.Caption(UID_CODE, "lbl_MO_DT_RMKS"));
			// The lookup carries the option control, so the window renders the two together.
			_WebLookup.UGET_CODE ="QDD02807B";
			_WebLookup.Trans =	this.Trans;
			_WebLookup.DbName =	this.DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);

		    XOption _XOption = new XOption();
		    _XOption.UID_CODE = UID_CODE;
		    _XOption.Trans = this.Trans;
		    // Processed near the end of OnInit, after every control exists, and its Depends are
		    // then attached to the form.
		    XDepend _XDepend = new XDepend();
		    _XDepend.UID_CODE=UID_CODE;
		    _XDepend.Trans = this.Trans;
		    // Processed after the fixed fields are added. Each row it yields becomes one extra
		    // control.
		    ZZCDF _ZZCDF = new ZZCDF();
		    _ZZCDF.UID_CODE = UID_CODE;
		    _ZZCDF.Trans = this.Trans;
		    
		    //-- web-form-view --
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = this.DbName;

			// Each fixed field follows the same recipe. Name is the posted control name, Length
			// and Decimal_Point size the input, and STATUS_CODE carries the status list the
			// framework reads for the control. Compulsory marks it required, and Index spaces
			// fields 1000 apart from 102000 to 114000. NEW_LINE true starts a row, so this row
			// holds MO_NO, the hidden MO_DT and SERIAL_NO.
			objMORDTLM_MO_NO.Name = "Txt_MORDTLM_MO_NO";
			objMORDTLM_MO_NO.OnBlurEvents = "";
			objMORDTLM_MO_NO.Length = 12;
			objMORDTLM_MO_NO.Height = 0;
			objMORDTLM_MO_NO.Decimal_Point = 0;
			objMORDTLM_MO_NO.STATUS_CODE = "";
			objMORDTLM_MO_NO.Compulsory = false;
			objMORDTLM_MO_NO.Caption = _Captions.Caption(UID_CODE, "lbl_MO_NO");
			objMORDTLM_MO_NO.COLSPAN = 1;
			objMORDTLM_MO_NO.ROWSPAN = 1;
			objMORDTLM_MO_NO.Index = 102000;
			objMORDTLM_MO_NO.NEW_LINE = true;
			objMORDTLM_MO_NO.NEW_CELL	= true;
			objMORDTLM_MO_NO.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_MO_NO);
			// The browser is attached after AddObject. Its UGET_CODE and ACTIVE_FIELD name the
			// picker source and the column it returns.
			objMORDTLM_MO_NO.Browser = objMORDTLM_MO_NOBrw;
			objMORDTLM_MO_NOBrw.UGET_CODE = "BXD20185A";
			objMORDTLM_MO_NOBrw.Data_Viewer ="";
			objMORDTLM_MO_NOBrw.ACTIVE_FIELD = "MORHDTM.MO_NO";
			objMORDTLM_MO_NO.OnBlurEvents = "RefreshData('BXD20185A','XREF','Txt_MORDTLM_MO_NO');";
			objMORDTLM_MO_NO.OnBlurEvents = "RefreshData('BXD20185A','VIEW','Txt_MORDTLM_MO_NO');";
			objMORDTLM_MO_NO.UGET_CODE = "BXD20185A";
			objMORDTLM_MO_DT.Name = "Txt_MORDTLM_MO_DT";
			objMORDTLM_MO_DT.OnBlurEvents = "";
			objMORDTLM_MO_DT.Length = 16;
			objMORDTLM_MO_DT.Height = 0;
			objMORDTLM_MO_DT.Decimal_Point = 0;
			// Hidden on screen but still posted, which is why setValue can read MO_DT from it.
			objMORDTLM_MO_DT.STATUS_CODE = "HIDDEN";
			objMORDTLM_MO_DT.Compulsory = false;
			objMORDTLM_MO_DT.Caption = _Captions.Caption(UID_CODE, "lbl_MO_DT");
			objMORDTLM_MO_DT.COLSPAN = 1;
			objMORDTLM_MO_DT.ROWSPAN = 1;
			objMORDTLM_MO_DT.Index =  103000;
			objMORDTLM_MO_DT.NEW_LINE = false;
			objMORDTLM_MO_DT.NEW_CELL	= true;
			objMORDTLM_MO_DT.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_MO_DT);
			objMORDTLM_SERIAL_NO.Name = "Txt_MORDTLM_SERIAL_NO";
			objMORDTLM_SERIAL_NO.OnBlurEvents = "";
			objMORDTLM_SERIAL_NO.Length = 5;
			objMORDTLM_SERIAL_NO.Height = 0;
			objMORDTLM_SERIAL_NO.Decimal_Point = 0;
			objMORDTLM_SERIAL_NO.STATUS_CODE = "";
			objMORDTLM_SERIAL_NO.Compulsory = false;
			objMORDTLM_SERIAL_NO.Caption = _Captions.Caption(UID_CODE, "lbl_SERIAL_NO");
			objMORDTLM_SERIAL_NO.COLSPAN = 1;
			objMORDTLM_SERIAL_NO.ROWSPAN = 1;
			objMORDTLM_SERIAL_NO.Index =  104000;
			objMORDTLM_SERIAL_NO.NEW_LINE = false;
			objMORDTLM_SERIAL_NO.NEW_CELL	= true;
			objMORDTLM_SERIAL_NO.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_SERIAL_NO);
			objMORDTLM_CTR_CODE.Name = "Txt_MORDTLM_CTR_CODE";
			objMORDTLM_CTR_CODE.OnBlurEvents = "";
			objMORDTLM_CTR_CODE.Length = 8;
			objMORDTLM_CTR_CODE.Height = 0;
			objMORDTLM_CTR_CODE.Decimal_Point = 0;
			objMORDTLM_CTR_CODE.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_CTR_CODE.Compulsory = true;
			objMORDTLM_CTR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_CTR_CODE");
			objMORDTLM_CTR_CODE.COLSPAN = 1;
			objMORDTLM_CTR_CODE.ROWSPAN = 1;
			objMORDTLM_CTR_CODE.Index =  105000;
			// Starts the second row, which holds CTR_CODE and COMP_CODE.
			objMORDTLM_CTR_CODE.NEW_LINE = true;
			objMORDTLM_CTR_CODE.NEW_CELL	= true;
			objMORDTLM_CTR_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_CTR_CODE);
			objMORDTLM_CTR_CODE.Browser = objMORDTLM_CTR_CODEBrw;
			objMORDTLM_CTR_CODEBrw.UGET_CODE = "CTR_CODE";
			objMORDTLM_CTR_CODEBrw.Data_Viewer ="";
			objMORDTLM_CTR_CODEBrw.ACTIVE_FIELD = "CENTERM.CTR_CODE";
			objMORDTLM_CTR_CODE.OnBlurEvents = "RefreshData('CTR_CODE','XREF','Txt_MORDTLM_CTR_CODE');";
			objMORDTLM_CTR_CODE.UGET_CODE = "CTR_CODE";
			objVARIABLE_COMP_CODE.Name = "Txt_VARIABLE_COMP_CODE";
			objVARIABLE_COMP_CODE.OnBlurEvents = "";
			objVARIABLE_COMP_CODE.Length = 8;
			objVARIABLE_COMP_CODE.Height = 0;
			objVARIABLE_COMP_CODE.Decimal_Point = 0;
			objVARIABLE_COMP_CODE.STATUS_CODE = "";
			objVARIABLE_COMP_CODE.Compulsory = false;
			objVARIABLE_COMP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_COMP_CODE");
			objVARIABLE_COMP_CODE.COLSPAN = 1;
			objVARIABLE_COMP_CODE.ROWSPAN = 1;
			objVARIABLE_COMP_CODE.Index =  106000;
			objVARIABLE_COMP_CODE.NEW_LINE = false;
			objVARIABLE_COMP_CODE.NEW_CELL	= true;
			objVARIABLE_COMP_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_COMP_CODE);
			objMORDTLM_ITEM_NO.Name = "Txt_MORDTLM_ITEM_NO";
			objMORDTLM_ITEM_NO.OnBlurEvents = "";
			objMORDTLM_ITEM_NO.Length = 18;
			objMORDTLM_ITEM_NO.Height = 0;
			objMORDTLM_ITEM_NO.Decimal_Point = 0;
			objMORDTLM_ITEM_NO.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_ITEM_NO.Compulsory = true;
			objMORDTLM_ITEM_NO.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NO");
			objMORDTLM_ITEM_NO.COLSPAN = 1;
			objMORDTLM_ITEM_NO.ROWSPAN = 1;
			objMORDTLM_ITEM_NO.Index =  107000;
			// Starts the third row. ITEM_NAME01 follows on it with COLSPAN 4.
			objMORDTLM_ITEM_NO.NEW_LINE = true;
			objMORDTLM_ITEM_NO.NEW_CELL	= true;
			objMORDTLM_ITEM_NO.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_ITEM_NO);
			objMORDTLM_ITEM_NO.Browser = objMORDTLM_ITEM_NOBrw;
			objMORDTLM_ITEM_NOBrw.UGET_CODE = "ITEM_NO";
			objMORDTLM_ITEM_NOBrw.Data_Viewer ="";
			objMORDTLM_ITEM_NOBrw.ACTIVE_FIELD = "PARTBLM.ITEM_NO";
			objMORDTLM_ITEM_NO.OnBlurEvents = "RefreshData('ITEM_NO','XREF','Txt_MORDTLM_ITEM_NO');";

			objMORDTLM_ITEM_NO.OnBlurEvents = "RefreshData('BXD20128A','VIEW','Txt_MORDTLM_ITEM_NO');";
			objMORDTLM_ITEM_NO.UGET_CODE = "ITEM_NO";
			objVARIABLE_ITEM_NAME01.Name = "Txt_VARIABLE_ITEM_NAME01";
			objVARIABLE_ITEM_NAME01.OnBlurEvents = "";
			objVARIABLE_ITEM_NAME01.Length = 40;
			objVARIABLE_ITEM_NAME01.Height = 0;
			objVARIABLE_ITEM_NAME01.Decimal_Point = 0;
			objVARIABLE_ITEM_NAME01.STATUS_CODE = "";
			objVARIABLE_ITEM_NAME01.Compulsory = false;
			objVARIABLE_ITEM_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NAME01");
			objVARIABLE_ITEM_NAME01.COLSPAN = 4;
			objVARIABLE_ITEM_NAME01.ROWSPAN = 1;
			objVARIABLE_ITEM_NAME01.Index =  108000;
			objVARIABLE_ITEM_NAME01.NEW_LINE = false;
			objVARIABLE_ITEM_NAME01.NEW_CELL	= true;
			objVARIABLE_ITEM_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_ITEM_NAME01);
			objVARIABLE_UOM_CODE.Name = "Txt_VARIABLE_UOM_CODE";
			objVARIABLE_UOM_CODE.OnBlurEvents = "";
			objVARIABLE_UOM_CODE.Length = 6;
			objVARIABLE_UOM_CODE.Height = 0;
			objVARIABLE_UOM_CODE.Decimal_Point = 0;
			objVARIABLE_UOM_CODE.STATUS_CODE = "";
			objVARIABLE_UOM_CODE.Compulsory = false;
			objVARIABLE_UOM_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UOM_CODE");
			objVARIABLE_UOM_CODE.COLSPAN = 1;
			objVARIABLE_UOM_CODE.ROWSPAN = 1;
			objVARIABLE_UOM_CODE.Index =  109000;
			// Starts the fourth row, which holds UOM_CODE and the four-column ITEM_NAME02.
			objVARIABLE_UOM_CODE.NEW_LINE = true;
			objVARIABLE_UOM_CODE.NEW_CELL	= true;
			objVARIABLE_UOM_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_UOM_CODE);
			objVARIABLE_ITEM_NAME02.Name = "Txt_VARIABLE_ITEM_NAME02";
			objVARIABLE_ITEM_NAME02.OnBlurEvents = "";
			objVARIABLE_ITEM_NAME02.Length = 40;
			objVARIABLE_ITEM_NAME02.Height = 0;
			objVARIABLE_ITEM_NAME02.Decimal_Point = 0;
			objVARIABLE_ITEM_NAME02.STATUS_CODE = "";
			objVARIABLE_ITEM_NAME02.Compulsory = false;
			objVARIABLE_ITEM_NAME02.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NAME02");
			objVARIABLE_ITEM_NAME02.COLSPAN = 4;
			objVARIABLE_ITEM_NAME02.ROWSPAN = 1;
			objVARIABLE_ITEM_NAME02.Index =  110000;
			objVARIABLE_ITEM_NAME02.NEW_LINE = false;
			objVARIABLE_ITEM_NAME02.NEW_CELL	= true;
			objVARIABLE_ITEM_NAME02.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_ITEM_NAME02);
			objMORDTLM_MO_REQ_QTY.Name = "Txt_MORDTLM_MO_REQ_QTY";
			objMORDTLM_MO_REQ_QTY.OnBlurEvents = "";
			objMORDTLM_MO_REQ_QTY.Length = 18;
			objMORDTLM_MO_REQ_QTY.Height = 0;
			// Two decimal places for the quantity. Every other fixed field uses 0.
			objMORDTLM_MO_REQ_QTY.Decimal_Point = 2;
			objMORDTLM_MO_REQ_QTY.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_MO_REQ_QTY.Compulsory = true;
			objMORDTLM_MO_REQ_QTY.Caption = _Captions.Caption(UID_CODE, "lbl_MO_REQ_QTY");
			objMORDTLM_MO_REQ_QTY.COLSPAN = 1;
			objMORDTLM_MO_REQ_QTY.ROWSPAN = 1;
			objMORDTLM_MO_REQ_QTY.Index =  111000;
			// Starts the fifth row, which holds the quantity, start date and required date.
			objMORDTLM_MO_REQ_QTY.NEW_LINE = true;
			objMORDTLM_MO_REQ_QTY.NEW_CELL	= true;
			objMORDTLM_MO_REQ_QTY.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_MO_REQ_QTY);
			objMORDTLM_MO_START_DATE.Name = "Txt_MORDTLM_MO_START_DATE";
			objMORDTLM_MO_START_DATE.OnBlurEvents = "";
			objMORDTLM_MO_START_DATE.Length = 10;
			objMORDTLM_MO_START_DATE.Height = 0;
			objMORDTLM_MO_START_DATE.Decimal_Point = 0;
			objMORDTLM_MO_START_DATE.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_MO_START_DATE.Compulsory = true;
			objMORDTLM_MO_START_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_MO_START_DATE");
			objMORDTLM_MO_START_DATE.COLSPAN = 1;
			objMORDTLM_MO_START_DATE.ROWSPAN = 1;
			objMORDTLM_MO_START_DATE.Index =  112000;
			objMORDTLM_MO_START_DATE.NEW_LINE = false;
			objMORDTLM_MO_START_DATE.NEW_CELL	= true;
			objMORDTLM_MO_START_DATE.LINE_REVEAL = false;
			// The title caption is looked up by key alone, without UID_CODE, and both date boxes
			// share it.
			objMORDTLM_MO_START_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
			oXForm.AddObject(objMORDTLM_MO_START_DATE);
			objMORDTLM_MO_REQ_DATE.Name = "Txt_MORDTLM_MO_REQ_DATE";
			objMORDTLM_MO_REQ_DATE.OnBlurEvents = "";
			objMORDTLM_MO_REQ_DATE.Length = 0;
			objMORDTLM_MO_REQ_DATE.Height = 0;
			objMORDTLM_MO_REQ_DATE.Decimal_Point = 0;
			objMORDTLM_MO_REQ_DATE.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_MO_REQ_DATE.Compulsory = true;
			objMORDTLM_MO_REQ_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_MO_REQ_DATE");
			objMORDTLM_MO_REQ_DATE.COLSPAN = 1;
			objMORDTLM_MO_REQ_DATE.ROWSPAN = 1;
			objMORDTLM_MO_REQ_DATE.Index =  113000;
			objMORDTLM_MO_REQ_DATE.NEW_LINE = false;
			objMORDTLM_MO_REQ_DATE.NEW_CELL	= true;
			objMORDTLM_MO_REQ_DATE.LINE_REVEAL = false;
			objMORDTLM_MO_REQ_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
			oXForm.AddObject(objMORDTLM_MO_REQ_DATE);
			objMORDTLM_MO_DT_RMKS.Name = "Txt_MORDTLM_MO_DT_RMKS";
			objMORDTLM_MO_DT_RMKS.OnBlurEvents = "";
			objMORDTLM_MO_DT_RMKS.Length = 80;
			objMORDTLM_MO_DT_RMKS.Height = 0;
			objMORDTLM_MO_DT_RMKS.Decimal_Point = 0;
			objMORDTLM_MO_DT_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
			objMORDTLM_MO_DT_RMKS.Compulsory = false;
			objMORDTLM_MO_DT_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_MO_DT_RMKS");
			objMORDTLM_MO_DT_RMKS.COLSPAN = 4;
			objMORDTLM_MO_DT_RMKS.ROWSPAN = 1;
			objMORDTLM_MO_DT_RMKS.Index =  114000;
			// The remarks memo sits alone on the last fixed row with COLSPAN 4.
			objMORDTLM_MO_DT_RMKS.NEW_LINE = true;
			objMORDTLM_MO_DT_RMKS.NEW_CELL	= true;
			objMORDTLM_MO_DT_RMKS.LINE_REVEAL = false;
			oXForm.AddObject(objMORDTLM_MO_DT_RMKS);
		    _ZZCDF.Process();
            AComponent myComponent; 
            foreach (VContexts oVRow  in _ZZCDF.ZZCDFS)
            {
			     // CDF_TP_CODE picks the control type: "D" gives a date box, "L" a check box and
			     // "N" a float box. Any other code, including an empty one, gives a text box.
			     if (oVRow.getValue("CDF_TP_CODE") == "D")
                    {
                        myComponent = new WebDateBox();
				    }
                    else if (oVRow.getValue("CDF_TP_CODE") == "L")
				    {
                        myComponent = new WebCheckBox();
				    }
                    else if (oVRow.getValue("CDF_TP_CODE") == "N")
				    {
                        myComponent = new WebFloatBox();
				    }else
				    {
                        myComponent = new WebTextBox();
				    }
				    // Each custom control is named "Txt_CDF_" plus its CDF_CODE, so a row with
				    // code X posts as Txt_CDF_X.
				    myComponent.Name = "Txt_CDF_" + oVRow.getValue("CDF_CODE");
                    myComponent.Length = oVRow.getInteger("CDF_LENGTH");
                    myComponent.Height = 1;
                    myComponent.Decimal_Point = oVRow.getInteger("DECIMAL_POINT");
                    myComponent.STATUS_CODE = oVRow.getValue("STATUS_CODE");
				    // A nullable column gives an optional control, and a non-nullable one gives a
				    // required control.
				    myComponent.Compulsory = !oVRow.getBoolean("COLUMN_NULLABLE");
				    // A non-empty LABEL_ID is looked up as a caption for this UID. Otherwise the
				    // raw CDF_NAME01 text is shown.
				    if (oVRow.getValue("LABEL_ID") != "")
					    myComponent.Caption = _Captions.Caption(UID_CODE, oVRow.getValue("LABEL_ID"));
				    else
                        myComponent.Caption = oVRow.getValue("CDF_NAME01");					
				    myComponent.COLSPAN = 1;
				    myComponent.ROWSPAN = 1;
                    // Index takes ORDINAL directly, on the same numeric scale as the fixed fields'
                    // 102000 to 114000 values.
                    myComponent.Index = oVRow.getInteger("ORDINAL");
				    myComponent.NEW_LINE = true;
                    myComponent.NEW_CELL = true;
				    myComponent.LINE_REVEAL = false;
                    _ZZCDFComponents.Add(myComponent);
				    this.oXForm.AddObject(myComponent);
					
			}			

			// Only a logon with the SECURITY_CODE access right gets these captions. They are added
			// with AuthObject rather than AddObject. The NEW_LINE flags pair them in rows: codes 1
			// and 2, 3 and 4, 5 and 6, right with stage, then added date with added user and
			// changed date with changed user.
			if (_DocsPermission.AccessRight(UID_CODE, this.ZZLOGON_ID, "SECURITY_CODE"))
			{
				objMORDTLM_USECURITY_CODE1.NEW_LINE = true;
				objMORDTLM_USECURITY_CODE1.Name = "Txt_MORDTLM_USECURITY_CODE1";
				objMORDTLM_USECURITY_CODE1.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE1);
				
				objMORDTLM_USECURITY_CODE2.Name = "Txt_MORDTLM_USECURITY_CODE2";
				objMORDTLM_USECURITY_CODE2.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE2);
				
				objMORDTLM_USECURITY_CODE3.NEW_LINE = true;
				objMORDTLM_USECURITY_CODE3.Name = "Txt_MORDTLM_USECURITY_CODE3";
				objMORDTLM_USECURITY_CODE3.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE3);
				
				objMORDTLM_USECURITY_CODE4.Name = "Txt_MORDTLM_USECURITY_CODE4";
				objMORDTLM_USECURITY_CODE4.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE4);
				
				objMORDTLM_USECURITY_CODE5.NEW_LINE = true;
				objMORDTLM_USECURITY_CODE5.Name = "Txt_MORDTLM_USECURITY_CODE5";
				objMORDTLM_USECURITY_CODE5.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE5);

				objMORDTLM_USECURITY_CODE6.Name = "Txt_MORDTLM_USECURITY_CODE6";
				objMORDTLM_USECURITY_CODE6.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objMORDTLM_USECURITY_CODE6);
				
				objMORDTLM_USECURITY_RIGHT.NEW_LINE = true;
				objMORDTLM_USECURITY_RIGHT.Name = "Txt_MORDTLM_USECURITY_RIGHT";
				objMORDTLM_USECURITY_RIGHT.Caption 	= _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objMORDTLM_USECURITY_RIGHT);
				
				objMORDTLM_USTAGE_CODE.NEW_LINE = false;
				objMORDTLM_USTAGE_CODE.Name = "Txt_MORDTLM_USTAGE_CODE";
				objMORDTLM_USTAGE_CODE.Caption 	= _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objMORDTLM_USTAGE_CODE);
			    
				objMORDTLM_UZADD_DATE.NEW_LINE = true;
				objMORDTLM_UZADD_DATE.Name = "Txt_MORDTLM_UZADD_DATE";
				objMORDTLM_UZADD_DATE.Caption 	= _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objMORDTLM_UZADD_DATE);			
			    
				objMORDTLM_UZADD_USER.Name = "Txt_MORDTLM_UZADD_USER";
				objMORDTLM_UZADD_USER.Caption 	= _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objMORDTLM_UZADD_USER);			
			    
				objMORDTLM_UZCHG_DATE.NEW_LINE = true;
				objMORDTLM_UZCHG_DATE.Name = "Txt_MORDTLM_UZCHG_DATE";
				objMORDTLM_UZCHG_DATE.Caption 	= _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objMORDTLM_UZCHG_DATE);			
			    
				objMORDTLM_UZCHG_USER.Name = "Txt_MORDTLM_UZCHG_USER";
				objMORDTLM_UZCHG_USER.Caption 	= _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objMORDTLM_UZCHG_USER);			
			}




			// Added on every request with STATUS_CODE "HIDDEN". Its Index of 102002 falls
			// numerically between MO_NO at 102000 and MO_DT at 103000.
			objDATA_VFS_UXDIR_CODE.Name ="Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption 	= _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");	
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			// Added regardless of the permission check, with its text fixed to this form's UID.
			objMORDTLM_XUID_CODE.NEW_LINE = true;
			objMORDTLM_XUID_CODE.Name = "Txt_MORDTLM_XUID_CODE";
			objMORDTLM_XUID_CODE.Caption 	= _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objMORDTLM_XUID_CODE.Text ="UID02807B";
			oXForm.AuthObject(objMORDTLM_XUID_CODE);
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");

					// Runs after all controls are on the form, then hands the resulting
					// dependencies to it.
					_XDepend.Process();
			  oXForm.AddXDepend(_XDepend.Depends);

			// The form goes into the window before the grid panel.
			oWindow.AddWebForm(oXForm);
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02807B";
			_WebCellsPanel.STATUS_CODE ="VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			// The grid shows 15 rows per page. It runs its own OnInit before WxfLook_Up is
			// switched on.
			_WebCellsPanel.PageSize = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// The grid is attached only while USQL_CODE is non-empty.
			if(_WebCellsPanel.USQL_CODE !="")
            	oWindow.AddWxfPanel(_WebCellsPanel);
			oWindow.DbName = DbName;
			// Runs after the panels, lookup, form and grid have all been added.
			oWindow.OnInit(objHttpContext);
		}
		
		public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
				// Publishes the grid's view status and the current stage under panel "UID02807B"
				// before the buttons are built.
				objWebPanels.setValue("UID02807B", "view_status", _WebCellsPanel.VIEW_STATUS);
				objWebPanels["UID02807B", "stage"] = ZZVIEW_STAGEU_CODE;
				// The toolbar is built from the "BASIC;" button set for the entity's current data
				// status. Its buttons replace objWebBTNS and are the ones added to the window.
				dbToolbar objToolBar = new dbToolbar();
				objToolBar.BTNS_CODE = "BASIC;";
				objToolBar.UID_CODE = UID_CODE;
				objToolBar.Trans = this.Trans;
				objToolBar.DATA_STATUS_CODE = _UID02807BEntity.DATA_STATUS_CODE;
				objToolBar.Process();
				objWebBTNS = objToolBar.XWebBTNS;

				// Function buttons from "UID02807B_FUNS;Basic_VFS" in the FUNS class, built for
				// the same data status.
				ZZBTNS objFUNS = new ZZBTNS();
				objFUNS.BTNS_CODE = "UID02807B_FUNS;Basic_VFS";
				objFUNS.UID_CODE = UID_CODE;
				objFUNS.BTN_CLASS_CODE = "FUNS";
				objFUNS.Trans = this.Trans;
				objFUNS.DATA_STATUS_CODE = _UID02807BEntity.DATA_STATUS_CODE;
				objFUNS.Process();

                //-- for process all print report button --
				ZZBTNS objPRINT = new ZZBTNS();									
				// The print set also takes the current stage, so buttons can differ by stage as
				// well as by data status.
				objPRINT.BTNS_CODE = "ADVANCE;UID02807B";
				objPRINT.UID_CODE = UID_CODE;
				objPRINT.BTN_CLASS_CODE = "PRINT";
				objPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
				objPRINT.Trans = this.Trans;
				objPRINT.DATA_STATUS_CODE = _UID02807BEntity.DATA_STATUS_CODE;												
				objPRINT.Process();

				oWindow.AddToolBar(objWebBTNS);
			 
				objMORDTLM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
				// Writes the view status and stage back to the status store, which is where OnInit
				// reads them on the next request.
				_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
				_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
				oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
				oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
				_WebCellsPanel.Trans = this.Trans;
				_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
				_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
				_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			   // The entity's PK_DATA becomes the grid pointer.
			   _WebCellsPanel.Pointer_Value = _UID02807BEntity.PK_DATA;
				if(_WebCellsPanel.USQL_CODE !="")
				{
					// Limits the grid to rows whose MORDTLM.MO_NO equals XMO_NO stored under panel
					// "UID02807A".
					_WebCellsPanel.AddSimpleWhereClause("MORDTLM", "MO_NO", objWebPanels["UID02807A", "XMO_NO"]);
					// The lookup filter applies only when both the option text and the lookup text
					// are non-empty. If either is blank, the grid keeps only the MO_NO clause.
					if(_WebOption.Text != "" && _WebLookup.Text != "")
       {
       // Produces
       // ";MORDTLM.MO_NO;MORDTLM.MO_DT;MORDTLM.CTR_CODE;MORDTLM.ITEM_NO;MORDTLM.MO_DT_RMKS" with a
       // leading semicolon, the same five columns offered in OnInit.
       string _available_field = "";
       _available_field += ";MORDTLM.MO_NO";
       _available_field += ";MORDTLM.MO_DT";
       _available_field += ";MORDTLM.CTR_CODE";
       _available_field += ";MORDTLM.ITEM_NO";
       _available_field += ";MORDTLM.MO_DT_RMKS";

    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
		// Option text containing ";" is already a field list and is passed with the any-column
		// flag. The bare "ZZLOOKUP_ANY_COLUMN" is expanded to the list above. Anything else is one
		// column, so option "MORDTLM.ITEM_NO" with lookup "A1" adds a clause on that column alone
		// with an empty flag.
		if(_WebOption.Text.IndexOf(";") >= 0)
		{
			_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
		}
        else if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
        {
			_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _available_field, _WebLookup.Text);
        }
		else
		{
			_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
		}
		}			
				}		
				// Must run after every where clause is added, so that the query it runs sees all
				// of them.
				_WebCellsPanel.Process();				
			// The window gets the status store, UID, context and exceptions just before it writes
			// the HTML.
			oWindow.WindowsStatus = this._STATUS_DATA;
			oWindow.UID_CODE = "UID02807B";
		   oWindow.Template = "";
			oWindow.Trans = this.Trans;
			oWindow.Exceptions = this.Exceptions;
			oWindow.Render(objTextWriter);
		}
		
 		/// <summary>
 		/// Replacing the entity changes what getValue shows and what Render passes as data status
 		/// and pointer.
 		/// </summary>
 		public UID02807BE Entity
		{
			get { return _UID02807BEntity;}
			set { _UID02807BEntity = value;}
		}
        /// <summary>
        /// Reads and writes the lookup control's text, which is the search value Render filters on.
        /// </summary>
        public String ZZLookup
        {
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }
        /// <summary>
        /// Reads and writes the option control's text, which is the column choice Render uses.
        /// </summary>
        public String ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }
        /// <summary>
        /// Setting this before OnInit has no lasting effect, because OnInit replaces the panels.
        /// </summary>
        public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }
		/// <summary>
		/// OnInit overwrites this with ZZGeneral.DbName(), and the context opens on the result.
		/// </summary>
		public string DbName
		{
			get { return _DbName;}
			set { _DbName = value;}
		}
		/// <summary>
		/// OnInit overwrites this from the status store before using it for the live-block lookups.
		/// </summary>
		public string ZZLiveBlock
		{
			get { return _ZZLiveBlock;}
			set { _ZZLiveBlock = value;}
		}
		/// <summary>
		/// OnInit sets this from the live block. It is the logon checked for the SECURITY_CODE
		/// right.
		/// </summary>
		public string ZZLOGON_ID
		{
			get { return _ZZLOGON_ID;}
			set { _ZZLOGON_ID = value;}
		}
		public string ZZEventOpts
		{
			get { return _ZZEventOpts;}
			set { _ZZEventOpts = value;}
		}
		/// <summary>
		/// Loaded from the status store in OnInit and written back to it in Render.
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{
			get { return _ZZVIEW_STATUS_CODE;}
			set { _ZZVIEW_STATUS_CODE = value;}
		}
		/// <summary>
		/// Loaded in OnInit. Render pushes it into the panels, the print buttons, the stage
		/// caption, the window, the grid and back into the status store.
		/// </summary>
		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE;}
			set { _ZZVIEW_STAGEU_CODE = value;}
		}	
		public string ZZEventStatus
		{
			get { return _ZZEventStatus;}
			set { _ZZEventStatus = value;}
		}	
		public string ZZEventStage
		{
			get { return _ZZEventStage;}
			set { _ZZEventStage = value;}
		}
		/// <summary>
		/// Passed to the grid in Render.
		/// </summary>
		public string ZZEventArgs
		{
			get { return _ZZEventArgs;}
			set { _ZZEventArgs = value;}
		}	
		/// <summary>
		/// When the status store has no language, OnInit falls back to the live block. The result
		/// is given to the window.
		/// </summary>
		public string LOGON_LANG
		{
			get { return _LOGON_LANG;}
			set { _LOGON_LANG = value;}
		}
	    public string ATVT_CODE 
		{
			get { return _ATVT_CODE;}
			set { _ATVT_CODE = value;}
		}
		/// <summary>
		/// Backs _DATA_STATUS_CODE, which starts as "NONE".
		/// </summary>
		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE;}
			set { _DATA_STATUS_CODE = value;}
		}		
	}

	}
