using System.Text;
using System.IO;
using System.Linq;

namespace quadaDex
{
	public class TxtFileEncoder
	{
		//UTF8编码判断
		private static byte UTF8CharacterMask1Byte = 0x80;
		private static byte Valid1Byte = 0x00;

		private static byte UTF8CharacterMask2Byte = 0xE0;
		private static byte Valid2Byte = 0xC0;

		private static byte UTF8CharacterMask3Byte = 0xF0;
		private static byte Valid3Byte = 0xE0;

		private static byte UTF8CharacterMask4Byte = 0xF8;
		private static byte Valid4Byte = 0xF0;

		private static byte UTF8CharacterMaskForExtraByte = 0xC0;
		private static byte ValidExtraByte = 0x80;


		public TxtFileEncoder()
		{

		}
		#region GetEncoding
		/// <summary>
		/// 获取文件的输入文本编码
		/// </summary>
		/// <param name="fileName">文件名(绝对路径)</param>
		/// <returns>输入文本的编码类型</returns>
		public static System.Text.Encoding GetEncoding(string fileName)
		{
			return GetEncoding(fileName, System.Text.Encoding.Default);
		}

		/// <summary>
		/// 获取指定文件流的输入文本编码（文件流必须是FileAccess.Read, FileShare.Read）
		/// </summary>
		/// <param name="stream">文件流</param>
		/// <returns>输入文本的编码类型</returns>
		public static System.Text.Encoding GetEncoding(System.IO.FileStream stream)
		{
			return GetEncoding(stream, System.Text.Encoding.Default);
		}

		/// <summary>
		/// 获取文件的输入文本编码
		/// </summary>
		/// <param name="fileName">文件名(绝对路径)</param>
		/// <param name="defaultEncoding">流输入文本的编码类型</param>
		/// <returns>输入文本的编码类型</returns>
		public static System.Text.Encoding GetEncoding(string fileName, System.Text.Encoding defaultEncoding)
		{
			System.Text.Encoding targetEncoding = defaultEncoding;
			try
			{
				System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

				try
				{
					targetEncoding = GetEncoding(fs, defaultEncoding);
				}
				catch
				{
				}

				fs.Close();
			}
			catch
			{
				return defaultEncoding;
			}
			return targetEncoding;
		}

		/// <summary>
		/// 获取指定文件流的输入文本编码（文件流必须是FileAccess.Read, FileShare.Read）
		/// </summary>
		/// <param name="stream">文件流</param>
		/// <param name="defaultEncoding">默认的文本编码类型</param>
		/// <returns>输入文本的编码类型</returns>
		public static System.Text.Encoding GetEncoding(System.IO.FileStream stream, System.Text.Encoding defaultEncoding)
		{
			System.Text.Encoding targetEncoding = defaultEncoding;
			// Files shorter than two bytes are never inspected and give defaultEncoding.
			if (stream != null && stream.Length >= 2)
			{
				byte b1, b2;
				byte b3 = 0;
				byte b4 = 0;
				//保存文件流的前４个字节
				System.IO.BinaryReader r = new System.IO.BinaryReader(stream, System.Text.Encoding.Default);
				// The whole stream is read from its current position. The BOM bytes are then taken
				// from that buffer, with missing bytes read as 0.
				byte[] bs = r.ReadBytes(stream.Length.ToInt());// stream.Length为文件流的大小
				b1 = bs.Length >= 1 ? bs[0] : (byte)0;
				b2 = bs.Length >= 2 ? bs[1] : (byte)0;
				if (stream.Length >= 3)
				{
					b3 = bs.Length >= 3 ? bs[2] : (byte)0;
				};
				if (stream.Length >= 4)
				{
					b4 = bs.Length >= 4 ? bs[3] : (byte)0;
				};

				//判断文件流的前两个字节是不是UNICODE编码格式
				if (b1 == 0xFE && b2 == 0xFF)
				{ //UnicodeBe编码
					targetEncoding = System.Text.Encoding.BigEndianUnicode;
				}
				else if (b1 == 0xFF && b2 == 0xFE && b3 != 0xFF)
				{ //Unicode编码
					targetEncoding = System.Text.Encoding.Unicode;
				}
				else if (b1 == 0xEF && b2 == 0xBB && b3 == 0xBF)
				{ //UTF-8编码
					targetEncoding = System.Text.Encoding.UTF8;
				}
				else if (IsUTF8Bytes(bs)) //测试UTF-8, 不带BOM编码
				{
					targetEncoding = new UTF8Encoding(false);
				}

				r.Close();
			}
			return targetEncoding;
		}

		/// <summary>
		/// 获取文本文件的编码
		/// </summary>
		/// <param name="fs">文件流</param>
		public static System.Text.Encoding GetEncoding(System.IO.Stream fs)
		{
			// These arrays are not used; the tests below check the byte order marks inline.
			byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
			byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
			byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF };//带BOM 

			System.Text.Encoding reVal = System.Text.Encoding.Default;

			System.IO.BinaryReader r = new System.IO.BinaryReader(fs, System.Text.Encoding.Default);
			byte[] ss = r.ReadBytes(4);
			// ReadBytes(4) returns fewer bytes on a short stream, so each test checks the length
			// first. A UTF-16 byte order mark is told by its two bytes alone, whatever follows.
			if (ss.Length >= 2 && ss[0] == 0xFE && ss[1] == 0xFF)
			{
				reVal = System.Text.Encoding.BigEndianUnicode;
			}
			else if (ss.Length >= 2 && ss[0] == 0xFF && ss[1] == 0xFE)
			{
				reVal = System.Text.Encoding.Unicode;
			}
			else if (ss.Length >= 3 && ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF)
			{
				reVal = System.Text.Encoding.UTF8;
			}
			else
			{
				int i;
				// Lengths above int.MaxValue fail to parse and leave i at 0, so nothing more is
				// read. The bytes already read stay at the front of the scan.
				int.TryParse(fs.Length.ToString(), out i);
				ss = ss.Concat(r.ReadBytes(i)).ToArray();

				if (GetBytesEncoding(ss) == System.Text.Encoding.UTF8)
					reVal = System.Text.Encoding.UTF8;
			}
			r.Close();
			return reVal;
		}

		/// <summary>
		/// 判断是否是 UTF8 格式
		/// </summary>
		/// <param name="bs"></param>
		private static Encoding GetBytesEncoding(byte[] bs)
		{
			int length = bs.Length;
			if (length >= 3 && bs[0] == 0xEF && bs[1] == 0xBB && bs[2] == 0xBF)
			{
				return Encoding.UTF8;
			}
			// A byte matches lead k when its top bits equal leads[k]. For example, 0xE3 >> 4 ==
			// 0x0E gives k=2, meaning two continuation bytes of the form 10xxxxxx. 5- and 6-byte
			// forms are accepted too.
			int[] shifts = new int[] { 7, 5, 4, 3, 2, 1 };
			int[] leads = new int[] { 0x00, 0x06, 0x0E, 0x1E, 0x3E, 0x7E };
			for (int i = 0; i < length; i++)
			{
				int extra = -1;
				for (int k = 0; k < shifts.Length; k++)
				{
					if (bs[i] >> shifts[k] == leads[k])
					{
						extra = k;
						break;
					}
				}
				if (extra == -1)
				{
					return Encoding.Default;
				}
				// A truncated sequence at the end of the buffer counts as not UTF-8.
				while (extra-- > 0)
				{
					i++;
					if (i == length || bs[i] >> 6 != 2)
					{
						// 不符合原子的UTF-8序列
						return Encoding.Default;
					}
				}
			}
			return Encoding.UTF8;
		}

		/// <summary>
		/// 判断是否是不带 BOM 的 UTF8 格式
		/// </summary>
		/// <param name="bytes"></param>
		public static bool IsUTF8Bytes(byte[] bytes)
		{
			//需要额外匹配的字节数
			short extra = 0;
			foreach (byte V in bytes)
			{
				if (extra > 0)
				{
					extra--;
					if ((V & UTF8CharacterMaskForExtraByte) != ValidExtraByte)
						return false;
				}
				else
				{
					if ((V & UTF8CharacterMask1Byte) == Valid1Byte)
						continue;
					else if ((V & UTF8CharacterMask2Byte) == Valid2Byte)
						extra = 1;
					else if ((V & UTF8CharacterMask3Byte) == Valid3Byte)
						extra = 2;
					else if ((V & UTF8CharacterMask4Byte) == Valid4Byte)
						extra = 3;
					else
						return false;
				}
			}
			// A sequence cut off at the end of the input is not UTF-8; pure ASCII or empty input
			// is.
			return (extra == 0);
		}
		#endregion
	}
}
