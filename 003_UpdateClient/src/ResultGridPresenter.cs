/*
 * Shows catalog records in a Windows Forms DataGridView and runs the action behind each link cell.
 * Initialize styles the grid, adds five columns and hooks the mouse and click handlers. Reload and
 * Redisplay both go through LoadRows, which can rebuild the record store in OpenDatabase before
 * PopulateRows fills the rows. Each row is tagged with its RecordView and each link cell with a
 * CellKind, and clicks and the bulk refresh methods read these tags back to choose a branch in
 * RunAction. The busy flag and the lastRefresh and lastLoad times are static, so every instance
 * shares them, and log and status text goes out through static events.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public class ResultGridPresenter {
	/// <summary>
	/// Used for the release-notes link when the record is installed, outdated and not dimmed.
	/// </summary>
	private static readonly Color OutdatedLinkColor = Color.FromArgb(255, 117, 56);
	/// <summary>
	/// Also works as a state marker: OnCellContentClick treats a Name link painted this colour as
	/// blocked and shows a message instead of acting. Other link cells should not use this colour.
	/// </summary>
	private static readonly Color DimmedLinkColor = Color.LightGray;
	private static readonly Color RowBackColor = Color.White;
	private static readonly Color AlternateRowBackColor = Color.FromArgb(214, 232, 255);
	/// <summary>
	/// Read once when the type loads and used by the owner filter in PopulateRows.
	/// </summary>
	private static readonly bool Is64BitSystem = Environment.Is64BitOperatingSystem;
	/// <summary>
	/// PopulateRows finds cells by these column names, so each name must resolve to a different
	/// column.
	/// </summary>
	private static string ProductColumnName = Localizer.b("ColumnSoftwareName", 13);
	private static string LinkColumnName = Localizer.b("SoftwareName", 13);
	private static string NotesColumnName = Localizer.b("ColumnReleaseNotes", 13);
	private static string VersionColumnName = Localizer.b("ColumnLatestVersion", 13);
	private static string BehindColumnName = Localizer.b("ColumnVersionsBehind", 13);
	private static string ProductHeader = Localizer.b("Software Name", 13);
	private static string LinkHeader = Localizer.b("Software Name", 13);
	private static string NotesHeader = Localizer.b("Release Notes", 13);
	private static string VersionHeader = Localizer.b("Latest Version", 13);
	private static string BehindHeader = Localizer.b("Versions Behind", 13);
	/// <summary>
	/// Text shown in the notes column for records the catalog does not offer.
	/// </summary>
	private static string EmptyNotesText = "";
	private static string SearchText = Localizer.b("Search...", 13);
	private static string ReleaseNotesText = Localizer.b("Release Notes", 13);
	private static string InstalledText = Localizer.b("Installed", 13);
	private static string ViewNotesText = Localizer.b("View Release Notes", 13);
	private static string DefaultInfoText = Localizer.b("Release Info", 13);
	private static string HelperFileName = Localizer.b("v.dll", 13);
	/// <summary>
	/// After a full reload, LoadRows passes this to the main form's status event when it is not
	/// null.
	/// </summary>
	private static ErrorEventArgs sessionState;
	/// <summary>
	/// Guards LoadRows against re-entry. Because it is static, a load started by any instance
	/// blocks loads from all of them.
	/// </summary>
	private static bool busy = false;
	/// <summary>
	/// Set only when OpenDatabase receives a downloaded store. Its MinValue start means the first
	/// RefreshIfStale call always reloads.
	/// </summary>
	private static DateTime lastRefresh = DateTime.MinValue;
	/// <summary>
	/// Set each time LoadRows rebuilds the store, and read by ElapsedSeconds.
	/// </summary>
	private static DateTime lastLoad = DateTime.MinValue;
	private DataGridView grid;
	private static RecordStore currentStore;
	private static string LogPrefix = Localizer.b("", 13);
	public static event NotifyHandler LogWritten;
	public static event NotifyHandler StatusWritten;
	public static event Configuration2 ErrorRaised;
	/// <summary>
	/// PopulateRows stores one of these in each cell's Tag, and the click paths map it to a
	/// RunAction branch. A null Tag reads as Default, which does nothing.
	/// </summary>
	private enum CellKind {
		Default, Text, Count, Details, Name, Status, Warning
	}
	/// <summary>
	/// Used with BeginInvoke to move grid work onto the UI thread.
	/// </summary>
	private delegate void LoadRowsDelegate(RecordStore store);
	private delegate void GridActionDelegate();
	public delegate void NotifyHandler(object sender, LogEntry entry);
	public static ErrorEventArgs SessionState {
		get {
			return sessionState;
		}
	}
	/// <summary>
	/// Seconds since the store was last rebuilt. Before the first load, lastLoad is MinValue, so
	/// the result is very large.
	/// </summary>
	public static double ElapsedSeconds {
		get {
			try {
				DateTime now = DateTime.Now;
				TimeSpan elapsed = now.Subtract(lastLoad);
				return elapsed.TotalSeconds;
			}
			catch {
				return 100.0d;
			}
		}
	}
	public DataGridView Grid {
		get {
			return grid;
		}
		private set {
			grid = value;
		}
	}
	private static RecordStore CurrentStore {
		set {
			currentStore = value;
		}
	}
	/// <summary>
	/// Only stores the grid. Initialize must run before any load, because PopulateRows looks up
	/// cells in the columns that Initialize creates.
	/// </summary>
	public ResultGridPresenter(DataGridView dataGridView) {
		Grid = dataGridView;
	}
	/// <summary>
	/// Logs any setup failure and then rethrows it, so the caller still sees the exception.
	/// </summary>
	public void Initialize() {
		try {
			ConfigureGrid();
			CreateColumns();
		}
		catch (Exception ex) {
			LogError(ex.ToString());
			throw;
		}
	}
	private void ConfigureGrid() {
		Grid.Name = Localizer.b("UpdateDataGridView", 3);
		// Setting the count to zero removes existing columns, so CreateColumns always starts from
		// an empty grid.
		Grid.ColumnCount = 0;
		Grid.ReadOnly = true;
		Grid.AllowDrop = false;
		Grid.AutoSize = false;
		Grid.ShowCellToolTips = true;
		Grid.BackgroundColor = Color.White;
		Grid.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
		Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		Grid.MultiSelect = false;
		// These selection colours matter because hovering selects a row (see SetRowSelected).
		Grid.DefaultCellStyle.SelectionBackColor = Color.LightGray;
		Grid.DefaultCellStyle.SelectionForeColor = Color.Black;
		Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		Grid.AllowUserToOrderColumns = false;
		Grid.AllowUserToResizeColumns = true;
		Grid.ColumnHeadersVisible = true;
		Grid.AllowUserToAddRows = false;
		Grid.AllowUserToDeleteRows = false;
		Grid.AllowUserToResizeRows = false;
		Grid.RowHeadersVisible = false;
		Grid.RowsDefaultCellStyle.BackColor = RowBackColor;
		Grid.AlternatingRowsDefaultCellStyle.BackColor = AlternateRowBackColor;
	}
	private void CreateColumns() {
		var productColumn = new DataGridViewTextBoxColumn();
		// (in the grid before its link settings: Mono sets them through the grid)
		Grid.Columns.Add(productColumn);
		productColumn.Name = ProductColumnName;
		productColumn.HeaderText = ProductHeader;
		productColumn.ReadOnly = true;
		productColumn.SortMode = DataGridViewColumnSortMode.Automatic;
		// With Fill mode the weights 200, 100, 100, 100 and 50 share the width by ratio. The
		// product column gets 200/550, about 36 percent, and the size column 50/550, about 9
		// percent.
		productColumn.FillWeight = 200;

		var linkColumn = new DataGridViewLinkColumn();
		Grid.Columns.Add(linkColumn);
		linkColumn.Name = LinkColumnName;
		linkColumn.HeaderText = LinkHeader;
		linkColumn.TrackVisitedState = false;
		linkColumn.LinkBehavior = LinkBehavior.NeverUnderline;
		linkColumn.LinkColor = Color.Black;
		linkColumn.ReadOnly = true;
		linkColumn.SortMode = DataGridViewColumnSortMode.Automatic;
		linkColumn.FillWeight = 100;

		// Header menu of the name link column: the view item runs RefreshRows and the copy item
		// runs RunStartupFlow.
		var nameViewItem = new ToolStripMenuItem();
		nameViewItem.Text = Localizer.b("ToolStripViewItemtemp", 10);

		var nameCopyItem = new ToolStripMenuItem();
		nameCopyItem.Text = Localizer.b("ToolStripCopyItemtemp", 10);

		var nameMenu = new ContextMenuStrip();
		nameMenu.Items.Add(nameViewItem);
		nameMenu.Items.Add(nameCopyItem);

		linkColumn.HeaderCell.ContextMenuStrip = nameMenu;

		var notesColumn = new DataGridViewLinkColumn();
		Grid.Columns.Add(notesColumn);
		notesColumn.Name = NotesColumnName;
		notesColumn.HeaderText = NotesHeader;
		notesColumn.TrackVisitedState = false;
		notesColumn.ReadOnly = true;
		notesColumn.SortMode = DataGridViewColumnSortMode.Automatic;
		notesColumn.FillWeight = 100;

		var versionColumn = new DataGridViewLinkColumn();
		Grid.Columns.Add(versionColumn);
		versionColumn.Name = VersionColumnName;
		versionColumn.HeaderText = VersionHeader;
		versionColumn.TrackVisitedState = false;
		versionColumn.ReadOnly = true;
		versionColumn.SortMode = DataGridViewColumnSortMode.Automatic;
		versionColumn.FillWeight = 100;

		// Header menu of the version column: the view item runs RefreshRowsSorted and the copy
		// item also runs RunStartupFlow.
		var versionViewItem = new ToolStripMenuItem();
		versionViewItem.Text = Localizer.b("ToolStripViewItemtemp", 10);

		var versionCopyItem = new ToolStripMenuItem();
		versionCopyItem.Text = Localizer.b("ToolStripCopyItemtemp", 10);

		var versionMenu = new ContextMenuStrip();
		versionMenu.Items.Add(versionViewItem);
		versionMenu.Items.Add(versionCopyItem);

		versionColumn.HeaderCell.ContextMenuStrip = versionMenu;

		var behindColumn = new DataGridViewTextBoxColumn();
		Grid.Columns.Add(behindColumn);
		behindColumn.Name = BehindColumnName;
		behindColumn.HeaderText = BehindHeader;
		behindColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		behindColumn.ReadOnly = true;
		behindColumn.SortMode = DataGridViewColumnSortMode.Automatic;
		behindColumn.FillWeight = 50;

		// Handlers are added on every call, so running Initialize twice on one grid would make
		// each event fire its handler twice.
		Grid.CellMouseEnter += OnCellMouseEnter;
		Grid.CellMouseLeave += OnCellMouseLeave;
		Grid.CellContentClick += OnCellContentClick;

		nameViewItem.Click += OnDetailsMenuClick;
		nameCopyItem.Click += OnStartupMenuClick;
		versionViewItem.Click += OnCountMenuClick;
		versionCopyItem.Click += OnStartupMenuClick;
	}
	/// <summary>
	/// Rebuilds every row from the store. It filters records by OS version, owner, architecture and
	/// availability, then sets each cell's text, colour and CellKind tag.
	/// </summary>
	private void PopulateRows(RecordStore store) {
		if (store == null) {
			return;
		}
		if (Grid == null) {
			return;
		}
		// BeginInvoke followed at once by EndInvoke makes the calling thread wait until the UI
		// thread has finished this method.
		if (Grid.InvokeRequired) {
			var result = Grid.BeginInvoke(new LoadRowsDelegate(PopulateRows), store);
			Grid.EndInvoke(result);
			return;
		}

		try {
			// Rows are cleared first, so repeated loads do not duplicate entries.
			ClearRows();
			// Login state is read once for the whole pass and decides whether outdated rows get
			// dimmed notes links.
			bool serverLogin = AuthManager.GetLoginState() == UtilityCommon.eLoginState.ServerLogin;
			foreach (DataRow dataRow in store.Table().Rows) {
				if (dataRow == null) {
					continue;
				}
				RecordView record = new RecordView(dataRow);
				if (record.Row == null) {
					continue;
				}
				// Only records whose version list yields WindowsEdition.a are kept. An empty or
				// null list also yields a.
				if (GetWindowsSupport(record.GetLabelParts()) != WindowsEdition.a) {
					continue;
				}
				RowRecord summary = new RowRecord(record);
				string owner = record.Owner;

				// On a 64-bit OS the owner test depends on the current view mode and ignores case.
				// On a 32-bit OS it uses a case-sensitive equality instead.
				if (Is64BitSystem) {
					if (MainForm.ViewModes.CurrentViewMode() == UtilityCommon.eViewMode.x86) {
						if (string.Compare(owner, Localizer.b("NAtemp", 13), true) == 0) {
							continue;
						}
					}
					else if (MainForm.ViewModes.CurrentViewMode() == UtilityCommon.eViewMode.x64) {
						if (string.Compare(owner, Localizer.b("NAtemp", 13), true) == 0) {
							continue;
						}
						if (string.Compare(owner, Localizer.b("NAtemp", 13), true) == 0 && record.Count == 2) {
							continue;
						}
					}
				}
				else if (owner == Localizer.b("NAtemp", 13)) {
					continue;
				}

				if (!IsArchitectureSupported(owner)) {
					continue;
				}

				// Each record has its own try, so a failure is logged and the loop continues. A
				// row already added by Rows.Add stays in the grid, possibly half filled.
				try {
					bool installed = summary.IsPackageInstalled();
					string notes = summary.GetInstalledVersionText();
					bool available = summary.IsOfferedByCatalog();
					bool outdated = summary.IsOutdated();
					bool locked = record.Flag;
					bool hasNotes = summary.HasReleaseNotes();
					// Falls back to a generic label when there is no installed-version text.
					if (string.IsNullOrEmpty(notes)) {
						notes = DefaultInfoText;
					}
					// A record that is neither offered nor installed gets no row.
					if (!available && !installed) {
						continue;
					}

					int index = Grid.Rows.Add();
					DataGridViewRow row = Grid.Rows[index];
					DataGridViewCell productCell = row.Cells[ProductColumnName];
					DataGridViewLinkCell nameCell = (DataGridViewLinkCell)row.Cells[LinkColumnName];
					DataGridViewLinkCell notesCell = (DataGridViewLinkCell)row.Cells[NotesColumnName];
					DataGridViewCell versionCell = row.Cells[VersionColumnName];
					DataGridViewCell behindCell = row.Cells[BehindColumnName];
					// Click handlers and FindRowIndex cast this Tag back to RecordView, so every
					// row must carry one.
					row.Tag = record;
					productCell.Value = record.Path;
					bool dimmed = false;

					// Only offered, installed and outdated records get a blue, underlined Details
					// link, which RefreshRows acts on. In every other case the name cell shows the
					// installed-version text as a Text cell. For example, an installed but current
					// record shows its version text without an underline.
					if (available && installed) {
						if (outdated) {
							nameCell.Value = Localizer.b("", 13);
							nameCell.Tag = CellKind.Details;
							nameCell.LinkColor = Color.Blue;
							nameCell.LinkBehavior = LinkBehavior.AlwaysUnderline;
							// Dimmed only with a server login, an unlocked record and existing
							// notes. The notes link then gets the marker colour that blocks its
							// click.
							if (serverLogin && !locked && hasNotes) {
								notesCell.LinkColor = DimmedLinkColor;
								dimmed = true;
							}
						}
						else {
							nameCell.Value = notes;
							nameCell.Tag = CellKind.Text;
							nameCell.LinkBehavior = LinkBehavior.NeverUnderline;
						}
					}
					else {
						nameCell.Value = notes;
						nameCell.Tag = CellKind.Text;
					}

					// Notes column: records not offered get empty Text. Records with notes get a
					// Name link that starts the launch flow. All others get an Installed Status
					// link that starts the helper.
					if (!available) {
						notesCell.Value = EmptyNotesText;
						notesCell.Tag = CellKind.Text;
					}
					else if (hasNotes) {
						notesCell.Value = ReleaseNotesText;
						notesCell.Tag = CellKind.Name;
						if (installed && outdated) {
							notesCell.LinkColor = dimmed ? DimmedLinkColor : OutdatedLinkColor;
						}
					}
					else {
						notesCell.Value = InstalledText;
						notesCell.Tag = CellKind.Status;
					}

					// Version column: offered records get a Warning link that processes the entry.
					// The rest get a Count link, which RefreshRowsSorted runs in bulk.
					if (available) {
						versionCell.Value = ViewNotesText;
						versionCell.Tag = CellKind.Warning;
					}
					else {
						versionCell.Value = SearchText;
						versionCell.Tag = CellKind.Count;
					}
					// The last column shows the record size formatted by FormatSize.
					behindCell.Value = FormatSize(record.Size);
				}
				catch (Exception ex) {
					LogError(String.Format(Localizer.b("PopulateDataGridException3temp", 13), ex.TargetSite, ex.Source, ex.Message));
				}
			}
		}
		catch (Exception ex) {
			LogError(String.Format(Localizer.b("PopulateDataGridSqueltemp", 13), ex.TargetSite, ex.Source, ex.Message));
		}
		// Sorting by the first column runs even after a caught failure, so partial results are
		// still shown in order.
		Grid.Sort(Grid.Columns[0], ListSortDirection.Ascending);
		Grid.Update();
	}
	private void OnDetailsMenuClick(object sender, EventArgs e) {
		MainForm.GetInstance().ShowDefaultTab();
		RefreshRows();
	}
	private void OnCountMenuClick(object sender, EventArgs e) {
		MainForm.GetInstance().ShowDefaultTab();
		RefreshRowsSorted();
	}
	private void OnStartupMenuClick(object sender, EventArgs e) {
		RunStartupFlow();
	}
	/// <summary>
	/// Hovering selects the row under the pointer and leaving deselects it. With MultiSelect off,
	/// at most one row is highlighted this way.
	/// </summary>
	private void OnCellMouseEnter(object sender, DataGridViewCellEventArgs e) {
		SetRowSelected(e, true);
	}
	private void OnCellMouseLeave(object sender, DataGridViewCellEventArgs e) {
		SetRowSelected(e, false);
	}
	private void OnCellContentClick(object sender, DataGridViewCellEventArgs e) {
		try {
			// Clicks on the header row or outside a link column stop here.
			if (!IsLinkCell(e)) {
				IsButtonCell(e);
				return;
			}
			DataGridViewRow row = Grid.Rows[e.RowIndex];
			DataGridViewCell cell = row.Cells[e.ColumnIndex];
			// Assumes PopulateRows tagged this row. A row without a Tag fails when record.Name is
			// read and goes to the outer catch.
			RecordView record = (RecordView)row.Tag;
			string name = record.Name;
			CellKind kind = cell.Tag == null ? CellKind.Default : (CellKind)cell.Tag;

			if (kind == CellKind.Name) {
				try {
					// A Name link in the dimmed colour is refused with a message, and any failure
					// in this check is ignored.
					if (cell.GetType() == typeof(DataGridViewLinkCell) && ((DataGridViewLinkCell)cell).LinkColor == DimmedLinkColor) {
						MessageBox.Show(record.Path + Localizer.b("GridOnClickVersiontemp", 2), Localizer.b("GridOnClickVersiontemp1", 2));
						return;
					}
				}
				catch {
				}
				// A stale-data reload rebuilds and re-sorts every row, so the clicked index may
				// now hold another record. The row is found again by name, ignoring case, with the
				// old index as fallback. The action is dropped if that cell is no longer a Name
				// link.
				if (RefreshIfStale()) {
					int index = FindRowIndex(name, e.RowIndex);
					row = Grid.Rows[index];
					cell = row.Cells[e.ColumnIndex];
					record = (RecordView)row.Tag;
					kind = cell.Tag == null ? CellKind.Default : (CellKind)cell.Tag;
					if (kind != CellKind.Name) {
						return;
					}
				}
			}
			// A direct click runs interactively and reloads after a change, unlike the bulk
			// refresh paths.
			RunAction(kind, record, true, true, null);
		}
		catch (Exception ex) {
			LogError(Localizer.b("GridOnClickErrortemp", 2));
			LogError(LogPrefix + ex.ToString());
		}
	}
	/// <summary>
	/// Runs every Details link in the name column without prompting. All actions share one
	/// CompletionCallback, so after the loop there is at most one restart notice, one error event
	/// and one reload.
	/// </summary>
	public void RefreshRows() {
		// Reloads first if the data is an hour old, so the loop works on current rows.
		RefreshIfStale();
		CompletionCallback callback = new CompletionCallback();
		int processed = 0;
		// Index 1 is the name link column, from the order in which CreateColumns adds columns.
		int columnIndex = 1;
		for (int rowIndex = 0; rowIndex < Grid.RowCount; rowIndex++) {
			try {
				DataGridViewCellEventArgs args = new DataGridViewCellEventArgs(columnIndex, rowIndex);
				if (!IsLinkCell(args)) {
					continue;
				}
				DataGridViewRow row = Grid.Rows[args.RowIndex];
				if (row == null) {
					continue;
				}
				RecordView record = (RecordView)row.Tag;
				if (record == null) {
					continue;
				}
				DataGridViewCell cell = row.Cells[args.ColumnIndex];
				if (cell == null) {
					continue;
				}
				CellKind kind = cell.Tag == null ? CellKind.Default : (CellKind)cell.Tag;
				if (kind != CellKind.Details) {
					continue;
				}
				// Runs without its own reload; the loop reloads once at the end instead.
				RunAction(kind, record, false, false, callback);
				processed++;
			}
			catch (Exception ex) {
				LogError(ex.ToString());
			}
		}
		if (callback.IsRestartRequested()) {
			MessageBox.Show(ArchiveJob.DefaultName, AppStrings.HostLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		if (callback.HasFailed()) {
			RaiseError(new ErrorEventArgs(AppStrings.HostLabel, ArchiveJob.DefaultKey));
		}
		// processed counts the actions started, not the ones that succeeded, so the grid reloads
		// after any attempt.
		if (processed > 0) {
			Reload();
		}
	}
	/// <summary>
	/// Same bulk pass as RefreshRows, but over the version column (index 3) and its Count cells.
	/// </summary>
	public void RefreshRowsSorted() {
		RefreshIfStale();
		CompletionCallback callback = new CompletionCallback();
		int processed = 0;
		int columnIndex = 3;
		for (int rowIndex = 0; rowIndex < Grid.RowCount; rowIndex++) {
			try {
				DataGridViewCellEventArgs args = new DataGridViewCellEventArgs(columnIndex, rowIndex);
				if (!IsLinkCell(args)) {
					continue;
				}
				DataGridViewRow row = Grid.Rows[args.RowIndex];
				if (row == null) {
					continue;
				}
				RecordView record = (RecordView)row.Tag;
				if (record == null) {
					continue;
				}
				DataGridViewCell cell = row.Cells[args.ColumnIndex];
				if (cell == null) {
					continue;
				}
				CellKind kind = cell.Tag == null ? CellKind.Default : (CellKind)cell.Tag;
				if (kind != CellKind.Count) {
					continue;
				}
				RunAction(kind, record, false, false, callback);
				processed++;
			}
			catch (Exception ex) {
				LogError(ex.ToString());
			}
		}
		if (callback.IsRestartRequested()) {
			MessageBox.Show(ArchiveJob.DefaultName, AppStrings.HostLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		if (callback.HasFailed()) {
			RaiseError(new ErrorEventArgs(AppStrings.HostLabel, ArchiveJob.DefaultKey));
		}
		if (processed > 0) {
			Reload();
		}
	}
	/// <summary>
	/// Runs FolderProcessor with the trace and debug options from the view modes. It then reports a
	/// restart request or a failure through the shared callback, and reloads only if some part
	/// succeeded.
	/// </summary>
	public void RunStartupFlow() {
		FolderProcessor.LogBasePath();
		SettingsStore.Update(AppConfig.f());
		bool firstOption = MainForm.ViewModes.GetTrace();
		bool secondOption = MainForm.ViewModes.GetDebug();
		CompletionCallback callback = new CompletionCallback();
		InitializeView result = FolderProcessor.ExecuteRun(null, firstOption, secondOption, false, true, null, null, callback);
		if (callback.IsRestartRequested()) {
			MessageBox.Show(ArchiveJob.DefaultName, AppStrings.HostLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		if (callback.HasFailed()) {
			RaiseError(new ErrorEventArgs(AppStrings.HostLabel, ArchiveJob.DefaultKey));
		}
		if (result.AnySucceeded()) {
			Reload();
		}
	}
	/// <summary>
	/// Carries out the action for one cell kind. reloadAfter makes the Details and Count branches
	/// reload after a run with changes. interactive is passed as the prompt flag. callback collects
	/// restart and failure results for bulk callers and is null for single clicks.
	/// </summary>
	private void RunAction(CellKind kind, RecordView record, bool reloadAfter, bool interactive, CompletionCallback callback) {
		switch (kind) {
		case CellKind.Details:
			try {
				Cursor.Current = Cursors.WaitCursor;
				string target = null;
				bool viewOption = MainForm.ViewModes.GetDebug();
				bool prompt = interactive;
				bool viewFlag = MainForm.ViewModes.GetCompress();
				bool quiet = false;
				// A reload happens only when the archive run reports changed files and the caller
				// asked for one.
				if (o.HasChangedFiles(ArchiveJob.CreateDefault().Run(record.Name, record.Path, target, viewOption, quiet, prompt, viewFlag, callback)) && reloadAfter) {
					Reload();
				}
			}
			catch (Exception ex) {
				MessageBox.Show(Localizer.b("", 5) + ex.Message, Localizer.b("", 5));
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
			return;

		case CellKind.Count:
			try {
				Cursor.Current = Cursors.WaitCursor;
				string target = null;
				bool viewOption = MainForm.ViewModes.GetDebug();
				bool prompt = interactive;
				bool viewFlag = MainForm.ViewModes.GetCompress();
				bool quiet = false;
				if (o.HasChangedFiles(ArchiveJob.CreateDefault().Run(record.Name, record.Path, target, viewOption, quiet, prompt, viewFlag, callback)) && reloadAfter) {
					Reload();
				}
			}
			catch (Exception ex) {
				// Unlike the Details branch, failures here are logged as well as shown.
				LogError(LogPrefix + ex.Message);
				MessageBox.Show(Localizer.b("", 5) + ex.Message, Localizer.b("", 5));
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
			return;

		// Logs the record, may show an update reminder, checks the record flag and the login
		// state, then launches the record through ProcessLauncher.
		case CellKind.Name:
			try {
				RowRecord summary = new RowRecord(record);
				LogDefaultDetail();
				LogDetail(Localizer.b("", 5) + record.Path);
				if (MainForm.ViewModes.h()) {
					LogDetail(Localizer.b("", 5));
					// For example, a reminder of 2 weeks gives a limit of 14 days. When e() is
					// later than j() and 20 days have passed since e(), the dialog appears, and
					// ticking its box calls g(false).
					if (summary.GetUpdateReminderWeeks() != 0 && DateTime.Compare(summary.e(), summary.j()) > 0) {
						int daysBehind = (int)DateTime.Now.Subtract(summary.e()).TotalDays;
						if (daysBehind > summary.GetUpdateReminderWeeks() * 7) {
							LogDetail(LogPrefix + Localizer.b("", 5) + daysBehind.ToString() + Localizer.b("", 5));
							var message = new StringBuilder();
							message.AppendFormat(Localizer.b("", 5), record.Path);
							message.AppendLine();
							message.AppendLine();
							message.AppendFormat(Localizer.b("", 5), daysBehind);
							var dialog = new ConfirmDialog() {
								Title = AppStrings.HostLabel,
								Body = message.ToString(),
								IsChecked = false,
								CheckLabel = Localizer.b("", 5),
								Buttons = MessageBoxButtons.OK
							};
							dialog.ApplyContent();
							dialog.ShowDialog();
							if (dialog.IsChecked) {
								MainForm.ViewModes.g(false);
							}
						}
					}
				}
			}
			catch (Exception ex) {
				LogError(LogPrefix + Localizer.b("", 5));
				LogError(LogPrefix + ex.Message);
				LogDefaultDetail();
			}

			// For a record without Flag: with a network but no server login, it prompts and tries
			// to log in, then returns whether or not the login worked, so the user must click
			// again. Without a network it goes straight to the date check.
			if (!record.Flag) {
				if (NetworkInterface.GetIsNetworkAvailable() && AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin) {
					MessageBox.Show(Localizer.b("", 5) + record.Path, Localizer.b("", 5), MessageBoxButtons.OK);
					AuthManager.AttemptLogin(true);
					if (AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin) {
						MessageBox.Show(Localizer.b("", 5) + record.Path, Localizer.b("", 5), MessageBoxButtons.OK);
					}
					return;
				}
				RowRecord check = new RowRecord(record);
				// The launch is refused when e() is later than j().
				if (DateTime.Compare(check.e(), check.j()) > 0) {
					MessageBox.Show(Localizer.b("", 5) + record.Path + Localizer.b("", 5), Localizer.b("", 5), MessageBoxButtons.OK);
					return;
				}
			}

			try {
				Cursor.Current = Cursors.WaitCursor;
				VcRedistDetector.VerboseLogging = false;
				bool launchOption = MainForm.ViewModes.GetVerbose();
				bool launchFlag = MainForm.ViewModes.GetKeepAlive();
				bool launchExtra = false;
				var launcher = new ProcessLauncher();
				launcher.RunCommand(record.Name, launchOption, launchFlag, launchExtra);
			}
			catch (Exception ex) {
				MessageBox.Show(Localizer.b("", 5) + ex.Message, Localizer.b("", 5));
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
			return;

		// Starts the helper file with arguments from the record. Null arguments show a warning and
		// start nothing. Because UseShellExecute is false, the file is started directly rather
		// than through the shell.
		case CellKind.Status:
			try {
				RowRecord summary = new RowRecord(record);
				string arguments = summary.GetHelperArguments();
				if (arguments == null) {
					MessageBox.Show(Localizer.b("", 5), Localizer.b("", 5), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				Process.Start(new ProcessStartInfo(HelperFileName, arguments) { UseShellExecute = false });
			}
			catch (Exception ex) {
				MessageBox.Show(Localizer.b("", 5) + ex.Message, Localizer.b("", 5));
			}
			return;

		case CellKind.Warning:
			try {
				Cursor.Current = Cursors.WaitCursor;
				// The document is loaded before processing so the entry can be removed from it
				// afterwards.
				ContentChecker document = ConfigFile.LoadDocument(record.Name, false, true);
				bool confirm = true;
				bool silent = false;
				ArchiveJob job = ArchiveJob.CreateDefault();
				ProcessResult result = job.Process(record.Name, record.Path, confirm, silent);
				// Only results g and f remove the entry and redisplay. Redisplay reuses the cached
				// store unless none is loaded.
				if (result == ProcessResult.g || result == ProcessResult.f) {
					job.RemoveEntry(document);
					Redisplay();
				}
			}
			catch (Exception ex) {
				MessageBox.Show(Localizer.b("", 5) + ex.Message, Localizer.b("", 5));
			}
			finally {
				Cursor.Current = Cursors.Default;
			}
			return;

		default:
			return;
		}
	}
	/// <summary>
	/// Rejects null arguments and the header row, whose RowIndex is -1.
	/// </summary>
	private bool IsValidRow(DataGridViewCellEventArgs args) {
		try {
			if (args == null) {
				return false;
			}
			if (args.RowIndex == -1) {
				return false;
			}
			return true;
		}
		catch {
		}
		return false;
	}
	/// <summary>
	/// An out-of-range column index throws inside the try and yields false.
	/// </summary>
	private bool IsLinkCell(DataGridViewCellEventArgs args) {
		try {
			if (args == null) {
				return false;
			}
			if (args.RowIndex == -1) {
				return false;
			}
			if ((Grid.Columns[args.ColumnIndex] as DataGridViewLinkColumn) == null) {
				return false;
			}
			return true;
		}
		catch {
		}
		return false;
	}
	private bool IsButtonCell(DataGridViewCellEventArgs args) {
		try {
			if (args == null) {
				return false;
			}
			if (args.RowIndex == -1) {
				return false;
			}
			if ((Grid.Columns[args.ColumnIndex] as DataGridViewButtonColumn) == null) {
				return false;
			}
			return true;
		}
		catch {
		}
		return false;
	}
	/// <summary>
	/// Returns the fallback text for zero or negative sizes. A positive size below 104857 is raised
	/// to it, so a 50,000-byte record shows as 104857/1048576 ≈ 0.1, and 5,242,880 shows as 5.0.
	/// The culture-independent NumberFormatInfo keeps the decimal separator fixed whatever the
	/// user's locale.
	/// </summary>
	private string FormatSize(long size) {
		string result = "";

		if (size < 0 || size == 0) {
			return Localizer.b("ConvertDiskSpacetemp", 8);
		}
		if (size < 104857) {
			size = 104857;
		}
		try {
			result = string.Format(Localizer.b("ConvertDiskSpacetemp1", 8), (size / 1048576.0).ToString(Localizer.b("ConvertDiskSpacetemp2", 8), new NumberFormatInfo()), Localizer.b("ConvertDiskSpacetemp3", 8));
			return result;
		}
		catch (Exception) {

		}

		return Localizer.b("ConvertDiskSpacetemp", 8);
	}

	/// <summary>
	/// Marshals to the UI thread when needed and waits there until the rows are cleared.
	/// </summary>
	public void ClearRows() {
		if (Grid == null) {
			return;
		}

		if (Grid.InvokeRequired) {
			var result = Grid.BeginInvoke(new GridActionDelegate(ClearRows));
			Grid.EndInvoke(result);
		}
		else {
			if (Grid.Rows == null)
			{
				return;
			}
			Grid.Rows.Clear();
		}
	}
	private void ClearSelection() {
		if (Grid == null)
			return;

		if (Grid.InvokeRequired) {
			var result = Grid.BeginInvoke(new GridActionDelegate(ClearSelection));
			Grid.EndInvoke(result);
		}
		else {
			Grid.ClearSelection();
		}
	}
	private void SetRowSelected(DataGridViewCellEventArgs args, bool selected) {
		try {
			if (IsValidRow(args)) {
				var row = Grid.Rows[args.RowIndex];
				if (row != null) {
					row.Selected = selected;
				}
			}
		}
		catch {

		}
	}
	/// <summary>
	/// Returns the first row whose record name matches, ignoring case. Rows without a Tag are
	/// skipped. With an empty name or no match, fallbackIndex is returned unchanged.
	/// </summary>
	private int FindRowIndex(string name, int fallbackIndex) {
		int result = fallbackIndex;

		if (string.IsNullOrEmpty(name)) {
			return result;
		}
		if (Grid.Rows == null) {
			return result;
		}
		for (int index = 0; index < Grid.Rows.Count; index++) {
			RecordView record = (RecordView)Grid.Rows[index].Tag;
			if (record == null) {
				continue;
			}
			if (string.Compare(name, record.Name, true) == 0) {
				result = index;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Reloads when lastRefresh is 60 minutes or more in the past. Since lastRefresh changes only
	/// after a download, every call keeps reloading while downloads fail.
	/// </summary>
	public bool RefreshIfStale() {
		TimeSpan age = DateTime.Now.Subtract(lastRefresh);
		if (age.TotalMinutes >= 60) {
			this.Reload();
			return true;
		}
		else {
			return false;
		}
	}
	/// <summary>
	/// A full reload that rebuilds the store through OpenDatabase.
	/// </summary>
	public void Reload() {
		bool reload = true;
		this.LoadRows(reload);
	}
	/// <summary>
	/// Repaints from the cached store and rebuilds it only when none is loaded yet.
	/// </summary>
	public void Redisplay() {
		bool reload = false;
		this.LoadRows(reload);
	}
	/// <summary>
	/// A call made while another load is running returns at once and does nothing, including one
	/// made by an action during population.
	/// </summary>
	private void LoadRows(bool reload) {
		if (busy) {
			return;
		}
		LogVerbose(Localizer.b("", 6) + reload.ToString() + Localizer.b("", 6));

		try
		{
			busy = true;
			Cursor.Current = Cursors.WaitCursor;

			// Rebuilds the store on request or when the cache holds none yet.
			if (reload || !CacheManager.IsStoreLoaded()) {
				lastLoad = DateTime.Now;
				CurrentStore = OpenDatabase();
			}
			// Rows always come from CacheManager.GetRecords(), not from the store just assigned.
			this.PopulateRows(CacheManager.GetRecords());
			this.ClearSelection();

			if (reload && SessionState != null) {
				MainForm.GetInstance().RaiseStatusChanged(SessionState);
			}
		}
		catch (Exception ex) {
			LogStatus(Localizer.b("UpdatePaneltemp1", 6));
			LogStatus(Localizer.b("UpdatePaneltemp2", 6) + ex.Message + Localizer.b("", 6));
		}
		finally {
			Cursor.Current = Cursors.Default;
			// Cleared in finally, so a failed load does not block later ones.
			busy = false;
		}
	}
	/// <summary>
	/// Starts from the cached records. Only with a network and a server login does it download a
	/// store, merge it in, filter rows and save the result if anything changed. In every other case
	/// it returns the cached records.
	/// </summary>
	private static RecordStore OpenDatabase() {
		LogStatus(Localizer.b("OpenDatabasetemp", 9));
		LogDetail(Localizer.b("", 9));
		RecordStore store = CacheManager.GetRecords();
		LogStatus(Localizer.b("OpenDatabasetemp1", 9));
		bool loggedIn = false;
		LogStatus(Localizer.b("", 9));
		LogDetail(Localizer.b("", 9));

		if (NetworkInterface.GetIsNetworkAvailable()) {
			try {
				if (AuthManager.GetLoginState() == UtilityCommon.eLoginState.ServerLogin) {
					LogStatus(Localizer.b("", 9));
					loggedIn = true;
				}
				else {
					LogStatus(Localizer.b("OpenDatabasetemp2", 9));
					LogWarning(LogPrefix + Localizer.b("OpenDatabasetemp2", 9));
				}
			}
			catch (ErrorDetail) {
				LogStatus(Localizer.b("OpenDatabasetemp2", 9));
				LogWarning(LogPrefix + Localizer.b("OpenDatabasetemp2", 9));
			}
			catch (Exception ex) {
				LogStatus(Localizer.b("OpenDatabasetemp2", 9));
				LogError(LogPrefix + ex.Message);
			}
		}
		else {
			LogStatus(Localizer.b("", 9));
			LogWarning(LogPrefix + Localizer.b("", 9));
		}

		if (!loggedIn) {
			return store;
		}

		try {
			LogStatus(Localizer.b("", 9));
			LogDetail(Localizer.b("", 9));
			RecordStore downloaded = RecordStore.LoadFromString(XmlStore.ExportSchema());
			// If the download returns null, the cached store is used unchanged.
			if (downloaded == null) {
				LogStatus(Localizer.b("", 9));
				return store;
			}
			// Set before the merge, so a failed merge still counts as a refresh for
			// RefreshIfStale.
			lastRefresh = DateTime.Now;
			LogStatus(Localizer.b("", 9));
			LogStatus(Localizer.b("", 9));
			LogDetail(Localizer.b("", 9));
			bool keepExisting = false;
			store.AcceptChanges();
			bool changed = store.Merge(downloaded, keepExisting);
			// Filtering that removes rows also marks the store as changed, so it is saved.
			if (store.FilterRows()) {
				changed = true;
			}
			if (changed) {
				CacheManager.SaveRecords(store);
			}
			else {
				LogStatus(Localizer.b("", 9));
				LogDetail(LogPrefix + Localizer.b("", 9));
			}
		}
		catch (Exception ex) {
			LogStatus(Localizer.b("", 9));
			LogError(LogPrefix + ex.Message);
		}
		return store;
	}
	/// <summary>
	/// Null, empty and any value not matched below count as supported.
	/// </summary>
	public static bool IsArchitectureSupported(string architecture) {
		bool is64Bit = System.Environment.Is64BitOperatingSystem;

		if (architecture == null)
		{
			return true;
		} 

		if (architecture == "") {
			return true;
		} 

		if (architecture == Localizer.b("SoftwareCataloguerLink", 18)) {
			return true;
		}
		if (architecture == Localizer.b("SoftwareCataloguerLink", 18)) {
			return is64Bit;
		}
		if (architecture == Localizer.b("SoftwareCataloguerLink", 18)) {
			return !is64Bit;
		}
		return true;
	}
	/// <summary>
	/// Checks the list against the running OS version and service pack.
	/// </summary>
	private static WindowsEdition GetWindowsSupport(VersionInfo[] versions) {
		return GetWindowsSupport(new VersionInfo(Environment.OSVersion.Version, Environment.OSVersion.ServicePack), versions);
	}
	/// <summary>
	/// Returns a when no candidate applies. Candidates with another major or minor number are
	/// skipped, and so are those the current version does not compare below. The first remaining
	/// candidate returns c if its build is 9000, otherwise b. For example, with current 6.1 a 10.0
	/// entry is skipped, while a 6.1 entry above the current build returns b. A candidate that
	/// throws is skipped.
	/// </summary>
	private static WindowsEdition GetWindowsSupport(VersionInfo current, VersionInfo[] versions) {
		if (versions == null) {
			return WindowsEdition.a;
		}
		if (versions.Length == 0) {
			return WindowsEdition.a;
		}

		foreach (var candidate in versions) {
			try {
				if (candidate == null) {
					continue;
				}
				if (current.GetVersion().Major != candidate.GetVersion().Major) {
					continue;
				}
				if (current.GetVersion().Minor != candidate.GetVersion().Minor) {
					continue;
				}
				if (current.CompareVersions(candidate) >= 0) {
					continue;
				}
				if (candidate.GetVersion().Build != 9000) {
					return WindowsEdition.b;
				}
				return WindowsEdition.c;
			}
			catch {
			}
		}
		return WindowsEdition.a;
	}
	/// <summary>
	/// The handler is copied before the null check, and exceptions from listeners are ignored. The
	/// sender is null because the logging is static.
	/// </summary>
	private static void OnLogWritten(LogEntry entry) {
		try {
			NotifyHandler handler = LogWritten;
			if (handler != null && entry != null) {
				handler(null, entry);
			}
		}
		catch {
		}
	}
	private static void WriteLog(LogEntry entry) {
		OnLogWritten(entry);
	}
	private static void LogDefaultDetail() {
		WriteLog(new LogEntry(LogLevel2.a, Localizer.b("", 8)));
	}
	private static void LogDetail(string message) {
		WriteLog(new LogEntry(LogLevel2.a, message));
	}
	private static void LogError(string message) {
		WriteLog(new LogEntry(LogLevel2.h, message));
	}
	private static void LogWarning(string message) {
		WriteLog(new LogEntry(LogLevel2.g, message));
	}
	private static void LogVerbose(string message) {
	}
	private static void OnStatusWritten(LogEntry entry) {
		try {
			NotifyHandler handler = StatusWritten;
			if (handler != null && entry != null) {
				handler(null, entry);
			}
		}
		catch {
		}
	}
	private static void LogStatus(string message) {
		OnStatusWritten(new LogEntry(LogLevel2.a, message));
	}
	/// <summary>
	/// Calls NodeTreeManager.Rebuild first and ignores its failures, then raises ErrorRaised with
	/// this instance as sender. Any exception from a handler is also ignored.
	/// </summary>
	private void RaiseError(ErrorEventArgs args) {
		try {
			try {
				NodeTreeManager.Rebuild();
			}
			catch {
			}
			Configuration2 handler = ErrorRaised;
			if (handler != null && args != null) {
				handler(this, args);
			}
		}
		catch {
		}
	}
}
