<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Registration.aspx.cs" Inherits="CIT216_Final_Project.Registration" ClientTarget="downlevel" %>

<!DOCTYPE html>
<html>
<head>
    <title>Registration</title>
</head>
<body id="all" runat="server">
    <asp:MultiView ID="MultiView1" runat="server">
        <asp:View ID="View1" runat="server">
            <form id="form1" runat="server">
                <asp:Label ID="Label1" runat="server" Text="Student ID" />
                <asp:TextBox ID="TextBox1" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="Enter your student ID" />
                <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="TextBox1" OnServerValidate="CustomValidator1_ServerValidate" /><br />
                <asp:Label ID="Label2" runat="server" Text="Name" />
                <asp:TextBox ID="TextBox2" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" ErrorMessage="Enter your name" /><br />
                <asp:Button ID="Button1" runat="server" Text="Register" OnClick="Button1_Click" />
            </form>
        </asp:View>
        <asp:View ID="View2" runat="server">
            This registration link is no longer valid.
        </asp:View>
    </asp:MultiView>
</body>
</html>
