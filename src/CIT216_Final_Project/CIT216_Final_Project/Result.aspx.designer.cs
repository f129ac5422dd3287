namespace CIT216_Final_Project
{
    public partial class Result
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
