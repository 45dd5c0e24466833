/*
 * Picks one of three paths from the arguments. A lone "disp" sends CKarilog.Disp to standard
 * output. An Option name sends CKarilog.KariLog to standard output or, given a second argument,
 * KariLogFile to that path. Anything else prints usage and returns 1.
 */
using System;

namespace VellaNia.BrireRen.GaPack
{
    class Program
    {
		/// <summary>
		/// disp | Kantan20080806|Group|Part|Yokuderu [file]
		/// </summary>
		public static int Main(string[] args)
		{
			if (args.Length == 1 && args[0] == "disp")
			{
				CKarilog.Disp(Console.Out);
				return 0;
			}
			// 名前だけ受け付ける。数値は KariLog の最後の分岐で止まらない。
			if ((args.Length == 1 || args.Length == 2) && Array.IndexOf(Enum.GetNames(typeof(CKarilog.Option)), args[0]) >= 0)
			{
				CKarilog.Option opt = (CKarilog.Option)Enum.Parse(typeof(CKarilog.Option), args[0]);
				if (args.Length == 1)
				{
					CKarilog.KariLog(Console.Out, opt);
				}
				else
				{
					CKarilog.KariLogFile(args[1], opt);
				}
				return 0;
			}
			Console.Error.Write("usage: disp | {Kantan20080806|Group|Part|Yokuderu} [file]\n");
			return 1;
		}
    }
}
