/*
 * Describes one Modbus data point (slave, address, register table, data type, byte order, element
 * count) and holds its current value as a boxed array in rawValue. The first constructor parses a
 * comma-separated definition line, and ToString writes the same six fields back in the same order.
 * Value converts rawValue to and from a comma-joined text form. UShorts converts it to and from
 * 16-bit register words, passing multi-byte types through GetByteArray to apply Format. Both
 * setters write rawValue, so each conversion reads whatever the last setter left there, and Equals
 * compares Variables by that raw value alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OBDAFEN.Modbus
{
    public class Variable
    {
        /// <summary>
        /// The four Modbus data tables. Value reads Coil and DiscreteInput values as flags and the
        /// two register kinds as numbers. The Value setter accepts only Coil and HoldingRegister.
        /// </summary>
        public enum RegisterType
        {
            DiscreteInput = 0,
            Coil,
            InputRegister,
            HoldingRegister
        }

        /// <summary>
        /// Element type of rawValue. Bit maps to bool[], and the others map to arrays of the
        /// matching .NET type. UShorts spreads each element over one word (Int16, UInt16), two
        /// words (Int32, UInt32, Float) or four words (Double), while Bit packs sixteen flags per
        /// word.
        /// </summary>
        public enum DataType
        {
            Bit = 0,
            Int16,
            UInt16,
            Int32,
            UInt32,
            Float,
            Double
        }

        /// <summary>
        /// ABCD and ABCDEFGH keep the bytes in BitConverter's host order. The other names give the
        /// rearrangement GetByteArray applies: four-letter names work on 4-byte groups and
        /// eight-letter names on 8-byte groups.
        /// </summary>
        public enum DataFormat
        {
            ABCD = 0,
            CDAB,
            BADC,
            DCBA,
            ABCDEFGH,
            GHEFCDAB,
            BADCFEHG,
            HGFEDCBA
        }

        /// <summary>
        /// Current value, normally an array whose element type matches Type (bool[] for Bit,
        /// float[] for Float and so on); null means no value. Value also prints a BitArray or a
        /// scalar for the bit tables, and Equals handles scalars, but both setters store only
        /// arrays or null.
        /// </summary>
        internal object rawValue;
        /// <summary>
        /// statusCode, note and revision are reset by both constructors and are not read anywhere
        /// in this class.
        /// </summary>
        internal int statusCode;
        internal string note;
        internal int revision;
        /// <summary>
        /// Holds the last result of the UShorts getter or the array given to its setter. The getter
        /// rebuilds it on every call, so it does not serve as a lasting cache.
        /// </summary>
        private ushort[] mUShorts;

        public string ErrMsg { get; set; }
        public byte SlaveID { get; set; }
        public string Addr { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public RegisterType RegType { get; set; }
        public DataType Type { get; set; }
        public DataFormat Format { get; set; }
        /// <summary>
        /// Element count. The Value setter keeps at most Size entries, and the UShorts setter
        /// decodes at most Size flags for Bit. The definition constructor sets 1 when the sixth
        /// field is missing or not a number, but leaves 0 when it stops parsing earlier.
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// Both constructors set this to true, even when the definition line is too short or an
        /// enum field fails to parse.
        /// </summary>
        public bool IsValid { get; set; }
        public bool CommErr { get; set; }

        public string Value
        {
            // Builds the text by putting a comma before every element and dropping the first comma
            // at the end. Flags print as True/False, and numbers go through string.Format in the
            // current culture. A null value, a Bit type on a register table, or an array whose
            // element type does not match Type all give an empty string.
            get
            {
                string rsp = "";
                if (this.rawValue == null)
                    return rsp;

                switch (this.RegType)
                {
                    case RegisterType.Coil:
                    case RegisterType.DiscreteInput:
                        // bool[] is the only array type printed here; any other array type leaves
                        // the text empty.
                        if (this.rawValue is Array)
                        {
                            if (this.rawValue is bool[])
                            {
                                bool[] t = this.rawValue as bool[];
                                for (int i = 0; i < t.Length; i++)
                                    rsp = rsp + "," + t[i].ToString();
                            }
                        }
                        else if (this.rawValue is BitArray)
                        {
                            // Reached for a BitArray, which is not a System.Array and so misses
                            // the branch above; each bit prints as True or False.
                            BitArray t = this.rawValue as BitArray;
                            for (int i = 0; i < t.Length; i++)
                                rsp = rsp + "," + t[i].ToString();
                        }
                        else
                            rsp = "," + this.rawValue.ToString();
                        break;
                    case RegisterType.HoldingRegister:
                    case RegisterType.InputRegister:
                        // Register tables print only arrays, so a scalar rawValue yields an empty
                        // string. Each case also checks the array type, so a value stored under a
                        // different Type prints nothing.
                        if (this.rawValue is Array)
                        {
                            switch (this.Type)
                            {
                                case DataType.Int16:
                                    if (this.rawValue is short[])
                                    {
                                        short[] t = this.rawValue as short[];
                                        foreach (short s in t)
                                            rsp += string.Format(",{0}", s);
                                    }
                                    break;
                                case DataType.Int32:
                                    if (this.rawValue is int[])
                                    {
                                        int[] t = this.rawValue as int[];
                                        for (int i = 0; i < t.Length; i++)
                                            rsp += string.Format(",{0}", t[i]);
                                    }
                                    break;
                                case DataType.UInt16:
                                    if (this.rawValue is ushort[])
                                    {
                                        ushort[] t = this.rawValue as ushort[];
                                        foreach (ushort ui in t)
                                            rsp += string.Format(",{0}", ui);
                                    }
                                    break;
                                case DataType.UInt32:
                                    if (this.rawValue is uint[])
                                    {
                                        uint[] t = this.rawValue as uint[];
                                        for (int i = 0; i < t.Length; i++)
                                            rsp += string.Format(",{0}", t[i]);
                                    }
                                    break;
                                case DataType.Float:
                                    if (this.rawValue is float[])
                                    {
                                        float[] t = this.rawValue as float[];
                                        for (int i = 0; i < t.Length; i++)
                                            rsp += string.Format(",{0}", t[i]);
                                    }
                                    break;
                                case DataType.Double:
                                    if (this.rawValue is double[])
                                    {
                                        double[] t = this.rawValue as double[];
                                        for (int i = 0; i < t.Length; i++)
                                            rsp += string.Format(",{0}", t[i]);
                                    }
                                    break;
                            }
                        }
                        break;
                }
                // Example: a bool[] {true, false} builds ",True,False" and returns "True,False".
                return rsp.Length > 0 ? rsp.Substring(1) : "";
            }
            // Parses a comma-separated string into rawValue for Coil or HoldingRegister, keeping
            // at most Size entries and ignoring the rest. ErrMsg is cleared first and is set again
            // when the register table is not writable or any token fails to parse. A null value
            // throws when Split is called.
            set
            {
                this.ErrMsg = "";
                string[] strArray = value.Split(new char[] { ',' });
                if (strArray.Length == 0)
                    return;

                bool flag = true;
                switch (this.RegType)
                {
                    case RegisterType.Coil:
                        // Example: Size 3 with "1,false,x,0" uses three tokens and stores {true,
                        // false, false}. The unrecognized x stays false and clears flag, so ErrMsg
                        // is filled while the array is still stored.
                        int num1 = strArray.Length <= this.Size ? strArray.Length : this.Size;
                        bool[] x = new bool[num1];
                        for (int index = 0; index < num1; ++index)
                        {
                            // Upper-casing makes the match case-insensitive, so "True", "true" and
                            // "TRUE" all work and the getter's own output parses back. The token
                            // is not trimmed, so " 1" is rejected.
                            strArray[index] = strArray[index].ToUpper();
                            string str = strArray[index];
                            if (!(str == "TRUE") && !(str == "1"))
                            {
                                if (str == "FALSE" || str == "0")
                                    x[index] = false;
                                else
                                    flag = false;
                            }
                            else
                                x[index] = true;
                        }
                        this.rawValue = (object)x;
                        break;
                    case RegisterType.HoldingRegister:
                        // Bit has no case here, so a HoldingRegister with Type Bit leaves rawValue
                        // unchanged and reports no error.
                        int num2 = strArray.Length <= this.Size ? strArray.Length : this.Size;
                        switch (this.Type)
                        {
                            case DataType.Int16:
                                List<short> intList1 = new List<short>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    short result;
                                    // Parsing uses the current culture, and an out-of-range number
                                    // such as 40000 for Int16 also fails. The first bad token ends
                                    // the loop, so rawValue keeps only the values before it. For
                                    // Size 4 and "5,x,7" it becomes {5} and ErrMsg is set.
                                    if (short.TryParse(strArray[index], out result))
                                        intList1.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList1.ToArray();
                                break;
                            case DataType.UInt16:
                                List<ushort> intList2 = new List<ushort>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    ushort result;
                                    if (ushort.TryParse(strArray[index], out result))
                                        intList2.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList2.ToArray();
                                break;
                            case DataType.Int32:
                                List<int> intList3 = new List<int>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    int result;
                                    if (int.TryParse(strArray[index], out result))
                                        intList3.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList3.ToArray();
                                break;
                            case DataType.UInt32:
                                List<uint> intList4 = new List<uint>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    uint result;
                                    if (uint.TryParse(strArray[index], out result))
                                        intList4.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList4.ToArray();
                                break;
                            case DataType.Float:
                                List<float> intList5 = new List<float>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    float result;
                                    // Float and double parsing follow the current culture's
                                    // decimal separator.
                                    if (float.TryParse(strArray[index], out result))
                                        intList5.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList5.ToArray();
                                break;
                            case DataType.Double:
                                List<double> intList6 = new List<double>();
                                for (int index = 0; index < num2; ++index)
                                {
                                    double result;
                                    if (double.TryParse(strArray[index], out result))
                                        intList6.Add(result);
                                    else
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                this.rawValue = (object)intList6.ToArray();
                                break;
                        }
                        break;
                    // DiscreteInput and InputRegister land here. The value is not parsed, rawValue
                    // is unchanged, and only the not-writable message is set.
                    default:
                        this.ErrMsg = "变量[" + this.Name + "]的寄存器类型不可写入!";
                        break;
                }

                // flag is cleared only in the Coil and HoldingRegister branches, so this never
                // overwrites the not-writable message.
                if (!flag)
                    this.ErrMsg = "解析寄存器值失败: " + value;
            }
        }

        /// <summary>
        /// Uses the base identity hash, which does not follow the raw-value comparison in Equals.
        /// </summary>
        public override int GetHashCode() => 
            base.GetHashCode();

        /// <summary>
        /// Two Variables are equal when their raw values match element by element for this
        /// instance's Type; address, name and the other definition fields are not compared. Any
        /// cast or null failure is caught and gives false. So two distinct Variables with null
        /// values, or with arrays of different element types, are unequal.
        /// </summary>
        public override bool Equals(object var)
        {
            if (ReferenceEquals(var, this))
                return true;

            Variable v = var as Variable;
            if (v == null)
                return false;

            try
            {
                switch (this.Type)
                {
                    case DataType.Bit:
                        // Arrays compare with SequenceEqual, so order and length must match; a
                        // scalar is unboxed and compared with ==.
                        if (this.rawValue is Array)
                        {
                            bool[] v0 = this.rawValue as bool[];
                            bool[] v1 = v.rawValue as bool[];
                            return v0.SequenceEqual(v1);
                        }
                        return (bool)this.rawValue == (bool)v.rawValue;
                    case DataType.Int16:
                        if (this.rawValue is Array)
                        {
                            short[] v0 = this.rawValue as short[];
                            short[] v1 = v.rawValue as short[];
                            return v0.SequenceEqual(v1);
                        }
                        return (short)this.rawValue == (short)v.rawValue;
                    case DataType.Int32:
                        if (this.rawValue is Array)
                        {
                            int[] v0 = this.rawValue as int[];
                            int[] v1 = v.rawValue as int[];
                            return v0.SequenceEqual(v1);
                        }
                        return (int)this.rawValue == (int)v.rawValue;
                    case DataType.UInt16:
                        if (this.rawValue is Array)
                        {
                            ushort[] v0 = this.rawValue as ushort[];
                            ushort[] v1 = v.rawValue as ushort[];
                            return v0.SequenceEqual(v1);
                        }
                        return (ushort)this.rawValue == (ushort)v.rawValue;
                    case DataType.UInt32:
                        if (this.rawValue is Array)
                        {
                            uint[] v0 = this.rawValue as uint[];
                            uint[] v1 = v.rawValue as uint[];
                            return v0.SequenceEqual(v1);
                        }
                        return (uint)this.rawValue == (uint)v.rawValue;
                    case DataType.Float:
                        if (this.rawValue is Array)
                        {
                            float[] v0 = this.rawValue as float[];
                            float[] v1 = v.rawValue as float[];
                            return v0.SequenceEqual(v1);
                        }
                        return (float)this.rawValue == (float)v.rawValue;
                    case DataType.Double:
                        if (this.rawValue is Array)
                        {
                            double[] v0 = this.rawValue as double[];
                            double[] v1 = v.rawValue as double[];
                            return v0.SequenceEqual(v1);
                        }
                        return (double)this.rawValue == (double)v.rawValue;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Converts rawValue to and from 16-bit register words. The getter returns null unless
        /// rawValue is an array of the type that Type names.
        /// </summary>
        public ushort[] UShorts
        {
            get
            {
                this.mUShorts = (ushort[])null;
                if (!(this.rawValue is Array))
                    return this.mUShorts;

                byte[] a1 = new byte[0];
                List<byte> byteList = new List<byte>();

                switch (this.Type)
                {
                    case DataType.Bit:
                        bool[] a2 = this.rawValue as bool[];
                        if (a2 != null)
                        {
                            // A single flag uses the Modbus write-single-coil encoding: 65280
                            // (0xFF00) for true and 0 for false.
                            if (a2.Length == 1)
                            {
                                this.mUShorts = new ushort[a2.Length];
                                this.mUShorts[0] = a2[0] ? (ushort)65280 : (ushort)0;
                            }
                            else
                            {
                                // Longer flag arrays pack sixteen flags per word, rounding up: 3
                                // flags need (3 + 15) / 16 = 1 word, and 17 flags need 2.
                                int length = (a2.Length + 15) / 16;
                                this.mUShorts = new ushort[length];
                                // Each pass fills one word from up to sixteen bits. It stops early
                                // when the input runs out, so a short last group leaves its
                                // remaining bit positions 0.
                                for (int index2 = 0, index3 = 0; index2 < length; index2++)
                                {
                                    byte num1 = 0, num2 = 0;
                                    // Flags are packed least-significant bit first: the first
                                    // eight go into num1 and the next eight into num2.
                                    for (int index4 = 0; index4 < 8 && index3 < a2.Length; ++index4, ++index3)
                                    {
                                        if (a2[index3])
                                            num1 |= (byte)(1 << index4);
                                        else
                                            num1 &= (byte)~(1 << index4);
                                    }
                                    for (int index4 = 0; index4 < 8 && index3 < a2.Length; ++index4, ++index3)
                                    {
                                        if (a2[index3])
                                            num2 |= (byte)(1 << index4);
                                        else
                                            num2 &= (byte)~(1 << index4);
                                    }
                                    // num1 becomes the high byte. Example: flags {true, false,
                                    // true} give num1 = 5 and num2 = 0, so the word is 0x0500
                                    // (1280).
                                    this.mUShorts[index2] = (ushort)((uint)num1 << 8 | (uint)num2);
                                }
                            }
                        }
                        break;
                    case DataType.Int16:
                        short[] a3 = this.rawValue as short[];
                        if (a3 != null)
                        {
                            // The cast keeps the two's-complement bits, so -1 becomes 65535.
                            this.mUShorts = new ushort[a3.Length];
                            for (int index = 0; index < a3.Length; ++index)
                                this.mUShorts[index] = (ushort)a3[index];
                        }
                        break;
                    case DataType.UInt16:
                        ushort[] a4 = this.rawValue as ushort[];
                        if (a4 != null)
                        {
                            this.mUShorts = new ushort[a4.Length];
                            a4.CopyTo((Array)this.mUShorts, 0);
                        }
                        break;
                    case DataType.Int32:
                        int[] a5 = this.rawValue as int[];
                        if (a5 != null)
                        {
                            // BitConverter writes host byte order, which is little-endian on
                            // common platforms; there an int 0x12345678 gives bytes 78 56 34 12.
                            // ABCD keeps those bytes, so the low word 0x5678 comes out first. CDAB
                            // turns them into 34 12 78 56, giving 0x1234 and then 0x5678.
                            foreach (int i in a5)
                                byteList.AddRange((IEnumerable<byte>)BitConverter.GetBytes(i));
                            a1 = byteList.ToArray();
                            byte[] a6 = this.GetByteArray(a1, this.Format);
                            // Two words per element, read two bytes at a time from the reordered
                            // buffer.
                            this.mUShorts = new ushort[a5.Length << 1];
                            for (int index = 0; index < this.mUShorts.Length; ++index)
                                this.mUShorts[index] = BitConverter.ToUInt16(a6, index * 2);
                        }
                        break;
                    case DataType.UInt32:
                        uint[] a7 = this.rawValue as uint[];
                        if (a7 != null)
                        {
                            foreach (uint ui in a7)
                                byteList.AddRange((IEnumerable<byte>)BitConverter.GetBytes(ui));
                            a1 = byteList.ToArray();
                            byte[] a6 = this.GetByteArray(a1, this.Format);
                            this.mUShorts = new ushort[a7.Length << 1];
                            for (int index = 0; index < this.mUShorts.Length; ++index)
                                this.mUShorts[index] = BitConverter.ToUInt16(a6, index * 2);
                        }
                        break;
                    case DataType.Float:
                        float[] a8 = this.rawValue as float[];
                        if (a8 != null)
                        {
                            foreach (float f in a8)
                                byteList.AddRange((IEnumerable<byte>)BitConverter.GetBytes(f));
                            a1 = byteList.ToArray();
                            byte[] a6 = this.GetByteArray(a1, this.Format);
                            this.mUShorts = new ushort[a8.Length << 1];
                            // Same layout as the integer cases; this loop walks byte offsets
                            // instead of word indexes.
                            for (int index1 = 0, index2 = 0; index1 < a6.Length; index1 += 2, ++index2)
                                this.mUShorts[index2] = BitConverter.ToUInt16(a6, index1);
                        }
                        break;
                    case DataType.Double:
                        double[] a9 = this.rawValue as double[];
                        if (a9 != null)
                        {
                            foreach (double d in a9)
                                byteList.AddRange((IEnumerable<byte>)BitConverter.GetBytes(d));
                            a1 = byteList.ToArray();
                            byte[] a6 = this.GetByteArray(a1, this.Format);
                            // Four words per double. The eight-letter formats rearrange whole
                            // doubles, and a four-letter format rearranges each 4-byte half.
                            this.mUShorts = new ushort[a9.Length << 2];
                            for (int index = 0; index < this.mUShorts.Length; ++index)
                                this.mUShorts[index] = BitConverter.ToUInt16(a6, index * 2);
                        }
                        break;
                }
                return this.mUShorts;
            }
            // Decodes words back into a typed array in rawValue, and null clears the value. Words
            // are first laid out as host-order bytes, which reverses the getter's final reading
            // step.
            set
            {
                this.mUShorts = value;
                if (this.mUShorts == null)
                {
                    this.rawValue = (object)null;
                }
                else
                {
                    List<byte> byteList = new List<byte>();
                    foreach (ushort uint16 in this.mUShorts)
                        byteList.AddRange((IEnumerable<byte>)BitConverter.GetBytes(uint16));
                    byte[] array = byteList.ToArray();
                    switch (this.Type)
                    {
                        case DataType.Bit:
                            List<bool> boolList = new List<bool>();
                            // Only a one-flag variable given exactly one word uses the single-coil
                            // encoding. Only exactly 65280 reads as true; any other word, such as
                            // 1, gives false.
                            if (this.Size == 1 && this.mUShorts.Length == 1)
                                boolList.Add(this.mUShorts[0] == (ushort)65280);
                            else
                            {
                                int num = 0;
                                foreach (ushort uint16 in this.mUShorts)
                                {
                                    // Swaps the two bytes of the word so that bit 0 of index1 is
                                    // the getter's first flag. Example: 0x0500 becomes 0x0005, and
                                    // with Size 3 the flags read {true, false, true}, undoing the
                                    // getter's packing.
                                    ushort index1 = (ushort)(((int)uint16 >> 8 & (int)byte.MaxValue) | ((int)uint16 << 8 & 65280));
                                    // Stops once Size flags are read, so padding bits in the last
                                    // word are dropped. Fewer words than needed give fewer than
                                    // Size flags.
                                    for (int index2 = 0; index2 < 16 && num < this.Size; ++index2, ++num)
                                        boolList.Add(((int)index1 & 1 << index2) != 0);
                                }
                            }
                            this.rawValue = (object)boolList.ToArray();
                            break;
                        case DataType.Int16:
                            List<short> intList1 = new List<short>();
                            // 16-bit types take each word as it is. Format is not applied, and
                            // Size does not limit the count.
                            for (int index = 0; index < array.Length; index += 2)
                                intList1.Add(BitConverter.ToInt16(array, index));
                            this.rawValue = (object)intList1.ToArray();
                            break;
                        case DataType.UInt16:
                            List<ushort> intList2 = new List<ushort>();
                            for (int index = 0; index < array.Length; index += 2)
                                intList2.Add(BitConverter.ToUInt16(array, index));
                            this.rawValue = (object)intList2.ToArray();
                            break;
                        case DataType.Int32:
                            // GetByteArray is used in this direction too. Each rearrangement it
                            // applies is its own inverse, so the getter's words decode back to the
                            // same values.
                            byte[] byteArray1 = this.GetByteArray(array, this.Format);
                            List<int> intList3 = new List<int>();
                            for (int index = 0; index < byteArray1.Length; index += 4)
                                intList3.Add(BitConverter.ToInt32(byteArray1, index));
                            this.rawValue = (object)intList3.ToArray();
                            break;
                        case DataType.UInt32:
                            byte[] byteArray2 = this.GetByteArray(array, this.Format);
                            List<uint> intList4 = new List<uint>();
                            for (int index = 0; index < byteArray2.Length; index += 4)
                                intList4.Add(BitConverter.ToUInt32(byteArray2, index));
                            this.rawValue = (object)intList4.ToArray();
                            break;
                        case DataType.Float:
                            byte[] byteArray3 = this.GetByteArray(array, this.Format);
                            List<float> intList5 = new List<float>();
                            for (int index = 0; index < byteArray3.Length; index += 4)
                                intList5.Add(BitConverter.ToSingle(byteArray3, index));
                            this.rawValue = (object)intList5.ToArray();
                            break;
                        case DataType.Double:
                            byte[] byteArray4 = this.GetByteArray(array, this.Format);
                            List<double> intList6 = new List<double>();
                            // The bound skips an incomplete trailing group, so leftover words that
                            // do not make up a full double are ignored.
                            for (int index = 0; index + 8 <= byteArray4.Length; index += 8)
                                intList6.Add(BitConverter.ToDouble(byteArray4, index));
                            this.rawValue = (object)intList6.ToArray();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses a definition line in the field order Addr,Name,RegType,Type[,Format[,Size]], the
        /// same order ToString writes. Parsing stops at the first field that fails, leaving later
        /// properties at their defaults (DiscreteInput, Bit, ABCD, Size 0). A line with fewer than
        /// four fields sets only SlaveID and IsValid.
        /// </summary>
        public Variable(byte slaveid, string strValue)
        {
            this.rawValue = (object)null;
            this.statusCode = 0;
            this.note = "";
            this.revision = 0;
            this.SlaveID = slaveid;
            this.IsValid = true;

            string[] strArray = strValue.Split(new char[] { ',' });
            if (strArray.Length < 4) return;

            this.Addr = strArray[0];
            this.Name = strArray[1];
            Variable.RegisterType result1;
            // Enum.TryParse accepts a member name or a number, so "HoldingRegister" and "3" both
            // work, and a number outside the declared members is accepted too. Name matching is
            // case-sensitive.
            if (!Enum.TryParse<Variable.RegisterType>(strArray[2], out result1))
                return;
            this.RegType = result1;

            Variable.DataType result2;
            if (!Enum.TryParse<Variable.DataType>(strArray[3], out result2))
                return;
            this.Type = result2;

            // A missing format is taken as ABCD.
            Variable.DataFormat result3 = DataFormat.ABCD;
            // A format field that is present but cannot be parsed ends parsing here, so Size stays
            // 0 rather than taking the default 1.
            if (strArray.Length > 4 && !Enum.TryParse<Variable.DataFormat>(strArray[4], out result3))
                return;
            this.Format = result3;

            int result4;
            // Example: "40001,Temp,HoldingRegister,Float,CDAB,2" gives Size 2; a missing or
            // non-numeric sixth field gives 1.
            if (strArray.Length > 5 && int.TryParse(strArray[5], out result4))
                this.Size = result4;
            else
                this.Size = 1;
        }

        /// <summary>
        /// Copies only the definition fields. The value, Desc, ErrMsg and CommErr start empty, so
        /// the copy is not Equal to the source until a value is set. A null argument throws.
        /// </summary>
        public Variable(Variable var)
        {
            this.rawValue = (object)null;
            this.statusCode = 0;
            this.note = "";
            this.revision = 0;

            this.SlaveID = var.SlaveID;
            this.IsValid = true;

            this.Addr = var.Addr;
            this.Name = var.Name;
            this.RegType = var.RegType;
            this.Type = var.Type;
            this.Format = var.Format;
            this.Size = var.Size;
        }

        /// <summary>
        /// Rearranges the bytes within each 4-byte group, or each 8-byte group for the eight-letter
        /// formats, and returns a new array; ABCD and ABCDEFGH return the input array itself. The
        /// length is first cut to a multiple of 8 when Type is Double and of 4 otherwise, so
        /// trailing bytes of an incomplete group are dropped.
        /// </summary>
        private byte[] GetByteArray(byte[] a, Variable.DataFormat format)
        {
            if (format == DataFormat.ABCD || format == DataFormat.ABCDEFGH)
                return a;
            List<byte> byteList = new List<byte>();
            int num = this.Type == DataType.Double ? a.Length - a.Length % 8 : a.Length - a.Length % 4;
            switch (format)
            {
                // Swaps the two 2-byte halves: bytes A B C D come out as C D A B.
                case DataFormat.CDAB:
                    for (int index = 0; index < num; index += 4)
                    {
                        byteList.Add(a[index + 2]);
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index]);
                        byteList.Add(a[index + 1]);
                    }
                    break;
                // Swaps the bytes inside each half: A B C D becomes B A D C.
                case DataFormat.BADC:
                    for (int index = 0; index < num; index += 4)
                    {
                        byteList.Add(a[index + 1]);
                        byteList.Add(a[index]);
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index + 2]);
                    }
                    break;
                // Reverses the group: A B C D becomes D C B A.
                case DataFormat.DCBA:
                    for (int index = 0; index < num; index += 4)
                    {
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index + 2]);
                        byteList.Add(a[index + 1]);
                        byteList.Add(a[index]);
                    }
                    break;
                // Reverses the order of the four 2-byte pairs and keeps the bytes within each
                // pair: AB CD EF GH becomes GH EF CD AB.
                case DataFormat.GHEFCDAB:
                    for (int index = 0; index < num; index += 8)
                    {
                        byteList.Add(a[index + 6]);
                        byteList.Add(a[index + 7]);
                        byteList.Add(a[index + 4]);
                        byteList.Add(a[index + 5]);
                        byteList.Add(a[index + 2]);
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index]);
                        byteList.Add(a[index + 1]);
                    }
                    break;
                // Swaps the bytes inside each pair and keeps the pair order.
                case DataFormat.BADCFEHG:
                    for (int index = 0; index < num; index += 8)
                    {
                        byteList.Add(a[index + 1]);
                        byteList.Add(a[index]);
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index + 2]);
                        byteList.Add(a[index + 5]);
                        byteList.Add(a[index + 4]);
                        byteList.Add(a[index + 7]);
                        byteList.Add(a[index + 6]);
                    }
                    break;
                // Reverses all eight bytes.
                case DataFormat.HGFEDCBA:
                    for (int index = 0; index < num; index += 8)
                    {
                        byteList.Add(a[index + 7]);
                        byteList.Add(a[index + 6]);
                        byteList.Add(a[index + 5]);
                        byteList.Add(a[index + 4]);
                        byteList.Add(a[index + 3]);
                        byteList.Add(a[index + 2]);
                        byteList.Add(a[index + 1]);
                        byteList.Add(a[index]);
                    }
                    break;
                // Reached only for a value outside the declared members, and returns the input
                // unchanged.
                default:
                    return a;
            }
            return byteList.ToArray();
        }

        /// <summary>
        /// Writes the six fields the definition constructor reads, in its order and with enum
        /// names, so the output parses back to the same definition. SlaveID, Desc and the value are
        /// not included.
        /// </summary>
        public override string ToString() => string.Format("{0},{1},{2},{3},{4},{5}", (object)this.Addr, (object)this.Name, (object)this.RegType, (object)this.Type, (object)this.Format, (object)this.Size);
    }
}
