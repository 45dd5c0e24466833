/*
 * xUnit checks of CKarilog output. Table parses Disp into name and size pairs. Records checks a
 * log's fixed banner, header and footer, then parses the load lines between them. Log runs KariLog
 * into memory and feeds the result to Records. Each fact compares those records with Table or with
 * fixed counts for one option.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VellaNia.BrireRen.GaPack
{
    public class CKarilogTests
    {
		/// <summary>
		/// Disp の出力を (名前, サイズ) に分ける
		/// </summary>
		static (string name, int size)[] Table()
		{
			StringWriter sw = new StringWriter();
			CKarilog.Disp(sw);
			// RemoveEmptyEntries drops the piece after the final newline, so every row has a tab
			// and a numeric size.
			return sw.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries)
				.Select(l => l.Split('\t')).Select(f => (f[0], int.Parse(f[1]))).ToArray();
		}

		/// <summary>
		/// バナー、ヘッダ、終わりの行を確かめ、読み込み行を (group, name, offset, size) で返す
		/// </summary>
		static (string group, string name, int offset, int size)[] Records(string log)
		{
			string[] lines = log.Split('\n');
			Assert.Equal("こっから仮ログ", lines[0]);
			Assert.Equal("------ bootrom ver 2.01 -----", lines[1]);
			Assert.Matches(@"^#CRIFS,H,.+,XXXXXX Ver\.7\.69 ", lines[5]);
			Assert.Equal("仮ログ終わり", lines[^2]);
			Assert.Equal("", lines[^1]);
			return lines[6..^2].Select(l =>
			{
				// The group must be word characters, but the name may hold commas because the two
				// digit fields are anchored at the end.
				Match m = Regex.Match(l, @"^#CRIFS,Load,(\w+),(.+),(\d+),(\d+)$");
				Assert.True(m.Success, l);
				return (m.Groups[1].Value, m.Groups[2].Value, int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
			}).ToArray();
		}

		static (string group, string name, int offset, int size)[] Log(CKarilog.Option opt)
		{
			StringWriter sw = new StringWriter();
			CKarilog.KariLog(sw, opt);
			return Records(sw.ToString());
		}

		[Fact]
		public void Disp_ListsEveryEntryInTableOrder()
		{
			var table = Table();
			Assert.Equal(CKarilog.m_table.Length, table.Length);
			Assert.Equal(("mkrom_xbox360.bat", 139), table[0]);
			Assert.Equal(("S7_19201080_23976_60M.sfd", 455809024), table[^1]);
			// Zip pairs each row with the next, so this requires sizes never to decrease down the
			// table.
			Assert.True(table.Zip(table.Skip(1)).All(p => p.First.size <= p.Second.size));
		}

		[Fact]
		public void Kantan20080806_NumberedLoadsWithContiguousBgm()
		{
			var recs = Log(CKarilog.Option.Kantan20080806);
			var files = recs.Where(r => r.name != "bgm.adx").ToArray();
			// There are 78 records naming file0 to file25 three times over; for example, i=27
			// gives file1.dat.
			Assert.Equal(Enumerable.Range(0, 78).Select(i => ("eigox3", "file" + (i % 26) + ".dat", 0, 10000)), files);
			var bgm = recs.Where(r => r.name == "bgm.adx").ToArray();
			Assert.True(bgm.Length >= 2);
			// Chunks must be contiguous: for example, k=2 expects offset 60000 and size 30000.
			Assert.Equal(Enumerable.Range(0, bgm.Length).Select(k => ("eigox3", "bgm.adx", 30000 * k, 30000)), bgm);
		}

		[Fact]
		public void Group_WholeFilesUnderTwoLabels()
		{
			var table = Table();
			var recs = Log(CKarilog.Option.Group);
			Assert.Equal(33, recs.Length);
			Assert.All(recs, r => Assert.Contains((r.name, r.size), table));
			Assert.All(recs, r => Assert.Equal(0, r.offset));
			// Distinct and OrderBy make the check ignore the order in which groups appear.
			Assert.Equal(new[] { "Hanagumi", "Tsukigumi" }, recs.Select(r => r.group).Distinct().OrderBy(g => g));
		}

		[Fact]
		public void Part_FirstHalvesThenSecondHalvesCoverEachFile()
		{
			var table = Table();
			var recs = Log(CKarilog.Option.Part);
			Assert.Equal(100, recs.Length);
			for (int i = 0; i < 50; i++)
			{
				var mae = recs[i];
				var ato = recs[50 + i];
				// Record i pairs with record 50+i and with table[i*3]; for example, i=2 uses
				// table[6]. The second half must start where the first ends.
				Assert.Equal(table[i * 3].name, mae.name);
				Assert.Equal(mae.name, ato.name);
				Assert.Equal(0, mae.offset);
				Assert.Equal(mae.size, ato.offset);
				Assert.Equal(table[i * 3].size, mae.size + ato.size);
			}
		}

		[Fact]
		public void Yokuderu_FiftyWholeFiles()
		{
			var table = Table();
			var recs = Log(CKarilog.Option.Yokuderu);
			Assert.Equal(50, recs.Length);
			Assert.All(recs, r => Assert.Equal(("Hanagumi", 0), (r.group, r.offset)));
			Assert.All(recs, r => Assert.Contains((r.name, r.size), table));
		}

		[Fact]
		public void KariLogFile_ReplacesOlderFile()
		{
			string path = Path.GetTempFileName();
			try
			{
				// The 100000 filler characters would break the footer checks in Records if any old
				// text survived.
				File.WriteAllText(path, new string('x', 100000));
				CKarilog.KariLogFile(path, CKarilog.Option.Yokuderu);
				Assert.Equal(50, Records(File.ReadAllText(path)).Length);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void Main_RejectsMissingOrUnknownCommand()
		{
			// Restoring in finally keeps the real error stream for later tests even when an assert
			// throws.
			TextWriter err = Console.Error;
			StringWriter sw = new StringWriter();
			Console.SetError(sw);
			try
			{
				Assert.Equal(1, Program.Main(new string[0]));
				Assert.Equal(1, Program.Main(new[] { "1" }));
			}
			finally
			{
				Console.SetError(err);
			}
			// Both calls write to sw, so this checks the first usage line.
			Assert.StartsWith("usage:", sw.ToString());
		}
    }
}
