/*
 * Serves the student form. The load step shows the entry view only when the URL's last segment
 * equals the current keyword. A valid submission adds the student with a timestamp to the shared
 * list and redirects to Result.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CIT216_Final_Project
{
    public partial class Registration : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string linkKeyword = System.Web.HttpContext.Current.Request.Url.ToString();
            // Keeps the text after the last '/', so ".../Registration.aspx/456" gives "456".
            linkKeyword = linkKeyword.Remove(0, linkKeyword.LastIndexOfAny("/".ToCharArray()) + 1);

            // Posting back to the raw URL keeps the keyword segment, so the check below passes
            // again when the form is submitted.
            form1.Action = Request.RawUrl;

            if (linkKeyword == AppState.keyword)
            {
                MultiView1.ActiveViewIndex = 0;
            }
            else
            {
                MultiView1.ActiveViewIndex = 1;
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid == false)
                return;
            Student s = new Student();
            s.id = TextBox1.Text;
            s.name = TextBox2.Text;
            s.Time = DateTime.Now.ToString();
            AppState.ListOfStudent.Add(s);
            Response.Redirect(System.Configuration.ConfigurationManager.AppSettings["SiteUrl"] + "Result.aspx");
        }

        protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Only exactly nine characters pass; a five-character entry shows "...not:5".
            if (TextBox1.Text.Length != 9)
            {
                CustomValidator1.ErrorMessage = "Student ID must be 9 numbers, not:" + TextBox1.Text.Length.ToString();
                args.IsValid = false;
            }
            else {
                args.IsValid = true;
            }
        }
    }
}
