using System.IO;

namespace VellaNia.BrireRen.GaPack
{
    class SF
    {
		/// <summary>
		/// ファイル名
		/// </summary>
		string m_filename;

		/// <summary>
		/// ファイルサイズ (bytes)
		/// </summary>
		int m_size;

		/// <summary>
		/// 読み込む範囲
		/// </summary>
		public enum Part
		{
			/// <summary>
			/// ファイル全体
			/// </summary>
			All,

			/// <summary>
			/// 前半 (offset 0, size/2)
			/// </summary>
			Mae,

			/// <summary>
			/// 後半 (offset size/2, the rest)
			/// </summary>
			Ato,
		}

		public SF(string filename, int size)
		{
			m_filename = filename;
			m_size = size;
		}

		/// <summary>
		/// ファイル名とサイズを一行で出力
		/// </summary>
		/// <param name="tw"></param>
		public void Disp(TextWriter tw)
		{
			tw.Write("{0}\t{1}\n", m_filename, m_size);
		}

		/// <summary>
		/// このファイルの読み込みを一行ログに吐く
		/// </summary>
		/// <param name="tw"></param>
		/// <param name="group"></param>
		/// <param name="part"></param>
		public void Karilog(TextWriter tw, string group, Part part)
		{
			int half = m_size / 2;
			if (part == Part.Mae)
			{
				KariWrite_Load(tw, group, m_filename, 0, half);
			}
			else if (part == Part.Ato)
			{
				KariWrite_Load(tw, group, m_filename, half, m_size - half);
			}
			else
			{
				KariWrite_Load(tw, group, m_filename, 0, m_size);
			}
		}

		/// <summary>
		/// 読み込み一件のログ行: #CRIFS,Load,group,filename,offset,size
		/// </summary>
		public static void KariWrite_Load(TextWriter tw, string group, string filename, int offset, int size)
		{
			tw.Write("#CRIFS,Load,{0},{1},{2},{3}\n", group, filename, offset, size);
		}
    }
}
