// Stands in for the Windows Script Host Object Model (the COM library IWshRuntimeLibrary, wshom.ocx), which
// no package serves: the shell object and its CreateShortcut. A shortcut is kept as a small text file of
// "Name=Value" lines instead of a binary .lnk.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell3
    {
        object CreateShortcut(string PathLink);
    }

    public interface WshShell : IWshShell3
    {
    }

    public class WshShellClass : WshShell
    {
        // Like WSH: an existing shortcut file is read back, a new one starts empty until Save().
        public virtual object CreateShortcut(string PathLink)
        {
            return new WshShortcut(Path.GetFullPath(PathLink));
        }
    }

    public interface IWshShortcut
    {
        string Arguments { get; set; }
        string Description { get; set; }
        string FullName { get; }
        string IconLocation { get; set; }
        string RelativePath { set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public WshShortcut(string fullName)
        {
            FullName = fullName;
            WindowStyle = 1;
            if (File.Exists(fullName))
            {
                foreach (string line in File.ReadAllLines(fullName))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        values[line.Substring(0, separator)] = line.Substring(separator + 1);
                    }
                }
            }
        }

        private string Get(string name)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : "";
        }

        public string Arguments { get { return Get("Arguments"); } set { values["Arguments"] = value; } }
        public string Description { get { return Get("Description"); } set { values["Description"] = value; } }
        public string FullName { get; private set; }
        public string IconLocation { get { return Get("IconLocation"); } set { values["IconLocation"] = value; } }
        public string RelativePath { set { values["RelativePath"] = value; } }
        public string TargetPath { get { return Get("TargetPath"); } set { values["TargetPath"] = value; } }
        public int WindowStyle { get { int style; return int.TryParse(Get("WindowStyle"), out style) ? style : 1; } set { values["WindowStyle"] = value.ToString(); } }
        public string WorkingDirectory { get { return Get("WorkingDirectory"); } set { values["WorkingDirectory"] = value; } }

        public void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "=" + (pair.Value ?? ""));
            }
            File.WriteAllLines(FullName, lines.ToArray());
        }
    }
}
