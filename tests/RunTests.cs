/*
 * Runs whole operation sequences in the real form and checks what each row leaves in column 8 and
 * how rows are coloured. The tests cover pause and resume, key input and paste, program launch,
 * screenshots, comment and unknown rows, tag jumps, image-based jumps and file comparison. MakeDir
 * gives every test its own empty temporary directory, and RemoveDir deletes it with its contents.
 * Ui.Run fills the rows, presses start and waits for the run to end, so the assertions read the
 * final state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class RunTests:FormTest {
		string dir;

		[SetUp]
		public void MakeDir() {
			dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
		}

		[TearDown]
		public void RemoveDir() {
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Checks that each start control is enabled with text starting with startText, and that
		/// each pause control is disabled. The control's name is passed as the failure message.
		/// </summary>
		void AssertIdle(string startText) {
			ui.Do(() => {
				foreach(string item in new string[] {"startButton", "startToolStripMenuItem", "menuStart"}) {
					Assert.IsTrue(ui.Get<ToolStripItem>(item).Enabled, item);
					StringAssert.StartsWith(startText, ui.Get<ToolStripItem>(item).Text, item);
				}
				foreach(string item in new string[] {"pauseButton", "pauseToolStripMenuItem", "menuPause"}) {
					Assert.IsFalse(ui.Get<ToolStripItem>(item).Enabled, item);
				}
			});
		}

		[Test]
		public void PauseHoldsTheRunAndStartResumesIt() {
			// One wait row repeated 1000 times at a 50 ms interval keeps the run going long enough
			// to pause it.
			ui.Rows("待機\t1\t1000\t50");
			ui.Click("startButton");
			// Only the date part of the start time is compared, so the expected text is built from
			// today's date.
			Ui.Until(() => ui.Status.StartsWith("処理中... 開始時刻:" + DateTime.Now.ToString("yyyy/MM/dd")), "the run's status");
			// Column 8 shows the count so far, and reaching 3 shows the run is under way.
			Ui.Until(() => ui.Cell(0, 8) == "3", "the wait to count");
			ui.Click("pauseButton");
			AssertIdle("処理再開");
			// The count is sampled after 200 ms and again 300 ms later, and must not change while
			// paused.
			Thread.Sleep(200);
			string held = ui.Cell(0, 8);
			Thread.Sleep(300);
			Assert.AreEqual(held, ui.Cell(0, 8));
			ui.Click("startButton");
			// Resuming must push the count at least two past the held value.
			Ui.Until(() => int.Parse(ui.Cell(0, 8)) > int.Parse(held) + 1, "the run to go on");
			ui.Click("stopButton");
			Ui.Until(() => !ui.Running, "the run to stop");
			AssertIdle("処理開始");
			// Once stopped, both stop controls must also be disabled.
			Assert.IsFalse(ui.Do(() => ui.Get<ToolStripItem>("stopButton").Enabled || ui.Get<ToolStripItem>("menuStop").Enabled));
		}

		[Test]
		public void KeysAndPasteGoToTheActiveWindow() {
			// A separate form with a text box receives the keystrokes, and Activate makes it the
			// active window the way a window manager would.
			TextBox box = null;
			Form target = ui.Do(() => {
				Form f = new Form();
				box = new TextBox();
				f.Controls.Add(box);
				f.Show();
				return f;
			});
			Ui.Activate(target);
			// Typing abc twice and then pasting xyz gives abcabcxyz, and column 8 of the key row
			// counts 2.
			ui.Run("キー入力\t1\t2\t1\t0\t0\tabc", "文字列ペースト\t1\t1\t1\t0\t0\txyz");
			Assert.AreEqual("abcabcxyz", ui.Do(() => box.Text));
			Assert.AreEqual("2", ui.Cell(0, 8));
			ui.Do(() => target.Close());
		}

		[Test]
		public void EmptyKeysStopTheRun() {
			// An empty key-input row turns pink and stops the run, so the wait row after it leaves
			// no result.
			ui.Run("キー入力\t1\t1\t1\t0\t0\t", "待機\t1");
			Assert.AreEqual(Color.LightPink, ui.Back(0, 6));
			Assert.AreEqual("", ui.Cell(1, 8));
		}

		[Test]
		public void RunProgramCountsOrFails() {
			// 起動した時にまだ動いているプログラム(すぐ終わるとWaitForInputIdleが例外になる)
			File.WriteAllText(dir + "/p", "#!/bin/sh\nsleep 2\n");
			// The script must be executable before it can be started.
			System.Diagnostics.Process.Start("chmod", "+x " + dir + "/p").WaitForExit();
			ui.Run("プログラム起動\t1\t2\t1\t0\t0\t" + dir + "/p");
			Assert.AreEqual("2", ui.Cell(0, 8));
			// A missing program writes the failure text, colours the data pink and stops the run
			// before the wait row.
			ui.Run("プログラム起動\t1\t1\t1\t0\t0\t" + dir + "/none", "待機\t1");
			Assert.AreEqual("起動失敗", ui.Cell(0, 8));
			Assert.AreEqual(Color.LightPink, ui.Back(0, 6));
			Assert.AreEqual("", ui.Cell(1, 8));
		}

		[Test]
		public void ScreenshotSavesTheRegionAsBmp() {
			// The second line supplies the far corner, so the region runs from (10,20) to (40,60)
			// and the bitmap is 30 by 40. The "*" is expected to become eight digits, an
			// underscore and six digits, with .bmp appended.
			ui.Run("スクリーンショット\t1\t1\t1\t10\t20\t" + dir + "/shot_*", "\t1\t1\t1\t40\t60");
			string[] files = Directory.GetFiles(dir, "shot_*.bmp");
			Assert.AreEqual(1, files.Length);
			StringAssert.IsMatch(@"shot_\d{8}_\d{6}\.bmp$", files[0]);
			// Column 8 holds the count and the saved file's path.
			Assert.AreEqual("1 " + files[0], ui.Cell(0, 8));
			using(Bitmap bmp = new Bitmap(files[0])) {
				Assert.AreEqual(new Size(30, 40), bmp.Size);
			}
			// Saving into a directory that does not exist reports the failure with the .bmp path.
			ui.Run("スクリーンショット\t1\t1\t1\t10\t20\t" + dir + "/none/shot");
			Assert.AreEqual("保存失敗 '" + dir + "/none/shot.bmp'", ui.Cell(0, 8));
		}

		[Test]
		public void WaitEndCommentBlankAndUnknownRows() {
			// Expected results: the wait repeated 3 times shows 3, the comment and blank rows
			// leave nothing, the unrecognised name shows (NOOP), the end row records a time stamp,
			// and the last wait never runs.
			ui.Run("待機\t1\t3\t1", "(コメント)\t1", "", "謎", "処理終了", "待機\t1");
			Assert.AreEqual("3", ui.Cell(0, 8));
			Assert.AreEqual("", ui.Cell(1, 8) + ui.Cell(2, 8));
			Assert.AreEqual("(NOOP)", ui.Cell(3, 8));
			StringAssert.IsMatch(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d$", ui.Cell(4, 8));
			Assert.AreEqual("", ui.Cell(5, 8));
		}

		[Test]
		public void TagJumpResetAndPermanentJump() {
			ui.Run(
				"タグジャンプ\t1\t9\t1\t0\t0\tX\tA",
				"待機\t1\t1\t1\t0\t0\t\tX",
				"タグジャンプ\t1\t2\t1\t0\t0\tA\tJ",
				"常時タグジャンプ\t1\t1\t1\t0\t0\tEND",
				"待機\t1",
				"タグリセット\t1\t1\t1\t0\t0\tJ\tEND",
				"タグジャンプ\t1\t1\t1\t0\t0\tNONE",
				"待機\t1");
			// 2回ジャンプして3回目で次へ進むので先頭行は3回通る
			Assert.AreEqual("3", ui.Cell(0, 8));
			// Row 2 jumps back to tag A twice and is then expected to show 0.
			Assert.AreEqual("0", ui.Cell(2, 8));
			// The permanent jump to END skips row 4.
			Assert.AreEqual("", ui.Cell(4, 8));
			// After the jump to NONE, a tag that no row carries, the last wait leaves nothing.
			Assert.AreEqual("", ui.Cell(7, 8));
		}

		[Test]
		public void ImageJumpComparesTheScreenWithTheBmp() {
			// A screen point inside the menu strip, used as a region whose image is expected to
			// differ from the one captured at (0,0).
			Point menu = ui.Do(() => ui.Get<MenuStrip>("menuStrip1").PointToScreen(new Point(10, 2)));
			// Data is "image;tag when same;tag when different", with the image path given without
			// .bmp.
			string image = dir + "/img;S;D";
			ui.Run(
				"スクリーンショット\t1\t1\t1\t0\t0\t" + dir + "/img", "\t1\t1\t1\t20\t20",
				"条件タグジャンプ\t1\t1\t1\t0\t0\t" + image,
				"待機\t1\t1\t1\t0\t0\t\tD",
				"条件タグジャンプ\t1\t1\t1\t" + menu.X + "\t" + menu.Y + "\t" + dir + "/img;S2;D2\tS",
				"待機\t1\t1\t1\t0\t0\t\tS2",
				"待機\t1\t1\t1\t0\t0\t\tD2");
			// The screen matches at (0,0), so row 2 shows True and jumps past D to S. At the menu
			// point it differs, so row 4 shows False and jumps past S2 to D2.
			Assert.AreEqual("True", ui.Cell(2, 8));
			Assert.AreEqual("", ui.Cell(3, 8));
			Assert.AreEqual("False", ui.Cell(4, 8));
			Assert.AreEqual("", ui.Cell(5, 8));
			Assert.AreEqual("1", ui.Cell(6, 8));
			// Data lacking its third part, or naming a missing image, colours the data cell pink
			// and stops the run before row 3.
			foreach(string data in new string[] {dir + "/img;S", dir + "/none;S;D"}) {
				ui.Rows("待機", "待機", "条件タグジャンプ\t1\t1\t1\t0\t0\t" + data);
				ui.Run();
				Assert.AreEqual(Color.LightPink, ui.Back(2, 6));
				Assert.AreEqual("", ui.Cell(3, 8));
			}
			// Only the last loop pass is left in the cell, and ".bmp" is appended to the named
			// path.
			Assert.AreEqual("ファイルが見つかりません。'" + dir + "/none.bmp'", ui.Cell(2, 8));
		}

		[Test]
		public void FileCompareJumpsOnSameOrDifferent() {
			File.WriteAllText(dir + "/a", "x");
			File.WriteAllText(dir + "/b", "x");
			File.WriteAllText(dir + "/c", "y");
			// Data is "first;second;tag when same;tag when different", built from this prefix.
			string a = dir + "/a;";
			// ほかのプログラムが読んでいるファイルも比べられる
			using(new FileStream(dir + "/b", FileMode.Open, FileAccess.Read, FileShare.Read)) {
				// a and b match, so row 0 shows True and skips the row tagged D. a and c differ,
				// so row 2 shows False and jumps past S2 to D2. A missing second file reports its
				// path, and the final wait then leaves nothing.
				ui.Run(
					"ファイル比較\t1\t1\t1\t0\t0\t" + a + dir + "/b;S;D",
					"待機\t1\t1\t1\t0\t0\t\tD",
					"ファイル比較\t1\t1\t1\t0\t0\t" + a + dir + "/c;S2;D2\tS",
					"待機\t1\t1\t1\t0\t0\t\tS2",
					"ファイル比較\t1\t1\t1\t0\t0\t" + a + dir + "/none;S;D\tD2",
					"待機\t1");
			}
			Assert.AreEqual("True", ui.Cell(0, 8));
			Assert.AreEqual("", ui.Cell(1, 8));
			Assert.AreEqual("False", ui.Cell(2, 8));
			Assert.AreEqual("", ui.Cell(3, 8));
			Assert.AreEqual("ファイルが見つかりません。'" + dir + "/none'", ui.Cell(4, 8));
			Assert.AreEqual("", ui.Cell(5, 8));
			// 読めないファイルは読取失敗で止まる
			using(new FileStream(dir + "/c", FileMode.Open, FileAccess.Read, FileShare.None)) {
				ui.Run("ファイル比較\t1\t1\t1\t0\t0\t" + a + dir + "/c;S;D", "待機\t1");
			}
			// When the second file cannot be opened, the result starts with the read-failure text,
			// the data turns pink and the run stops before the wait row.
			StringAssert.StartsWith("読取失敗 ", ui.Cell(0, 8));
			Assert.AreEqual(Color.LightPink, ui.Back(0, 6));
			Assert.AreEqual("", ui.Cell(1, 8));
		}
	}
}
