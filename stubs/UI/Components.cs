// Stand-in for the framework's page layer (Ixlelin.Framework.UI): the form's boxes, written for this
// screen with only the members that it calls.
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// One box of the form. STATUS_CODE is "HIDDEN", or the view statuses (comma-separated) in which
    /// the box can be edited; in any other it is read-only.
    /// </summary>
    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; } = "";
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; } = 1;
        public int ROWSPAN { get; set; } = 1;
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
        public string OnBlurEvents { get; set; }
        public string UGET_CODE { get; set; }
        /// <summary>The box's browse window; the stand-in does not render it.</summary>
        public WebBrowser Browser { get; set; }

        internal bool Hidden
        {
            get { return STATUS_CODE == "HIDDEN"; }
        }

        internal virtual void Render(HtmlTextWriter writer, string viewStatus)
        {
            writer.Write("<input type=\"" + (Hidden ? "hidden" : InputType) + "\" name=\"" + Encode(Name) + "\" value=\"" + Encode(Text) + "\""
                + (Length > 0 ? " size=\"" + Length + "\"" : "") + Attributes + Editing(viewStatus) + ">");
        }

        /// <summary>Read-only unless the view status is named; data-add marks a box that a new line starts empty.</summary>
        protected string Editing(string viewStatus)
        {
            var statuses = STATUS_CODE.Split(',');
            return (statuses.Contains(viewStatus) ? "" : " readonly") + (statuses.Contains("ADDNEW") ? " data-add" : "");
        }

        protected virtual string InputType
        {
            get { return "text"; }
        }

        protected virtual string Attributes
        {
            get { return ""; }
        }

        internal static string Encode(string text)
        {
            return HttpUtility.HtmlAttributeEncode(text ?? "");
        }
    }

    public class WebTextBox : AComponent { }

    public class WebHideBox : AComponent
    {
        public WebHideBox()
        {
            STATUS_CODE = "HIDDEN";
        }
    }

    public class WebDigitBox : AComponent
    {
        protected override string InputType
        {
            get { return "number"; }
        }
    }

    public class WebFloatBox : AComponent
    {
        protected override string InputType
        {
            get { return "number"; }
        }

        protected override string Attributes
        {
            get { return " step=\"" + (Decimal_Point > 0 ? "0." + new string('0', Decimal_Point - 1) + "1" : "1") + "\""; }
        }
    }

    public class WebDateBox : AComponent
    {
        public string Title { get; set; }

        protected override string InputType
        {
            get { return "date"; }
        }

        protected override string Attributes
        {
            get { return " title=\"" + Encode(Title) + "\""; }
        }
    }

    public class WebMemoBox : AComponent
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus)
        {
            if (Hidden) { base.Render(writer, viewStatus); return; }
            writer.Write("<textarea name=\"" + Encode(Name) + "\" cols=\"" + Length + "\"" + Editing(viewStatus) + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
        }
    }

    /// <summary>A check box: its Text is "Y" when checked.</summary>
    public class WebCheckBox : AComponent
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus)
        {
            if (Hidden) { base.Render(writer, viewStatus); return; }
            writer.Write("<input type=\"checkbox\" name=\"" + Encode(Name) + "\" value=\"Y\"" + (Text == "Y" ? " checked" : "")
                + (STATUS_CODE.Split(',').Contains(viewStatus) ? "" : " onclick=\"return false\"") + ">");
        }
    }

    /// <summary>A caption: text shown, never posted.</summary>
    public class WebCaption : AComponent
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus)
        {
            writer.Write("<span id=\"" + Encode(Name) + "\">" + HttpUtility.HtmlEncode(Text) + "</span>");
        }
    }

    /// <summary>A box's browse window for its master table; the stand-in keeps the settings only.</summary>
    public class WebBrowser
    {
        public string UGET_CODE { get; set; }
        public string Data_Viewer { get; set; }
        public string ACTIVE_FIELD { get; set; }
    }

    /// <summary>The form: its boxes in Index order, a row for each NEW_LINE, then the audit captions.</summary>
    public class XForm
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();
        internal readonly List<WebCaption> AuthObjects = new List<WebCaption>();
        public string UID_CODE { get; set; }
        public string DbName { get; set; }

        public void AddObject(AComponent component)
        {
            Objects.Add(component);
        }

        public void AuthObject(WebCaption caption)
        {
            AuthObjects.Add(caption);
        }

        public void AddXDepend(List<VContexts> depends) { }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            foreach (AComponent box in Objects.Where(o => o.Hidden)) box.Render(writer, viewStatus);
            foreach (var boxes in new[] { Objects.Where(o => !o.Hidden).OrderBy(o => o.Index).ToList(), AuthObjects.Cast<AComponent>().ToList() })
            {
                writer.Write("<table class=\"form\"><tr>");
                for (int i = 0; i < boxes.Count; i++)
                {
                    if (i > 0 && boxes[i].NEW_LINE) writer.Write("</tr><tr>");
                    writer.Write("<th>" + HttpUtility.HtmlEncode(boxes[i].Caption) + (boxes[i].Compulsory ? " *" : "") + "</th><td colspan=\"" + boxes[i].COLSPAN + "\">");
                    boxes[i].Render(writer, viewStatus);
                    writer.Write("</td>");
                }
                writer.Write("</tr></table>");
            }
        }
    }

    /// <summary>The lookup bar's column list; hidden, it posts its Text or else its first column.</summary>
    public class WebOption
    {
        internal readonly List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string STATUS_CODE { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }

        public void Add(string value, string caption)
        {
            Options.Add(new KeyValuePair<string, string>(value, caption));
        }

        internal void Render(HtmlTextWriter writer)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                writer.Write("<input type=\"hidden\" name=\"" + AComponent.Encode(Name) + "\" value=\""
                    + AComponent.Encode(Text != "" || Options.Count == 0 ? Text : Options[0].Key) + "\">");
                return;
            }
            writer.Write("<select name=\"" + AComponent.Encode(Name) + "\">");
            foreach (var option in Options)
                writer.Write("<option value=\"" + AComponent.Encode(option.Key) + "\"" + (option.Key == Text ? " selected" : "") + ">"
                    + HttpUtility.HtmlEncode(option.Value) + "</option>");
            writer.Write("</select>");
        }
    }

    /// <summary>The quick lookup bar: a column list, the text to look for and its button.</summary>
    public class WebLookup
    {
        internal const string Name = "Txt_Quick_Lookup";
        public string UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public WebOption XWebOption { get; set; }
        public string Text { get; set; } = "";

        internal void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"lookup\">");
            XWebOption.Render(writer);
            writer.Write("<input type=\"text\" name=\"" + Name + "\" value=\"" + AComponent.Encode(Text) + "\">"
                + "<button type=\"button\" onclick=\"ZZEvent('LOOKUP','VIEW')\">Lookup</button></div>");
        }
    }

    public class XOption
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
    }

    /// <summary>Dependencies between the form's boxes; the stand-in defines none.</summary>
    public class XDepend
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();

        public void Process() { }
    }

    /// <summary>The site-defined fields of a screen (table ZZCDF), in ORDINAL order.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = VContexts.Load(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @uid ORDER BY ORDINAL",
                new Dictionary<string, object> { { "@uid", UID_CODE } });
        }
    }
}
