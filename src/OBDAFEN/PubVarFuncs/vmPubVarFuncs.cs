using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace OBDAFEN.PubVarFuncs
{
    /// <summary>
    /// Functions the controls share: the designer check, the hex view of comma-separated values and
    /// the trial check.
    /// </summary>
    public static class vmPubVarFuncs
    {
        /// <summary>
        /// Trial length in days, counted from the date vmLicenseVerification.ResetLicenseDate writes.
        /// </summary>
        public const int TrialDays = 30;

        public static bool IsDesignerHosted(Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return true;
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c.Site != null && c.Site.DesignMode)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each decimal integer becomes 0x and four hex digits of its 16 bits, e.g. "-1,10,Temp" gives
        /// "0xFFFF,0x000A,Temp". Any other token stays as it is.
        /// </summary>
        public static string Int16ToHexString(string values)
        {
            return MapValues(values, s => { long n; return long.TryParse(s, out n) ? "0x" + ((ushort)n).ToString("X4") : null; });
        }

        /// <summary>
        /// Each decimal integer becomes 0x and eight hex digits of its 32 bits.
        /// </summary>
        public static string Int32ToHexString(string values)
        {
            return MapValues(values, s => { long n; return long.TryParse(s, out n) ? "0x" + ((uint)n).ToString("X8") : null; });
        }

        /// <summary>
        /// Each decimal integer becomes hex of its own width: 16 bits when it fits, else 32, else 64.
        /// </summary>
        public static string StringValuesToHexString(string values)
        {
            return MapValues(values, s =>
            {
                long n;
                if (!long.TryParse(s, out n)) return null;
                if (n >= short.MinValue && n <= ushort.MaxValue) return "0x" + ((ushort)n).ToString("X4");
                if (n >= int.MinValue && n <= uint.MaxValue) return "0x" + ((uint)n).ToString("X8");
                return "0x" + n.ToString("X16");
            });
        }

        /// <summary>
        /// Turns each 0x hex token back into decimal; any other token stays as it is.
        /// </summary>
        public static string HexStringValuesToString(string values)
        {
            return MapValues(values, s =>
            {
                ulong n;
                if (!s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) return null;
                return ulong.TryParse(s.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out n) ? n.ToString() : null;
            });
        }

        private static string MapValues(string values, Func<string, string> convert)
        {
            if (values == null) return null;
            string[] tokens = values.Split(',');
            for (int i = 0; i < tokens.Length; i++)
                tokens[i] = convert(tokens[i].Trim()) ?? tokens[i];
            return string.Join(",", tokens);
        }

        /// <summary>
        /// 0 licensed, 1 in the trial (days gives the days left), -1 trial ended, 2 not authorised:
        /// no licence file, or one that cannot be read. Nothing here grants a licence.
        /// </summary>
        public static int IsLegalSoftware(ref int days)
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string licenceFile = dir + @"\Licence.sre";
            DateTime start;
            try
            {
                if (!File.Exists(licenceFile)
                    || !DateTime.TryParseExact(File.ReadAllText(licenceFile).Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
                    return 2;
            }
            catch (Exception)
            {
                return 2;
            }
            days = TrialDays - (DateTime.Today - start).Days;
            if (days > 0)
                return 1;
            days = 0;
            return -1;
        }
    }
}
