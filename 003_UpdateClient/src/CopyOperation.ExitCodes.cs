/*
 * Reacts to a tracked child process exiting by removing it from the shared PendingItems
 * collection, ignoring exit codes 0 and -1, storing any other code in ProcessedCount and mapping
 * it to a localized message. Codes that fill the second message slot are logged at level A on
 * their own, and handling stops there. Other codes are logged with the path from FindProcessPath,
 * at level A for a short list of codes and at level H otherwise. Any exception is swallowed, so
 * the handler never throws back to whatever raised the event.
 */
using System;


using System.Diagnostics;

using System.Windows.Forms;


public partial class CopyOperation : ValidationItem
    {
        /// <summary>
        /// Its signature fits an EventHandler, so A_0 is expected to be the Process that exited.
        /// </summary>
        private static void HandleProcessExited(object A_0, EventArgs A_1)

        {
            try
            {
                if (A_0 == null)
                {
                    return;
                }

                Process L_0 = (Process)A_0;

                if (L_0 == null)
                {
                    return;
                }

                // Only processes still listed in PendingItems are handled, so a process never
                // added, or already removed by an earlier call, is ignored.
                if (!PendingItems.Contains(L_0))
                {
                    return;
                }

                try
                {
                    // A failed removal is swallowed and handling still goes on to the exit code.
                    PendingItems.Remove(L_0);
                }
                catch
                {
                }

                if ((long)L_0.ExitCode == 0L)
                {
                    return;
                }

                if (L_0.ExitCode == -1)
                {
                    return;
                }

                string L_1 = null;

                string L_2 = null;

                // ProcessedCount keeps the raw signed exit code, including codes that have no case
                // below.
                ProcessedCount = L_0.ExitCode;

                // Casting to uint lets negative exit codes match the large cases below; for
                // example, an ExitCode of -1073741701 becomes 4294967296 - 1073741701 =
                // 3221225595.
                uint L_3 = (uint)L_0.ExitCode;

                // A code without a case leaves both L_1 and L_2 null, so it goes on to the level H
                // log with a null description.
                switch (L_3)
                {
                    case 1u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 2u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 5u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 10u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 112u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 1073u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 1602u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 1603u:
                        // The cases that set L_2 instead of L_1 take the early return below, as
                        // long as their text is not empty.
                        L_2 = Localizer.b("", 4);
                        break;
                    case 1618u:
                        L_2 = Localizer.b("", 4);
                        break;
                    case 1638u:
                        L_2 = Localizer.b("", 4);
                        break;
                    case 1707u:
                        L_2 = Localizer.b("", 4);
                        break;
                    case 5100u:
                        L_2 = Localizer.b("", 4);
                        break;
                    case 9009u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 2147516547u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 2147516570u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 2147942402u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225594u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225595u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225781u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225784u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225785u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221225794u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221226356u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3221226505u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3222601730u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3222601743u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3222601744u:
                        L_1 = Localizer.b("", 4);
                        break;
                    case 3489660927u:
                        L_1 = Localizer.b("", 4);
                        break;
                }

                // A non-empty L_2 is logged alone at level A, without the process path or code; if
                // it is empty, those codes continue to the branches below.
                if (!string.IsNullOrEmpty(L_2))
                {
                    ConfigNode.LogAtLevelA(ConfigNode.FourthKey + L_2);
                    return;
                }

                // The path is looked up only for codes that reach the detailed messages, not for
                // the early-return ones.
                string L_4 = FindProcessPath(L_0);

                if (L_3 == 0u)
                {
                    string L_5 = string.Format(Localizer.b("", 4), L_4, L_3);
                    ConfigNode.LogAtLevelA(ConfigNode.FourthKey + L_5);
                }
                else if (L_3 == 1603u || L_3 == 1638u || L_3 == 1707u || L_3 == 5100u || L_3 == 1073u)
                {
                    // Code 1073 sets L_1, so it always reaches this branch, while 1603, 1638, 1707
                    // and 5100 reach it only when their L_2 text was empty; each is logged at
                    // level A with path, code and description.
                    string L_6 = string.Format(Localizer.b("", 4), L_4, L_3, L_1);
                    ConfigNode.LogAtLevelA(ConfigNode.FourthKey + L_6);
                }
                else
                {
                    string L_7 = string.Format(Localizer.b("", 4), L_4, L_3, L_1);
                    // Every remaining code, known or not, is logged at level H in the same format.
                    ConfigNode.LogAtLevelH(ConfigNode.FourthKey + L_7);
                }
            }
            catch
            {
            }
        }
    }
