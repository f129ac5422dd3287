/*
 * Runs the attendance page. The first request in the process creates the shared student list,
 * generates a random keyword with its QR image and link, and draws the table. On each tick, Timer1
 * replaces the keyword and image, so older links stop matching in Registration, and Timer2 redraws
 * the table from the shared list. The buttons either write the list to a spreadsheet file or empty
 * it. All of this works on the static AppState fields, so every visitor shares one list and one
 * keyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.IO;


namespace CIT216_Final_Project
{
    public partial class MainPage : System.Web.UI.Page
    {
        /// <summary>
        /// Folder under the application base directory that holds the current QR image;
        /// ChangeQRcode empties it before each save.
        /// </summary>
        string QRImagePath = AppDomain.CurrentDomain.BaseDirectory + "Images";
        MessagingToolkit.QRCode.Codec.QRCodeEncoder encoder = new MessagingToolkit.QRCode.Codec.QRCodeEncoder();
        protected void Page_Load(object sender, EventArgs e)
        {
            // AppState is static, so this flag belongs to the process, not to a user. Only the
            // very first load after start-up resets the list and the code, and later loads and
            // postbacks from any browser skip this step.
            if (AppState.FirstUserEnter==false)
            {
                AppState.ListOfStudent = new List<Student>();
                ChangeQRcode();
                RefreshStudentTabel();
            }
            AppState.FirstUserEnter = true;
        }
        public void ChangeQRcode()
        {
            // Create the directory if it is not exist
            if (Directory.Exists(QRImagePath) == false)
                Directory.CreateDirectory(QRImagePath);

            // Delete old QR code before create a new one.
            DirectoryInfo d = new DirectoryInfo(QRImagePath);
            // Removing every file leaves only the image for the current keyword on disk.
            foreach (FileInfo file in d.GetFiles())
            {
                file.Delete();
            }

            // Four random bytes, read as an unsigned integer modulo 1000, give a keyword from "0"
            // to "999" with no padding: 123456 % 1000 gives "456", and 7 gives "7". The same
            // keyword ends the registration URL encoded in the image, and it also appears in the
            // file name, the label and the link. Registration compares the last URL segment
            // against it.
            byte[] randomBytes = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                rng.GetBytes(randomBytes);
            // Create new QR code then save it as an image
            AppState.keyword = (BitConverter.ToUInt32(randomBytes, 0) % 1000).ToString();
            Bitmap image = encoder.Encode(System.Configuration.ConfigurationManager.AppSettings["SiteUrl"] + "Registration.aspx/" + AppState.keyword);
            image.Save(QRImagePath + "/QRimage" + AppState.keyword + ".jpeg", System.Drawing.Imaging.ImageFormat.Jpeg);
            // With the keyword in the file name, the image URL changes each time, so the browser
            // fetches the new picture.
            QRcodeImage.ImageUrl = "Images/QRimage" + AppState.keyword + ".jpeg";
            Label1.Text = AppState.keyword;
            Hyperlink.HRef = System.Configuration.ConfigurationManager.AppSettings["SiteUrl"] + "Registration.aspx/" + AppState.keyword;
        }

        public void RefreshStudentTabel()
        {
            // Builds a header row, then one row per student in list order; id and name are
            // HTML-encoded before display.
            System.Web.UI.WebControls.TableRow TR = new System.Web.UI.WebControls.TableRow();
            System.Web.UI.WebControls.TableCell TC0 = new System.Web.UI.WebControls.TableCell();
            System.Web.UI.WebControls.TableCell TC = new System.Web.UI.WebControls.TableCell();
            System.Web.UI.WebControls.TableCell TC1 = new System.Web.UI.WebControls.TableCell();
            TC0.Text = "IDs";
            TC.Text = "Students";
            TC1.Text = "Time";
            TR.Cells.Add(TC0);
            TR.Cells.Add(TC);
            TR.Cells.Add(TC1);
            Table1.Rows.Add(TR);
            Table1.BorderColor = System.Drawing.Color.Black;

            for (int i = 0; i < AppState.ListOfStudent.Count(); i++)
            {
                System.Web.UI.WebControls.TableRow TR1 = new System.Web.UI.WebControls.TableRow();
                System.Web.UI.WebControls.TableCell TC2 = new System.Web.UI.WebControls.TableCell();
                System.Web.UI.WebControls.TableCell TC3 = new System.Web.UI.WebControls.TableCell();
                System.Web.UI.WebControls.TableCell TC4 = new System.Web.UI.WebControls.TableCell();
                TC2.Text = HttpUtility.HtmlEncode(AppState.ListOfStudent[i].id);
                TC3.Text = HttpUtility.HtmlEncode(AppState.ListOfStudent[i].name);
                TC4.Text = AppState.ListOfStudent[i].Time;
                TR1.Cells.Add(TC2);
                TR1.Cells.Add(TC3);
                TR1.Cells.Add(TC4);
                Table1.Rows.Add(TR1);
            }

        }

        /// <summary>
        /// Each tick issues a new keyword, so a QR code or link from before the tick no longer
        /// opens the form.
        /// </summary>
        protected void Timer1_Tick(object sender, EventArgs e)
        {
            ChangeQRcode();
        }

        protected void Timer2_Tick(object sender, EventArgs e)
        {
            RefreshStudentTabel();
        }

        protected void SaveName_Click(object sender, EventArgs e)
        {
            ExcleFileSaver();
        }

        /// <summary>
        /// Empties the shared list for every user; the next table refresh shows only the header.
        /// </summary>
        protected void ClearNames_Click(object sender, EventArgs e)
        {
            AppState.ListOfStudent.Clear();
        }

        public void ExcleFileSaver()
        {
            // Creates the workbook at the configured WorkbookPath under the base directory, with
            // one sheet named "Student attendance".
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, System.Configuration.ConfigurationManager.AppSettings["WorkbookPath"]), SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wbPart = document.AddWorkbookPart();
                wbPart.Workbook = new Workbook();


                // Add a WorksheetPart to the WorkbookPart.
                WorksheetPart wsPart = wbPart.AddNewPart<WorksheetPart>();
                SheetData sheetData = new SheetData();
                wsPart.Worksheet = new Worksheet(sheetData);

                // Add Sheets to the Workbook.
                Sheets sheets = document.WorkbookPart.Workbook.AppendChild(new Sheets());

                // Append a new worksheet and associate it with the workbook.
                Sheet sheet = new Sheet() { Id = document.WorkbookPart.GetIdOfPart(wsPart), SheetId = 1, Name = "Student attendance" };

                // Row 1 holds the headers, so student i goes to row i + 2; for i = 0 that is A2,
                // B2 and C2.
                Row row1 =new Row() { RowIndex = 1 };
                Cell cell1 = new Cell() { CellReference = "A1", CellValue = new CellValue("Student ID"), DataType = CellValues.String };
                Cell cell2 = new Cell() { CellReference = "B1", CellValue = new CellValue("Student Name"), DataType = CellValues.String };
                Cell cell3 = new Cell() { CellReference = "C1", CellValue = new CellValue("Time"), DataType = CellValues.String };

                row1.Append(cell1);
                row1.Append(cell2);
                row1.Append(cell3);
                sheetData.Append(row1);

                // Add data to the worksheet.
                for (int i = 0; i < AppState.ListOfStudent.Count(); i++)
                {
                    Row row = new Row();
                    Cell c1 = new Cell() { CellReference = "A"+(i+2).ToString(), CellValue = new CellValue(AppState.ListOfStudent[i].id), DataType = CellValues.String };
                    Cell c2 = new Cell() { CellReference = "B" + (i + 2).ToString(), CellValue = new CellValue(AppState.ListOfStudent[i].name), DataType = CellValues.String };
                    Cell c3 = new Cell() { CellReference = "C" + (i + 2).ToString(), CellValue = new CellValue(AppState.ListOfStudent[i].Time), DataType = CellValues.String };

                    row.Append(c1);
                    row.Append(c2);
                    row.Append(c3);

                    sheetData.Append(row);
                }

                // The sheet entry points to the worksheet part through the id from GetIdOfPart,
                // and it is added to Sheets only here, after all rows are built.
                sheets.Append(sheet);

                wbPart.Workbook.Save();
                document.Dispose();
            }
        }
    }
}
