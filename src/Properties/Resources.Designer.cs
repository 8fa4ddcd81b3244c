using System;
using System.Drawing;
using System.Resources;

namespace AutoOperation2.Properties {
	/// <summary>
	/// Properties/Resources.resx の厳密に型指定されたリソース
	/// </summary>
	internal class Resources {
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager {
			get {
				if(resourceMan == null) {
					resourceMan = new ResourceManager("AutoOperation2.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		// ヘルプの場所
		internal static string HelpURL {
			get {
				return ResourceManager.GetString("HelpURL");
			}
		}

		// トレイアイコン(停止中)
		internal static Icon trayIcon {
			get {
				return (Icon)ResourceManager.GetObject("trayIcon");
			}
		}

		// トレイアイコン(一時停止中)
		internal static Icon pause {
			get {
				return (Icon)ResourceManager.GetObject("pause");
			}
		}

		// トレイアイコン(処理中アニメーション)
		internal static Icon run1 {
			get {
				return (Icon)ResourceManager.GetObject("run1");
			}
		}
		internal static Icon run2 {
			get {
				return (Icon)ResourceManager.GetObject("run2");
			}
		}
		internal static Icon run3 {
			get {
				return (Icon)ResourceManager.GetObject("run3");
			}
		}
	}
}
