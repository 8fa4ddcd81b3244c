/*
 * Declares the user32 functions, flag values and structures used for the automation: mouse_event
 * for clicks, and GetGUIThreadInfo, GetWindowRect, GetWindowText and MoveWindow for moving the
 * active window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

namespace AutoOperation2 {
	/// <summary>
	/// Win32 APIメソッド呼び出し、ConstとStructはここにまとめる
	/// </summary>
	public class Win32 {
		// キーイベント
		public const int KEYEVENTF_KEYUP = 0x0002;
		// マウスイベント
		public const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
		/// <summary>
		/// Flag values are single bits. A press and a release are sent as separate calls.
		/// </summary>
		public const uint MOUSEEVENTF_LEFTUP = 0x0004;
		public const uint MOUSEEVENTF_RIGHTDOWN = 0x0008;
		public const uint MOUSEEVENTF_RIGHTUP = 0x0010;
		public const uint MOUSEEVENTF_MIDDLEDOWN = 0x0020;
		public const uint MOUSEEVENTF_MIDDLEUP = 0x0040;
		public const uint MOUSEEVENTF_MOVE = 0x0001;

		// キーボード
		[DllImport("user32.dll")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		// マウス
		[DllImport("user32.dll")]
		public static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, uint dwExtraInfo);

		// 構造体の定義
		// RECT構造体の定義
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT {
			/// <summary>
			/// The sequential layout matches the native RECT, with edges in screen pixels; width is
			/// right minus left.
			/// </summary>
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		// POINT構造体の定義
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT {
			public int x;
			public int y;
		}

		// WINDOWPLACEMENT構造体の定義
		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPLACEMENT {
			/// <summary>
			/// length must be set to the structure size before the structure is passed in.
			/// </summary>
			public int length;
			public int flags;
			public int showCmd;
			public POINT ptMinPosition;
			public POINT prMaxPosition;
			public RECT rcNormalPosition;
		}

		// IDから座標を取得
		[DllImport("user32.dll", SetLastError = true)]
		public static extern Int32 GetWindowRect(IntPtr hWnd, out RECT lpRect);

		// マウス位置からウインドウハンドルを取得
		[DllImport("user32.dll")]
		public static extern IntPtr WindowFromPoint(Point p);

		// ウインドウの座標を移動
		[DllImport("user32.dll")]
		public static extern Int32 MoveWindow(IntPtr hWnd, Int32 X, Int32 Y, Int32 nWidth, Int32 nHeight, Int32 bRepaint);

		// ウィンドウの表示を変更
		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

		// 親ウィンドウを取得
		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		// 関連ウィンドウを取得
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindow(IntPtr hWnd, int cmd);

		// ウィンドウレイアウトの設定
		[DllImport("user32.dll")]
		public static extern int SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

		/// <summary>
		/// Copies at most count minus one characters plus a terminator into the builder; the caller
		/// passes the builder's capacity.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

		[DllImport("user32.dll")]
		public static extern int GetWindowTextLength(IntPtr hWnd);

		/// <summary>
		/// idThread 0 selects the foreground thread.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetGUIThreadInfo(uint idThread, out GUITHREADINFO lpgui);

		// 型定義
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct GUITHREADINFO {
			/// <summary>
			/// Must be set to Marshal.SizeOf of this structure before the call.
			/// </summary>
			public Int32 cbSize;
			public Int32 flags;
			/// <summary>
			/// Handle of the active window in the queried thread; it can be zero when no window is
			/// active.
			/// </summary>
			public IntPtr hwndActive;
			public IntPtr hwndFocus;
			public IntPtr hwndCapture;
			public IntPtr hwndMenuOwner;
			public IntPtr hwndMoveSize;
			public IntPtr hwndCaret;
			public RECT rcCaret;
		}
	}
}
