<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MainPage.aspx.cs" Inherits="CIT216_Final_Project.MainPage" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Attendance</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
                <asp:Image ID="QRcodeImage" runat="server" /><br />
                <asp:Label ID="Label1" runat="server" /><br />
                <a id="Hyperlink" runat="server">Registration link</a>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:Button ID="SaveName" runat="server" Text="Save names" OnClick="SaveName_Click" />
        <asp:Button ID="ClearNames" runat="server" Text="Clear names" OnClick="ClearNames_Click" />
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <asp:Timer ID="Timer2" runat="server" Interval="5000" OnTick="Timer2_Tick" />
                <asp:Table ID="Table1" runat="server" BorderWidth="1" GridLines="Both" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
