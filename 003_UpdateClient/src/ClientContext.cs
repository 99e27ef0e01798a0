using System;
using System.Data;

// The update server a transport connects to, from a row of the server list: host, port, scheme, the kind of
// transfer, the account, and the folders the files sit in. The list names schemes in plain words (ftp, http,
// https); the transports compare them with their keys (LookupKeys), which the row's table gives. (003's own:
// 002's ClientContext is the licensing client's settings.)
public class ClientContext
{
	private string host, scheme, kind, user, password, root, folder, path;
	private int port;

	public static ClientContext FromItemRow(ItemRow row)
	{
		return FromRow(row.Row, LookupKeys.LookupKey2);
	}

	public static ClientContext FromItemDetailRow(ItemDetailRow row)
	{
		return FromRow(row.Row, null);
	}

	public static ClientContext FromViewRow(ViewWrapper view)
	{
		return FromRow(view.Row, Localizer.b("UC.cch.default", 8));
	}

	private static ClientContext FromRow(DataRow row, string kind)
	{
		ClientContext context = new ClientContext();
		string scheme = Text(row, "scheme");
		context.scheme = scheme == "https" ? LookupKeys.LookupKey4 : scheme == "http" ? LookupKeys.LookupKey3 : LookupKeys.LookupKey2;
		context.kind = kind ?? context.scheme;
		context.host = Text(row, "host");
		context.port = Convert.ToInt32(Text(row, "port") ?? "0");
		context.user = Text(row, "user");
		context.password = Text(row, "password");
		context.root = Text(row, "root");
		context.folder = Text(row, "folder");
		context.path = Text(row, "path");
		return context;
	}

	private static string Text(DataRow row, string column)
	{
		if (!row.Table.Columns.Contains(column) || row.IsNull(column))
		{
			return null;
		}
		return Convert.ToString(row[column]);
	}

	public string GetAccountPassword()
	{
		return password;
	}

	public string GetAccountUser()
	{
		return user;
	}

	public string GetSubFolder()
	{
		return path;
	}

	public string GetFolder()
	{
		return folder;
	}

	public string GetRoot()
	{
		return root;
	}

	public int GetPort()
	{
		return port;
	}

	public string GetHost()
	{
		return host;
	}

	public string GetScheme()
	{
		return scheme;
	}

	public string GetTransferKind()
	{
		return kind;
	}
}
