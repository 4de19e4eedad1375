using System;
using System.Text;
using System.IO;
using System.Resources;
using System.Diagnostics;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
	/// <summary> The Service class. 
	/// It contains general utility methods and variables.
	/// </summary>
	public class Service
	{
		/// <summary>
		/// Demo entry point for the long pairing: 7890 goes into the high 32 bits and 123456 into
		/// the low 32, so lX gives back 123456 and lY gives back 7890.
		/// </summary>
		[STAThread]
		public static void  Main(System.String[] args)
		{
			long a = lPair(123456, 7890);
			System.Console.Out.WriteLine("p= " + a + ", x= " + lX(a) + ", y= " + lY(a));
		}
		
		/// <summary>Reads an in-file and returns the text </summary>
		
		public static System.String readFile(System.String file)
		{
			// Stays empty when the file cannot be opened, is not valid or fails to read; those
			// failures are only logged.
			System.String text = "";
            InputStream in_Renamed = null;

            try
			{
				in_Renamed = new InputStream(file);
				
				if (in_Renamed.isValid())
					text = in_Renamed.readFile();
			}
			catch (System.Exception ex)
			{
                Logger.getLogger("Service").log(LoggerLevel.WARNING, ex.StackTrace, ex);
			}
			finally 
			{
				// The stream is closed in finally so it is released even when reading throws.
				if (in_Renamed != null)
					in_Renamed.close();
			}
			
			return text;
		}
		
		/// <summary>Copies a file referenced by an URL to a directory of the local file system.</summary>
		
		public static  void copy(System.Uri url, System.String dstdir)
		{
			try
			{
				// get source file
				System.String srcFile = url.LocalPath;
				// Only the file name of the URL path is kept; it is written under dstdir, and
				// FileMode.Create overwrites an existing file of that name.
				System.IO.FileInfo fi = new System.IO.FileInfo(srcFile);
				System.String dstName = fi.Name;
				
				// open in-stream
				System.IO.Stream is_Renamed = new System.IO.FileStream(srcFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // open out-stream
                System.String arg_0_4_0 = dstdir;
				System.Char arg_0d_4 = System.IO.Path.DirectorySeparatorChar;
				
				System.IO.Stream os = new System.IO.FileStream(new System.IO.FileInfo(arg_0_4_0 + System.Convert.ToString(arg_0d_4) + dstName).FullName, System.IO.FileMode.Create);
				
				// copy file data
				// and close streams
				System.Int32 bufSize = 1024;
				sbyte[] buf = new sbyte[bufSize];
				System.Int32 size;
                // Each read can return fewer than bufSize bytes, so only the first size bytes are
                // written; the loop ends when a read returns 0.
                while ((size = (int)SupportClass.ReadInput(is_Renamed, buf, 0, buf.Length)) > 0)
				{
					os.Write(SupportClass.ToByteArray(buf), 0, size);
				}
                is_Renamed.Close();
                os.Close();
			}
			catch (System.IO.IOException ex)
			{
                // Only IOException is caught here; other exceptions reach the caller.
                Logger.getLogger("Messages").log(LoggerLevel.WARNING, ex.StackTrace, ex);
			}
		}
		
		/// <summary>Converts empty strings to null</summary>
		
		public static System.String toNull(System.String src)
		{
			// A null input is returned unchanged, since "".Equals(null) is false.
			if (!"".Equals(src))
				return src;
			return null;
		}
		
		/// <summary>Indents a text with given level </summary>
		
		public static System.String identln(int level, System.String txt)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			for (int i = 0; i < level; i++)
			{
				buf.Append(" ");
			}
			buf.Append(txt);
			return buf.ToString();
		}
		
		/// <summary>Pairs two values x,y into one single value </summary>
		
		public static int pair(int x, int y)
		{
			// x takes the low 16 bits and y the bits above, so x must lie in 0..65535 to keep y
			// intact. Example: pair(3, 2) = 0x20003 = 131075; X gives 3, Y gives 2.
			return (y << 16) | (x);
		}
		
		/// <summary>Returns y value of a paired value. </summary>
		/// <seealso cref="pair">
		/// </seealso>
		public static int Y(int p)
		{
			// Arithmetic shift, so a negative y keeps its sign.
			return p >> 16;
		}
		
		/// <summary>Returns x value of a paired value. </summary>
		/// <seealso cref="pair">
		/// </seealso>
		public static int X(int p)
		{
			return Convert.ToInt32(p & 65535);
		}
		
		/// <summary>Pairs two values x,y into one single long value </summary>
		
		public static long lPair(int x, int y)
		{
			// y fills the high 32 bits and x the low 32 bits.
			return (((long) y) << 32) | ((long) x);
		}
		
		/// <summary>Returns y value of a paired value. </summary>
		/// <seealso cref="pair">
		/// </seealso>
		public static int lY(long p)
		{
			return (int) (p >> 32);
		}
		
		/// <summary>Returns x value of a paired value. </summary>
		/// <seealso cref="pair">
		/// </seealso>
		public static int lX(long p)
		{
			return (int) p;
		}
		
		/// <summary>Decrements a paired value before y and x are decremented. </summary>
		
		public static int decrPair(int p)
		{
			// 16 << 12 equals 1 << 16, one unit of y, so this lowers y and x by one each. Example:
			// 131075 = pair(3, 2) becomes 65538 = pair(2, 1).
			return p - (16 << 12) - 1;
		}
		
		public static System.String handleMixedCase(System.String name)
		{
			// A quoted name keeps its case and loses its quotes; an unquoted name is folded to
			// upper case.
			if (name.StartsWith("\""))
			{
				name = name.Substring(1);
				if (name.EndsWith("\""))
					name = name.Substring(0, (name.Length - 1) - (0));
				if (name.IndexOf((System.Char) '.') > 0)
					name = name.Substring(0, (name.IndexOf((System.Char) '.') - 1) - (0)) + '.' + name.Substring(name.IndexOf((System.Char) '.') + 2);
			}
			else
				name = name.ToUpper();
			return name;
		}
		
		/// <summary>
		/// Each char becomes two chars, low 4 bits first. Example: 'A' (65) gives 65 % 16 = 1 and
		/// 65 / 16 = 4, so "GJ"; from2chars turns 4 * 16 + 1 back into 65.
		/// </summary>
		public static System.String into2chars(System.String data)
		{
			System.Text.StringBuilder out_Renamed = new System.Text.StringBuilder();
			for (int i = 0; i < data.Length; i++)
				out_Renamed.Append(into2chars(data[i]));
			return out_Renamed.ToString();
		}
		
		public static System.String from2chars(System.String data)
		{
			// Null gives null, and an odd-length input also gives null because its last char has
			// no partner.
			if (data == null)
				return null;
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			for (int i = 0; i < data.Length; )
			{
				char[] carr = new char[2];
				carr[0] = data[i++];
				if (i >= data.Length)
					return null;
				carr[1] = data[i++];
				str.Append(from2chars(carr));
			}
			return str.ToString();
		}
		
		/// <summary>Converts a single char (<code>input</code>) to two special chars 'F'..'V'
		/// using two remainder operations. </summary>
		/// <seealso cref="from2chars">
		/// </seealso>
		/// <seealso cref="periodicRemainder">
		/// </seealso>
		internal static char[] into2chars(char input)
		{
			return new char[]{(char) (periodicRemainder(input, 16) + 70), (char) (periodicDivision(input, 16) + 70)}; // 'F'='A'+5=65+5
		}
		
		
		/// <summary>Reverse to <seealso cref="into2chars"/>. </summary>
		internal static char from2chars(char[] input)
		{
			return (char) ((input[1] - 70) * 16 + (input[0] - 70));
		}
		
		/// <summary>Calculates remainder, result is always a positive value </summary>
		
		internal static int periodicRemainder(int i, int j)
		{
			// C# % keeps the sign of the dividend: -1 % 16 is -1, and adding 16 gives 15.
			int a = i % j;
			if (a < 0)
				a += j;
			return a;
		}
		
		/// <summary>Calculates division, result reflects the remainder
		/// used to calculate this division </summary>
		/// <seealso cref="periodicRemainder">
		/// </seealso>
		internal static int periodicDivision(int i, int j)
		{
			int a = i / j;
			if (a < 0)
				a--;
			return a;
		}
	}
}
