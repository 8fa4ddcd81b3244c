/*
 * Runs a user-built script of desktop actions kept in a grid. Each row names an operation (clicks,
 * key input, clipboard paste, program launch, screen capture, window move, waits, or jumps to
 * tagged rows) along with its wait, repeat count, interval, coordinates, data and tag. A worker
 * thread walks the rows from the top, reading cells through helpers that flag bad input, and sends
 * every grid, status-bar and window change back to the UI thread through Invoke wrappers. Three
 * shared flags tie it together: waitLoop pauses the worker, stopLoop makes operations bail out and
 * ends the loop, and rowUpdating suppresses validation and recolouring while code writes cells
 * itself. Scripts are saved and loaded as XML arrays of OperationElement, window layout persists
 * in the current user's registry, and minimising hides the form to an animated tray icon.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using System.Timers;

using AutoOperation2.Properties;

using Microsoft.Win32;

namespace AutoOperation2 {
	/// <summary>
	/// The form holds all state. The UI thread, the worker, the tray thread, the timer's pool
	/// thread and short-lived file threads all read and write its fields directly.
	/// </summary>
	public class AutoOperation:Form {
		/// <summary>
		/// Ticks every 200 ms on a pool thread to show the cursor position in the status bar.
		/// Stopping it is how other code keeps a message on screen, because ticks only write while
		/// the timer is enabled.
		/// </summary>
		private System.Timers.Timer cursorTimer = new System.Timers.Timer(200);

		/// <summary>
		/// Path of the current script. Null means the next save asks for a name, which is why
		/// save-as clears it before saving.
		/// </summary>
		private string fileName;					// 読み込んだxmlファイル
		/// <summary>
		/// While true, CellValueChanged validation, InColorOperation and the pink marking in the
		/// cell readers are skipped, so code can write many cells without its own handlers
		/// rewriting them.
		/// </summary>
		private bool rowUpdating;					// 行の値を更新中
		/// <summary>
		/// Set by pause. The worker polls it every 100 ms between rows and inside Wait; resume and
		/// stop clear it.
		/// </summary>
		private bool waitLoop;						// 処理待機中
		/// <summary>
		/// Once set, each operation returns at its next check and the row loop breaks. Stop, the
		/// exit operation and any unreadable cell value all raise it.
		/// </summary>
		private bool stopLoop;						// 処理終了中

		/// <summary>
		/// Captured on right mouse-down, or on a row-header left click, and restored when the
		/// context menu opens, so menu actions apply to the selection the user had before the click
		/// changed it.
		/// </summary>
		private DataGridViewCell rightClickCell;		// 右クリック前のカレントセル
		/// <summary>
		/// Null or empty means there is nothing to restore. GridMenuOpening clears it after each
		/// use.
		/// </summary>
		private DataGridViewRow[] rightClickRows;	// 右クリック前の選択行

		/// <summary>
		/// Worker that runs ProcOperation. It is aborted by stop and replaced on each fresh start,
		/// but kept across pause and resume.
		/// </summary>
		private System.Threading.Thread proc;		// 処理スレッド
		/// <summary>
		/// Cycles the tray icon frames while a run is active. Pause and stop abort it.
		/// </summary>
		private System.Threading.Thread tray;		// トレイ表示アニメーションスレッド

		// ここからデザイナー変数
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.DataGridView dgv1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileOpenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileOverwriteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileNamedSaveToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem alwaysTopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem minimizeOnStartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveLayoutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearLayoutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem processToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton startButton;
		private System.Windows.Forms.ToolStripButton pauseButton;
		private System.Windows.Forms.ToolStripButton stopButton;
		private System.Windows.Forms.ToolStripStatusLabel statusLavel;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		/// <summary>
		/// Combo column whose item strings are the exact operation names compared in ProcOperation
		/// and InColorOperation. Renaming an item means changing both comparisons too.
		/// </summary>
		private System.Windows.Forms.DataGridViewComboBoxColumn operation;
		/// <summary>
		/// The column's NullValue text "1000" is what GetCellInt parses when a cell here is null.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn waittime;
		/// <summary>
		/// NullValue "1" makes an empty counter mean one execution.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn counter;
		private System.Windows.Forms.DataGridViewTextBoxColumn interval;
		/// <summary>
		/// Screen X in pixels. In the row after a screenshot row it holds the second corner of the
		/// capture area.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn dim_x;
		private System.Windows.Forms.DataGridViewTextBoxColumn dim_y;
		/// <summary>
		/// Meaning depends on the operation: keys, text, a program path, an image name, or a
		/// semicolon-separated list of files and tags.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn data;
		/// <summary>
		/// Jump target, matched by exact string in SearchTag. New rows get "-".
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn tag;
		/// <summary>
		/// Written by the worker with repetition counts, timestamps or results. Tag-jump rows also
		/// read their jump count back from it.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn status;
		// ここまでデザイナー変数

		#region メニュー関係
		// 行挿入メニュー
		private System.Windows.Forms.ToolStripMenuItem menuInsert = new System.Windows.Forms.ToolStripMenuItem("行を挿入");
		// 行削除メニュー
		private System.Windows.Forms.ToolStripMenuItem menuRemove = new System.Windows.Forms.ToolStripMenuItem("行を削除");
		// 行コピーメニュー
		private System.Windows.Forms.ToolStripMenuItem menuCopy = new System.Windows.Forms.ToolStripMenuItem("選択行をコピー");
		// 行貼り付けメニュー
		private System.Windows.Forms.ToolStripMenuItem menuPaste = new System.Windows.Forms.ToolStripMenuItem("コピーを挿入貼り付け");
		// ウインドウ表示メニュー
		private System.Windows.Forms.ToolStripMenuItem menuWindowOpen = new System.Windows.Forms.ToolStripMenuItem("ウィンドウを開く");
		// 処理開始メニュー
		private System.Windows.Forms.ToolStripMenuItem menuStart = new System.Windows.Forms.ToolStripMenuItem("処理開始");
		// 一時停止メニュー
		private System.Windows.Forms.ToolStripMenuItem menuPause = new System.Windows.Forms.ToolStripMenuItem("一時停止");
		// 処理終了メニュー
		private System.Windows.Forms.ToolStripMenuItem menuStop = new System.Windows.Forms.ToolStripMenuItem("処理終了");
		// 終了メニュー
		private System.Windows.Forms.ToolStripMenuItem menuExit = new System.Windows.Forms.ToolStripMenuItem("アプリケーション終了");
		#endregion

		// Aboutダイアログ
		private About about = new About();


		// 初期化
		public AutoOperation() {
			// Builds the controls only. Event handlers, saved layout and first-row defaults are
			// attached later in AutoOperation_Load.
			InitializeComponent();
		}

		#region ファイル読み書きメニュードロップダウンメニュー
		// 新規ドロップダウンメニュー
		private void newFileToolStripMenuItem_Click(object sender, EventArgs e) {
			// Removes every data row but keeps fileName, so a following overwrite save still
			// targets the previously opened file.
			dgv1.Rows.Clear();
		}

		// 開くドロップダウンメニュー
		private void fileOpenToolStripMenuItem_Click(object sender, EventArgs e) {
			// The new thread immediately marshals back through FileOpen's Invoke, so the dialog
			// and all grid changes still run on the UI thread.
			Thread th = new Thread(new ThreadStart(FileOpen));
			th.Start();
		}

		// 上書き保存ドロップダウンメニュー
		private void fileOverwriteToolStripMenuItem_Click(object sender, EventArgs e) {
			// Same pattern as open: the save dialog and the grid reads happen on the UI thread via
			// Invoke.
			Thread th = new Thread(new ThreadStart(FileSave));
			th.Start();
		}

		// 名前を付けてに保存ドロップダウンメニュー
		private void fileNamedSaveToolStripMenuItem_Click(object sender, EventArgs e) {
			// Forgetting the path forces InFileSave to show the save dialog.
			fileName = null;
			Thread th = new Thread(new ThreadStart(FileSave));
			th.Start();
		}

		// 終了ドロップダウンメニュー
		private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
			// アイコンとアプリケーションを削除
			notifyIcon1.Dispose();
			// Disposing the tray icon first takes it out of the notification area;
			// Environment.Exit then ends the process without the normal form closing sequence.
			Environment.Exit(0);
		}
		#endregion

		#region 表示合メニュードロップダウンメニュー
		// 手前に表示ドロップダウンメニュー
		private void alwaysTopToolStripMenuItem_Click(object sender, EventArgs e) {
			// Toggles and applies at once. Only the check state is persisted, and that happens
			// only when the layout is saved.
			alwaysTopToolStripMenuItem.Checked = !alwaysTopToolStripMenuItem.Checked;
			this.TopMost = alwaysTopToolStripMenuItem.Checked;
		}
		
		// 起動時最小化ドロップダウンメニュー
		private void minimizeOnStartToolStripMenuItem_Click(object sender, EventArgs e) {
			// Only the check state changes. ProcOperation reads it on a fresh start and
			// StartOperation reads it on resume.
			minimizeOnStartToolStripMenuItem.Checked = !minimizeOnStartToolStripMenuItem.Checked;
		}

		// レジストリ保存ドロップダウンメニュー
		private void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e) {
			// CreateSubKey opens the key or creates it. Every value is written as a DWORD so the
			// load code can cast each one straight to int.
			using(RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\Dratavio\AutoOperation")) {
				rk.SetValue("FormTop", this.Top, RegistryValueKind.DWord);
				rk.SetValue("FormLeft", this.Left, RegistryValueKind.DWord);
				rk.SetValue("FormHeight", this.Height, RegistryValueKind.DWord);
				rk.SetValue("FormWidth", this.Width, RegistryValueKind.DWord);

				// Widths are looked up through each column object's Index, so the registry names
				// stay tied to columns rather than display positions.
				rk.SetValue("GridOperation", dgv1.Columns[operation.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridWaitTime", dgv1.Columns[waittime.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridCounter", dgv1.Columns[counter.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridInterval", dgv1.Columns[interval.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridDimX", dgv1.Columns[dim_x.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridDimY", dgv1.Columns[dim_y.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridData", dgv1.Columns[data.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridTag", dgv1.Columns[tag.Index].Width, RegistryValueKind.DWord);
				rk.SetValue("GridState", dgv1.Columns[status.Index].Width, RegistryValueKind.DWord);

				// Booleans are stored as 0 or 1, and loading treats only exactly 1 as checked.
				int onOff = 0;
				if(alwaysTopToolStripMenuItem.Checked) {
					onOff = 1;
				}
				rk.SetValue("AlwaysTopMost", onOff, RegistryValueKind.DWord);
				onOff = 0;
				if(minimizeOnStartToolStripMenuItem.Checked) {
					onOff = 1;
				}
				rk.SetValue("MinimizeOnStart", onOff, RegistryValueKind.DWord);
			}
		}

		// レジストリ削除ドロップダウンメニュー
		private void clearLayoutToolStripMenuItem_Click(object sender, EventArgs e) {
			// Both keys are opened writable. The parent key is removed only when deleting this
			// application's subkey leaves it with no subkeys.
			using(RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(@"Software\Dratavio", true)) {
				using(RegistryKey rkSoft = Registry.CurrentUser.OpenSubKey(@"Software", true)) {
					if(rkApp != null) {
						// With throwOnMissingSubKey false, clearing twice does nothing instead of
						// throwing.
						rkApp.DeleteSubKey("AutoOperation", false);
						if(rkApp.SubKeyCount == 0) {
							rkSoft.DeleteSubKey("Dratavio", false);
						}
					}
				}
			}
		}
		#endregion

		#region 処理メニュードロップダウンメニュー
		// 処理開始ドロップダウンメニュー
		private void startToolStripMenuItem_Click(object sender, EventArgs e) {
			StartOperation();
		}

		// 一時停止ドロップダウンメニュー
		private void pauseToolStripMenuItem_Click(object sender, EventArgs e) {
			WaitOperation();
		}

		// 処理終了ドロップダウンメニュー
		private void stopToolStripMenuItem_Click(object sender, EventArgs e) {
			StopOperation();
		}

		// 処理開始
		private void StartOperation() {
			// Stopping the coordinate timer keeps it from overwriting the run's status line while
			// the worker is active; InStopOperation starts it again.
			cursorTimer.Stop();

			// Start is disabled and pause and stop enabled across the toolbar, the main menu and
			// the tray menu together. WaitOperation and InStopOperation set the other two states
			// the same way.
			startButton.Enabled = false;
			startToolStripMenuItem.Enabled = false;
			menuStart.Enabled = false;

			pauseButton.Enabled = true;
			pauseToolStripMenuItem.Enabled = true;
			menuPause.Enabled = true;

			stopButton.Enabled = true;
			stopToolStripMenuItem.Enabled = true;
			menuStop.Enabled = true;

			// waitLoop true means a paused run exists, so the existing worker is resumed instead
			// of a new one being created.
			if(waitLoop) {
				// 一時停止中から再開する

				startButton.Text = "処理開始";
				// Restores the captions that pause changed to resume wording.
				startToolStripMenuItem.Text = "処理開始(&S)";
				
				// 起動直後にタスクトレイへ格納する
				if(minimizeOnStartToolStripMenuItem.Checked) {
					ChangeWindowState(FormWindowState.Minimized);
				}
				// This sleep runs on the UI thread, so the form is unresponsive for one second and
				// the worker resumes one second after the click.
				Thread.Sleep(1000);
				// Clearing the flag releases the worker from its 100 ms polling loop in
				// ProcOperation or Wait.
				waitLoop = false;
			}
			else {
				// 停止中から開始

				waitLoop = false;
				// Both flags are reset before the new worker starts, because a previous stop, exit
				// row or bad cell left stopLoop true.
				stopLoop = false;
				// Any leftover worker is aborted so that only one thread walks the rows.
				if(proc != null && proc.IsAlive) {
					proc.Abort();
				}
				proc = new Thread(new ThreadStart(ProcOperation));
				proc.Start();
			}

			// トレイアニメーション開始
			if(tray != null && tray.IsAlive) {
				tray.Abort();
			}
			// The tray animation restarts on both paths, because pause aborted it; a still-running
			// one is aborted first.
			tray = new Thread(new ThreadStart(RunTray));
			tray.Start();
		}

		// 選択行を指定
		delegate void D_InSetCurrentCell(DataGridViewCell dgvc);
		/// <summary>
		/// Invoke blocks the worker until the UI thread has moved the current cell. Any exception
		/// from Invoke is ignored so the run continues.
		/// </summary>
		private void SetCurrentCell(DataGridViewCell dgvc) {
			try {
				this.Invoke(new D_InSetCurrentCell(InSetCurrentCell), new object[]{dgvc});
			}
			catch(Exception) {
			}
		}
		/// <summary>
		/// Setting CurrentCell also scrolls the running row into view.
		/// </summary>
		private void InSetCurrentCell(DataGridViewCell dgvc) {
			dgv1.CurrentCell = dgvc;
		}

		// 処理開始からの無限ループ
		private void ProcOperation() {
			// 起動直後にタスクトレイへ格納する
			if(minimizeOnStartToolStripMenuItem.Checked) {
				// Runs on the worker thread, so minimising goes through ChangeWindowState, which
				// hides the form on the UI thread.
				ChangeWindowState(FormWindowState.Minimized);
			}

			// ステータスバー用に開始時刻を求める
			DateTime startTime = DateTime.Now;
			// The start time stays in the status bar for the whole run because StartOperation
			// stopped the coordinate timer.
			UpdateStatus("処理中... 開始時刻:" + startTime.ToString("yyyy/MM/dd HH:mm:ss"));

			// ステータスを初期化する
			dgv1.SuspendLayout();
			// RowCount - 1 leaves out the uncommitted new row at the bottom of the grid. The same
			// bound is used everywhere rows are walked.
			for(int i = 0; i < dgv1.RowCount - 1; i++) {
				// Clearing status also resets every tag-jump counter, since OPTagJump keeps its
				// count in this column.
				SetGrid(i, status.Index, "");
			}
			dgv1.ResumeLayout(true);

			// 行を上から順番に判定し処理をおこなう
			int rowNumber = 0;
			// RowCount is re-read on every pass. Jump handlers set rowNumber to their returned row
			// minus one so the increment at the bottom lands on that row; a returned RowCount - 1
			// makes this condition fail and ends the run.
			while(rowNumber < dgv1.RowCount - 1) {
				// ループ待機起動中はループ
				while(waitLoop && !stopLoop) {
					// A pause parks the worker here between rows; setting stop releases it as
					// well.
					Thread.Sleep(100);
				}

				// ループ終了中はループ抜ける
				if(stopLoop) {
					// A stop from the user, an exit row or a bad cell value ends the run here.
					break;
				}

				// Selecting the status cell shows which row is executing.
				SetCurrentCell(dgv1.Rows[rowNumber].Cells[status.Index]);

				// 行のコマンドで処理を振り分ける
				if(dgv1.Rows[rowNumber].Cells[operation.Index].Value != null) {
					// Dispatch compares the displayed combo string exactly. Rows whose operation
					// cell is null are skipped without any status.
					String runOp = dgv1.Rows[rowNumber].Cells[operation.Index].Value.ToString();
					// Empty and comment rows do nothing. This also covers the second-corner row
					// after a screenshot, whose operation GridValidateHead forces to empty.
					if(runOp == "" || runOp == "(コメント)") {
						// 未設定、処理なしは一番早く判定させる
						// なにもしない
					}
					else if(runOp == "クリック") {
						// 指定座標左クリック
						OPLeftClick(rowNumber);
					}
					else if(runOp == "ダブルクリック") {
						// 指定座標左クリック2回
						OPDoubleClick(rowNumber);
					}
					else if(runOp == "右クリック") {
						// 指定座標右クリック
						OPRightClick(rowNumber);
					}
					else if(runOp == "キー入力") {
						// 指定キーの入力
						OPSendKeys(rowNumber);
					}
					else if(runOp == "文字列ペースト") {
						// 指定文字列貼り付け
						OPCopyPaste(rowNumber);
					}
					else if(runOp == "プログラム起動") {
						// 指定実行ファイルを起動
						OPRunProgram(rowNumber);
					}
					else if(runOp == "スクリーンショット") {
						// 指定座標から距離指定の範囲を切抜き
						OPScreenShot(rowNumber);
					}
					else if(runOp == "ウインドウ移動") {
						// アクティブウインドウを座標へ移動
						OPWindowMove(rowNumber);
					}
					else if(runOp == "待機") {
						// 回数と時間指定待機
						OPWaitTime(rowNumber);
					}
					else if(runOp == "処理終了") {
						// 判定開始から指定回数待機して終了
						OPExit(rowNumber);
					}
					else if(runOp == "タグジャンプ") {
						// 回数まで指定タグへジャンプ
						rowNumber = OPTagJump(rowNumber) - 1;
					}
					else if(runOp == "タグリセット") {
						// 指定タグの処理回数を初期化
						OPTagReset(rowNumber);
					}
					else if(runOp == "常時タグジャンプ") {
						// 待機時間後指定タグへジャンプ
						rowNumber = OPPermJump(rowNumber) - 1;
					}
					else if(runOp == "条件タグジャンプ") {
						// 対象画像が一致すれば指定タグへジャンプ
						rowNumber = OPScreenSelectJump(rowNumber) - 1;
					}
					else if(runOp == "ファイル比較") {
						// 指定ファイルが一致すれば指定タグへジャンプ
						rowNumber = OPFileSelectJump(rowNumber) - 1;
					}
					else {
						// 何もしない
						SetGrid(rowNumber, status.Index, "(NOOP)");
					}
				}

				// 次の行へ
				rowNumber++;
			}

			// 処理終了のための処理
			StopOperation();
		}


		// 処理終了では中断でき、それ以外のTHead.Sleepの代わり
		private void Wait(int wait) {
			// 処理時間分だけ待つ、途中で処理終了があったらストップする
			Thread.Sleep(wait);
			
			// ループ中はループ
			while(waitLoop && !stopLoop) {
				// The full sleep always elapses even if stop is pressed meanwhile. A pause then
				// holds the worker here until resume or stop, so every caller must re-check
				// stopLoop after each Wait.
				Thread.Sleep(100);
			}
		}

		// グリッドから整数値を取得する
		private int GetCellInt(int rowIndex, int columnIndex) {
			// Default when no branch assigns. TryParse also resets it to 0 when parsing fails.
			int value = 0;

			// A null cell falls back to the column's NullValue text, for example "1000" in the
			// wait column.
			if(dgv1.Rows[rowIndex].Cells[columnIndex].Value == null) {
				// 値が設定されていないなら列のNullValueを引いて正しく帰ってくるかチェック
				if(int.TryParse(dgv1.Columns[columnIndex].DefaultCellStyle.NullValue.ToString(), out value)) {
					// Wait, interval and counter are clamped to at least 1, so a counter of "0" or
					// "-5" still runs once. Coordinates are not clamped and may be zero or
					// negative.
					if(value < 1) {
						if(columnIndex == waittime.Index || columnIndex == interval.Index || columnIndex == counter.Index) {
							value = 1;
						}
					}
				}
				else {
					// A column without a numeric NullValue cannot supply a default, so the run is
					// stopped and the cell is marked pink.
					stopLoop = true;
					SetColor(rowIndex, columnIndex, Color.LightPink);
				}
			}
			else {
				// 値が設定されているならセルの値を引いて処理する
				if(int.TryParse(dgv1.Rows[rowIndex].Cells[columnIndex].Value.ToString(), out value)) {
					// Same clamp as the null branch, applied to the cell's own value.
					if(value < 1) {
						if(columnIndex == waittime.Index || columnIndex == interval.Index || columnIndex == counter.Index) {
							value = 1;
						}
					}
				}
				else {
					// 数値が正しく取得できない場合
					stopLoop = true;
					// Pink marking is skipped while rowUpdating is set, for example during save,
					// but stopLoop is still raised.
					if(!rowUpdating) {
						SetColor(rowIndex, columnIndex, Color.LightPink);
					}
					// Fallback values keep callers working while the run ends. For example, "abc"
					// in the interval column returns 1000 and sets stopLoop.
					if(columnIndex == waittime.Index || columnIndex == interval.Index) {
						value = 1000;
					}
					else if(columnIndex == counter.Index) {
						value = 1;
					}
					else {
						value = 0;
					}
				}
			}

			// The result is always a usable number; callers detect problems only through stopLoop.
			return value;
		}

		// グリッドから文字列を取得する
		private String GetCellString(int rowIndex, int columnIndex) {
			String value = "";

			// Null reads the column's NullValue. Only a non-null empty string is treated as an
			// error.
			if(dgv1.Rows[rowIndex].Cells[columnIndex].Value == null) {
				// 値が設定されていないなら列のNullValueを返す
				value = dgv1.Columns[columnIndex].DefaultCellStyle.NullValue.ToString();
			}
			else {
				// 値が設定されているならセルの値を返す
				value = dgv1.Rows[rowIndex].Cells[columnIndex].Value.ToString();

				// An empty text cell stops the run, because every operation that reads text needs
				// a value.
				if(value.Length < 1) {
					stopLoop = true;
					if(!rowUpdating) {
						SetColor(rowIndex, columnIndex, Color.LightPink);
					}
				}
			}
			return value;
		}
		#endregion
		
		#region スレッド外更新情報
		// クリップボードに貼り付ける文字列を設定
		delegate void D_InSetClipboard(String data);
		/// <summary>
		/// New worker threads default to the multithreaded apartment, while clipboard calls need a
		/// single-threaded one, so the call is marshalled to the UI thread and the worker waits for
		/// it.
		/// </summary>
		private void SetClipboard(String data) {
			this.Invoke(new D_InSetClipboard(InSetClipboard), new object[]{data});
		}
		private void InSetClipboard(String data) {
			// Without the copy flag, the text stays on the clipboard only while this process runs.
			Clipboard.SetDataObject(data);
		}
		#endregion

		// 行に設定された左クリックの処理
		private void OPLeftClick(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			// Every value is read before any action, so a bad cell stops the run before anything
			// is clicked.
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			int dimX = GetCellInt(rowIndex, dim_x.Index);
			int dimY = GetCellInt(rowIndex, dim_y.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				// Re-checked because stop may have been pressed during the wait.
				return;
			}

			// 繰り返し1回目のクリック
			Cursor.Position = new Point(dimX, dimY);
			// mouse_event with zero dx and dy and no move flag presses at the current cursor
			// position, which is why the cursor is placed first. A press and a release make one
			// click.
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
			// Status shows the number of completed repetitions. The loop starts at 2 because the
			// first one happened here: counter 3 with interval 500 gives three clicks spaced 500
			// ms apart, and status ends at 3.
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降のクリックするかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数クリック
				Cursor.Position = new Point(dimX, dimY);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定された左ダブルクリックの処理
		private void OPDoubleClick(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			int dimX = GetCellInt(rowIndex, dim_x.Index);
			int dimY = GetCellInt(rowIndex, dim_y.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 繰り返し1回目のダブルクリック
			Cursor.Position = new Point(dimX, dimY);
			// Two press-and-release pairs sent back to back, with no pause between them, form the
			// double click.
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
			Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降のダブルクリックするかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数ダブルクリック
				Cursor.Position = new Point(dimX, dimY);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
				Win32.mouse_event(Win32.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定された右クリックの処理
		private void OPRightClick(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			int dimX = GetCellInt(rowIndex, dim_x.Index);
			int dimY = GetCellInt(rowIndex, dim_y.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 繰り返し1回目のクリック
			Cursor.Position = new Point(dimX, dimY);
			// Same sequence as the left click but with the right-button flags.
			Win32.mouse_event(Win32.MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, 0);
			Win32.mouse_event(Win32.MOUSEEVENTF_RIGHTUP, 0, 0, 0, 0);
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降のクリックするかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数クリック
				Cursor.Position = new Point(dimX, dimY);
				Win32.mouse_event(Win32.MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, 0);
				Win32.mouse_event(Win32.MOUSEEVENTF_RIGHTUP, 0, 0, 0, 0);
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定された文字キー入力の処理
		private void OPSendKeys(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			// Text is sent in SendKeys syntax, so characters such as +, ^, % and braces act as
			// modifiers or key names rather than literal text. SendWait returns after the keys are
			// processed.
			String data = GetCellString(rowIndex, this.data.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 繰り返し1回目のキー入力
			SendKeys.SendWait(data);
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降のキー入力するかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数クリック
				SendKeys.SendWait(data);
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定された文字列ペーストの処理
		private void OPCopyPaste(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			String data = GetCellString(rowIndex, this.data.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 繰り返し1回目の貼り付け
			SetClipboard(data);
			// Ctrl+V goes to whichever window has focus. The clipboard is set again before every
			// paste, so each repetition pastes this row's text even if something else changed the
			// clipboard in between.
			SendKeys.SendWait("^v");
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降の貼り付けするかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数貼り付け
				SetClipboard(data);
				SendKeys.SendWait("^v");
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定されたプログラム起動の処理
		private void OPRunProgram(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			String data = GetCellString(rowIndex, this.data.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// One try block covers every repetition, so a failure on any launch marks the row,
			// colours the data cell and ends the run.
			try {
				// 繰り返し1回目の起動
				Process runProcess = Process.Start(data);
				// Process.Start can return null when no new process is started, for example when
				// the name is handled by an already running process; there is then nothing to wait
				// for.
				if(runProcess != null) {
					// Blocks the worker until the started program is idle waiting for input. For a
					// program without a graphical interface this throws, and the catch below
					// handles it.
					runProcess.WaitForInputIdle();
				}
				SetGrid(rowIndex, status.Index, 1);

				// 繰り返し2回目以降の起動するかエラー終了
				for(int i = 2; i <= counter; i++) {
					// エラー終了
					if(stopLoop) {
						return;
					}

					// 繰り返し間隔の待機
					Wait(intervalTime);

					// エラー終了
					if(stopLoop) {
						return;
					}

					// 繰り返し間隔の回数起動
					runProcess = Process.Start(data);
					if(runProcess != null) {
						runProcess.WaitForInputIdle();
					}
					SetGrid(rowIndex, status.Index, i);
				}
			}
			catch(Exception) {
				// The row is marked as failed and the data cell turned pink, then stopLoop ends
				// the run.
				SetGrid(rowIndex, status.Index, "起動失敗");
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				stopLoop = true;
			}
		}

		// 行に設定されたスクリーンショットの処理
		private void OPScreenShot(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			int intervalTime = GetCellInt(rowIndex, interval.Index);
			int dimX1 = GetCellInt(rowIndex, dim_x.Index);
			int dimY1 = GetCellInt(rowIndex, dim_y.Index);
			// The second corner comes from the next row's coordinates. InColorOperation keeps that
			// row's X and Y editable, and GridValidateHead keeps its operation empty.
			int dimX2 = GetCellInt(rowIndex + 1, dim_x.Index);
			int dimY2 = GetCellInt(rowIndex + 1, dim_y.Index);

			// ファイル名を取得
			String fileName = GetCellString(rowIndex, data.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// スクリーンショットをとる座標を設定
			if(dimX1 == dimX2) {
				// Equal coordinates widen by one pixel and reversed corners are swapped, so the
				// size is always positive. For example, (100,50) and (40,80) capture a 60 by 30
				// area starting at (40,50).
				dimX2 += 1;
			}
			else if(dimX1 > dimX2) {
				int tmp = dimX1;
				dimX1 = dimX2;
				dimX2 = tmp;
			}
			if(dimY1 == dimY2) {
				dimY2 += 1;
			}
			else if(dimY1 > dimY2) {
				int tmp = dimY1;
				dimY1 = dimY2;
				dimY2 = tmp;
			}

			// スクリーンショット
			Point sorce = new Point(dimX1, dimY1);
			// Width and height are end minus start, so the pixel at the second corner itself is
			// not included.
			Bitmap img = new Bitmap(dimX2 - dimX1, dimY2 - dimY1);
			Graphics dst = Graphics.FromImage(img);
			// The screen is captured once; repeated saves below write this same image to fresh
			// paths.
			dst.CopyFromScreen(sorce, new Point(0, 0), img.Size);
			dst.Dispose();
			// The path is recomputed for each save so a "*" in the name takes the current time;
			// names differ only when the second changes.
			String bmpFilePath = GetBMPPath(fileName);

			// 繰り返し1回目の保存とメッセージ表示
			try {
				// Save errors do not set stopLoop. The status cell is marked pink with the failing
				// path, and the run moves on to the next row.
				img.Save(bmpFilePath, ImageFormat.Bmp);
				SetGrid(rowIndex, status.Index, "1 " + bmpFilePath);

				// 繰り返し2回目以降の保存とメッセージ表示するかエラー終了
				for(int i = 2; i <= counter; i++) {
					// エラー終了
					if(stopLoop) {
						// break rather than return, so the image is still disposed below.
						break;
					}

					// 繰り返し間隔の待機
					Wait(intervalTime);

					// エラー終了
					if(stopLoop) {
						break;
					}

					// 繰り返し間隔の回数保存にトライ
					bmpFilePath = GetBMPPath(fileName);
					img.Save(bmpFilePath, ImageFormat.Bmp);
					SetGrid(rowIndex, status.Index, i + " " + bmpFilePath);
				}
			}
			catch(Exception) {
				SetColor(rowIndex, status.Index, Color.LightPink);
				SetGrid(rowIndex, status.Index, "保存失敗 '" + bmpFilePath + "'");
			}
			img.Dispose();
		}

		// 行に設定されたアクティブウインドウ移動の処理
		private void OPWindowMove(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int dimX = GetCellInt(rowIndex, dim_x.Index);
			int dimY = GetCellInt(rowIndex, dim_y.Index);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// アクティブウインドウの現在のサイズを取得
			Win32.GUITHREADINFO guiThInfo = new Win32.GUITHREADINFO();
			// GetGUIThreadInfo requires cbSize to hold the structure size before the call.
			guiThInfo.cbSize = Marshal.SizeOf(guiThInfo);
			// Thread id 0 asks for the foreground thread, so hwndActive is the active window of
			// whichever application has focus, not necessarily this form.
			Win32.GetGUIThreadInfo(0, out guiThInfo);
			IntPtr hwnd = guiThInfo.hwndActive;
			Win32.RECT activeRECT = new Win32.RECT();
			// The window keeps its current size; only its top-left corner moves to the row's
			// coordinates.
			Win32.GetWindowRect(hwnd, out activeRECT);

			// アクティブウインドウ名画面に表示
			StringBuilder sb = new StringBuilder(4132);
			// The title and the measured width and height go into the status cell before the move.
			Win32.GetWindowText(hwnd, sb, sb.Capacity);
			SetGrid(rowIndex, status.Index, sb.ToString() + String.Format(" Width:{0}, Height:{1}", activeRECT.right - activeRECT.left, activeRECT.bottom - activeRECT.top));

			// 移動
			Win32.MoveWindow(hwnd, dimX, dimY, activeRECT.right - activeRECT.left, activeRECT.bottom - activeRECT.top, 1);
		}

		// 行に設定された待機の処理
		private void OPWaitTime(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			int counter = GetCellInt(rowIndex, this.counter.Index);
			// Status goes to 0 before the wait, 1 after it, then up by one per interval. For
			// example, wait 2000, counter 3 and interval 500 take about 3 seconds and end at 3.
			int intervalTime = GetCellInt(rowIndex, interval.Index);

			// 繰り返し0回目、待機もとりあえずしない
			SetGrid(rowIndex, status.Index, 0);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 処理開始までの待機
			Wait(waitTime);

			// エラー終了
			if(stopLoop) {
				return;
			}

			// 繰り返し1回目
			SetGrid(rowIndex, status.Index, 1);

			// 繰り返し2回目以降するかエラー終了
			for(int i = 2; i <= counter; i++) {
				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の待機
				Wait(intervalTime);

				// エラー終了
				if(stopLoop) {
					return;
				}

				// 繰り返し間隔の回数カウントアップ
				SetGrid(rowIndex, status.Index, i);
			}
		}

		// 行に設定された処理終了の処理
		private void OPExit(int rowIndex) {
			// ステータスに時間表示
			DateTime stopTime = DateTime.Now;
			// The time stamp shows when the script ended; the loop stops at its next check because
			// stopLoop is set.
			SetGrid(rowIndex, status.Index, stopTime.ToString("yyyy/MM/dd HH:mm:ss"));

			// 呼出だけで処理が終了になる
			stopLoop = true;
		}

		// タグ名で一致した行の行番号を返す
		private int SearchTag(String tagName) {
			// Linear scan from the top, so when tags repeat the first matching row wins.
			int row = 0;
			while(row < dgv1.RowCount - 1) {
				if(dgv1.Rows[row].Cells[tag.Index].Value != null && dgv1.Rows[row].Cells[tag.Index].Value.ToString() == tagName) {
					break;
				}
				row++;
			}
			// No match returns RowCount - 1, which callers pass on as the end-of-script position.
			return row;
		}

		// タグジャンプの処理
		private int OPTagJump(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			// counter is the maximum number of jumps. The running count lives in this row's status
			// cell, which is cleared at each run start or by a tag-reset row.
			int counter = GetCellInt(rowIndex, this.counter.Index);
			String tagName = GetCellString(rowIndex, data.Index);
			int tagCount = 0;

			// ステータスの設定
			if(dgv1.Rows[rowIndex].Cells[status.Index].Value == null || dgv1.Rows[rowIndex].Cells[status.Index].Value.ToString() == "") {
				// An empty status means no jumps yet, so counting starts at 0.
				SetGrid(rowIndex, status.Index, 0);
				tagCount = 0;
			}
			else {
				// A status holding text that cannot be parsed stops the run through GetCellInt.
				tagCount = GetCellInt(rowIndex, status.Index);
			}

			// 処理終了
			if(stopLoop) {
				// Returning RowCount - 1 makes the loop condition in ProcOperation fail.
				return dgv1.RowCount - 1;
			}

			// カウントを更新して対象タグの位置へ移動
			if(tagCount < counter) {
				// 期限前
				// 待機
				Wait(waitTime);
				// 処理終了
				if(stopLoop) {
					return dgv1.RowCount - 1;
				}

				// ステータスを増加
				tagCount++;
				// With counter 2, the first two passes jump and show 1 and 2; the third pass falls
				// through. A block of rows above that jumps back to itself therefore runs three
				// times.
				SetGrid(rowIndex, status.Index, tagCount);

				// タグジャンプ
				return SearchTag(tagName);
			}
			// The caller subtracts one and its loop adds one, so the run continues at the
			// following row.
			return rowIndex + 1;
		}

		// 常時タグジャンプ
		private int OPPermJump(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			// Jumps unconditionally after the wait. If no row carries the tag, the run ends.
			String tagName = GetCellString(rowIndex, data.Index);

			// 待機
			Wait(waitTime);

			// 処理終了
			if(stopLoop) {
				return dgv1.RowCount - 1;
			}

			// タグジャンプ
			return SearchTag(tagName);
		}

		// タグリセット
		private void OPTagReset(int rowIndex) {
			// The data cell names a tag. The status of the row carrying that tag is set to 0,
			// which restarts a tag-jump row's count.
			String tagName = GetCellString(rowIndex, data.Index);
			
			if(stopLoop) {
				return;
			}

			SetGrid(SearchTag(tagName), status.Index, 0);
		}

		// 画像一致ジャンプ
		private int OPScreenSelectJump(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			// (x, y) is the top-left corner of the screen area compared with the image.
			int dimX1 = GetCellInt(rowIndex, dim_x.Index);
			int dimY1 = GetCellInt(rowIndex, dim_y.Index);
			String data = GetCellString(rowIndex, this.data.Index);
			String[] jumpTags = null;
			// 処理終了
			if(stopLoop) {
				return dgv1.RowCount - 1;
			}

			// 待機
			Wait(waitTime);

			// 処理終了
			if(stopLoop) {
				return dgv1.RowCount - 1;
			}

			// スクリーンショットをとる座標
			Point sorce = new Point(dimX1, dimY1);

			// ファイル名とタグを取得
			jumpTags = data.Split(';');
			// Expected data format is image;tagIfSame;tagIfDifferent. Fewer than three parts stops
			// the run.
			if(jumpTags.Length < 3) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				return dgv1.RowCount - 1;
			}
			if(jumpTags[0].Length == 0) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				SetGrid(rowIndex, status.Index, "ファイルが指定されていません。'" + jumpTags[0] + "'");
				return dgv1.RowCount - 1;
			}
			// The image name goes through GetBMPPath, so it becomes a full path, gains ".bmp" when
			// missing, and any "*" is replaced by the current time.
			jumpTags[0] = GetBMPPath(jumpTags[0]);
			if(!File.Exists(jumpTags[0])) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				SetGrid(rowIndex, status.Index, "ファイルが見つかりません。'" + jumpTags[0] + "'");
				return dgv1.RowCount - 1;
			}

			// 画像ファイルの読み取り
			Bitmap imgFile;
			try {
				// A file that exists but cannot be loaded as an image stops the run.
				imgFile = new Bitmap(jumpTags[0]);
			}
			catch(Exception) {
				stopLoop = true;
				SetGrid(rowIndex, status.Index, "読取失敗 '" + jumpTags[0] + "'");
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				return dgv1.RowCount - 1;
			}

			// スクリーンショット
			Bitmap imgScreen = new Bitmap(imgFile.Width, imgFile.Height);
			Graphics dst = Graphics.FromImage(imgScreen);
			dst.CopyFromScreen(sorce, new Point(0, 0), imgScreen.Size);
			dst.Dispose();

			// ファイル比較とジャンプ
			bool same = ImageCompare(imgFile, imgScreen);
			imgFile.Dispose();
			imgScreen.Dispose();
			// The result is shown as True or False in the status cell.
			if(same) {
				SetGrid(rowIndex, status.Index, "True");
				if(jumpTags[1].Length > 0) {
					return SearchTag(jumpTags[1]);
				}
			}
			else {
				SetGrid(rowIndex, status.Index, "False");
				if(jumpTags[2].Length > 0) {
					return SearchTag(jumpTags[2]);
				}
			}
			// An empty tag for the chosen outcome returns this row, so the caller runs it again.
			// For example, "ok.bmp;found;" keeps rechecking after each wait until the screen
			// matches, then jumps to "found".
			return rowIndex;
		}

		// 画像比較
		private bool ImageCompare(Bitmap img1, Bitmap img2) {
			// ロックしないとハッシュ値が出力できない
			BitmapData bmpdatatImg1 = img1.LockBits(new Rectangle(0, 0, img1.Width, img1.Height), ImageLockMode.ReadOnly, img1.PixelFormat);
			// Read-only locks give access to the raw pixel rows through Scan0.
			BitmapData bmpdatatImg2 = img2.LockBits(new Rectangle(0, 0, img2.Width, img2.Height), ImageLockMode.ReadOnly, img2.PixelFormat);

			// BitmapをMD5ハッシュ用の配列へ展開
			int MD5DataLength = bmpdatatImg1.Stride * img1.Height;
			// Both buffers use the first image's stride times height. The caller sizes the capture
			// from the reference image so the dimensions agree.
			byte[] MD5dataImg1 = new byte[MD5DataLength];
			byte[] MD5dataImg2 = new byte[MD5DataLength];
			// Bitmapの画像データを配列に取得
			Marshal.Copy(bmpdatatImg1.Scan0, MD5dataImg1, 0, MD5DataLength);
			Marshal.Copy(bmpdatatImg2.Scan0, MD5dataImg2, 0, MD5DataLength);

			// Bitmapのロックは速攻で解除
			img1.UnlockBits(bmpdatatImg1);
			// Unlocked right after copying, since hashing only needs the copied bytes.
			img2.UnlockBits(bmpdatatImg2);

			// MD5ハッシュ値生成
			MD5 md5 = MD5.Create();
			// Equal MD5 digests of the two buffers are taken as equal pixel data.
			byte[] hashImg1 = md5.ComputeHash(MD5dataImg1);
			byte[] hashImg2 = md5.ComputeHash(MD5dataImg2);

			// ファイルのハッシュ値を比較
			bool f = true;
			// MD5 digests are always 16 bytes, so the first digest's length covers both.
			for(int i = 0; i < hashImg1.Length; i++) {
				if(hashImg1[i] != hashImg2[i]) {
					f = false;
					break;
				}
			}

			return f;
		}

		// ファイル内容比較ジャンプ
		private int OPFileSelectJump(int rowIndex) {
			// 各行から数値を取得
			int waitTime = GetCellInt(rowIndex, waittime.Index);
			String data = GetCellString(rowIndex, this.data.Index);
			
			// 処理終了
			if(stopLoop) {
				return dgv1.RowCount - 1;
			}

			// 待機
			Wait(waitTime);

			// 処理終了
			if(stopLoop) {
				return dgv1.RowCount - 1;
			}

			// ファイル名とタグ取得
			String[] compFiles = data.Split(';');
			// Expected data format is file1;file2;tagIfSame;tagIfDifferent. Paths are used as
			// written, without the GetBMPPath treatment.
			if(compFiles.Length < 4) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				return dgv1.RowCount - 1;
			}
			if(!File.Exists(compFiles[0])) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				SetGrid(rowIndex, status.Index, "ファイルが見つかりません。'" + compFiles[0] + "'");
				return dgv1.RowCount - 1;
			}
			if(!File.Exists(compFiles[1])) {
				stopLoop = true;
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				SetGrid(rowIndex, status.Index, "ファイルが見つかりません。'" + compFiles[1] + "'");
				return dgv1.RowCount - 1;
			}

			// ファイル比較とジャンプ
			bool same;
			try {
				// Read errors from either file stop the run and show the exception message.
				same = FileCompare(compFiles[0], compFiles[1]);
			}
			catch(Exception ex) {
				stopLoop = true;
				SetGrid(rowIndex, status.Index, "読取失敗 " + ex.Message);
				SetColor(rowIndex, this.data.Index, Color.LightPink);
				return dgv1.RowCount - 1;
			}
			if(same) {
				SetGrid(rowIndex, status.Index, "True");
				// Unlike the image jump, an empty tag is still searched rather than repeating the
				// row.
				return SearchTag(compFiles[2]);
			}
			SetGrid(rowIndex, status.Index, "False");
			return SearchTag(compFiles[3]);
		}

		// ファイル比較
		private bool FileCompare(string file_path1, string file_path2) {
			bool f = true;

			// MD5のバイト配列を生成するクラスを作成する
			MD5 hasher = MD5.Create();

			// ファイルを読み、バイト配列を生成する
			byte[] hashBytes1, hashBytes2;
			// Each file is hashed as a stream, so large files are not loaded whole. Equal digests
			// are taken as equal contents.
			using(FileStream fileStream = new FileStream(file_path1, FileMode.Open, FileAccess.Read)) {
				hashBytes1 = hasher.ComputeHash(fileStream);
			}

			using(FileStream fileStream = new FileStream(file_path2, FileMode.Open, FileAccess.Read)) {
				hashBytes2 = hasher.ComputeHash(fileStream);
			}

			for(int i = 0; i < hashBytes1.Length; i++) {
				if(hashBytes1[i] != hashBytes2[i]) {
					f = false;
					break;
				}
			}
			return f;
		}

		// ファイル名を解析して保存する場所を返す
		private String GetBMPPath(String filePath) {
			String rt;

			// ファイル名の*を日時に置き換える
			DateTime dt = DateTime.Now;
			if(filePath.IndexOf('*') >= 0) {
				// Every "*" becomes the time in yyyyMMdd_HHmmss form; for example, "shot*" becomes
				// "shot" followed by that stamp.
				filePath = filePath.Replace("*", dt.ToString("yyyyMMdd_HHmmss"));
			}
			try {
				// Relative names resolve against the process's current directory.
				rt = Path.GetFullPath(filePath);
				// Case-insensitive check: "a.BMP" is kept as is, while "a.png" becomes
				// "a.png.bmp".
				if(String.Compare(Path.GetExtension(rt), ".bmp", true) != 0) {
					rt += ".bmp";
				}
			}
			catch(Exception) {
				// An unusable path falls back to a relative name with a time stamp, which is saved
				// under the current directory.
				rt = "__INVALID_FILE_PATH__" + dt.ToString("yyyyMMdd_HHmmss") + ".bmp";
			}

			return rt;
		}

		// 一時停止中
		private void WaitOperation() {
			// Start becomes a resume button, and pause stays disabled until the run resumes.
			startButton.Enabled = true;
			startToolStripMenuItem.Enabled = true;
			menuStart.Enabled = true;
			startButton.Text = "処理再開";
			menuStart.Text = "処理再開";
			startToolStripMenuItem.Text = "処理再開(&S)";
			pauseButton.Enabled = false;
			pauseToolStripMenuItem.Enabled = false;
			menuPause.Enabled = false;
			stopButton.Enabled = true;
			stopToolStripMenuItem.Enabled = true;
			menuStop.Enabled = true;

			// The worker notices this at its next Wait or between rows, so an action already in
			// progress finishes first.
			waitLoop = true;
			stopLoop = false;

			// The animation thread is aborted and the pause icon shown, so the tray reflects the
			// paused state.
			tray.Abort();
			notifyIcon1.Icon = Resources.pause;
		}

		// 処理終了
		delegate void D_StopOperation();
		private void StopOperation() {
			try {
				// Called from the worker at the end of ProcOperation and from UI handlers. Invoke
				// runs the changes on the UI thread either way, and any exception from it is
				// ignored.
				this.Invoke(new D_StopOperation(InStopOperation));
			}
			catch(Exception) {
			}
		}
		private void InStopOperation() {
			startButton.Enabled = true;
			startToolStripMenuItem.Enabled = true;
			menuStart.Enabled = true;
			menuStart.Text = "処理開始";
			startButton.Text = "処理開始";
			startToolStripMenuItem.Text = "処理開始(&S)";
			pauseButton.Enabled = false;
			pauseToolStripMenuItem.Enabled = false;
			menuPause.Enabled = false;
			stopButton.Enabled = false;
			stopToolStripMenuItem.Enabled = false;
			menuStop.Enabled = false;

			// Clearing waitLoop releases a paused worker, and stopLoop makes it leave its loop.
			waitLoop = false;
			stopLoop = true;

			if(proc != null) {
				// The worker is also aborted, which cuts off an action in progress such as a long
				// sleep inside Wait.
				proc.Abort();
			}

			// カレントセルの取得開始
			cursorTimer.Start();

			if(tray != null) {
				tray.Abort();
			}

			// The idle icon replaces the animation frames.
			notifyIcon1.Icon = Resources.trayIcon;
		}

		#region ヘルプメニュードロップダウンメニュー
		// ヘルプの表示ドロップダウンメニュー
		private void showHelpToolStripMenuItem_Click(object sender, EventArgs e) {
			// Opens the help address stored in the resources with the shell's default handler.
			Process.Start(Resources.HelpURL);
		}

		// バージョン情報ドロップダウンメニュー
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
			// The About form is created once with this form and shown modally on each click.
			about.ShowDialog();
		}
		#endregion

		// 処理開始ツールボタン
		private void startButton_Click(object sender, EventArgs e) {
			StartOperation();
		}

		// 一時停止ツールボタン
		private void pauseButton_Click(object sender, EventArgs e) {
			WaitOperation();
		}

		// 処理終了ツールボタン
		private void stopButton_Click(object sender, EventArgs e) {
			StopOperation();
		}

		// IDDなど初期化
		private void AutoOperation_Load(object sender, EventArgs e) {
			// レジストリから読み出し
			using(RegistryKey rk =  Registry.CurrentUser.OpenSubKey(@"Software\Dratavio\AutoOperation", false)) {
				// Without a saved key, the designer size and default start position stay.
				if(rk != null) {
					this.StartPosition = FormStartPosition.Manual;
					// Each value has a default for when it is missing. The casts rely on the DWORD
					// values written by the save handler.
					this.Top = (int)rk.GetValue("FormTop", 0);
					this.Left = (int)rk.GetValue("FormLeft", 0);
					this.Height = (int)rk.GetValue("FormHeight", 460);
					this.Width = (int)rk.GetValue("FormWidth", 930);

					dgv1.Columns[operation.Index].Width = (int)rk.GetValue("GridOperation", 120);
					dgv1.Columns[waittime.Index].Width = (int)rk.GetValue("GridWaitTime", 100);
					dgv1.Columns[counter.Index].Width = (int)rk.GetValue("GridCounter", 50);
					dgv1.Columns[interval.Index].Width = (int)rk.GetValue("GridInterval", 100);
					dgv1.Columns[dim_x.Index].Width = (int)rk.GetValue("GridDimX", 50);
					dgv1.Columns[dim_y.Index].Width = (int)rk.GetValue("GridDimY", 50);
					dgv1.Columns[data.Index].Width = (int)rk.GetValue("GridData", 200);
					dgv1.Columns[tag.Index].Width = (int)rk.GetValue("GridTag", 50);
					dgv1.Columns[status.Index].Width = (int)rk.GetValue("GridState", 100);

					// Only a stored 1 turns topmost on; any other value turns it off.
					if((int)rk.GetValue("AlwaysTopMost", 0) == 1) {
						this.alwaysTopToolStripMenuItem.Checked = true;
						this.TopMost = true;
					}
					else {
						this.alwaysTopToolStripMenuItem.Checked = false;
						this.TopMost = false;
					}

					if((int)rk.GetValue("MinimizeOnStart", 0) == 1) {
						this.minimizeOnStartToolStripMenuItem.Checked = true;
					}
					else {
						this.minimizeOnStartToolStripMenuItem.Checked = false;
					}
				}
			}


			// 画面右下に座標表示
			cursorTimer.Elapsed += new ElapsedEventHandler(CursorPoint);
			// Starts before any run so the status bar shows live cursor coordinates, which help
			// fill the X and Y columns.
			cursorTimer.Start();

			// グリッドのコンテキストメニュー設定
			ContextMenuStrip dgvContext = new ContextMenuStrip();
			dgvContext.Items.Add(menuInsert);
			dgvContext.Items.Add(menuRemove);
			dgvContext.Items.Add(menuCopy);
			dgvContext.Items.Add(menuPaste);

			// グリッド用イベントとDataGridView初期化処理
			this.dgv1.ContextMenuStrip = dgvContext;
			// Typed-value errors raised by the grid only mark the cell pink instead of showing the
			// grid's default error dialog.
			this.dgv1.DataError += new DataGridViewDataErrorEventHandler(GridValueError);
			this.dgv1.CellValueChanged += new DataGridViewCellEventHandler(GridValidateHead);
			// New rows get the same defaults that the columns' NullValue texts imply.
			this.dgv1.DefaultValuesNeeded += new DataGridViewRowEventHandler(DefaultValueSet);
			// Monoは新規行に入った時にDefaultValuesNeededではなくUserAddedRowを発生させる
			this.dgv1.UserAddedRow += new DataGridViewRowEventHandler(DefaultValueSet);
			// Monoは右クリックでもカレントセルと選択を変えるので、メニューを開く時に右クリック前へ戻す
			this.dgv1.MouseDown += new MouseEventHandler(GridMouseDown);
			this.dgv1.MouseUp += new MouseEventHandler(GridMouseUp);
			dgvContext.Opening += new System.ComponentModel.CancelEventHandler(GridMenuOpening);

			// グリッドの1行目初期化処理
			using(DataGridViewRow row = dgv1.Rows[0]) {
				// The first row is filled with rowUpdating set, so CellValueChanged validation
				// does not rewrite the values as they go in.
				rowUpdating = true;
				row.Cells[operation.Index].Value = "";
				row.Cells[waittime.Index].Value = 1000;
				row.Cells[counter.Index].Value = 1;
				row.Cells[interval.Index].Value = 1000;
				row.Cells[dim_x.Index].Value = 0;
				row.Cells[dim_y.Index].Value = 0;
				row.Cells[data.Index].Value = "";
				row.Cells[tag.Index].Value = "-";
				row.Cells[status.Index].Value = "";
				rowUpdating = false;
			}

			// トレイアイコンのメニューの初期化
			ContextMenuStrip trayContext = new ContextMenuStrip();
			// 開始時点では終了できない
			menuPause.Enabled = false;
			// Pause and stop have nothing to act on before a run, matching the designer state of
			// the toolbar and main menu.
			menuStop.Enabled = false;
			trayContext.Items.Add(menuWindowOpen);
			trayContext.Items.Add(menuStart);
			trayContext.Items.Add(menuPause);
			trayContext.Items.Add(menuStop);
			trayContext.Items.Add(menuExit);
			this.notifyIcon1.ContextMenuStrip = trayContext;
			
			// トレイアイコンメニュー用イベント
			this.notifyIcon1.DoubleClick += new EventHandler(MenuClick);
			this.menuInsert.Click += new EventHandler(MenuClick);
			this.menuRemove.Click += new EventHandler(MenuClick);
			this.menuCopy.Click += new EventHandler(MenuClick);
			this.menuPaste.Click += new EventHandler(MenuClick);
			this.menuWindowOpen.Click += new EventHandler(MenuClick);
			this.menuStart.Click += new EventHandler(MenuClick);
			this.menuPause.Click += new EventHandler(MenuClick);
			this.menuStop.Click += new EventHandler(MenuClick);
			this.menuExit.Click += new EventHandler(MenuClick);

			// 貼り付け初期化
			if(Clipboard.ContainsText()) {
				// Paste is offered only if the clipboard already holds text at startup; copying
				// rows enables it later.
				this.menuPaste.Enabled = true;
			}
			else {
				this.menuPaste.Enabled = false;
			}

			// 色を初期設定する
			InColorOperation(0, "");

			// 最小化でタスクトレイ全般格納にする
			this.SizeChanged += new EventHandler(FormSizeChanged);
		}

		// 最小化でタスクトレイへ格納するイベント
		private void FormSizeChanged(object sender, EventArgs e) {
			if(this.WindowState == FormWindowState.Minimized)
			{
				// Hiding removes the taskbar entry, leaving the tray icon as the way to bring the
				// window back.
				this.Hide();
			}
		}

		// カレントにするセルと今の選択行を覚える
		private void RememberSelection(DataGridViewCell cell) {
			rightClickCell = cell;
			// The selection is copied into an array because SelectedRows changes once the click
			// moves the selection.
			rightClickRows = new DataGridViewRow[dgv1.SelectedRows.Count];
			dgv1.SelectedRows.CopyTo(rightClickRows, 0);
		}

		// 右クリック前のカレントセルと選択行を覚える
		private void GridMouseDown(object sender, MouseEventArgs e) {
			if(e.Button == MouseButtons.Right) {
				RememberSelection(dgv1.CurrentCell);
			}
		}

		// Monoは行ヘッダーのクリックでカレント行を変えないので、Windowsと同じくクリックした行をカレント行にする
		private void GridMouseUp(object sender, MouseEventArgs e) {
			DataGridView.HitTestInfo hit = dgv1.HitTest(e.X, e.Y);
			// A left click on a row header while a current cell exists remembers the clicked row
			// in the current column and applies it at once through GridMenuOpening, so the click
			// moves the current row to the clicked one.
			if(e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader && dgv1.CurrentCell != null) {
				RememberSelection(dgv1[dgv1.CurrentCell.ColumnIndex, hit.RowIndex]);
				GridMenuOpening(sender, null);
			}
		}

		// 行を選択して右クリックしたなら、カレントセルと選択行を右クリック前に戻す
		private void GridMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) {
			// Only restores when rows were selected before; a plain cell selection is left as the
			// click made it.
			if(rightClickRows != null && rightClickRows.Length > 0) {
				dgv1.CurrentCell = rightClickCell;
				dgv1.ClearSelection();
				foreach(DataGridViewRow row in rightClickRows) {
					row.Selected = true;
				}
			}
			// Cleared so a later menu opening without a fresh capture restores nothing.
			rightClickRows = null;
		}

		// 行入力中のエラー修正を妨害しない初期値
		private void DefaultValueSet(object sender, DataGridViewRowEventArgs e) {
			// Skipped while another write is in progress. Setting the flag here makes
			// CellValueChanged ignore the default values written below.
			if(!rowUpdating) {
				rowUpdating = true;
				e.Row.Cells[operation.Index].Value = "";
				e.Row.Cells[waittime.Index].Value = 1000;
				e.Row.Cells[counter.Index].Value = 1;
				e.Row.Cells[interval.Index].Value = 1000;
				e.Row.Cells[dim_x.Index].Value = 0;
				e.Row.Cells[dim_y.Index].Value = 0;
				e.Row.Cells[data.Index].Value = "";
				e.Row.Cells[tag.Index].Value = "-";
				e.Row.Cells[status.Index].Value = "";
				rowUpdating = false;
				// Colouring runs only after the flag is cleared, because InColorOperation returns
				// early while it is set. An empty operation greys out the unused cells.
				InColorOperation(e.Row.Index, "");
			}
		}
		
		// 行更新イベント
		private void GridValidateHead(object sender, DataGridViewCellEventArgs e) {
			// 行更新にイベント無効
			if(rowUpdating) {
				return;
			}

			// ステータスは変更できないので妨害しない
			if(e.ColumnIndex == status.Index) {
				// Status is written by the worker, and validating it would fight those writes.
				return;
			}
			// Monoでは新規行の値は行が確定するまで読めないので、確定後に検証する
			if(dgv1.Rows[e.RowIndex].IsNewRow) {
				// Validation is queued until the row is committed. If the new row was abandoned,
				// its index is no longer below NewRowIndex and nothing runs.
				this.BeginInvoke((MethodInvoker)delegate {
					if(e.RowIndex < dgv1.NewRowIndex) {
						GridValidateHead(sender, e);
					}
				});
				return;
			}
			// 自分で書き戻した値で再度呼ばれないようにする
			rowUpdating = true;

			// ヌル化チェック
			if(e.ColumnIndex == operation.Index) {
				// The writes below raise CellValueChanged again; rowUpdating, set just above,
				// makes those nested calls return at once.
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
				}
				// 前の行がスクリーンショットなら操作を空にする
				if(e.RowIndex > 0 && dgv1.Rows[e.RowIndex - 1].Cells[e.ColumnIndex].Value != null) {
					// The row after a screenshot holds only the second corner, so any operation
					// chosen there is cleared.
					if(dgv1.Rows[e.RowIndex - 1].Cells[e.ColumnIndex].Value.ToString() == "スクリーンショット") {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
					}
				}
			}
			else if(e.ColumnIndex == waittime.Index || e.ColumnIndex == interval.Index) {
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1000;
				}
				// 数値のみ抽出
				String tmp1 = Regex.Replace(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), @"[^0-9]", "");
				// Non-digits are stripped first, so "1,500ms" becomes 1500 and "-5" becomes 5. If
				// nothing is left, the value becomes 1000.
				if(tmp1.Length == 0) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1000;
				}

				int tmp;
				// Input too large for an int, such as eleven nines, fails parsing and resets to
				// 1000. A parsed 0 becomes 1.
				if(Int32.TryParse(tmp1, out tmp)) {
					// A valid number clears an earlier pink mark.
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
					if(tmp < 1) {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
					}
					else {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tmp;
					}
				}
				else {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1000;
				}
			}
			else if(e.ColumnIndex == counter.Index) {
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
				}
				// 数値のみ抽出
				String tmp1 = Regex.Replace(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), @"[^0-9]", "");
				// Same rules as the time columns, with 1 as the default.
				if(tmp1.Length == 0) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
				}

				int tmp;
				if(Int32.TryParse(tmp1, out tmp)) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
					if(tmp < 1) {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
					}
					else {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tmp;
					}
				}
				else {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
				}
			}
			else if(e.ColumnIndex == dim_x.Index || e.ColumnIndex == dim_y.Index) {
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
				}
				// Coordinates keep minus signs, so positions on monitors left of or above the
				// primary screen survive. "5-3" fails parsing and becomes 0.
				String tmp1 = Regex.Replace(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), @"[^0-9\-]", "");
				if(tmp1.Length == 0) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
				}

				int tmp;
				if(Int32.TryParse(tmp1, out tmp)) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tmp;
				}
				else {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
				}
			}
			else if(e.ColumnIndex == data.Index) {
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "";
				}
				else {
					// Non-empty data clears the pink mark. Empty data keeps it for
					// InColorOperation to judge.
					if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Length > 0) {
						dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
					}
				}
			}
			else if(e.ColumnIndex == tag.Index) {
				if(dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null) {
					// A cleared tag goes back to "-".
					dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = "-";
				}
			}
			// Recolouring after the flag is cleared makes greyed cells and pink marks follow the
			// new operation.
			rowUpdating = false;

			// 処理に合わせて行の色を更新
			InColorOperation(e.RowIndex);
		}

		// カーソル座標の設定
		private void CursorPoint(object sender, ElapsedEventArgs e) {
			// The position is read on the timer's pool thread; only the status write is marshalled
			// to the UI thread.
			String point = "座標 X=" + Cursor.Position.X.ToString() + ", Y=" + Cursor.Position.Y.ToString();
			try {
				// 座標を取る間にメッセージのため止められたなら、そのメッセージを上書きしない
				this.Invoke(new D_UpdateStatus(InCursorPoint), new object[]{point});
			}
			catch(Exception) {
			}
		}
		private void InCursorPoint(String point) {
			// A tick queued before the timer was stopped can still arrive. Checking Enabled on the
			// UI thread keeps it from replacing a message shown after the stop.
			if(cursorTimer.Enabled) {
				InUpdateStatus(point);
			}
		}

		#region スレッド外更新情報
		// ステータスバー
		delegate void D_UpdateStatus(String status);
		private void UpdateStatus(String status) {
			try {
				// Exceptions from Invoke are ignored, so status updates never interrupt the
				// worker.
				this.Invoke(new D_UpdateStatus(InUpdateStatus), new object[]{status});
			}
			catch(Exception) {
			}
		}
		private void InUpdateStatus(String status) {
			try {
				statusLavel.Text = status;
			}
			catch(Exception) {
			}
		}

		// グリッド行追加
		delegate void D_AddRows(int rowCount);
		private void AddRows(int rowCount) {
			// Unlike the other wrappers here, exceptions from this Invoke reach the caller.
			this.Invoke(new D_AddRows(InAddRows), new object[]{rowCount});
		}
		private void InAddRows(int rowCount) {
			// Rows are added before the uncommitted new row, so right after a clear the added rows
			// occupy indexes 0 to n-1.
			dgv1.Rows.Add(rowCount);
		}

		// グリッド設定
		delegate void D_SetGrid(int rowIndex, int columnIndex, Object value);
		private void SetGrid(int rowIndex, int columnIndex, Object value) {
			try {
				// Worker writes block until the UI thread has applied them. Index errors are
				// swallowed in InSetGrid, so callers never see a failed write.
				this.Invoke(new D_SetGrid(InSetGrid), new object[]{rowIndex, columnIndex, value});
			}
			catch(Exception) {
			}
		}
		private void InSetGrid(int key, int index, Object value) {
			try {
				// When rowUpdating is false this raises CellValueChanged and therefore validation;
				// writes to the status column are exempt there.
				dgv1.Rows[key].Cells[index].Value = value;
			}
			catch(Exception) {
			}
		}

		// グリッド色設定
		delegate void D_SetColor(int rowIndex, int columnIndex, Color color);
		private void SetColor(int rowIndex, int columnIndex, Color color) {
			try {
				// Same pattern as SetGrid, used to turn a cell pink from the worker.
				this.Invoke(new D_SetColor(InSetColor), new object[]{rowIndex, columnIndex, color});
			}
			catch(Exception) {
			}
		}
		private void InSetColor(int rowIndex, int columnIndex, Color color) {
			dgv1.Rows[rowIndex].Cells[columnIndex].Style.BackColor = color;
		}

		// 行の色設定
		delegate void D_ColorOperation(int rowIndex);
		private void ColorOperation(int rowIndex) {
			// Marshals recolouring from the load and paste paths. Called on the UI thread, Invoke
			// runs it directly.
			this.Invoke(new D_ColorOperation(InColorOperation), new object[]{rowIndex});
		}
		private void InColorOperation(int rowIndex) {
			// 更新中は処理しない
			if(rowUpdating) {
				return;
			}

			// 非null
			if(dgv1.Rows[rowIndex].Cells[operation.Index].Value == null) {
				// A null operation is normalised to empty so the string comparisons that follow
				// work.
				dgv1.Rows[rowIndex].Cells[operation.Index].Value = "";
			}
			String rowOp = dgv1.Rows[rowIndex].Cells[operation.Index].Value.ToString();

			InColorOperation(rowIndex, rowOp);
		}

		private void InColorOperation(int rowIndex, String operation) {
			// 更新中は処理しない
			if(rowUpdating) {
				return;
			}

			// 更新する行が元々ピンク色の項目を保持していたら記憶する
			ArrayList pinkCell = new ArrayList();
			// Pink marks are collected first because every branch repaints the whole row. The last
			// column, status, is not scanned.
			for(int i = 0; i < dgv1.Columns.Count - 1; i++) {
				if(dgv1.Rows[rowIndex].Cells[i].Style.BackColor == Color.LightPink) {
					pinkCell.Add(i);
				}
			}
			// Each branch paints the cells its operation reads white and the rest light grey,
			// showing the user which inputs matter.
			if(operation == "クリック" || operation == "ダブルクリック" || operation == "右クリック") {
				// クリック系の処理
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;
			}
			else if(operation == "キー入力" || operation == "文字列ペースト" || operation == "プログラム起動") {
				// データ入力の処理
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// データがなければ異常として表示
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null || dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Length < 1) {
					// Empty data is marked pink because GetCellString would stop the run on it.
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "スクリーンショット") {
				// スクリーンショットの時は別色にする
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// 行の入力が終わっていたら裏に行を追加
				if(dgv1.Rows[rowIndex].IsNewRow || dgv1.Rows[rowIndex + 1].IsNewRow) {
					// 行欠番防止
					dgv1.Rows.Add();
					// When the screenshot row is the new row or the row just above it, a blank row
					// is added before the new row so the second-corner row exists. Its defaults
					// are written under rowUpdating and then coloured.
					rowUpdating = true;
					dgv1.Rows[rowIndex + 1].Cells[this.operation.Index].Value = "";
					dgv1.Rows[rowIndex + 1].Cells[waittime.Index].Value = 1000;
					dgv1.Rows[rowIndex + 1].Cells[counter.Index].Value = 1;
					dgv1.Rows[rowIndex + 1].Cells[interval.Index].Value = 1000;
					dgv1.Rows[rowIndex + 1].Cells[dim_x.Index].Value = 0;
					dgv1.Rows[rowIndex + 1].Cells[dim_y.Index].Value = 0;
					dgv1.Rows[rowIndex + 1].Cells[data.Index].Value = "";
					dgv1.Rows[rowIndex + 1].Cells[tag.Index].Value = "-";
					dgv1.Rows[rowIndex + 1].Cells[status.Index].Value = "";
					rowUpdating = false;

					// 色を初期設定する
					InColorOperation(rowIndex + 1);
				}

				// データがなければ異常として表示
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null || dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Length < 1) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "ウインドウ移動") {
				// ウインドウ座標移動
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				// Window move reads only wait and coordinates; counter and interval are not used
				// by OPWindowMove.
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;
			}
			else if(operation == "待機") {
				// 待機
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;
			}
			else if(operation == "処理終了") {
				// 処理終了は外観変える
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				// The exit row reads none of its inputs, only its tag remains meaningful.
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;
			}
			else if(operation == "タグジャンプ") {
				// タグジャンプ
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// データがなければ異常として表示
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null || dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Length < 1) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "タグリセット") {
				// タグジャンプ残り回数初期化
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// データがなければ異常として表示
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null || dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Length < 1) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "常時タグジャンプ") {
				// 常時タグジャンプ
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// データがなければ異常として表示
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null || dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Length < 1) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "条件タグジャンプ") {
				// 条件タグジャンプ
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// The image jump needs at least three semicolon parts, so even a non-empty value
				// with fewer parts is marked pink.
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
				else if(dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Split(';').Length < 3) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "ファイル比較") {
				// ファイル比較
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.White;

				// File comparison needs at least four parts.
				if(dgv1.Rows[rowIndex].Cells[data.Index].Value == null) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
				else if(dgv1.Rows[rowIndex].Cells[data.Index].Value.ToString().Split(';').Length < 4) {
					dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightPink;
				}
			}
			else if(operation == "(コメント)") {
				// コメント
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.White;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.LightGray;
			}
			else {
				// どの設定でもない奴
				dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.White;
				// Unknown or empty operations grey out every cell.
				dgv1.Rows[rowIndex].Cells[waittime.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[counter.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[interval.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[data.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[tag.Index].Style.BackColor = Color.LightGray;
				dgv1.Rows[rowIndex].Cells[status.Index].Style.BackColor = Color.LightGray;
				// スクリーンショットの次の行はグレーアウトにしない
				if(rowIndex > 0 && dgv1.Rows[rowIndex - 1].Cells[this.operation.Index].Value != null) {
					if(dgv1.Rows[rowIndex - 1].Cells[this.operation.Index].Value.ToString() == "スクリーンショット") {
						dgv1.Rows[rowIndex].Cells[this.operation.Index].Style.BackColor = Color.LightGray;
						// The second-corner row keeps X and Y editable and greys out the
						// operation, which GridValidateHead keeps empty.
						dgv1.Rows[rowIndex].Cells[dim_x.Index].Style.BackColor = Color.White;
						dgv1.Rows[rowIndex].Cells[dim_y.Index].Style.BackColor = Color.White;
					}
				}
			}

			// 元々の保持項目がピンクな色は手放さないでおく
			for(int i = 0; i < pinkCell.Count; i++) {
				// Earlier pink marks are reapplied so a recolour never hides an input error.
				dgv1.Rows[rowIndex].Cells[(int)pinkCell[i]].Style.BackColor = Color.LightPink;
			}
		}
		#endregion

		// メニュー→ファイルを開くダイアログ
		delegate void D_FileOpen();
		private void FileOpen() {
			// Runs the dialog on the UI thread; the calling thread just waits for it to close.
			this.Invoke(new D_FileOpen(InFileOpen));
		}
		private void InFileOpen() {
			OpenFileDialog fileDialog = new OpenFileDialog();

			fileDialog.Filter = "XMLファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*";
			fileDialog.FilterIndex = 1;
			fileDialog.RestoreDirectory = true;

			if(fileDialog.ShowDialog() == DialogResult.OK) {
				fileName = fileDialog.FileName;

				// コレ処理してると画面が描画しなくて画面がチラチラするので描画停止命令
				dgv1.SuspendLayout();

				// Existing rows are dropped only after a file is chosen; a cancelled dialog leaves
				// the grid as it was.
				dgv1.Rows.Clear();

				// 画面の右下に座標の表示停止
				cursorTimer.Stop();
				// The coordinate timer is stopped so progress and error messages stay visible in
				// the status bar.
				try {
					using(System.IO.FileStream fs = new System.IO.FileStream(
						fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
						System.Xml.Serialization.XmlSerializer serializer =
							new System.Xml.Serialization.XmlSerializer(typeof(OperationElement[]));
						// The XML root is an array of OperationElement, the same shape InFileSave
						// writes.
						OperationElement[] operationList = (OperationElement[])serializer.Deserialize(fs);
						// All rows are created first, then each element's Key is used as its row
						// index, so Keys are expected to run from 0 to n-1 as saved.
						AddRows(operationList.Length);

						for(int i = 0; i < operationList.Length; i++) {
							// 画面の行の更新止める
							rowUpdating = true;

							// Cells are written under rowUpdating, bypassing per-cell validation,
							// so values go in as loaded.
							SetGrid(operationList[i].Key, operation.Index, operationList[i].Operation);
							SetGrid(operationList[i].Key, waittime.Index, operationList[i].WaitTime);
							SetGrid(operationList[i].Key, counter.Index, operationList[i].Counter);
							SetGrid(operationList[i].Key, interval.Index, operationList[i].Interval);
							SetGrid(operationList[i].Key, dim_x.Index, operationList[i].Dim_x);
							SetGrid(operationList[i].Key, dim_y.Index, operationList[i].Dim_y);
							SetGrid(operationList[i].Key, data.Index, operationList[i].Data);
							SetGrid(operationList[i].Key, tag.Index, operationList[i].Tag);
							SetGrid(operationList[i].Key, status.Index, "");

							// 画面の行の更新終了
							rowUpdating = false;

							// 行処理に基づき色を整える
							ColorOperation(operationList[i].Key);
							// Progress shows "i / total", with i counted from zero.
							UpdateStatus(i + " / " + operationList.Length);
						}
					}
				}
				catch(Exception ex) {
					// The grid keeps whatever was filled before the failure. The following sleep
					// holds the UI thread for five seconds so the message can be read.
					UpdateStatus("ファイルを読み込めませんでした。" + ex.Message);
					// メッセージを見せるため待機
					Thread.Sleep(5000);
				}
				// 画面上の描画を再開
				cursorTimer.Start();
				// Layout resumes only after all rows are filled, avoiding a redraw per cell.
				dgv1.ResumeLayout(true);
			}
		}

		// メニュー→ファイル保存ダイアログ
		delegate void D_FileSave();
		private void FileSave() {
			this.Invoke(new D_FileSave(InFileSave));
		}
		private void InFileSave() {
			// With no remembered path a name is asked for. Cancelling leaves it null and nothing
			// is saved.
			if(fileName == null) {
				SaveFileDialog fileDialog = new SaveFileDialog();

				fileDialog.Filter = "XMLファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*";
				fileDialog.FilterIndex = 1;
				fileDialog.RestoreDirectory = true;

				if(fileDialog.ShowDialog() == DialogResult.OK) {
					fileName = fileDialog.FileName;
				}
			}

			// 保存先が決まっていなければ保存しない
			if(fileName == null) {
				return;
			}

			// A grid holding only the new row saves nothing and writes no file.
			if(dgv1.RowCount > 1) {
				// 未入力や入力中はピンク表示だけど、フォーカスを外すとピンク表示が通常色になるので修正まで行かないよ
				dgv1.CurrentCell = dgv1.Rows[0].Cells[status.Index];

				// The current cell was moved first so that any edit in progress is committed. The
				// array excludes the uncommitted new row.
				OperationElement[] operationList = new OperationElement[dgv1.RowCount - 1];

				// 保存中画面更新してると重くなるので止める
				rowUpdating = true;
				// Values go through the same readers as a run, so null cells become column
				// defaults and unreadable numbers become fallbacks. rowUpdating suppresses pink
				// marking, though stopLoop may still be raised.
				for(int i = 0; i < dgv1.RowCount - 1; i++) {
					operationList[i] = new OperationElement();
					// Key records the row position so loading restores the order.
					operationList[i].Key = i;
					operationList[i].Operation = GetCellString(i, operation.Index);
					operationList[i].WaitTime = GetCellInt(i, waittime.Index);
					operationList[i].Counter = GetCellInt(i, counter.Index);
					operationList[i].Interval = GetCellInt(i, interval.Index);
					operationList[i].Dim_x = GetCellInt(i, dim_x.Index);
					operationList[i].Dim_y = GetCellInt(i, dim_y.Index);
					operationList[i].Data = GetCellString(i, data.Index);
					operationList[i].Tag = GetCellString(i, tag.Index);
				}
				//  画面更新再開させて修正した項目は色付
				rowUpdating = false;

				System.Xml.Serialization.XmlSerializer serializer =
					new System.Xml.Serialization.XmlSerializer(typeof(OperationElement[]));
				try {
					using(System.IO.FileStream fs = new System.IO.FileStream(
						fileName, System.IO.FileMode.Create)) {
						// FileMode.Create truncates an existing file before writing.
						serializer.Serialize(fs, operationList);
					}
				}
				catch(Exception ex) {
					// The failure is shown for three seconds in the status bar.
					ShortMessage("ファイルを保存できませんでした。" + ex.Message);
				}
			}
		}

		// グリッド異常がおこった
		private void GridValueError(object sender, DataGridViewDataErrorEventArgs e) {
			// 数値になってないなほか
			dgv1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.LightPink;
		}

		// グリッドのコンテキストメニューの処理
		private void MenuClick(object sender, EventArgs e) {
			// sender tells which tray or grid menu item was used.
			if(sender.Equals(menuInsert)) {
				// 行を挿入
				int row = dgv1.CurrentRow.Index;
				int selectRowCount = 1;
				if(dgv1.SelectedRows.Count > 0) {
					// The start point is the lowest of the current row and the first and last
					// selected rows, since SelectedRows can list rows in either direction.
					if(row > dgv1.SelectedRows[0].Index) {
						row = dgv1.SelectedRows[0].Index;
					}
					if(row > dgv1.SelectedRows[dgv1.SelectedRows.Count - 1].Index) {
						row = dgv1.SelectedRows[dgv1.SelectedRows.Count - 1].Index;
					}
					selectRowCount = dgv1.SelectedRows.Count;
				}

				this.SuspendLayout();
				// Inserts as many blank rows as were selected, above that point.
				dgv1.Rows.Insert(row, selectRowCount);
				// 色を初期設定する
				for(int i = 0; i < selectRowCount; i++) {
					// The new rows are coloured as empty operations.
					InColorOperation(row + i, "");
				}
				this.ResumeLayout(true);
			}
			else if(sender.Equals(menuRemove)) {
				// 行を削除
				int row = dgv1.CurrentRow.Index;
				int selectRowCount = 1;
				if(dgv1.SelectedRows.Count > 0) {
					if(row > dgv1.SelectedRows[0].Index) {
						row = dgv1.SelectedRows[0].Index;
					}
					if(row > dgv1.SelectedRows[dgv1.SelectedRows.Count - 1].Index) {
						row = dgv1.SelectedRows[dgv1.SelectedRows.Count - 1].Index;
					}
					selectRowCount = dgv1.SelectedRows.Count;
				}

				this.SuspendLayout();
				for(int i = 0; i < selectRowCount; i++) {
					// Each removal shifts the next row up, so removing at the same index
					// selectRowCount times deletes a contiguous block.
					dgv1.Rows.Remove(dgv1.Rows[row]);
				}
				this.ResumeLayout(true);
			}
			else if(sender.Equals(menuCopy)) {
				// 行をクリップボードに追加
				String tmp = "";
				int selectRowCount = 0;

				// The copied text has one line per row with nine tab-separated fields in column
				// order. Null numeric cells take their defaults.
				if(dgv1.SelectedRows.Count > 0) {
					// 行の範囲選択中
					DataGridViewSelectedRowCollection selectRowData = dgv1.SelectedRows;
					int cpStart = selectRowData[0].Index;
					int cpEnd = selectRowData[selectRowData.Count - 1].Index;

					String copyOperation;
					String copyWaitTime;
					String copyCounter;
					String copyInterval;
					String copyDim_x;
					String copyDim_y;
					String copyData;
					String copyTag;
					String copyStatus;
					for(int i = 0; i < selectRowData.Count; i++) {
						if(selectRowData[i].Cells[operation.Index].Value == null) {
							copyOperation = "";
						}
						else {
							copyOperation = selectRowData[i].Cells[operation.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[waittime.Index].Value == null) {
							copyWaitTime = "1000";
						}
						else {
							copyWaitTime = selectRowData[i].Cells[waittime.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[counter.Index].Value == null) {
							copyCounter = "1";
						}
						else {
							copyCounter = selectRowData[i].Cells[counter.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[interval.Index].Value == null) {
							copyInterval = "1000";
						}
						else {
							copyInterval = selectRowData[i].Cells[interval.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[dim_x.Index].Value == null) {
							copyDim_x = "0";
						}
						else {
							copyDim_x = selectRowData[i].Cells[dim_x.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[dim_y.Index].Value == null) {
							copyDim_y = "0";
						}
						else {
							copyDim_y = selectRowData[i].Cells[dim_y.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[data.Index].Value == null) {
							copyData = "";
						}
						else {
							copyData = selectRowData[i].Cells[data.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[tag.Index].Value == null) {
							copyTag = "";
						}
						else {
							copyTag = selectRowData[i].Cells[tag.Index].Value.ToString();
						}
						if(selectRowData[i].Cells[status.Index].Value == null) {
							copyStatus = "";
						}
						else {
							copyStatus = selectRowData[i].Cells[status.Index].Value.ToString();
						}

						// 行の始まりが後ろならインデックスと逆向きにする
						if(cpStart < cpEnd) {
							// SelectedRows lists rows in selection order. When the first listed
							// row is above the last, lines are appended; otherwise they are
							// prepended, so the text comes out in grid order either way.
							tmp = tmp +
								copyOperation + "\t" +
								copyWaitTime + "\t" +
								copyCounter + "\t" +
								copyInterval + "\t" +
								copyDim_x + "\t" +
								copyDim_y + "\t" +
								copyData + "\t" +
								copyTag + "\t" +
								copyStatus + "\n";
						}
						else {
							tmp =
								copyOperation + "\t" +
								copyWaitTime + "\t" +
								copyCounter + "\t" +
								copyInterval + "\t" +
								copyDim_x + "\t" +
								copyDim_y + "\t" +
								copyData + "\t" +
								copyTag + "\t" +
								copyStatus + "\n" +
								tmp;
						}
					}
					selectRowCount = selectRowData.Count;
				}
				else {
					// 行を選択していなかったら単行でカーソル
					String copyOperation;
					String copyWaitTime;
					String copyCounter;
					String copyInterval;
					String copyDim_x;
					String copyDim_y;
					String copyData;
					String copyTag;
					String copyStatus;
					// Without a row selection, only the current row is copied.
					DataGridViewRow cursorRowData = dgv1.CurrentRow;
					if(cursorRowData.Cells[operation.Index].Value == null) {
						copyOperation = "";
					}
					else {
						copyOperation = cursorRowData.Cells[operation.Index].Value.ToString();
					}
					if(cursorRowData.Cells[waittime.Index].Value == null) {
						copyWaitTime = "1000";
					}
					else {
						copyWaitTime = cursorRowData.Cells[waittime.Index].Value.ToString();
					}
					if(cursorRowData.Cells[counter.Index].Value == null) {
						copyCounter = "1";
					}
					else {
						copyCounter = cursorRowData.Cells[counter.Index].Value.ToString();
					}
					if(cursorRowData.Cells[interval.Index].Value == null) {
						copyInterval = "1000";
					}
					else {
						copyInterval = cursorRowData.Cells[interval.Index].Value.ToString();
					}
					if(cursorRowData.Cells[dim_x.Index].Value == null) {
						copyDim_x = "0";
					}
					else {
						copyDim_x = cursorRowData.Cells[dim_x.Index].Value.ToString();
					}
					if(cursorRowData.Cells[dim_y.Index].Value == null) {
						copyDim_y = "0";
					}
					else {
						copyDim_y = cursorRowData.Cells[dim_y.Index].Value.ToString();
					}
					if(cursorRowData.Cells[data.Index].Value == null) {
						copyData = "";
					}
					else {
						copyData = cursorRowData.Cells[data.Index].Value.ToString();
					}
					if(cursorRowData.Cells[tag.Index].Value == null) {
						copyTag = "";
					}
					else {
						copyTag = cursorRowData.Cells[tag.Index].Value.ToString();
					}
					if(cursorRowData.Cells[status.Index].Value == null) {
						copyStatus = "";
					}
					else {
						copyStatus = cursorRowData.Cells[status.Index].Value.ToString();
					}

					tmp =
						copyOperation + "\t" +
						copyWaitTime + "\t" +
						copyCounter + "\t" +
						copyInterval + "\t" +
						copyDim_x + "\t" +
						copyDim_y + "\t" +
						copyData + "\t" +
						copyTag + "\t" +
						copyStatus + "\n";
					selectRowCount = 1;
				}

				// セットしつつシステムのクリップボードへもコピー
				Clipboard.SetDataObject(tmp, true);
				// The text was placed with the copy flag set, so it stays available after exit;
				// paste is enabled so it can be inserted.
				menuPaste.Enabled = true;
				ShortMessage(selectRowCount + "行コピーしました。");
			}
			else if(sender.Equals(menuPaste)) {
				// 行の挿入をして行を貼り付け
				String[] pasteRowData = Clipboard.GetText().Split('\n');
				String[] pasteCellData;
				// Lines are inserted from the current row downward. The empty piece after the
				// final newline has too few fields and is skipped.
				int cursorIndex = dgv1.CurrentRow.Index;

				this.SuspendLayout();
				// 行ごとに
				for(int idx = 0; idx < pasteRowData.Length; idx++) {
					// 列数が足りている行の場合
					pasteCellData = pasteRowData[idx].Split('\t');
					// At least eight fields are required; a ninth field, status, is ignored.
					if(pasteCellData.Length >= 8) {
						rowUpdating = true;
						// Each row is inserted and filled under rowUpdating, so the pasted strings
						// bypass validation, and then it is coloured.
						dgv1.Rows.Insert(cursorIndex + idx);
						dgv1.Rows[cursorIndex + idx].Cells[operation.Index].Value = pasteCellData[0];
						dgv1.Rows[cursorIndex + idx].Cells[waittime.Index].Value = pasteCellData[1];
						dgv1.Rows[cursorIndex + idx].Cells[counter.Index].Value = pasteCellData[2];
						dgv1.Rows[cursorIndex + idx].Cells[interval.Index].Value = pasteCellData[3];
						dgv1.Rows[cursorIndex + idx].Cells[dim_x.Index].Value = pasteCellData[4];
						dgv1.Rows[cursorIndex + idx].Cells[dim_y.Index].Value = pasteCellData[5];
						dgv1.Rows[cursorIndex + idx].Cells[data.Index].Value = pasteCellData[6];
						dgv1.Rows[cursorIndex + idx].Cells[tag.Index].Value = pasteCellData[7];
						rowUpdating = false;
						// ここでもきちんとセットするべし
						ColorOperation(cursorIndex + idx);
					}
				}
				this.ResumeLayout(true);
			}
			else if(sender.Equals(notifyIcon1) || sender.Equals(menuWindowOpen)) {
				// Monoは最小化のまま表示する時にもSizeChangedを起こすので、その間は隠さない
				this.SizeChanged -= new EventHandler(FormSizeChanged);
				this.Show();
				this.SizeChanged += new EventHandler(FormSizeChanged);
				if(this.WindowState == FormWindowState.Minimized) {
					// A hidden minimised window is brought back to normal size.
					this.WindowState = FormWindowState.Normal;
				}
			}
			else if(sender.Equals(menuStart)) {
				StartOperation();
			}
			else if(sender.Equals(menuPause)) {
				WaitOperation();
			}
			else if(sender.Equals(menuStop)) {
				StopOperation();
			}
			else if(sender.Equals(menuExit)) {
				// アイコンとアプリケーションを削除
				notifyIcon1.Dispose();
				Environment.Exit(0);
			}
		}

		// ステータスを3秒間だけメッセージ状態にする
		private void ShortMessage(String message) {
			// Stopping the timer keeps the message on screen. A separate thread restarts the timer
			// after three seconds, so the caller is not blocked.
			cursorTimer.Stop();
			UpdateStatus(message);
			// Sleep無視で割り込んだ一時的時間待ち + 座標出力再開
			Thread th = new Thread(new ThreadStart(InRestartTimer));
			th.Start();
		}

		// 3秒だけ文字を表示したらきちんと座標出力再開する
		private void InRestartTimer() {
			// Runs on its own thread, so the three-second wait never blocks the UI thread.
			Thread.Sleep(3000);
			// 座標出力再開
			cursorTimer.Start();
		}

		// ウインドウ状態の変更
		// 状態 = 「最小化」と「通常画面」
		delegate void D_ChangeWindowState(FormWindowState s);
		private void ChangeWindowState(FormWindowState s) {
			// The worker calls this, so Invoke makes the window change on the UI thread.
			this.Invoke(new D_ChangeWindowState(InChangeWindowState), new object[]{s});
		}
		private void InChangeWindowState(FormWindowState s) {
			if(FormWindowState.Minimized == s) {
				// Minimising means hiding to the tray rather than setting WindowState.
				this.Hide();
			}
			else {
				this.WindowState = s;
			}
		}

		// トレイアイコンのアニメーション
		delegate void D_RunTray(int i);
		private void RunTray() {
			// The frame index cycles 0, 1, 2 with a change every 500 ms.
			int i = 0;
			// An abort from pause or stop, or a failed Invoke once the form is gone, ends the loop
			// through this catch.
			try {
				while(true) {
					this.Invoke(new D_RunTray(InRunTray), new object[]{i});
					i++;
					if(i > 2) {
						i = 0;
					}
					Thread.Sleep(500);
				}
			}
			catch(Exception) {
			}
		}
		private void InRunTray(int i) {
			switch(i) {
				case 0:
					notifyIcon1.Icon = Resources.run1;
					break;
				case 1:
					notifyIcon1.Icon = Resources.run2;
					break;
				case 2:
					notifyIcon1.Icon = Resources.run3;
					break;
			}
		}

		// 使用中のリソースを破棄する
		protected override void Dispose(bool disposing) {
			// components owns the tray icon created with it, so disposing the container also
			// disposes the icon.
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// デザイナーによる画面構成
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoOperation));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileOverwriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileNamedSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alwaysTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.minimizeOnStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.processToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.startButton = new System.Windows.Forms.ToolStripButton();
			this.pauseButton = new System.Windows.Forms.ToolStripButton();
			this.stopButton = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLavel = new System.Windows.Forms.ToolStripStatusLabel();
			this.dgv1 = new System.Windows.Forms.DataGridView();
			this.operation = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.waittime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.counter = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.interval = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dim_x = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dim_y = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.data = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tag = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.status = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgv1)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.viewToolStripMenuItem,
				this.processToolStripMenuItem,
				this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(900, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newFileToolStripMenuItem,
				this.fileOpenToolStripMenuItem,
				this.fileOverwriteToolStripMenuItem,
				this.fileNamedSaveToolStripMenuItem,
				this.toolStripMenuItem1,
				this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(66, 20);
			this.fileToolStripMenuItem.Text = "ファイル(&F)";
			// 
			// newFileToolStripMenuItem
			// 
			this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
			this.newFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.newFileToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.newFileToolStripMenuItem.Text = "新規(&N)";
			this.newFileToolStripMenuItem.Click += new System.EventHandler(this.newFileToolStripMenuItem_Click);
			// 
			// fileOpenToolStripMenuItem
			// 
			this.fileOpenToolStripMenuItem.Name = "fileOpenToolStripMenuItem";
			this.fileOpenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.fileOpenToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.fileOpenToolStripMenuItem.Text = "開く(&O)";
			this.fileOpenToolStripMenuItem.Click += new System.EventHandler(this.fileOpenToolStripMenuItem_Click);
			// 
			// fileOverwriteToolStripMenuItem
			// 
			this.fileOverwriteToolStripMenuItem.Name = "fileOverwriteToolStripMenuItem";
			this.fileOverwriteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.fileOverwriteToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.fileOverwriteToolStripMenuItem.Text = "上書き保存(&S)";
			this.fileOverwriteToolStripMenuItem.Click += new System.EventHandler(this.fileOverwriteToolStripMenuItem_Click);
			// 
			// fileNamedSaveToolStripMenuItem
			// 
			this.fileNamedSaveToolStripMenuItem.Name = "fileNamedSaveToolStripMenuItem";
			this.fileNamedSaveToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.fileNamedSaveToolStripMenuItem.Text = "名前を付けて保存(&A)";
			this.fileNamedSaveToolStripMenuItem.Click += new System.EventHandler(this.fileNamedSaveToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(181, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.exitToolStripMenuItem.Text = "終了(&X)";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.alwaysTopToolStripMenuItem,
				this.minimizeOnStartToolStripMenuItem,
				this.saveLayoutToolStripMenuItem,
				this.clearLayoutToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
			this.viewToolStripMenuItem.Text = "表示(&V)";
			// 
			// alwaysTopToolStripMenuItem
			// 
			this.alwaysTopToolStripMenuItem.Name = "alwaysTopToolStripMenuItem";
			this.alwaysTopToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
			this.alwaysTopToolStripMenuItem.Text = "常に手前に表示(&A)";
			this.alwaysTopToolStripMenuItem.Click += new System.EventHandler(this.alwaysTopToolStripMenuItem_Click);
			// 
			// minimizeOnStartToolStripMenuItem
			// 
			this.minimizeOnStartToolStripMenuItem.Name = "minimizeOnStartToolStripMenuItem";
			this.minimizeOnStartToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
			this.minimizeOnStartToolStripMenuItem.Text = "開始時にトレイへ格納する(&M)";
			this.minimizeOnStartToolStripMenuItem.Click += new System.EventHandler(this.minimizeOnStartToolStripMenuItem_Click);
			// 
			// saveLayoutToolStripMenuItem
			// 
			this.saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
			this.saveLayoutToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
			this.saveLayoutToolStripMenuItem.Text = "このレイアウトをレジストリへ保存(&R)";
			this.saveLayoutToolStripMenuItem.Click += new System.EventHandler(this.saveLayoutToolStripMenuItem_Click);
			// 
			// clearLayoutToolStripMenuItem
			// 
			this.clearLayoutToolStripMenuItem.Name = "clearLayoutToolStripMenuItem";
			this.clearLayoutToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
			this.clearLayoutToolStripMenuItem.Text = "保存したレジストリを削除(&C)";
			this.clearLayoutToolStripMenuItem.Click += new System.EventHandler(this.clearLayoutToolStripMenuItem_Click);
			// 
			// processToolStripMenuItem
			// 
			this.processToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.startToolStripMenuItem,
				this.pauseToolStripMenuItem,
				this.stopToolStripMenuItem});
			this.processToolStripMenuItem.Name = "processToolStripMenuItem";
			this.processToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
			this.processToolStripMenuItem.Text = "処理(&P)";
			// 
			// startToolStripMenuItem
			// 
			this.startToolStripMenuItem.Name = "startToolStripMenuItem";
			this.startToolStripMenuItem.ShortcutKeyDisplayString = "";
			this.startToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.startToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.startToolStripMenuItem.Text = "処理開始(&S)";
			this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
			// 
			// pauseToolStripMenuItem
			// 
			this.pauseToolStripMenuItem.Enabled = false;
			this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
			this.pauseToolStripMenuItem.ShortcutKeyDisplayString = "";
			this.pauseToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.pauseToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.pauseToolStripMenuItem.Text = "一時停止(&P)";
			this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
			// 
			// stopToolStripMenuItem
			// 
			this.stopToolStripMenuItem.Enabled = false;
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.ShortcutKeyDisplayString = "";
			this.stopToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
			this.stopToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
			this.stopToolStripMenuItem.Text = "処理終了(&E)";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.showHelpToolStripMenuItem,
				this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
			this.helpToolStripMenuItem.Text = "ヘルプ(&H)";
			// 
			// showHelpToolStripMenuItem
			// 
			this.showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
			this.showHelpToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.showHelpToolStripMenuItem.Text = "ヘルプの表示(&H)";
			this.showHelpToolStripMenuItem.Click += new System.EventHandler(this.showHelpToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.aboutToolStripMenuItem.Text = "バージョン情報(&A)";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.startButton,
				this.pauseButton,
				this.stopButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(900, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// startButton
			// 
			this.startButton.Image = ((System.Drawing.Image)(resources.GetObject("startButton.Image")));
			this.startButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(75, 22);
			this.startButton.Text = "処理開始";
			this.startButton.ToolTipText = "操作を開始します。";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// pauseButton
			// 
			this.pauseButton.Enabled = false;
			this.pauseButton.Image = ((System.Drawing.Image)(resources.GetObject("pauseButton.Image")));
			this.pauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.pauseButton.Name = "pauseButton";
			this.pauseButton.Size = new System.Drawing.Size(75, 22);
			this.pauseButton.Text = "一時停止";
			this.pauseButton.ToolTipText = "一時停止します。";
			this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Enabled = false;
			this.stopButton.Image = ((System.Drawing.Image)(resources.GetObject("stopButton.Image")));
			this.stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(75, 22);
			this.stopButton.Text = "処理終了";
			this.stopButton.ToolTipText = "処理終了します。";
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.statusLavel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 239);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(900, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statusLavel
			// 
			this.statusLavel.Name = "statusLavel";
			this.statusLavel.Size = new System.Drawing.Size(0, 17);
			// 
			// dgv1
			// 
			this.dgv1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.operation,
				this.waittime,
				this.counter,
				this.interval,
				this.dim_x,
				this.dim_y,
				this.data,
				this.tag,
				this.status});
			this.dgv1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgv1.Location = new System.Drawing.Point(0, 49);
			this.dgv1.Name = "dgv1";
			this.dgv1.RowTemplate.Height = 21;
			this.dgv1.Size = new System.Drawing.Size(900, 190);
			this.dgv1.TabIndex = 3;
			// 
			// operation
			// 
			this.operation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.operation.HeaderText = "操作";
			this.operation.Items.AddRange(new object[] {
				"",
				"(コメント)",
				"クリック",
				"ダブルクリック",
				"右クリック",
				"キー入力",
				"文字列ペースト",
				"プログラム起動",
				"スクリーンショット",
				"ウインドウ移動",
				"待機",
				"処理終了",
				"タグジャンプ",
				"タグリセット",
				"常時タグジャンプ",
				"条件タグジャンプ",
				"ファイル比較"});
			this.operation.Name = "operation";
			this.operation.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.operation.Width = 120;
			// 
			// waittime
			// 
			dataGridViewCellStyle1.NullValue = "1000";
			this.waittime.DefaultCellStyle = dataGridViewCellStyle1;
			this.waittime.HeaderText = "待機時間(ms)";
			this.waittime.Name = "waittime";
			this.waittime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// counter
			// 
			dataGridViewCellStyle2.NullValue = "1";
			this.counter.DefaultCellStyle = dataGridViewCellStyle2;
			this.counter.HeaderText = "回数";
			this.counter.Name = "counter";
			this.counter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.counter.Width = 50;
			// 
			// interval
			// 
			dataGridViewCellStyle3.NullValue = "1000";
			this.interval.DefaultCellStyle = dataGridViewCellStyle3;
			this.interval.HeaderText = "繰り返し間隔(ms)";
			this.interval.Name = "interval";
			this.interval.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// dim_x
			// 
			dataGridViewCellStyle4.NullValue = "0";
			this.dim_x.DefaultCellStyle = dataGridViewCellStyle4;
			this.dim_x.HeaderText = "座標X";
			this.dim_x.Name = "dim_x";
			this.dim_x.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dim_x.Width = 50;
			// 
			// dim_y
			// 
			dataGridViewCellStyle5.NullValue = "0";
			this.dim_y.DefaultCellStyle = dataGridViewCellStyle5;
			this.dim_y.HeaderText = "座標Y";
			this.dim_y.Name = "dim_y";
			this.dim_y.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dim_y.Width = 50;
			// 
			// data
			// 
			this.data.HeaderText = "データ";
			this.data.Name = "data";
			this.data.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.data.Width = 200;
			// 
			// tag
			// 
			dataGridViewCellStyle6.NullValue = "-";
			this.tag.DefaultCellStyle = dataGridViewCellStyle6;
			this.tag.HeaderText = "タグ";
			this.tag.Name = "tag";
			this.tag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.tag.Width = 50;
			// 
			// status
			// 
			this.status.HeaderText = "ステータス";
			this.status.Name = "status";
			this.status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Auto Operation";
			this.notifyIcon1.Visible = true;
			// 
			// AutoOperation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(900, 261);
			this.Controls.Add(this.dgv1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "AutoOperation";
			this.Text = "Auto Operation";
			this.Load += new System.EventHandler(this.AutoOperation_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgv1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
