<%@ Page Language="C#" %>
<script runat="server">
    protected void SignIn_Click(object sender, EventArgs e)
    {
        if (FormsAuthentication.Authenticate(UserName.Text, Password.Text))
            FormsAuthentication.RedirectFromLoginPage(UserName.Text, false);
        else
            Message.Text = "Unknown user name or wrong password.";
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>User name <asp:TextBox ID="UserName" runat="server" /></p>
        <p>Password <asp:TextBox ID="Password" TextMode="Password" runat="server" /></p>
        <p><asp:Button ID="SignIn" runat="server" Text="Sign in" OnClick="SignIn_Click" /> <asp:Label ID="Message" runat="server" /></p>
    </form>
</body>
</html>
