/*
 * Writes user edits in a SourceGrid table back into the slave view model. The grid's Name,
 * compared with looked-up strings, picks the target collection: clicks update coil or
 * discrete-input booleans, and finished edits update holding or input registers. Only column 1
 * below the header row is written, with the row turned into an index by offset from the matching
 * starting address.
 */
using System;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Editors;
using OBDAFEN.Modbus;

using System.ComponentModel.Design;

namespace SlaveGrid
{
    /// <summary>
    /// Each instance is bound to one grid and checks that grid's Name on every event, so one class
    /// serves several tables.
    /// </summary>
    internal class RegisterGridController : SourceGrid.Cells.Controllers.ControllerBase
    {
        private SourceGrid.Grid gridDataCoils;
        private vmModbusRtuSlave vmMBRTUslave = null;

        public RegisterGridController(vmModbusRtuSlave _vmMBRTUslave, SourceGrid.Grid _gridDataCoils)
        {
            this.gridDataCoils = _gridDataCoils;
            this.vmMBRTUslave = _vmMBRTUslave;
        }

        public override void OnClick(SourceGrid.CellContext sender, System.EventArgs e)
        {
            base.OnClick(sender, e);

            int rr = sender.Position.Row;
            int cc = sender.Position.Column;

            if (this.gridDataCoils.Name == OBDAFEN.Modbus.StringResources.StringLookup.RiCjmjt9DE(5446))
            {
                if (rr > 0 && cc == 1)
                {
                    // Row 0 is the header, so row 1 maps to the starting address: with
                    // startingAddressCoils 10, row 3 writes index 12. The cell Value must unbox to
                    // bool.
                    this.vmMBRTUslave._coils[this.vmMBRTUslave.startingAddressCoils + rr - 1].val = (bool)gridDataCoils[rr, cc].Value;
                }
            }
            else if (this.gridDataCoils.Name == OBDAFEN.Modbus.StringResources.StringLookup.RiCjmjt9DE(5588))
            {
                if (rr > 0 && cc == 1)
                {
                    this.vmMBRTUslave._discreteInputs[this.vmMBRTUslave.startingAddressDiscreteInputs + rr - 1].val = (bool)gridDataCoils[rr, cc].Value;
                }
            }
        }
        public override void OnEditEnded(SourceGrid.CellContext sender, System.EventArgs e)
        {
            base.OnEditEnded(sender, e);

            int rr = sender.Position.Row;
            int cc = sender.Position.Column;
            if (this.gridDataCoils.Name == OBDAFEN.Modbus.StringResources.StringLookup.RiCjmjt9DE(6000))
            {//muda o tipo de variavel para o tipo do holdingReg
                if (rr > 0 && cc == 1)
                {
                    // This uses the same header offset as the coils. The cell Value is unboxed as
                    // ushort, so it must hold exactly that type or the cast throws.
                    this.vmMBRTUslave._holdingRegisters[this.vmMBRTUslave.startingAddressHoldingRegisters + rr - 1].val = (ushort)gridDataCoils[rr, cc].Value;
                }
            }
            else if (this.gridDataCoils.Name == OBDAFEN.Modbus.StringResources.StringLookup.RiCjmjt9DE(5790))
            {
                if (rr > 0 && cc == 1)
                {
                    this.vmMBRTUslave._inputRegisters[this.vmMBRTUslave.startingAddressInputRegisters + rr - 1].val = (ushort)gridDataCoils[rr, cc].Value;
                }
            }
        }
    }
}
