/*
 * Builds a framed byte packet: callers append payload text, then finalizing wraps it as 0xAB, the
 * header, the command byte, a two-byte payload length, the payload and a trailing 0xBB. Reset
 * clears the payload so the object can be reused with the same header.
 */
namespace UDP_To_AA_Bridge.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class CommandPacket : List<byte>
    {
        private byte[] header;

        private byte command;

        private bool isFinalized;

        private bool IsFinalized
        {
            get { return this.isFinalized; }
            set { this.isFinalized = value; }
        }

        internal void FinalizePacket()
        {
            // The length counts only payload bytes and is taken before any framing is inserted.
            // For example, 5 payload bytes give 05 00 on a little-endian machine.
            var count = this.Count;
            this.InsertRange(0, BitConverter.GetBytes((ushort)count));
            this.Insert(0, this.command);

            this.InsertRange(0, this.header);
            this.Insert(0, 0xAB);
            this.Add(0xBB);
            this.IsFinalized = true;
        }

        internal void AppendText(string text)
        {
            this.AddRange(Encoding.GetEncoding(1256).GetBytes(text));
        }

        internal byte[] GetPacketBytes()
        {
            // This guard matters because FinalizePacket inserts into the list itself, so a second
            // call would wrap the packet again.
            if (!this.IsFinalized)
            {
                this.FinalizePacket();
            }

            return this.ToArray();
        }

        public void Reset(byte command)
        {
            this.IsFinalized = false;
            this.command = command;
            this.Clear();
        }

        public CommandPacket(byte command, byte[] header)
        {
            this.IsFinalized = false;
            this.command = command;
            this.header = header;
        }
    }
}
