// Stand-in replacement for the Modbus library (ModbusLib, ModbusLib.Protocols) that the OBDAFEN
// controls use, written from their calls: the request/answer of one Modbus transaction.
namespace ModbusLib.Protocols
{
    /// <summary>
    /// One Modbus request and its answer. Registers are one Data word each. Bits (FC 1, 2, 15)
    /// are packed sixteen to a word, the first eight in the high byte with the first bit in
    /// bit 0, so Data holds (Count + 15) / 16 words. For FC 5 and 6, Data[0] is the value.
    /// </summary>
    public class ModbusCommand
    {
        public delegate void OutgoingData(byte[] data, int len, string ip);

        public delegate void IncommingData(byte[] data, int len, string ip);

        public ModbusCommand(byte functionCode)
        {
            FunctionCode = functionCode;
        }

        public byte FunctionCode { get; }

        public int Offset { get; set; }

        public int Count { get; set; }

        /// <summary>The MBAP transaction id over TCP (its low 16 bits); unused over RTU.</summary>
        public int TransId { get; set; }

        public ushort[] Data { get; set; }

        /// <summary>0, or the Modbus exception code of the answer (set by a slave's handler).</summary>
        public byte ExceptionCode { get; set; }

        /// <summary>
        /// The (count + 7) / 8 wire bytes of count packed bits: the high byte of word 0, its low
        /// byte, the high byte of word 1, and so on. Bits past count are sent as zero.
        /// </summary>
        internal static byte[] PackBits(ushort[] words, int count)
        {
            byte[] bytes = new byte[(count + 7) / 8];
            for (int i = 0; i < bytes.Length; i++)
            {
                ushort word = words != null && i / 2 < words.Length ? words[i / 2] : (ushort)0;
                bytes[i] = (byte)(i % 2 == 0 ? word >> 8 : word);
            }
            if (count % 8 != 0)
                bytes[bytes.Length - 1] &= (byte)((1 << (count % 8)) - 1);
            return bytes;
        }

        /// <summary>The Data words of count bits read from the wire bytes at source[offset].</summary>
        internal static ushort[] UnpackBits(byte[] source, int offset, int count)
        {
            ushort[] words = new ushort[(count + 15) / 16];
            int byteCount = (count + 7) / 8;
            for (int i = 0; i < byteCount; i++)
            {
                int shift = i % 2 == 0 ? 8 : 0;
                words[i / 2] |= (ushort)(source[offset + i] << shift);
            }
            return words;
        }

        /// <summary>The first count words, big-endian; missing words are sent as zero.</summary>
        internal static byte[] PackWords(ushort[] words, int count)
        {
            byte[] bytes = new byte[count * 2];
            for (int i = 0; i < count && words != null && i < words.Length; i++)
            {
                bytes[2 * i] = (byte)(words[i] >> 8);
                bytes[2 * i + 1] = (byte)words[i];
            }
            return bytes;
        }

        internal static ushort[] UnpackWords(byte[] source, int offset, int count)
        {
            ushort[] words = new ushort[count];
            for (int i = 0; i < count; i++)
                words[i] = (ushort)((source[offset + 2 * i] << 8) | source[offset + 2 * i + 1]);
            return words;
        }
    }
}
