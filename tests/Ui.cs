/*
 * Drives a real AutoOperation window from test code. Start runs the window's message loop on its
 * own STA thread, and every read or write of the form goes through Do, which marshals onto that
 * thread with Invoke. Private fields are reached by name through reflection, so helpers such as
 * Grid, Status and Running depend on those field names. Run combines Rows, a start click and Until
 * to execute a whole sequence. FormTest opens a fresh window before each test and closes it
 * afterwards.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	/// <summary>
	/// 本物のAutoOperationを専用のSTAスレッドのApplication.Runで動かし、非公開メンバーへはリフレクションで触れる
	/// </summary>
	public class Ui {
		public AutoOperation Form;

		public static Ui Start() {
			Ui ui = new Ui();
			ManualResetEvent shown = new ManualResetEvent(false);
			Thread th = new Thread(() => {
				ui.Form = new AutoOperation();
				// ウインドウが描かれてから始める
				ui.Get<MenuStrip>("menuStrip1").Paint += (s, e) => shown.Set();
				Application.Run(ui.Form);
			});
			// WinForms needs a single-threaded apartment for the clipboard and dialogs, and a
			// background thread does not keep the process alive.
			th.SetApartmentState(ApartmentState.STA);
			th.IsBackground = true;
			th.Start();
			// Fails the test if the menu strip has not painted within 30 seconds.
			Assert.IsTrue(shown.WaitOne(30000), "window did not open");
			return ui;
		}

		public void Close() {
			Do(() => {
				// Invoked by name through reflection, so renaming that method breaks every
				// teardown.
				typeof(AutoOperation).GetMethod("InStopOperation", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null);
				// プログラムは閉じるとプロセスごと終わるので、閉じたウインドウの座標表示もここで止める
				Get<System.Timers.Timer>("cursorTimer").Stop();
				Form.Close();
			});
		}

		public void Do(Action a) {
			// Invoke blocks until the delegate has run on the form's thread, so its effects are in
			// place when Do returns.
			Form.Invoke(a);
		}

		public T Do<T>(Func<T> f) {
			return (T)Form.Invoke(f);
		}

		static FieldInfo Field(string name) {
			// Returns null for an unknown name, and Get or Set then fails with a
			// NullReferenceException.
			return typeof(AutoOperation).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		}

		public T Get<T>(string name) {
			// Reads the field on the caller's thread. Using the control it returns still needs Do.
			return (T)Field(name).GetValue(Form);
		}

		public void Set(string name, object value) {
			Field(name).SetValue(Form, value);
		}

		// メニューやボタンをユーザーのクリックと同じく押す
		public void Click(string item) {
			Do(() => Get<ToolStripItem>(item).PerformClick());
		}

		public DataGridView Grid {
			get { return Get<DataGridView>("dgv1"); }
		}

		public string Status {
			get { return Do(() => Get<ToolStripStatusLabel>("statusLavel").Text); }
		}

		// 1行ずつタブ区切りの「操作 待機 回数 間隔 X Y データ タグ」を確定した編集としてセルへ入れる
		public void Rows(params string[] lines) {
			Do(() => {
				for(int r = 0; r < lines.Length; r++) {
					// Line r always lands on row r: a row is added whenever the placeholder is
					// reached. Existing rows are overwritten only in the columns the line
					// supplies.
					if(Grid.Rows[r].IsNewRow) {
						Grid.Rows.Add();
					}
					string[] f = lines[r].Split('\t');
					for(int c = 0; c < f.Length; c++) {
						Grid.Rows[r].Cells[c].Value = f[c];
					}
				}
			});
		}

		// コントロールの中の矩形の中央の画面座標を「X\tY」で返す
		public string Centre(Control c, Rectangle r) {
			return Do(() => {
				// Takes the rectangle's centre with integer halves, in screen coordinates. The tab
				// lets the result drop straight into the X and Y cells of a row.
				Point p = c.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
				return p.X + "\t" + p.Y;
			});
		}

		public string Cell(int row, int column) {
			return Do(() => Convert.ToString(Grid.Rows[row].Cells[column].Value));
		}

		public Color Back(int row, int column) {
			return Do(() => Grid.Rows[row].Cells[column].Style.BackColor);
		}

		public bool Running {
			get { return Do(() => !Get<ToolStripButton>("startButton").Enabled || Get<Thread>("proc").IsAlive); }
		}

		// 行を入れて処理開始し、終わるまで待つ
		public void Run(params string[] lines) {
			Rows(lines);
			Click("startButton");
			// Uses Until's default limit of 15 seconds.
			Until(() => !Running, "the run to end");
		}

		[DllImport("libX11.so.6")]
		static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")]
		static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
		[DllImport("libX11.so.6")]
		static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11.so.6")]
		static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);
		[DllImport("libX11.so.6")]
		static extern int XCloseDisplay(IntPtr display);

		// ウィンドウマネージャーがユーザーの選んだウインドウをアクティブにする時と同じく_NET_ACTIVE_WINDOWを設定する
		public static void Activate(Form window) {
			// The handle is read on the window's own thread.
			IntPtr id = (IntPtr)window.Invoke((Func<IntPtr>)(() => window.Handle));
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			// Replaces the root window's _NET_ACTIVE_WINDOW property with one 32-bit item holding
			// the window id.
			XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref id, 1);
			XCloseDisplay(display);
			// Then waits until WinForms itself sees the window as active.
			Until(() => (bool)window.Invoke((Func<bool>)(() => System.Windows.Forms.Form.ActiveForm == window)), "the window to become active");
		}

		// ウィンドウマネージャーの仕事を試す間だけopenboxを動かす
		public static void WindowManager(Action test) {
			System.Diagnostics.Process wm = System.Diagnostics.Process.Start("openbox");
			try {
				test();
			}
			finally {
				// ポインターの下の枠が消えると、MonoのCursor.Positionは消えたウインドウを問い続けて止まるので、ポインターを外す
				System.Diagnostics.Process.Start("xdotool", "mousemove 0 0").WaitForExit();
				// Kills the window manager and waits for it to exit, so the next test starts
				// without it.
				wm.Kill();
				wm.WaitForExit();
			}
		}

		public static void Until(Func<bool> done, string what, int ms = 15000) {
			// Polls every 20 ms. done is checked before the deadline, so a condition that turns
			// true at the last moment still passes. Assert.Fail ends the wait by throwing.
			for(DateTime end = DateTime.Now.AddMilliseconds(ms); !done(); Thread.Sleep(20)) {
				if(DateTime.Now > end) {
					Assert.Fail("timed out waiting for " + what);
				}
			}
		}
	}

	// テストごとに新しいウインドウを開いて閉じる
	public class FormTest {
		protected Ui ui;

		[SetUp]
		public void Open() {
			// TearDown still runs after a failed test, so Shut closes this window in every case.
			ui = Ui.Start();
		}

		[TearDown]
		public void Shut() {
			ui.Close();
		}
	}
}
