/*
 * Checks the window-level features of the main form: the initial grid and pointer coordinates, the
 * About dialog, always-on-top and hide-on-start, layout saved to the current user's registry,
 * minimising to the tray, and the exit commands. ExitTests also serves as a program entry point,
 * so that exit can be tested in a child process without ending the test run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class WindowTests:FormTest {
		[Test]
		public void MainWindowOpensWithGridAndCursorCoordinates() {
			// Nine columns: the eight given in rows plus column 8, where runs write results.
			Assert.AreEqual(9, ui.Do(() => ui.Grid.Columns.Count));
			Assert.AreEqual("Auto Operation", ui.Do(() => ui.Form.Text));
			// The status shows the pointer position only after the cursor timer runs, so it is
			// polled. Negative coordinates are allowed.
			Ui.Until(() => Regex.IsMatch(ui.Status, @"^座標 X=-?\d+, Y=-?\d+$"), "the coordinates");
		}

		[Test]
		public void AboutShowsNameAndVersionAndOkClosesIt() {
			for(int i = 0; i < 2; i++) {
				// BeginInvoke returns at once even though the dialog is shown modally. The loop
				// checks that the dialog opens again after being closed.
				ui.Form.BeginInvoke((Action)(() => ui.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick()));
				About about = ui.Get<About>("about");
				Ui.Until(() => ui.Do(() => about.Visible), "the About dialog");
				Assert.IsTrue(ui.Do(() => about.Modal));
				// Controls 0 and 1 are the name and version labels, in the order
				// InitializeComponent adds them.
				string text = ui.Do(() => about.Controls[0].Text + " " + about.Controls[1].Text);
				StringAssert.Contains("AutoOperation2", text);
				StringAssert.Contains(typeof(AutoOperation).Assembly.GetName().Version.ToString(), text);
				ui.Do(() => ((Button)about.AcceptButton).PerformClick());
				Ui.Until(() => !ui.Do(() => about.Visible), "the About dialog to close");
			}
		}

		[Test]
		public void AlwaysOnTopTogglesAndTrayOnStartHidesTheWindow() {
			ToolStripMenuItem top = ui.Get<ToolStripMenuItem>("alwaysTopToolStripMenuItem");
			ui.Click("alwaysTopToolStripMenuItem");
			Assert.IsTrue(ui.Do(() => top.Checked && ui.Form.TopMost));
			ui.Click("alwaysTopToolStripMenuItem");
			Assert.IsFalse(ui.Do(() => top.Checked || ui.Form.TopMost));
			// With hide-on-start checked, running a sequence must leave the form hidden.
			ui.Click("minimizeOnStartToolStripMenuItem");
			ui.Run("待機\t1");
			Assert.IsFalse(ui.Do(() => ui.Form.Visible));
		}

		[Test]
		public void SavedLayoutComesBackAtTheNextStartUntilCleared() {
			// The layout is stored under this key of the current user's hive. The finally block
			// removes it so later runs start from the defaults.
			const string key = @"Software\Dratavio\AutoOperation";
			try {
				ui.Do(() => {
					ui.Form.Bounds = new Rectangle(30, 40, 700, 300);
					ui.Grid.Columns[6].Width = 150;
				});
				ui.Click("alwaysTopToolStripMenuItem");
				ui.Click("minimizeOnStartToolStripMenuItem");
				ui.Click("saveLayoutToolStripMenuItem");
				ui.Close();
				// A new window has to pick up the saved bounds, column width and both options.
				ui = Ui.Start();
				Assert.AreEqual(new Rectangle(30, 40, 700, 300), ui.Do(() => ui.Form.Bounds));
				Assert.AreEqual(150, ui.Do(() => ui.Grid.Columns[6].Width));
				Assert.IsTrue(ui.Do(() => ui.Form.TopMost && ui.Get<ToolStripMenuItem>("minimizeOnStartToolStripMenuItem").Checked));
				ui.Click("clearLayoutToolStripMenuItem");
				// Clearing the layout removes the key entirely.
				Assert.IsNull(Registry.CurrentUser.OpenSubKey(key));
			}
			finally {
				// false means no error is raised if the key is already gone.
				Registry.CurrentUser.DeleteSubKeyTree(key, false);
			}
		}

		[Test]
		public void MinimisedWindowHidesAndTrayBringsItBack() {
			// 最小化はウィンドウマネージャーが行うので、このテストの間だけopenboxを動かす
			Ui.WindowManager(() => {
				foreach(string open in new string[] {"OnDoubleClick", "menuWindowOpen"}) {
					// Minimises the window through xdotool and retries until the form reports
					// itself hidden.
					Ui.Until(() => Process.Start("xdotool", "search --onlyvisible --name \"^Auto Operation$\" windowminimize").WaitForExit(5000) && !ui.Do(() => ui.Form.Visible), "the window to hide");
					if(open == "OnDoubleClick") {
						NotifyIcon icon = ui.Get<NotifyIcon>("notifyIcon1");
						// Calls NotifyIcon's protected OnDoubleClick through reflection, standing
						// in for a double click on the tray icon.
						ui.Do(() => typeof(NotifyIcon).GetMethod(open, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(icon, new object[] {EventArgs.Empty}));
					}
					else {
						ui.Click(open);
					}
					// Both ways back must leave the window visible and in the normal state.
					Ui.Until(() => ui.Do(() => ui.Form.Visible && ui.Form.WindowState == FormWindowState.Normal), open);
				}
			});
		}
	}

	[TestFixture]
	public class ExitTests:FormTest {
		// 別プロセスで本物のウインドウを開き、引数のメニューを押す。
		// FormTestのウインドウは、このプロセスが持つクリップボードを子プロセスへ渡すために開いておく
		public static int Main(string[] args) {
			// Runs in the child process: opens the real form, posts a click on the item named by
			// the argument and sleeps 20 seconds. Exit code 0 is expected to come from the exit
			// item; reaching the end returns 3 instead.
			Ui ui = Ui.Start();
			ui.Form.BeginInvoke((Action)(() => ui.Get<ToolStripItem>(args[0]).PerformClick()));
			System.Threading.Thread.Sleep(20000);
			return 3;
		}

		[Test]
		public void ExitMenusEndTheProcess() {
			foreach(string item in new string[] {"exitToolStripMenuItem", "menuExit"}) {
				// Starts this test assembly under mono as a separate program, whose Main above
				// receives the item name.
				ProcessStartInfo start = new ProcessStartInfo("mono", "AutoOperation2.Tests.exe " + item);
				start.UseShellExecute = false;
				start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
				Process exe = Process.Start(start);
				// Each exit item must end the child within 30 seconds with code 0.
				Assert.IsTrue(exe.WaitForExit(30000), item);
				Assert.AreEqual(0, exe.ExitCode, item);
			}
		}
	}
}
