/*
 * Runs the external program configured for this item, waits for it, and sorts its result into
 * success, success that needs a restart, or failure, adding a message to `old` for each failure. A
 * run resets ProcessedCount, builds the path and expanded arguments, and returns early when there
 * is no path, the state is below Ready, an allowed update version applies, or the user declines
 * the prompt. It then starts the process with an Exited handler, records it in PendingItems and
 * ProcessPaths, waits up to ExpectedCount milliseconds and checks ProcessedCount against two sets
 * of accepted values. The wait cursor is restored in a finally block, and exceptions are logged
 * rather than thrown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

public partial class CopyOperation : ValidationItem {

	#region Public Methods

	/// <summary>
	/// Returns true for every early skip and for a result in either accepted set. `restart` is only
	/// ever set to true here, never cleared.
	/// </summary>
	public bool RunAndReport(ArrayList old, ref bool restart) {
		bool locked = false;

		// ProcessedCount is reset so the check after the wait does not see a value left from an
		// earlier call.
		ProcessedCount = 0;
		locked = false;

		try {
			string app = this.mergedPath;

			// A null ServiceName becomes an empty string before token expansion, so the process
			// gets no arguments.
			string args = base.ServiceName() != null ? base.ServiceName() : string.Empty;
			args = PathTokens.ExpandTokens(args, this.ExpectedText());

			// With no program path there is nothing to run, and this counts as success.
			if (string.IsNullOrEmpty(app)) {
				return true;
			}

			ConfigNode.LogAtLevelA(ConfigNode.SecondKey + "");

			if (this.State < EntryStatus.Ready) {
				old.Add(string.Format(Status.len, this.DisplayName()));
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + app + "");
				return false;
			}

			if (string.Compare(base.ExpectedValue(), "update", true) == 0
				&& base.RequiredVersion() != null
				&& base.RequiredVersion().CompareTo(new Version(0, 0, 0, 0)) > 0
				&& DiagnosticLog.IsVersionAllowed(base.RequiredVersion())) {
				ConfigNode.LogAtLevelA(string.Format("", ConfigNode.ThirdKey, base.RequiredVersion()));
				return true;
			}

			string prompt = base.ExpectedText();

			if (!string.IsNullOrEmpty(prompt)) {
				// Any answer other than Yes skips the run and still returns true.
				if (MessageDialog.ShowMessageForResult(prompt, AppStrings.HostLabel, MessageBoxButtons.YesNo, base.ExpectedResult()) != DialogResult.Yes) {
					ConfigNode.LogAtLevelG(ConfigNode.ThirdKey + "");
					return true;
				}
			}

			ProcessStartInfo info = new ProcessStartInfo();
			info.Arguments = args;
			info.FileName = app;
			// With shell execute off, FileName must name an executable that is started directly.
			info.UseShellExecute = false;

			ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + "" + app + "");
			ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + "" + args + "");

			if (base.ExpectedCount() > 0) {
				// ExpectedCount is in milliseconds; for example, 30000 is logged as 30 seconds.
				double seconds = base.ExpectedCount() / 1000d;
				ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + "" + seconds.ToString("") + "");
			}

			ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + "" + app + "" + args);

			Cursor cur = Cursor.Current;

			try {
				try {
					Cursor.Current = Cursors.WaitCursor;

					// getting start time
					DateTime st = DateTime.Now;

					Process process = new Process();
					process.StartInfo = info;

					// Exited only fires when EnableRaisingEvents is true.
					process.EnableRaisingEvents = true;
					process.Exited += new EventHandler(CopyOperation.HandleProcessExited);

					// running program or command
					if (!process.Start()) {
						old.Add(string.Format(Status.webd, this.DisplayName()));
						ConfigNode.LogAtLevelH(ConfigNode.FourthKey + "");
						return locked;
					}

					PendingItems.Add(process);

					try {
						// Any old entry for a reused process Id is removed first so that Add does
						// not fail on a duplicate key.
						ProcessPaths.Remove(process.Id);

						// parse process name from requested app
						string name = "";

						// For app "C:\tools\setup.exe" and process name "setup", the first two
						// tests fail on ".exe" and the Contains test picks "setup".
						if (string.Compare(process.ProcessName, app, true) == 0) {
							name = process.ProcessName;
						} else if (app.EndsWith(process.ProcessName)) {
							name = process.ProcessName;
						} else if (app.Contains(process.ProcessName)) {
							name = process.ProcessName;
						} else {
							name = process.ProcessName + "; " + app;
						}

						// add name to dictionary
						ProcessPaths.Add(process.Id, name);
					} catch {
						// name could not be recorded
					}

					ConfigNode.LogAtLevelA(ConfigNode.FourthKey + "");

					// On timeout the process keeps running and is not closed.
					if (!process.WaitForExit(base.ExpectedCount())) {
						ConfigNode.LogAtLevelA(ConfigNode.FourthKey + Status.lrsnot);
					} else {
						DateTime et = DateTime.Now;
						TimeSpan running = et.Subtract(st);

						try {
							ConfigNode.LogAtLevelA(string.Format(ConfigNode.FourthKey + Status.lrse, (running.TotalSeconds).ToString("#.000")));
						} catch {
							// error in log message
						}

						Thread.Sleep(250);
						// Close releases this Process object's resources; it does not end the
						// process.
						process.Close();
						Thread.Sleep(250);
					}

					ConfigNode.LogAtLevelA(string.Format("", ConfigNode.FifthKey, ProcessedCount));

					// Values in Node() mean success, and values in IsEmpty() mean success plus
					// restart. Any other value adds a failure message, including after a timeout.
					if (base.Node().Contains(ProcessedCount)) {
						locked = true;
					} else if (base.IsEmpty().Contains(ProcessedCount)) {
						locked = true;
						restart = true;
					} else {
						string message = string.Format("", this.DisplayName(), ProcessedCount);

						if (string.Compare(base.ExpectedValue(), "update", true) == 0 || string.Compare(this.DisplayName(), "", true) == 0) {
							// For update items, or one particular display name, a result of 112
							// gets extra text added to the message.
							if (ProcessedCount == 112) {
								message = string.Format("", message);
							}
						}

						old.Add(message);
						locked = false;
					}
				} catch (Win32Exception x) {
					string message = "";

					old.Add(string.Format(Status.lresp, this.DisplayName(), x.NativeErrorCode, x.Message));

					// Native error 2 means the file was not found; a full stop is added if the
					// message lacks one, and the app path is included.
					if (x.NativeErrorCode == 2) {
						string notend = (x.Message != null && !x.Message.EndsWith(".")) ? Status.fullStop : "";

						message = string.Format(Status.lrsfeplsnad, x.NativeErrorCode, x.Message, notend, app);
					} else {
						message = string.Format(Status.lresp, x.NativeErrorCode, x.Message);
					}

					ConfigNode.LogAtLevelH(ConfigNode.FourthKey + message);
				} catch (Exception ex) {
					old.Add(string.Format(Status.lesp, this.DisplayName(), ex.Message));

					ConfigNode.LogAtLevelH(ConfigNode.FourthKey + Status.les + ex.Message);
				}
			} finally {
				Cursor.Current = cur;
			}
		} catch (Win32Exception x) {
			old.Add(string.Format("", this.DisplayName(), x.NativeErrorCode, x.Message));

			if (x.NativeErrorCode == 1) {
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
			} else if (x.NativeErrorCode == 2) {
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
			} else if (x.NativeErrorCode == 5) {
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
			} else if (x.NativeErrorCode == 14001 && x.Message.Contains("")) {
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
				ConfigNode.LogAtLevelD(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelD(ConfigNode.ThirdKey + "");
			} else {
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
				ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
			}
		} catch (ObjectDisposedException x) {
			old.Add(string.Format("", this.DisplayName()));

			ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
			ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + x.Message);
		} catch (Exception ex) {
			old.Add(string.Format("", this.DisplayName()));

			ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "");
			ConfigNode.LogAtLevelH(ConfigNode.ThirdKey + "" + ex.Message);
		}

		return locked;
	}

	#endregion

}
