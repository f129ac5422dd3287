namespace CIT216_Final_Project
{
    public partial class MainPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.Timer Timer1;
        protected global::System.Web.UI.WebControls.Image QRcodeImage;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor Hyperlink;
        protected global::System.Web.UI.WebControls.Button SaveName;
        protected global::System.Web.UI.WebControls.Button ClearNames;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.Timer Timer2;
        protected global::System.Web.UI.WebControls.Table Table1;
    }
}
