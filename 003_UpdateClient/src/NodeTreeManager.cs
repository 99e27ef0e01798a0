/*
 * Shows log entries as flat, colored rows in one WinForms TreeView that is held in static state.
 * AttachTree calls InitializeFonts, binds the view and hooks its key and mouse handlers. AddItem
 * then takes each LogEntry and either runs a control command (clear, batch begin or end, refresh,
 * hide or show) or builds a colored node. AddNode splits that node into one row per text line,
 * with an optional time prefix, and records bold rows in Registry2 so the F1 menu can jump to
 * them. Methods such as AddItem and ClearNodes re-post themselves to the tree's UI thread through
 * BeginInvoke, and BeginBatch and EndBatch nest through a depth counter around BeginUpdate and
 * EndUpdate.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public class NodeTreeManager
{
	/// <summary>
	/// These delegate types match the signatures of the methods that marshal themselves, so each
	/// method can queue a call to itself through BeginInvoke on the tree's thread.
	/// </summary>
	private delegate void KeyUpState(LogEntry entry);

	private delegate void TextState(TreeNode node, string prefix);

	private delegate void HideState();

	private delegate void CollapseState();

	private delegate void ExpandState();

	private delegate void SelectState(int index);

	private delegate void CountState();

	private delegate void LoadState();

	private delegate void BatchState();

	private delegate void ShowState();

	private delegate void VisibilityState(LogLevel level);

	/// <summary>
	/// Win32 horizontal-scroll message and its scroll-to-left-edge code, used by ScrollTo.
	/// </summary>
	private const int WmHScroll = 0x114;

	private const int SbLeft = 6;

	/// <summary>
	/// Holds only the most recent exception passed to RecordError, and is overwritten each time;
	/// null arguments leave it unchanged.
	/// </summary>
	private static Exception lastError;

	public static bool IsEnabled;

	public static bool ShowMarkers;

	public static bool ShowNotes;

	public static bool AllowSelection;

	private static bool busy;

	/// <summary>
	/// Both newline characters are split on with empty entries removed, so "\r\n" yields no blank
	/// row between lines.
	/// </summary>
	private static char[] lineSeparators;

	private static TreeView tree;

	private static TreeNode headerNode;

	private static Font boldFont;

	private static Font regularFont;

	/// <summary>
	/// Replaced by the attached tree's ForeColor in AttachTree; the other colors are fixed.
	/// Severity is recognised later by comparing a node's ForeColor with them.
	/// </summary>
	private static Color defaultColor;

	private static readonly Color infoColor;

	private static readonly Color mutedColor;

	private static readonly Color warningColor;

	private static readonly Color errorColor;

	private static readonly Color highlightColor;

	private static bool initialized;

	private static bool attached;

	/// <summary>
	/// True while UpdateDepth is above zero. AddItem skips its per-item RefreshView during that
	/// time.
	/// </summary>
	private static bool updating;

	private static int detailLevel;

	public static bool ShowAll;

	private static readonly string timeFormat;

	private static readonly string dateFormat;

	/// <summary>
	/// Row index of the last error row found by F3; the next search starts one past it.
	/// </summary>
	private static int searchIndex;

	/// <summary>
	/// Nesting depth of BeginBatch calls that EndBatch has not yet matched.
	/// </summary>
	public static int UpdateDepth;

	[NonSerialized]
	internal string Caption;

	[DllImport("user32.dll", EntryPoint = "SendMessage")]
	private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

	private static void RecordError(Exception exception)
	{
		if (exception != null)
		{
			lastError = exception;
		}
	}

	public static bool IsBusy
	{
		get
		{
			return busy;
		}
		private set
		{
			busy = value;
		}
	}

	/// <summary>
	/// Sets every default explicitly; the tree, fonts and header node stay null until
	/// InitializeFonts and AttachTree run.
	/// </summary>
	static NodeTreeManager()
	{
		lastError = null;
		IsEnabled = true;
		ShowMarkers = false;
		ShowNotes = false;
		AllowSelection = true;
		busy = false;
		lineSeparators = new char[2]
		{
			'\n',
			'\r'
		};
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
		timeFormat = Localizer.b("", 18);
		dateFormat = Localizer.b("", 18);
		searchIndex = 0;
		UpdateDepth = 0;
	}

	/// <summary>
	/// Runs once, guarded by initialized. A failure is recorded and rethrown as a plain Exception
	/// whose message ends with the original message.
	/// </summary>
	public static void InitializeFonts()
	{
		try
		{
			if (!initialized)
			{
				boldFont = new Font(Control.DefaultFont, FontStyle.Bold);
				regularFont = new Font(Control.DefaultFont, FontStyle.Regular);
				headerNode = new TreeNode(Localizer.b("", 1));
				headerNode.NodeFont = boldFont;
				initialized = true;
			}
		}
		catch (Exception ex)
		{
			RecordError(ex);
			throw new Exception(Localizer.b("", 1) + ex.Message);
		}
	}

	/// <summary>
	/// Only the first non-null TreeView is bound. Later calls, and any exception raised while
	/// configuring, are ignored silently.
	/// </summary>
	public static void AttachTree(TreeView treeView)
	{
		InitializeFonts();
		try
		{
			if (!attached && treeView != null)
			{
				tree = treeView;
				treeView.BeginUpdate();
				treeView.Font = boldFont;
				defaultColor = treeView.ForeColor;
				treeView.CheckBoxes = false;
				treeView.Scrollable = true;
				treeView.Sorted = false;
				treeView.LabelEdit = false;
				treeView.Name = Localizer.b("", 8);
				treeView.Text = Localizer.b("", 8);
				treeView.ShowLines = false;
				treeView.ExpandAll();
				treeView.EndUpdate();
				// Handlers are added only on this first attach, so they are never subscribed
				// twice.
				treeView.KeyUp += OnTreeKeyUp;
				treeView.NodeMouseClick += OnNodeMouseClick;
				attached = true;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Acts only on a right click over a node whose Tag passes EntryRegistry.IsValid; that Tag is
	/// then replaced with -1.
	/// </summary>
	internal static void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
	{
		if (e.Button != MouseButtons.Right)
		{
			return;
		}
		TreeNode node = e.Node;
		if (node == null || node.Tag == null)
		{
			return;
		}
		if (!EntryRegistry.IsValid(node.Tag))
		{
			return;
		}
		node.Tag = -1;
	}

	public static void ResetSelection()
	{
		searchIndex = 0;
	}

	/// <summary>
	/// Keys handled: Ctrl+C copies the selected row after an OK confirmation, F1 opens the jump
	/// menu, Ctrl+Home returns to the first row, and F3 finds the next error-colored row.
	/// </summary>
	private static void OnTreeKeyUp(object sender, KeyEventArgs e)
	{
		if (e.Control && e.KeyCode == Keys.C)
		{
			try
			{
				TreeNode selectedNode = tree.SelectedNode;
				if (selectedNode == null)
				{
					return;
				}
				string text = selectedNode.Text;
				if (!string.IsNullOrEmpty(text) && MessageBox.Show(Localizer.b("", 10) + text, Localizer.b("", 10), MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					Clipboard.SetText(text);
				}
			}
			catch
			{
			}
			return;
		}
		// Builds a fresh context menu on each press, with one item per Registry2 title, shown at
		// the tree's top-left corner.
		if (e.KeyCode == Keys.F1)
		{
			ArrayList titles = Registry2.GetAll();
			if (titles == null || titles.Count <= 0)
			{
				return;
			}
			ContextMenu contextMenu = new ContextMenu();
			foreach (object title in titles)
			{
				MenuItem menuItem = new MenuItem((string)title);
				menuItem.Click += OnPageMenuClick;
				contextMenu.MenuItems.Add(menuItem);
			}
			contextMenu.Show(tree, new Point(10, 10));
			return;
		}
		// Any other Ctrl combination returns here, so Ctrl+F3 does not search.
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
			// The search wraps around the rows. With 5 rows and searchIndex 3 it checks rows 4, 0,
			// 1, 2 and 3 in that order. Reaching the message box below means no red row was found
			// or an exception occurred.
			int start = searchIndex + 1;
			for (int offset = 0; offset < NodeCount; offset++)
			{
				int index = (start + offset) % NodeCount;
				if (tree.Nodes[index].ForeColor == errorColor)
				{
					searchIndex = index;
					SelectNode(index);
					return;
				}
			}
		}
		catch
		{
		}
		MessageBox.Show(Localizer.b("", 10), Localizer.b("", 10), MessageBoxButtons.OK);
	}

	/// <summary>
	/// Scrolls so the chosen page's first row and up to a screenful after it are visible; selection
	/// is not changed.
	/// </summary>
	private static void OnPageMenuClick(object sender, EventArgs e)
	{
		try
		{
			if (sender == null || !AllowSelection)
			{
				return;
			}
			RegistryItem2 page = Registry2.FindByName(((MenuItem)sender).Text);
			if (page == null || page.Ordinal < 0)
			{
				return;
			}
			// Example: Ordinal 40, VisibleCount 20 and 50 rows gives 59, clamped to 49.
			// EnsureVisible on row 40 first and then on the last row brings the block into view.
			int last = page.Ordinal + tree.VisibleCount - 1;
			if (last < page.Ordinal)
			{
				last = page.Ordinal;
			}
			else if (last >= NodeCount)
			{
				last = NodeCount - 1;
			}
			if (last < 0)
			{
				last = 0;
			}
			tree.Nodes[page.Ordinal].EnsureVisible();
			tree.Nodes[last].EnsureVisible();
		}
		catch
		{
		}
	}

	private static int NodeCount
	{
		get
		{
			if (tree == null)
			{
				return 0;
			}
			if (tree.Nodes == null)
			{
				return 0;
			}
			return tree.Nodes.Count;
		}
	}

	/// <summary>
	/// Event-handler entry point; AddItem's exceptions are recorded instead of propagated.
	/// </summary>
	public static void OnItemRequested(object sender, LogEntry entry)
	{
		try
		{
			AddItem(entry);
		}
		catch (Exception ex)
		{
			RecordError(ex);
		}
	}

	/// <summary>
	/// Requires AttachTree to have run first, since tree.InvokeRequired is read before any other
	/// check.
	/// </summary>
	public static void AddItem(LogEntry entry)
	{
		if (tree.InvokeRequired)
		{
			tree.BeginInvoke(new KeyUpState(AddItem), new object[] { entry });
			return;
		}
		if (!initialized)
		{
			return;
		}
		if (entry == null)
		{
			return;
		}
		// Command entries are handled here and never become rows. f and g both go to
		// ApplyVisibility, which hides or shows the tree.
		if (entry.EntryCommand() == LogLevel.b)
		{
			ResetSelection();
			Refresh();
			return;
		}
		if (entry.EntryCommand() == LogLevel.c)
		{
			BeginBatch();
			return;
		}
		if (entry.EntryCommand() == LogLevel.d)
		{
			EndBatch();
			return;
		}
		if (entry.EntryCommand() == LogLevel.e)
		{
			RefreshView();
			return;
		}
		if (entry.EntryCommand() == LogLevel.f || entry.EntryCommand() == LogLevel.g)
		{
			ApplyVisibility(entry.EntryCommand());
			return;
		}
		if (string.IsNullOrEmpty(entry.EntryText()))
		{
			return;
		}
		try
		{
			// Tag carries the entry source to every row AddNode creates; a non-null Tag is also
			// required for the icons chosen there.
			TreeNode node = new TreeNode(entry.EntryText());
			node.Tag = entry.EntrySource();
			if (entry.IsEmphasized())
			{
				node.NodeFont = boldFont;
			}
			switch (entry.EntryLevel())
			{
			case LogLevel2.d:
				node.ForeColor = infoColor;
				break;
			case LogLevel2.e:
				node.ForeColor = mutedColor;
				return;
			case LogLevel2.f:
				node.ForeColor = mutedColor;
				break;
			case LogLevel2.g:
				node.ForeColor = warningColor;
				break;
			case LogLevel2.h:
				node.ForeColor = errorColor;
				break;
			case LogLevel2.j:
				node.ForeColor = highlightColor;
				break;
			}
			// With ShowMarkers on, each row starts with the entry time, formatted with dateFormat
			// when ShowNotes is set and with timeFormat otherwise.
			string prefix = "";
			if (ShowMarkers)
			{
				DateTime time = entry.EntryTime();
				prefix = time.ToString(ShowNotes ? dateFormat : timeFormat);
			}
			AddNode(node, prefix);
			// Inside a batch the repaint is left to the end of the batch.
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

	/// <summary>
	/// The node passed in is only a template: its text, color, font and tag are copied into one new
	/// top-level row per line, and the node itself is never added.
	/// </summary>
	private static void AddNode(TreeNode node, string prefix)
	{
		if (node == null || string.IsNullOrEmpty(node.Text))
		{
			return;
		}
		if (tree.InvokeRequired)
		{
			tree.BeginInvoke(new TextState(AddNode), new object[] { node, prefix });
			return;
		}
		try
		{
			IsBusy = true;
			Color foreColor = node.ForeColor;
			string[] lines = node.Text.Split(lineSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length == 0)
			{
				return;
			}
			string indent = "";
			// Continuation indent comes only from multi-line text. If the first line has 3 leading
			// whitespace characters, indent becomes the first 3 characters of the padding string,
			// or the whole padding if it is shorter.
			if (lines.Length > 1)
			{
				string padding = Localizer.b("", 6);
				int firstIndent = GetIndent(lines[0]);
				if (firstIndent > 0)
				{
					indent = (firstIndent < padding.Length) ? padding.Substring(0, firstIndent) : padding;
				}
			}
			int indentLength = indent.Length;
			TreeNode lastNode = null;
			int lineIndex = 0;
			while (lineIndex < lines.Length)
			{
				string line = lines[lineIndex];
				// Only lines after the first that are indented less than the first get the indent
				// prepended, and only while IsEnabled is set.
				if (IsEnabled && lineIndex > 0 && GetIndent(line) < indentLength)
				{
					line = indent + line;
				}
				TreeNode child = new TreeNode();
				child.Tag = node.Tag;
				child.ForeColor = foreColor;
				// Bold is passed on only if the template had a NodeFont, which AddItem sets only
				// for emphasized entries.
				child.NodeFont = (node.NodeFont == null) ? regularFont : boldFont;
				child.Text = prefix + line;
				// Icon index depends on detailLevel: 3 for red rows at level 4 or more, 2 for
				// orange rows at 3 or more, otherwise 1 at 2 or more.
				if (node.Tag != null && ShowAll && detailLevel > 0)
				{
					if (child.ForeColor == errorColor && detailLevel >= 4)
					{
						child.ImageIndex = child.SelectedImageIndex = 3;
					}
					else if (child.ForeColor == warningColor && detailLevel >= 3)
					{
						child.ImageIndex = child.SelectedImageIndex = 2;
					}
					else if (detailLevel >= 2)
					{
						child.ImageIndex = child.SelectedImageIndex = 1;
					}
				}
				int index = tree.Nodes.Add(child);
				// Registry2 gets the full original text with this row's index, so a multi-line
				// bold entry registers one item per row, all with the same name.
				if (child.NodeFont == boldFont && index >= 0 && AllowSelection)
				{
					Registry2.Add(new RegistryItem2(node.Text, index));
				}
				lastNode = child;
				lineIndex++;
			}
			if (lineIndex > 0)
			{
				ScrollTo(lastNode);
			}
		}
		catch (Exception ex)
		{
			RecordError(ex);
		}
	}

	/// <summary>
	/// The horizontal scroll to the left edge is sent only under the same ShowAll and detailLevel
	/// condition that enables icons.
	/// </summary>
	private static void ScrollTo(TreeNode node)
	{
		try
		{
			node.EnsureVisible();
			if (ShowAll && detailLevel > 0)
			{
				SendMessage(tree.Handle, WmHScroll, SbLeft, 0);
			}
		}
		catch (Exception ex)
		{
			RecordError(ex);
		}
	}

	/// <summary>
	/// TrimStart(null) strips leading whitespace, so the result is the count of leading whitespace
	/// characters; a null string gives 0 through the catch.
	/// </summary>
	private static int GetIndent(string text)
	{
		try
		{
			string trimmed = text.TrimStart(null);
			return text.Length - trimmed.Length;
		}
		catch
		{
			return 0;
		}
	}

	/// <summary>
	/// Clears inside a batch, so the tree repaints once when the outermost batch ends.
	/// </summary>
	public static void Refresh()
	{
		BeginBatch();
		ClearNodes();
		EndBatch();
	}

	public static void ClearNodes()
	{
		// Registry2 is cleared on the calling thread before the initialized check and before
		// marshalling, so the jump menu empties immediately.
		Registry2.Clear();
		if (!initialized)
		{
			return;
		}
		if (tree.InvokeRequired)
		{
			tree.BeginInvoke(new HideState(ClearNodes));
			return;
		}
		tree.Nodes.Clear();
	}

	/// <summary>
	/// Collapses all nodes inside a batch and then forces a repaint; a collapse failure does not
	/// stop EndBatch from running.
	/// </summary>
	public static void Rebuild()
	{
		BeginBatch();
		try
		{
			CollapseNodes();
		}
		catch
		{
		}
		EndBatch();
		RefreshView();
	}

	private static void CollapseNodes()
	{
		if (!initialized)
		{
			return;
		}
		if (tree.InvokeRequired)
		{
			tree.BeginInvoke(new CollapseState(CollapseNodes));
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
				tree.BeginInvoke(new ExpandState(SelectFirstNode));
				return;
			}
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

	public static void SelectNode(int index)
	{
		try
		{
			if (!initialized)
			{
				return;
			}
			if (tree.InvokeRequired)
			{
				tree.BeginInvoke(new SelectState(SelectNode), new object[] { index });
				return;
			}
			int count = tree.Nodes.Count;
			// Out-of-range indexes, including any index on an empty tree, are ignored.
			if (0 <= index && index < count)
			{
				TreeNode node = tree.Nodes[index];
				node.EnsureVisible();
				tree.SelectedNode = node;
			}
		}
		catch (Exception ex)
		{
			RecordError(ex);
		}
	}

	/// <summary>
	/// Scrolls the last row into view without changing the selection.
	/// </summary>
	public static void SelectPrevious()
	{
		try
		{
			if (!initialized)
			{
				return;
			}
			if (tree.InvokeRequired)
			{
				tree.BeginInvoke(new CountState(SelectPrevious));
				return;
			}
			int count = tree.Nodes.Count;
			if (count > 0)
			{
				tree.Nodes[count - 1].EnsureVisible();
			}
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
					// Unlike the other marshalled methods, this one waits through EndInvoke, so a
					// worker thread blocks until the UI thread has repainted.
					IAsyncResult ar = tree.BeginInvoke(new LoadState(RefreshView));
					tree.EndInvoke(ar);
				}
				catch (Exception ex)
				{
					RecordError(ex);
				}
				return;
			}
			tree.Update();
		}
		catch (Exception ex2)
		{
			RecordError(ex2);
		}
	}

	/// <summary>
	/// Only the outermost call suspends painting. Two BeginBatch calls bring the depth to 2, and
	/// painting resumes only after the second EndBatch. A negative depth is reset to 0 first.
	/// </summary>
	public static void BeginBatch()
	{
		try
		{
			if (!initialized || !attached)
			{
				return;
			}
			if (tree.InvokeRequired)
			{
				tree.BeginInvoke(new BatchState(BeginBatch));
				return;
			}
			if (UpdateDepth < 0)
			{
				UpdateDepth = 0;
			}
			if (UpdateDepth == 0)
			{
				tree.BeginUpdate();
				updating = true;
			}
			UpdateDepth++;
		}
		catch (Exception ex)
		{
			RecordError(ex);
		}
	}

	public static void EndBatch()
	{
		try
		{
			if (!initialized || !attached)
			{
				return;
			}
			if (tree.InvokeRequired)
			{
				tree.BeginInvoke(new ShowState(EndBatch));
				return;
			}
			// Extra EndBatch calls at depth 0 are ignored, so the depth never goes negative here.
			if (UpdateDepth <= 0)
			{
				return;
			}
			UpdateDepth--;
			if (UpdateDepth == 0)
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

	/// <summary>
	/// Does nothing for any other level.
	/// </summary>
	private static void ApplyVisibility(LogLevel level)
	{
		if (!initialized || !attached)
		{
			return;
		}
		if (tree.InvokeRequired)
		{
			tree.BeginInvoke(new VisibilityState(ApplyVisibility), new object[] { level });
			return;
		}
		if (level == LogLevel.f)
		{
			tree.Visible = false;
			return;
		}
		if (level == LogLevel.g)
		{
			tree.Visible = true;
		}
	}

	/// <summary>
	/// The tree is read directly, not marshalled, and file errors propagate to the caller; only the
	/// cleanup in finally is guarded.
	/// </summary>
	public static void SaveTree(string path, bool append)
	{
		FileStream fileStream = null;
		StreamWriter streamWriter = null;
		// Pumping pending messages lets rows queued through BeginInvoke be added before the rows
		// are written.
		Thread.Sleep(10);
		Application.DoEvents();
		try
		{
			FileMode mode = append ? FileMode.Append : FileMode.Create;
			// Append adds to an existing file and Create truncates it. FileShare.ReadWrite lets
			// other handles keep the file open meanwhile.
			fileStream = new FileStream(path, mode, FileAccess.Write, FileShare.ReadWrite);
			streamWriter = new StreamWriter(fileStream);
			foreach (TreeNode treeNode in tree.Nodes)
			{
				streamWriter.WriteLine(treeNode.Text);
			}
			// One closing line is written after the rows, once per save.
			streamWriter.WriteLine(Localizer.b("", 13));
		}
		finally
		{
			try
			{
				if (streamWriter != null)
				{
					streamWriter.Flush();
					streamWriter.Close();
				}
			}
			catch
			{
			}
			try
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			catch
			{
			}
			// Runs whether or not the write succeeded, clearing the busy flag that AddNode sets.
			IsBusy = false;
		}
	}
}
