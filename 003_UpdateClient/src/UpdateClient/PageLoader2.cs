// The update server's pages (the connection test reads one): the server gives them only to a signed-in user, and
// its sign-in (XmlStore's stand-in) refuses every user, so no page comes back.
public static class PageLoader2
{
	public static string LoadPage(ref string pageName)
	{
		return null;
	}
}
