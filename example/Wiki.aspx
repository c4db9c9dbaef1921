<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Register Assembly="QuaviTix" Namespace="QuaviTix.Web.UI" TagPrefix="qt" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        // the wiki answers 401 with its own Not Authorized view, with the sign-in link above it
        Response.SuppressFormsAuthenticationRedirect = true;
    }

    protected void Wiki_TitleSet(object sender, QuaviTix.Wiki.TitleSetEventArgs e)
    {
        Title = e.Title;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>QuaviTix</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>
            <asp:LoginName runat="server" FormatString="Signed in as {0}" />
            <asp:HyperLink runat="server" NavigateUrl="~/Login.aspx?ReturnUrl=%2fwiki%2f" Text="Sign in" />
        </p>
        <qt:WikiDisplay ID="wiki" runat="server" SiteName="Example" BaseFolder="/" OnTitleSet="Wiki_TitleSet" />
    </form>
</body>
</html>
