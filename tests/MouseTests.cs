/*
 * Runs mouse and window-move operations as real sequences and checks their effect on the form: a
 * click on the File menu, a right-click on a grid cell, timed double clicks, and a window move
 * under a window manager. Ui.Centre turns each screen target into "X\tY" text that fills the X and
 * Y cells of the row.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class MouseTests:FormTest {
		[Test]
		public void ClickOpensTheFileMenu() {
			ToolStripMenuItem file = ui.Get<ToolStripMenuItem>("fileToolStripMenuItem");
			ui.Run("クリック\t1\t1\t1\t" + ui.Centre(ui.Get<MenuStrip>("menuStrip1"), file.Bounds));
			Ui.Until(() => ui.Do(() => file.DropDown.Visible), "the file menu to open");
			// After a single click, column 8 is expected to show the count 1.
			Assert.AreEqual("1", ui.Cell(0, 8));
		}

		[Test]
		public void RightClickOpensTheGridMenu() {
			ui.Run("右クリック\t1\t1\t1\t" + ui.Centre(ui.Grid, ui.Do(() => ui.Grid.GetCellDisplayRectangle(6, 0, false))));
			Ui.Until(() => ui.Do(() => ui.Grid.ContextMenuStrip.Visible), "the grid menu to open");
			Assert.AreEqual("行を挿入", ui.Do(() => ui.Grid.ContextMenuStrip.Items[0].Text));
		}

		[Test]
		public void DoubleClickCountsAtTheInterval() {
			DateTime start = DateTime.Now;
			// Three clicks at a 200 ms interval leave two gaps between them, so the run must take
			// at least 400 ms.
			ui.Run("ダブルクリック\t1\t3\t200\t" + ui.Centre(ui.Form, ui.Do(() => ui.Get<StatusStrip>("statusStrip1").Bounds)));
			Assert.AreEqual("3", ui.Cell(0, 8));
			Assert.GreaterOrEqual((DateTime.Now - start).TotalMilliseconds, 400);
		}

		[Test]
		public void WindowMoveKeepsTheSizeAndTellsTheTitle() {
			// 動かすのはウィンドウマネージャーの枠なので、このテストの間だけopenboxを動かす
			Ui.WindowManager(() => {
				// ユーザーが選んだ時と同じくウィンドウマネージャーにアクティブにさせ、入力フォーカスが移るまで待つ
				Ui.Until(() => {
					ProcessStartInfo activate = new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^Auto Operation$\" windowactivate --sync getwindowfocus getwindowname");
					activate.UseShellExecute = false;
					activate.RedirectStandardOutput = true;
					activate.RedirectStandardError = true;
					// Retried because activation may not have taken hold yet. It succeeds when the
					// focused window's name comes back as the form's title.
					return Process.Start(activate).StandardOutput.ReadToEnd() == "Auto Operation\n";
				}, "the window manager to activate the window");
				Size size = ui.Do(() => ui.Form.Size);
				ui.Run("ウインドウ移動\t1\t1\t1\t200\t150");
				// The move sets only the location to 200,150. The size must stay the same, and
				// column 8 reports the title with width and height.
				Ui.Until(() => ui.Do(() => ui.Form.Location) == new Point(200, 150), "the window to move");
				Assert.AreEqual(size, ui.Do(() => ui.Form.Size));
				StringAssert.IsMatch(@"^Auto Operation Width:\d+, Height:\d+$", ui.Cell(0, 8));
			});
		}
	}
}
