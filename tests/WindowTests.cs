using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NUnit.Framework;

namespace AutoOperation2.Tests {
	[TestFixture]
	public class WindowTests:FormTest {
		[Test]
		public void MainWindowOpensWithGridAndCursorCoordinates() {
			Assert.AreEqual(9, ui.Do(() => ui.Grid.Columns.Count));
			Assert.AreEqual("Auto Operation", ui.Do(() => ui.Form.Text));
			Ui.Until(() => Regex.IsMatch(ui.Status, @"^座標 X=-?\d+, Y=-?\d+$"), "the coordinates");
		}

		[Test]
		public void AboutShowsNameAndVersionAndOkClosesIt() {
			for(int i = 0; i < 2; i++) {
				ui.Form.BeginInvoke((Action)(() => ui.Get<ToolStripMenuItem>("aboutToolStripMenuItem").PerformClick()));
				About about = ui.Get<About>("about");
				Ui.Until(() => ui.Do(() => about.Visible), "the About dialog");
				Assert.IsTrue(ui.Do(() => about.Modal));
				string text = ui.Do(() => about.Controls[0].Text + " " + about.Controls[1].Text);
				StringAssert.Contains("AutoOperation2", text);
				StringAssert.Contains(typeof(AutoOperation).Assembly.GetName().Version.ToString(), text);
				ui.Do(() => ((Button)about.AcceptButton).PerformClick());
				Ui.Until(() => !ui.Do(() => about.Visible), "the About dialog to close");
			}
		}
	}
}
