/*
 * Tests the trial check the masters run when hosted. LoadMaster writes a start date some days back
 * into the licence file beside the library, hosts a master, and the test reads the master's
 * private countdown, button text and message. It also calls IsLegalSoftware directly and checks
 * the hex conversion helpers. The finally block resets the licence file, so later tests start from
 * a reset trial.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using OBDAFEN.ActivationControls;
using OBDAFEN.PubVarFuncs;
using Xunit;

namespace OBDAFEN.Modbus.Tests
{
    /// <summary>
    /// The trial check the masters run at load, from the licence file beside the library.
    /// </summary>
    [Collection("stand-ins")]
    public class TrialTests
    {
        /// <summary>
        /// The file sits in the folder of the assembly that defines vmModbusRtuMaster.
        /// </summary>
        private static readonly string LicenceFile = Path.Combine(Path.GetDirectoryName(typeof(vmModbusRtuMaster).Assembly.Location), "Licence.sre");

        public TrialTests(StandIns standIns)
        {
        }

        /// <summary>Loads a master with the trial started daysAgo days ago (null: no licence file).</summary>
        private static vmModbusRtuMaster LoadMaster(int? daysAgo)
        {
            vmModbusRtuMaster master = new vmModbusRtuMaster { Name = "trialMaster" };
            // The file is deleted first, so null leaves no licence file.
            File.Delete(LicenceFile);
            if (daysAgo.HasValue)
                File.WriteAllText(LicenceFile, DateTime.Today.AddDays(-daysAgo.Value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            master.EnableLog = true;
            // Hosting and then disposing the form runs the load-time trial check.
            Ui.Host(master).Dispose();
            return master;
        }

        [Fact]
        public void TrialBranches()
        {
            try
            {
                vmModbusRtuMaster master = LoadMaster(null);
                // With no file, the countdown stays 0 and the button shows the text asserted.
                Assert.Equal(0, Ui.Field<int>(master, "expiryCountdown"));
                Assert.Equal("未授权", Ui.Field<Button>(master, "btnActivate").Text);

                master = LoadMaster(10);
                Assert.Equal(0, Ui.Field<int>(master, "expiryCountdown"));
                Assert.Contains("20", master.ErrMsg);

                master = LoadMaster(30);
                // Thirty days back, the test expects a countdown of -1800000 and IsLegalSoftware
                // returning -1.
                Assert.Equal(-1800000, Ui.Field<int>(master, "expiryCountdown"));
                int days = 5;
                Assert.Equal(-1, vmPubVarFuncs.IsLegalSoftware(ref days));

                File.WriteAllText(LicenceFile, "not a date");
                // A file that does not parse as a date makes IsLegalSoftware return 2.
                Assert.Equal(2, vmPubVarFuncs.IsLegalSoftware(ref days));
            }
            finally
            {
                // The reset runs even if an assert fails, so other tests find the trial reset.
                vmLicenseVerification.ResetLicenseDate(LicenceFile);
            }
            int left = 0;
            // After the reset, the check returns 1 and reports 30 days left.
            Assert.Equal(1, vmPubVarFuncs.IsLegalSoftware(ref left));
            Assert.Equal(30, left);
        }

        [Fact]
        public void ActivateOpensTheActivationDialog()
        {
            vmModbusTcpMaster master = new vmModbusTcpMaster { Name = "activateMaster" };
            using (Form form = Ui.Host(master))
            {
                bool opened = false;
                // The handler closes the dialog as soon as it opens, so the click does not block
                // the test.
                Ui.OnDialog<ActivationForm>(dialog => { opened = true; dialog.Close(); });
                Ui.Click(Ui.Field<Button>(master, "btnActivate"));
                Assert.True(opened);
            }
        }

        [Fact]
        public void HexViewRoundTripsValuesAndKeepsNames()
        {
            // Integers become 16-bit two's complement hex: -1 is 0xFFFF and 10 is 0x000A; names
            // and 1.5 pass through unchanged.
            Assert.Equal("0xFFFF,0x000A,Temp,1.5", vmPubVarFuncs.Int16ToHexString("-1,10,Temp,1.5"));
            Assert.Equal("0xFFFFFFFF,0x00010000", vmPubVarFuncs.Int32ToHexString("-1,65536"));
            // 100 fits 16 bits and takes four digits, while 65536 needs eight.
            Assert.Equal("0x0064,0x00010000,level", vmPubVarFuncs.StringValuesToHexString("100,65536,level"));
            Assert.Equal("100,65536,level", vmPubVarFuncs.HexStringValuesToString("0x0064,0x00010000,level"));
            // A plain name passes through both directions unchanged.
            Assert.Equal("flow", vmPubVarFuncs.HexStringValuesToString(vmPubVarFuncs.StringValuesToHexString("flow")));
        }
    }
}
