/*
 * One grid row as a plain public-property object that XmlSerializer reads and writes in script
 * files; Key stores the row position used when loading.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace AutoOperation2
{
	/// <summary>
	/// 操作1行分のデータ
	/// </summary>
	public class OperationElement
	{
		public int Key { get; set; }
		public String Operation { get; set; }
		public int WaitTime { get; set; }
		public int Counter { get; set; }
		public int Interval { get; set; }
		public int Dim_x { get; set; }
		public int Dim_y { get; set; }
		public String Data { get; set; }
		public String Tag { get; set; }
	}
}
