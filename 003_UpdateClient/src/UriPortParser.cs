/*
 * Extracts a port number from an address string, first through System.Uri and then by reading
 * digits after a colon that follows the last dot. Only values from 21 to 65534 are accepted.
 * RemovePortSuffix uses that result to strip the formatted port text from the string. The parsing
 * methods report bad input as -1 or false instead of throwing.
 */
using System;

public static class UriPortParser
{
    public static int ParsePort(string value)
    {
        int port = GetUriPort(value);
        if (port < 21 || port >= 65535)
        {
            port = ParsePortSuffix(value);
            if (port < 21 || port >= 65535)
            {
                return -1;
            }
        }
        return port;
    }

    public static int GetUriPort(string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return -1;
            }
            Uri uri = new Uri(value);
            if (uri == null)
            {
                return -1;
            }
            return uri.Port;
        }
        catch
        {
        }
        return -1;
    }

    public static int ParsePortSuffix(string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return -1;
            }
            // Searching for the colon only after the last dot skips a scheme colon such as
            // "http:". A dot after the port, as in "h.com:80/a.b", leaves no colon to find, so the
            // method returns -1.
            int dot = value.LastIndexOf('.');
            if (dot <= 0)
            {
                return -1;
            }
            int colon = value.IndexOf(':', dot + 1);
            if (colon <= 0)
            {
                return -1;
            }
            string text = value.Substring(colon + 1);
            if (string.IsNullOrEmpty(text))
            {
                return -1;
            }
            text = text.Trim();
            // Trailing slashes are removed so "host.com:8080/" yields 8080; any other trailing
            // text makes TryParse fail.
            text = text.TrimEnd('/');
            int result = -1;
            if (!int.TryParse(text, out result))
            {
                return -1;
            }
            return result;
        }
        catch
        {
        }
        return -1;
    }

    public static bool MatchesUriPattern(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        try
        {
            Uri uri = new Uri(value);
            if (uri == null)
            {
                return false;
            }
            // A substring test: the port digits may match anywhere in AbsoluteUri, or in the
            // original string after the prefix from Localizer.b index 15.
            string text = uri.Port.ToString();
            if (uri.AbsoluteUri.Contains(text))
            {
                return true;
            }
            if (uri.OriginalString == null)
            {
                return false;
            }
            if (uri.OriginalString.Contains(Localizer.b("", 15) + text))
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    public static string RemovePortSuffix(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        int port = ParsePort(value);
        // A result of -1 from ParsePort means no valid port, so the string is returned unchanged.
        if (port <= 0)
        {
            return value;
        }
        // Builds the port text from the format string at Localizer.b index 7 and removes every
        // occurrence of it.
        string text = string.Format(Localizer.b("", 7), port);
        value = value.Replace(text, string.Empty);
        return value;
    }
}
