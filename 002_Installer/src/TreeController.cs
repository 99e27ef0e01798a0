/*
 * Shows log entries as a flat list of top-level nodes in a WinForms TreeView, colored by level,
 * with an F3 search for error lines, a confirmed clipboard copy and an F1 jump menu of registered
 * bold lines. ConfigureTree must run first to bind the control and hook its key and mouse events;
 * AddItem or OnItemRequested then takes each LogEntry, which is either a command (clear, begin or
 * end a batch, refresh, hide, show) or text that AddNode splits into one node per line. All state
 * is static, so only one tree is bound at a time. Each method that touches the control re-posts
 * itself to the UI thread with BeginInvoke when called from another thread. BeginTreeUpdate and
 * EndTreeUpdate nest through UpdateCount, and SaveTree writes the node texts to a file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public class TreeController
{

  //Fields

  private const int WmHScroll = 0x0114;

  /// <summary>
  /// Win32 SB_LEFT code sent with WM_HSCROLL in ScrollToNode to scroll the tree back to its left
  /// edge.
  /// </summary>
  private const int SbLeft = 6;

  private static Exception lastError;

  public static bool ShowIcons;

  public static bool IsFiltering;

  public static bool ShowTimestamps;

  public static bool CopyEnabled;

  private static bool busy;

  /// <summary>
  /// Both newline characters, so "\r\n" splits into one empty piece, which AddNode drops with
  /// RemoveEmptyEntries.
  /// </summary>
  private static char[] lineSeparators;

  private static TreeView tree;

  private static TreeNode headerNode;

  private static Font boldFont;

  private static Font regularFont;

  private static Color defaultColor;

  private static readonly Color infoColor;

  private static readonly Color mutedColor;

  private static readonly Color warningColor;

  private static readonly Color errorColor;

  private static readonly Color highlightColor;

  private static bool initialized;

  private static bool attached;

  /// <summary>
  /// True while BeginTreeUpdate has the control suspended; AddItem then skips its per-entry
  /// RefreshView.
  /// </summary>
  private static bool updating;

  /// <summary>
  /// Gates the icon choice in AddNode and the horizontal scroll in ScrollToNode; zero turns both
  /// off.
  /// </summary>
  private static int detailLevel;

  public static bool ShowAll;

  private static readonly string dateFormat;

  private static readonly string timeFormat;

  /// <summary>
  /// Index of the last node found by F3; the next search starts one past it.
  /// </summary>
  private static int searchIndex;

  /// <summary>
  /// Nesting depth of BeginTreeUpdate calls; only the outermost pair suspends and resumes drawing.
  /// </summary>
  public static int UpdateCount;

  [NonSerialized]
  internal string pendingText;

  //Nested Types

  private delegate void InvokeSetText(LogEntry entry);

  private delegate void InvokeAddNode(TreeNode source, string prefix);

  private delegate void InvokeReload();

  private delegate void InvokeCollapse();

  private delegate void InvokeSelectFirst();

  private delegate void InvokeSelectAt(int index);

  private delegate void InvokeRefresh();

  private delegate void InvokeBeginUpdate();

  private delegate void InvokeEndUpdate();

  private delegate void InvokeVisibility(Level level);

  //Methods

  [DllImport("user32.dll", EntryPoint = "SendMessage")]
  private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

  private static void RecordError(Exception exception)
  {
    if (lastError != null)
    {
      lastError = exception;
    }
  }

  //Properties

  private static bool Busy
  {
    set
    {
      busy = value;
    }
  }

  /// <summary>
  /// Yields zero when no tree is bound, so the F3 loop and the clamping in OnMenuItemClick run with
  /// a count of zero instead of dereferencing null.
  /// </summary>
  private static int NodeCount
  {
    get
    {
      if (tree == null || tree.Nodes == null)
      {
        return 0;
      }
      return tree.Nodes.Count;
    }
  }

  //Static Constructor

  static TreeController()
  {
    lastError = null;
    ShowIcons = true;
    IsFiltering = false;
    ShowTimestamps = false;
    CopyEnabled = true;
    busy = false;
    lineSeparators = new char[] { '\n', '\r' };
    tree = null;
    headerNode = null;
    boldFont = null;
    regularFont = null;
    defaultColor = Color.Black;
    infoColor = Color.MediumBlue;
    mutedColor = Color.Gray;
    warningColor = Color.Orange;
    errorColor = Color.Red;
    highlightColor = Color.Magenta;
    initialized = false;
    attached = false;
    updating = false;
    detailLevel = 0;
    ShowAll = false;
    // Both format strings are used only in AddItem to build the time prefix.
    dateFormat = Logger.Decode("", 2);
    timeFormat = Logger.Decode("", 2);
    searchIndex = 0;
    UpdateCount = 0;
  }

  //Methods

  public static void InitializeFonts()
  {
    try
    {
      // Repeated calls are no-ops once the fonts exist; a failure is rethrown as a plain Exception
      // carrying the message.
      if (!initialized)
      {
        boldFont = new Font(Control.DefaultFont, FontStyle.Bold);
        regularFont = new Font(Control.DefaultFont, FontStyle.Regular);
        headerNode = new TreeNode("[gm4]");
        headerNode.NodeFont = boldFont;
        initialized = true;
      }
    }
    catch (Exception ex)
    {
      RecordError(ex);
      throw new Exception(".NET: " + ex.Message);
    }
  }

  public static void ConfigureTree(TreeView view)
  {
    // Fonts must exist before the view's font is set to boldFont.
    InitializeFonts();
    try
    {
      // Binding happens once; later calls, even with a different view, return without effect, and
      // any exception is swallowed.
      if (view == null || attached)
      {
        return;
      }
      tree = view;
      view.BeginUpdate();
      view.Font = boldFont;
      // Records the view's own text color as the default.
      defaultColor = view.ForeColor;
      view.CheckBoxes = false;
      view.Scrollable = true;
      view.Sorted = false;
      view.LabelEdit = false;
      view.Name = "CodeTree";
      view.Text = "CodeTree";
      view.ShowLines = false;
      view.ExpandAll();
      view.EndUpdate();
      view.KeyUp += new KeyEventHandler(OnTreeKeyUp);
      view.NodeMouseClick += new TreeNodeMouseClickEventHandler(OnNodeMouseClick);
      attached = true;
    }
    catch
    {
    }
  }

  internal static void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
  {
    if (e.Button != MouseButtons.Right)
    {
      return;
    }
    TreeNode node = e.Node;
    // A right-click on a node whose tag EntryRegistry.IsValid accepts replaces that tag with -1.
    if (node == null || node.Tag == null)
    {
      return;
    }
    if (EntryRegistry.IsValid(node.Tag))
    {
      node.Tag = -1;
    }
  }

  public static void ResetSelection()
  {
    searchIndex = 0;
  }

  private static void OnTreeKeyUp(object sender, KeyEventArgs e)
  {
    // Ctrl+C is tested before the general Control branch below, so it is not swallowed there; the
    // text is copied only after the user confirms with OK.
    if (e.Control && e.KeyCode == Keys.C)
    {
      try
      {
        TreeNode node = tree.SelectedNode;
        if (node == null)
        {
          return;
        }
        string text = node.Text;
        if (string.IsNullOrEmpty(text))
        {
          return;
        }
        if (MessageBox.Show(Logger.Decode("", 9) + text, Logger.Decode("", 9), MessageBoxButtons.OKCancel) != DialogResult.OK)
        {
          return;
        }
        Clipboard.SetText(text);
      }
      catch
      {
      }
      return;
    }

    if (e.KeyCode == Keys.F1)
    {
      // F1 lists every registered name in a context menu at a fixed point inside the tree;
      // choosing one runs OnMenuItemClick.
      ArrayList names = Registry2.GetAll();
      if (names == null || names.Count <= 0)
      {
        return;
      }
      ContextMenu menu = new ContextMenu();
      foreach (string name in names)
      {
        MenuItem item = new MenuItem(name);
        item.Click += new EventHandler(OnMenuItemClick);
        menu.MenuItems.Add(item);
      }
      menu.Show(tree, new Point(10, 10));
      return;
    }

    // Every other Control combination ends here, so Ctrl+F3 does not search; only Ctrl+Home acts,
    // resetting the search and selecting the first node.
    if (e.Control)
    {
      if (e.KeyCode == Keys.Home)
      {
        try
        {
          searchIndex = 0;
          SelectFirstNode();
        }
        catch
        {
        }
      }
      return;
    }

    if (e.KeyCode != Keys.F3)
    {
      return;
    }

    try
    {
      // Circular search for the next red node after the last match, e.g. searchIndex 2 with 5
      // nodes checks 3, 4, 0, 1, 2; from 0 the first node is checked last.
      int start = searchIndex + 1;
      for (int offset = 0; offset < NodeCount; offset++)
      {
        int index = (start + offset) % NodeCount;
        if (tree.Nodes[index].ForeColor == errorColor)
        {
          searchIndex = index;
          SelectNodeAt(index);
          return;
        }
      }
    }
    catch
    {
    }
    // Reached when no red node exists, when there are no nodes, or when the search throws.
    MessageBox.Show(Logger.Decode("", 9), Logger.Decode("", 9), MessageBoxButtons.OK);
  }

  private static void OnMenuItemClick(object sender, EventArgs e)
  {
    try
    {
      if (sender == null || !CopyEnabled)
      {
        return;
      }
      RegistryItem2 item = Registry2.FindByName(((MenuItem)sender).Text);
      if (item == null || item.Ordinal < 0)
      {
        return;
      }
      // Aims at a window of VisibleCount rows starting at the item's node, e.g. ordinal 10, 20
      // visible rows and 25 nodes gives 29, clamped to 24; a VisibleCount of zero gives 9, raised
      // back to 10.
      int last = item.Ordinal + tree.VisibleCount - 1;
      if (last < item.Ordinal)
      {
        last = item.Ordinal;
      }
      else if (last >= NodeCount)
      {
        last = NodeCount - 1;
      }
      if (last < 0)
      {
        last = 0;
      }
      // Showing the start node and then the window's last node scrolls the range beginning at the
      // ordinal into view.
      tree.Nodes[item.Ordinal].EnsureVisible();
      tree.Nodes[last].EnsureVisible();
    }
    catch
    {
    }
  }

  public static void OnItemRequested(object sender, LogEntry entry)
  {
    try
    {
      // Exceptions from AddItem are handed to RecordError instead of reaching the event source.
      AddItem(entry);
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  public static void AddItem(LogEntry entry)
  {
    if (tree.InvokeRequired)
    {
      // BeginInvoke only queues the call, so the entry is handled later on the UI thread and this
      // call returns at once.
      tree.BeginInvoke(new InvokeSetText(AddItem), new object[] { entry });
      return;
    }
    if (!initialized || entry == null)
    {
      return;
    }
    // Command entries carry no text: Second clears the tree and search state, Third and Fourth
    // open and close a batch, Fifth redraws, Sixth and Seventh hide and show the control.
    if (entry.EntryCommand() == Level.Second)
    {
      ResetSelection();
      ReloadAll();
      return;
    }
    if (entry.EntryCommand() == Level.Third)
    {
      BeginTreeUpdate();
      return;
    }
    if (entry.EntryCommand() == Level.Fourth)
    {
      EndTreeUpdate();
      return;
    }
    if (entry.EntryCommand() == Level.Fifth)
    {
      RefreshView();
      return;
    }
    if (entry.EntryCommand() == Level.Sixth || entry.EntryCommand() == Level.Seventh)
    {
      SetVisibility(entry.EntryCommand());
      return;
    }
    if (string.IsNullOrEmpty(entry.EntryText()))
    {
      return;
    }

    try
    {
      TreeNode node = new TreeNode(entry.EntryText());
      node.Tag = entry.EntrySource();
      if (entry.IsEmphasized())
      {
        node.NodeFont = boldFont;
      }
      // Level e entries are dropped; levels not listed keep the view's own color.
      switch (entry.EntryLevel())
      {
        case LogLevel.d:
          node.ForeColor = infoColor;
          break;
        case LogLevel.e:
          return;
        case LogLevel.f:
          node.ForeColor = mutedColor;
          break;
        case LogLevel.g:
          node.ForeColor = warningColor;
          break;
        case LogLevel.h:
          node.ForeColor = errorColor;
          break;
        case LogLevel.j:
          node.ForeColor = highlightColor;
          break;
      }

      string prefix = "";
      // The time prefix is added only while filtering, formatted with timeFormat if ShowTimestamps
      // is set and with dateFormat otherwise.
      if (IsFiltering)
      {
        DateTime time = entry.EntryTime();
        prefix = ShowTimestamps ? time.ToString(timeFormat) : time.ToString(dateFormat);
      }
      AddNode(node, prefix);
      if (!updating)
      {
        RefreshView();
      }
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  private static void AddNode(TreeNode source, string prefix)
  {
    if (source == null || string.IsNullOrEmpty(source.Text))
    {
      return;
    }
    if (tree.InvokeRequired)
    {
      tree.BeginInvoke(new InvokeAddNode(AddNode), new object[] { source, prefix });
      return;
    }

    try
    {
      Busy = true;
      Color color = source.ForeColor;
      // Each non-empty line becomes its own top-level node with the entry's tag, color and font.
      string[] lines = source.Text.Split(lineSeparators, StringSplitOptions.RemoveEmptyEntries);
      if (lines.Length == 0)
      {
        return;
      }

      string indent = "";
      // For multi-line text the indent copies as many leading characters of the decoded padding as
      // the first line has leading whitespace, capped at the padding's length.
      if (lines.Length > 1)
      {
        string padding = Logger.Decode("", 19);
        int firstIndent = CountLeadingWhitespace(lines[0]);
        if (firstIndent > 0)
        {
          indent = firstIndent < padding.Length ? padding.Substring(0, firstIndent) : padding;
        }
      }

      int indentLength = indent.Length;
      TreeNode lastNode = null;
      for (int index = 0; index < lines.Length; index++)
      {
        string line = lines[index];
        // With ShowIcons set, later lines less indented than that get it prepended, e.g. a first
        // line with two leading spaces gives a two-character indent, so "bar" becomes indent +
        // "bar".
        if (ShowIcons && index > 0 && CountLeadingWhitespace(line) < indentLength)
        {
          line = indent + line;
        }

        TreeNode node = new TreeNode();
        node.Tag = source.Tag;
        node.ForeColor = color;
        // Any font on the source means the entry was emphasized, so every one of its lines is
        // bold.
        node.NodeFont = source.NodeFont != null ? boldFont : regularFont;
        node.Text = prefix + line;

        // Icons need a tag, ShowAll and a positive detailLevel; a red line with detailLevel 3
        // fails the first test and gets image 1, not image 2.
        if (source.Tag != null && ShowAll && detailLevel > 0)
        {
          if (node.ForeColor == errorColor && detailLevel >= 4)
          {
            node.ImageIndex = node.SelectedImageIndex = 3;
          }
          else if (node.ForeColor == warningColor && detailLevel >= 3)
          {
            node.ImageIndex = node.SelectedImageIndex = 2;
          }
          else if (detailLevel >= 2)
          {
            node.ImageIndex = node.SelectedImageIndex = 1;
          }
        }

        int position = tree.Nodes.Add(node);
        // Each bold line is registered under the whole source text, so a multi-line bold entry
        // adds several items with the same name and different positions.
        if (node.NodeFont == boldFont && position >= 0 && CopyEnabled)
        {
          Registry2.Add(new RegistryItem2(source.Text, position));
        }
        lastNode = node;
      }

      // The loop always runs at least once, so lastNode is set here.
      ScrollToNode(lastNode);
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  private static void ScrollToNode(TreeNode node)
  {
    try
    {
      node.EnsureVisible();
      if (ShowAll && detailLevel > 0)
      {
        // After scrolling vertically to the node, WM_HSCROLL with SB_LEFT resets the horizontal
        // scroll to the left edge.
        SendMessage(tree.Handle, WmHScroll, SbLeft, 0);
      }
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  private static int CountLeadingWhitespace(string text)
  {
    try
    {
      // A null separator array trims all leading whitespace; the length difference is the count,
      // and a null text ends in the catch with 0.
      string trimmed = text.TrimStart((char[])null);
      return text.Length - trimmed.Length;
    }
    catch
    {
      return 0;
    }
  }

  public static void ReloadAll()
  {
    BeginTreeUpdate();
    ReloadTree();
    EndTreeUpdate();
  }

  public static void ReloadTree()
  {
    // The registry is cleared at once on the caller's thread, while clearing the nodes may be
    // queued to the UI thread.
    Registry2.Clear();
    if (!initialized)
    {
      return;
    }
    if (tree.InvokeRequired)
    {
      tree.BeginInvoke(new InvokeReload(ReloadTree));
      return;
    }
    tree.Nodes.Clear();
  }

  public static void RunUpdateLoop()
  {
    // The collapse runs inside a batch so its redraw waits until EndTreeUpdate.
    BeginTreeUpdate();
    try
    {
      CollapseTree();
    }
    catch
    {
    }
    EndTreeUpdate();
    RefreshView();
  }

  private static void CollapseTree()
  {
    if (!initialized)
    {
      return;
    }
    if (tree.InvokeRequired)
    {
      tree.BeginInvoke(new InvokeCollapse(CollapseTree));
      return;
    }
    tree.CollapseAll();
  }

  public static void SelectFirstNode()
  {
    try
    {
      if (!initialized)
      {
        return;
      }
      if (tree.InvokeRequired)
      {
        tree.BeginInvoke(new InvokeSelectFirst(SelectFirstNode));
        return;
      }
      // An empty tree leaves the selection unchanged.
      if (tree.Nodes.Count <= 0)
      {
        return;
      }
      TreeNode node = tree.Nodes[0];
      node.EnsureVisible();
      tree.SelectedNode = node;
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  public static void SelectNodeAt(int index)
  {
    try
    {
      if (!initialized)
      {
        return;
      }
      if (tree.InvokeRequired)
      {
        tree.BeginInvoke(new InvokeSelectAt(SelectNodeAt), new object[] { index });
        return;
      }
      int count = tree.Nodes.Count;
      // Out-of-range indexes are ignored rather than thrown.
      if (0 > index || index >= count)
      {
        return;
      }
      TreeNode node = tree.Nodes[index];
      node.EnsureVisible();
      tree.SelectedNode = node;
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  public static void RefreshView()
  {
    try
    {
      if (!initialized)
      {
        return;
      }
      if (tree.InvokeRequired)
      {
        try
        {
          // Unlike the other methods, EndInvoke makes a worker-thread caller wait until the UI
          // thread has run Update.
          IAsyncResult result = tree.BeginInvoke(new InvokeRefresh(RefreshView));
          tree.EndInvoke(result);
        }
        catch (Exception ex)
        {
          RecordError(ex);
        }
        return;
      }
      tree.Update();
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  public static void BeginTreeUpdate()
  {
    try
    {
      if (!initialized || !attached)
      {
        return;
      }
      if (tree.InvokeRequired)
      {
        tree.BeginInvoke(new InvokeBeginUpdate(BeginTreeUpdate));
        return;
      }
      // UpdateCount is public, so a negative value is reset before counting.
      if (UpdateCount < 0)
      {
        UpdateCount = 0;
      }
      // Nesting, e.g. Begin, Begin, End leaves the count at 1 and drawing suspended; the next End
      // reaches 0 and resumes it.
      if (UpdateCount == 0)
      {
        tree.BeginUpdate();
        updating = true;
      }
      UpdateCount++;
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  public static void EndTreeUpdate()
  {
    try
    {
      if (!initialized || !attached)
      {
        return;
      }
      if (tree.InvokeRequired)
      {
        tree.BeginInvoke(new InvokeEndUpdate(EndTreeUpdate));
        return;
      }
      // An End with no matching Begin does nothing, so the count never drops below zero.
      if (UpdateCount <= 0)
      {
        return;
      }
      UpdateCount--;
      if (UpdateCount == 0)
      {
        tree.EndUpdate();
        updating = false;
      }
    }
    catch (Exception ex)
    {
      RecordError(ex);
    }
  }

  private static void SetVisibility(Level level)
  {
    if (!initialized || !attached)
    {
      return;
    }
    if (tree.InvokeRequired)
    {
      tree.BeginInvoke(new InvokeVisibility(SetVisibility), new object[] { level });
      return;
    }
    if (level == Level.Sixth)
    {
      tree.Visible = false;
      return;
    }
    if (level == Level.Seventh)
    {
      tree.Visible = true;
    }
  }

  public static void SaveTree(string path, bool append)
  {
    FileStream stream = null;
    StreamWriter writer = null;
    // Pumping messages first lets queued BeginInvoke calls add their nodes before the list is
    // written; the loop below reads tree.Nodes directly, so this expects the UI thread.
    Thread.Sleep(10);
    Application.DoEvents();
    try
    {
      // Append keeps earlier contents, otherwise the file is replaced; FileShare.ReadWrite lets
      // other handles keep it open while writing.
      FileMode fileMode = append ? FileMode.Append : FileMode.Create;
      stream = new FileStream(path, fileMode, FileAccess.Write, FileShare.ReadWrite);
      writer = new StreamWriter(stream);
      foreach (TreeNode node in tree.Nodes)
      {
        writer.WriteLine(node.Text);
      }
      // A blank line ends each save, so appended saves stay separated.
      writer.WriteLine("");
    }
    finally
    {
      // Close errors are swallowed so an exception from opening or writing is the one that reaches
      // the caller.
      try
      {
        if (writer != null)
        {
          writer.Flush();
          writer.Close();
        }
      }
      catch
      {
      }
      try
      {
        if (stream != null)
        {
          stream.Close();
        }
      }
      catch
      {
      }
      Busy = false;
    }
  }
}
