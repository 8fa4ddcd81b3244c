/*
 * Exercises the editing side of the AutoOperation grid through the Ui helper: cell normalisation
 * and colouring, inserting and removing rows by selection, copy and paste through the clipboard,
 * and saving and reopening files. Each test starts from a fresh window provided by FormTest. It
 * fills rows with Ui.Rows, then reads cells and back colours back through Ui. Some steps drive the
 * real pointer and keyboard with xdotool, so they need an X display. Until polls for results that
 * the form shows only later.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class EditTests:FormTest {
		[Test]
		public void CellsAreNormalisedAndColouredByOperation() {
			// Expects the wait 5x00 to become 500, a zero count to become 1, an empty interval to
			// become 1000, and -12a to become -12.
			ui.Rows("待機\t5x00\t0\t\t-12a", "クリック\t1\t1\t1\t1\t1\tx");
			Assert.AreEqual("500", ui.Cell(0, 1));
			Assert.AreEqual("1", ui.Cell(0, 2));
			Assert.AreEqual("1000", ui.Cell(0, 3));
			Assert.AreEqual("-12", ui.Cell(0, 4));
			// On a click row the data column (6) is grey while its X column (4) stays white.
			Assert.AreEqual(Color.LightGray, ui.Back(1, 6));
			Assert.AreEqual(Color.White, ui.Back(1, 4));
		}

		[Test]
		public void TypingIntoNewRowAddsRowWithDefaults() {
			ui.Rows("待機");
			ui.Do(() => {
				// Starts a real edit in the new-row slot so that the grid's own add-row path runs,
				// unlike the direct assignment that Ui.Rows uses.
				ui.Grid.CurrentCell = ui.Grid.Rows[ui.Grid.NewRowIndex].Cells[1];
				ui.Grid.BeginEdit(true);
				ui.Grid.EditingControl.Text = "5x00";
				ui.Grid.EndEdit();
			});
			// The value is checked only after the edit ends, so this polls instead of reading
			// once.
			Ui.Until(() => ui.Cell(1, 1) == "500", "the typed value to be checked");
			// Two filled rows plus the new-row placeholder give a count of 3.
			Assert.AreEqual(3, ui.Do(() => ui.Grid.RowCount));
			// The added row is expected to get "-" in column 7 and an empty string in column 6.
			Assert.AreEqual("-", ui.Cell(1, 7));
			Assert.AreEqual("", ui.Do(() => ui.Grid.Rows[1].Cells[6].Value));
			Assert.AreEqual(Color.LightGray, ui.Back(1, 1));
		}

		[Test]
		public void ScreenshotAsLastRowGetsSecondCornerRow() {
			// A screenshot row is expected to get a second row beneath it, so one input line gives
			// a count of 3.
			ui.Rows("スクリーンショット\t1\t1\t1\t0\t0\tshot");
			Assert.AreEqual(3, ui.Do(() => ui.Grid.RowCount));
			// The added row keeps its X cell white but greys its operation cell.
			Assert.AreEqual(Color.White, ui.Back(1, 4));
			Assert.AreEqual(Color.LightGray, ui.Back(1, 0));
		}

		[Test]
		public void MissingDataIsPinkUntilTyped() {
			// Empty data on a key-input row shows pink, and setting data on the same row turns it
			// white again.
			ui.Rows("キー入力\t1\t1\t1\t0\t0\t");
			Assert.AreEqual(Color.LightPink, ui.Back(0, 6));
			ui.Rows("キー入力\t1\t1\t1\t0\t0\tabc");
			Assert.AreEqual(Color.White, ui.Back(0, 6));
		}

		// 1列目をカレントにし、2行以上なら行ごと選択する
		void Select(params int[] rows) {
			ui.Do(() => {
				// The current cell goes on the first listed row. Whole rows are selected only when
				// two or more are listed, so a single index tests the current-cell path.
				ui.Grid.CurrentCell = ui.Grid.Rows[rows[0]].Cells[0];
				ui.Grid.ClearSelection();
				foreach(int r in rows) {
					ui.Grid.Rows[r].Selected = rows.Length > 1;
				}
			});
		}

		// 待機時間列を上から並べる
		string Waits() {
			return ui.Do(() => {
				string waits = "";
				// RowCount - 1 skips the trailing new-row placeholder. A null wait value appends
				// as empty text, so an inserted row shows up as ",,".
				for(int r = 0; r < ui.Grid.RowCount - 1; r++) {
					waits += ui.Grid.Rows[r].Cells[1].Value + ",";
				}
				return waits;
			});
		}

		[Test]
		public void InsertAndRemoveAsManyRowsAsSelected() {
			ui.Rows("待機\t11", "待機\t22", "待機\t33");
			// Trace: row 1 current inserts one empty row above it (11,,22,33). Rows 2 and 3
			// selected insert two rows above row 2 (11,,,,22,33). Rows 1 to 3 selected remove the
			// three empty rows. Row 1 alone then removes 22.
			Select(1);
			ui.Click("menuInsert");
			Assert.AreEqual("11,,22,33,", Waits());
			Select(3, 2);
			ui.Click("menuInsert");
			Assert.AreEqual("11,,,,22,33,", Waits());
			Select(1, 2, 3);
			ui.Click("menuRemove");
			Assert.AreEqual("11,22,33,", Waits());
			Select(1);
			ui.Click("menuRemove");
			Assert.AreEqual("11,33,", Waits());
		}

		// セル(列-1は行ヘッダー)の中央へポインターを動かしてxdotoolの操作をする
		void Mouse(int column, int row, string action) {
			// Column -1 is the row header. Centre returns "X\tY", so the tab is replaced with a
			// space to form xdotool's "mousemove X Y" followed by the action.
			Process.Start("xdotool", "mousemove " + ui.Centre(ui.Grid, ui.Do(() => ui.Grid.GetCellDisplayRectangle(column, row, false))).Replace('\t', ' ') + " " + action).WaitForExit();
		}

		// 行ヘッダーをクリックし、シフトを押して次の行ヘッダーをクリックして、選んだ下の行のセルを右クリックし、開いたメニューの項目を押す
		void HeaderSelect(int row, string item) {
			Mouse(-1, row, "click 1");
			// A shift-click on the next header extends the selection to two rows.
			Mouse(-1, row + 1, "keydown shift click 1 keyup shift");
			Ui.Until(() => ui.Do(() => ui.Grid.SelectedRows.Count) == 2, "the rows to be selected");
			// Right-clicks column 2 of the lower row, then waits for the grid's context menu
			// before pressing the item.
			Mouse(2, row + 1, "click 3");
			Ui.Until(() => ui.Do(() => ui.Grid.ContextMenuStrip.Visible), "the grid menu to open");
			ui.Click(item);
		}

		[Test]
		public void CopiedRowsPasteAboveTheCurrentRow() {
			ui.Rows("待機\t11\t2\t3\t4\t5\t\tA", "キー入力\t22\t1\t1\t0\t0\tabc", "待機\t33");
			// カレントセルを3行目に置いたまま、ユーザーと同じく1・2行目を行ヘッダーで選んでコピーする
			Select(2);
			HeaderSelect(0, "menuCopy");
			// Each copied row is all nine columns joined by tabs and ended with a newline. The
			// empty last field is column 8.
			Assert.AreEqual("待機\t11\t2\t3\t4\t5\t\tA\t\nキー入力\t22\t1\t1\t0\t0\tabc\t\t\n", ui.Do(() => Clipboard.GetText()));
			Assert.AreEqual("2行コピーしました。", ui.Status);
			Select(2);
			ui.Click("menuPaste");
			// With row 2 current, pasting inserts the two copied rows above it, giving
			// 11,22,11,22,33.
			Assert.AreEqual("11,22,11,22,33,", Waits());
			for(int c = 0; c < 8; c++) {
				// Row 3 is the pasted copy of row 1 and must match it cell by cell, including the
				// tag.
				Assert.AreEqual(ui.Cell(1, c), ui.Cell(3, c));
			}
			// Pasted rows are recoloured as well, so the pasted wait row greys its data cell.
			Assert.AreEqual(Color.LightGray, ui.Back(2, 6));
			// カレントセルを1行目に置いたまま、下の2行を行ヘッダーで選んで削除する
			Select(0);
			// Selecting rows 3 and 4 (the second 22 and 33) by their headers and removing them
			// leaves 11,22,11.
			HeaderSelect(3, "menuRemove");
			Assert.AreEqual("11,22,11,", Waits());
		}

		[Test]
		public void SaveNewAndOpenBringTheRowsBack() {
			string path = Path.GetTempFileName();
			try {
				// The third line has an empty operation and is expected to round-trip like the
				// others.
				ui.Rows("キー入力\t11\t2\t3\t4\t5\tabc\tA", "スクリーンショット\t22\t1\t1\t-4\t0\tshot", "\t1\t1\t1\t9\t8");
				// Sets the form's fileName field directly so that overwrite targets the temp file.
				ui.Set("fileName", path);
				// 読んでいるプログラムがあると保存できないが、落ちずに知らせる
				using(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
					ui.Click("fileOverwriteToolStripMenuItem");
					Ui.Until(() => ui.Status.StartsWith("ファイルを保存できませんでした。"), "the save error");
				}
				ui.Click("fileOverwriteToolStripMenuItem");
				// GetTempFileName creates an empty file, so a non-zero length shows that the save
				// went through.
				Ui.Until(() => new FileInfo(path).Length > 0, "the file to be saved");
				string xml = File.ReadAllText(path);
				// Checks the root element and that values from the rows, such as 2 and -4, appear
				// under the element names the format uses.
				StringAssert.Contains("<ArrayOfOperationElement", xml);
				StringAssert.Contains("<Key>2</Key>", xml);
				StringAssert.Contains("<Dim_x>-4</Dim_x>", xml);
				ui.Click("newFileToolStripMenuItem");
				// A new file leaves only the new-row placeholder.
				Assert.AreEqual(1, ui.Do(() => ui.Grid.RowCount));
				// 読むだけなので、ほかのプログラムが読んでいるファイルも開ける
				using(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
					OpenWithDialog(path);
					// The three rows read back plus the placeholder make 4.
					Ui.Until(() => ui.Do(() => ui.Grid.RowCount) == 4, "the rows to be read");
				}
				// After reopening, the tags missing from rows 2 and 3 come back as "-".
				string[] rows = {"キー入力,11,2,3,4,5,abc,A,", "スクリーンショット,22,1,1,-4,0,shot,-,", ",1,1,1,9,8,,-,"};
				for(int r = 0; r < 3; r++) {
					string row = "";
					for(int c = 0; c < 8; c++) {
						row += ui.Cell(r, c) + ",";
					}
					Assert.AreEqual(rows[r], row);
				}
				// Colours are recomputed on load: X of the key row is grey, while the row with no
				// operation keeps X white.
				Assert.AreEqual(Color.LightGray, ui.Back(0, 4));
				Assert.AreEqual(Color.White, ui.Back(2, 4));
				// Content that is not XML must be reported in the status and not loaded.
				File.WriteAllText(path, "not xml");
				OpenWithDialog(path);
				Ui.Until(() => ui.Status.StartsWith("ファイルを読み込めませんでした。"), "the error message");
				// 読めないファイルは落ちずに知らせる
				using(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) {
					OpenWithDialog(path);
					// With FileShare.None the open itself fails, and the message is expected to
					// name the path.
					Ui.Until(() => ui.Status.StartsWith("ファイルを読み込めませんでした。") && ui.Status.Contains(path), "the open error");
				}
			}
			finally {
				File.Delete(path);
			}
		}

		// 開くダイアログにファイル名を打ち込んで開く
		void OpenWithDialog(string path) {
			ui.Click("fileOpenToolStripMenuItem");
			Form dialog = null;
			// Polls until the newest open form is no longer the main window, which means the open
			// dialog is up. The assignment inside the lambda keeps that dialog for the next step.
			Ui.Until(() => (dialog = ui.Do(() => Application.OpenForms[Application.OpenForms.Count - 1])) != ui.Form, "the open dialog");
			ui.Do(() => Cursor.Position = dialog.PointToScreen(new Point(dialog.Width / 2, dialog.Height / 2)));
			// The single quotes keep the path as one xdotool argument. Keys are typed 20 ms apart,
			// then Return confirms the dialog.
			System.Diagnostics.Process.Start("xdotool", "type --delay 20 '" + path + "'").WaitForExit();
			System.Diagnostics.Process.Start("xdotool", "key Return").WaitForExit();
		}
	}
}
