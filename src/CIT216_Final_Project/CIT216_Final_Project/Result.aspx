<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Result.aspx.cs" Inherits="CIT216_Final_Project.Result" %>

<!DOCTYPE html>
<html>
<head>
    <title>Registered</title>
</head>
<body>
    <form id="form1" runat="server">
        Your attendance is registered.
    </form>
</body>
</html>
