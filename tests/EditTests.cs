using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class EditTests:FormTest {
		[Test]
		public void CellsAreNormalisedAndColouredByOperation() {
			ui.Rows("待機\t5x00\t0\t\t-12a", "クリック\t1\t1\t1\t1\t1\tx");
			Assert.AreEqual("500", ui.Cell(0, 1));
			Assert.AreEqual("1", ui.Cell(0, 2));
			Assert.AreEqual("1000", ui.Cell(0, 3));
			Assert.AreEqual("-12", ui.Cell(0, 4));
			Assert.AreEqual(Color.LightGray, ui.Back(1, 6));
			Assert.AreEqual(Color.White, ui.Back(1, 4));
		}

		[Test]
		public void TypingIntoNewRowAddsRowWithDefaults() {
			ui.Rows("待機");
			ui.Do(() => {
				ui.Grid.CurrentCell = ui.Grid.Rows[ui.Grid.NewRowIndex].Cells[1];
				ui.Grid.BeginEdit(true);
				ui.Grid.EditingControl.Text = "5x00";
				ui.Grid.EndEdit();
			});
			Ui.Until(() => ui.Cell(1, 1) == "500", "the typed value to be checked");
			Assert.AreEqual(3, ui.Do(() => ui.Grid.RowCount));
			Assert.AreEqual("-", ui.Cell(1, 7));
			Assert.AreEqual("", ui.Do(() => ui.Grid.Rows[1].Cells[6].Value));
			Assert.AreEqual(Color.LightGray, ui.Back(1, 1));
		}

		[Test]
		public void ScreenshotAsLastRowGetsSecondCornerRow() {
			ui.Rows("スクリーンショット\t1\t1\t1\t0\t0\tshot");
			Assert.AreEqual(3, ui.Do(() => ui.Grid.RowCount));
			Assert.AreEqual(Color.White, ui.Back(1, 4));
			Assert.AreEqual(Color.LightGray, ui.Back(1, 0));
		}

		[Test]
		public void MissingDataIsPinkUntilTyped() {
			ui.Rows("キー入力\t1\t1\t1\t0\t0\t");
			Assert.AreEqual(Color.LightPink, ui.Back(0, 6));
			ui.Rows("キー入力\t1\t1\t1\t0\t0\tabc");
			Assert.AreEqual(Color.White, ui.Back(0, 6));
		}
	}
}
