// a folder and its note (MainForm.OnGrantFolderAccessClick)
public class NameValuePair
{
    public readonly string Key;

    public readonly string Value;

    public NameValuePair(string key, string value)
    {
        Key = key;
        Value = value;
    }
}
