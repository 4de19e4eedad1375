// The conversion helpers the parser's Java-converted code calls
// (SupportClass.ReadInput / ToByteArray).
using System;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    internal class SupportClass
    {
        /// <summary>
        /// Reads up to count bytes into target from start; returns the bytes read, 0 at the end.
        /// </summary>
        public static int ReadInput(System.IO.Stream sourceStream, sbyte[] target, int start, int count)
        {
            if (target.Length == 0)
                return 0;
            byte[] receiver = new byte[target.Length];
            int bytesRead = sourceStream.Read(receiver, start, count);
            if (bytesRead <= 0)
                return 0;
            for (int i = start; i < start + bytesRead; i++)
                target[i] = (sbyte)receiver[i];
            return bytesRead;
        }

        public static byte[] ToByteArray(sbyte[] sbyteArray)
        {
            byte[] byteArray = null;
            if (sbyteArray != null)
            {
                byteArray = new byte[sbyteArray.Length];
                for (int index = 0; index < sbyteArray.Length; index++)
                    byteArray[index] = (byte)sbyteArray[index];
            }
            return byteArray;
        }
    }
}
