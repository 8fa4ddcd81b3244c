/*
 * Runs the AutoOperation main window as the application's message loop.
 */
using System;
using System.Windows.Forms;

namespace AutoOperation2 {
	static class Program {
		// アプリケーションのエントリポイント
		[STAThread]
		static void Main() {
			Application.Run(new AutoOperation());
		}
	}
}
