/*
 * Concatenates log messages, with no separator between them, as UTF-16 bytes in a MemoryStream
 * that starts at 1,000,000 bytes of capacity and grows in steps of that size. Dump decodes
 * everything written so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lanvarex.Wfa.LogService
{
    public class MemoryLogger : Logger
    {
        MemoryStream memoryStream;
        UnicodeEncoding encoding = new UnicodeEncoding();
        /// <summary>
        /// Running byte total, used only to decide when to raise Capacity.
        /// </summary>
        int writePosition = 0;

        public MemoryLogger(string name) : base(name)
        {
            memoryStream = new MemoryStream(1000000);
        }

        public override string Dump()
        {
            string output;

            // Dump reads from a copy because disposing the reader also disposes its stream. CopyTo
            // leaves the original at its end, so later writes still append.
            MemoryStream memoryStreamCopy = new MemoryStream(this.memoryStream.Capacity);
            this.memoryStream.Position = 0;
            this.memoryStream.CopyTo(memoryStreamCopy);
            memoryStreamCopy.Position = 0;
            using (StreamReader streamReader = new StreamReader(memoryStreamCopy, encoding))
            {
                output = streamReader.ReadToEnd();
            }
            return output;
        }

        public override void ReleaseResources()
        {
            memoryStream.Dispose();
        }

        protected override void Write(string message)
        {
            byte[] rawMessage = encoding.GetBytes(message);
            int writeLength = rawMessage.Length;

            // Example: after 999,990 bytes, a 20-byte message raises Capacity to 2,000,000.
            if (memoryStream.Capacity < writePosition + writeLength)
            {
                memoryStream.Capacity += 1000000;
            }
            memoryStream.Write(rawMessage, 0, writeLength);

            writePosition += writeLength;
        }
    }
}
