using System.ComponentModel;

namespace OBDAFEN.Modbus
{
    /// <summary>
    /// Offers the baud rates of the connection page's list in the property grid.
    /// </summary>
    public class BaudrateConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new int[] { 2400, 4800, 9600, 19200, 38400 });
        }
    }

    /// <summary>
    /// Offers the data bit counts of the connection page's list in the property grid.
    /// </summary>
    public class DataBitConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new int[] { 5, 6, 7, 8 });
        }
    }
}
