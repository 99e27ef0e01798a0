// Stands in for Microsoft Internet Controls (the COM library SHDocVw, shdocvw.dll), which no package serves:
// the collection of open Explorer and browser windows. No window is open here: the list is empty.
using System.Collections;

namespace SHDocVw
{
    public interface IWebBrowser2
    {
        string FullName { get; }

        string LocationURL { get; }
    }

    public interface InternetExplorer : IWebBrowser2
    {
    }

    public interface IShellWindows : IEnumerable
    {
        int Count { get; }
    }

    public interface ShellWindows : IShellWindows
    {
    }

    public class ShellWindowsClass : ShellWindows
    {
        private readonly ArrayList windows = new ArrayList();

        public int Count
        {
            get { return windows.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return windows.GetEnumerator();
        }
    }
}
