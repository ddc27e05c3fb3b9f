using System;
using System.Globalization;
using System.IO;

namespace OBDAFEN.ActivationControls
{
    /// <summary>
    /// The licence file the controls keep beside the library: the date their trial started.
    /// </summary>
    public static class vmLicenseVerification
    {
        /// <summary>
        /// Writes today as the first day of the trial that vmPubVarFuncs.IsLegalSoftware counts.
        /// </summary>
        public static void ResetLicenseDate(string path)
        {
            File.WriteAllText(path, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }
    }
}
