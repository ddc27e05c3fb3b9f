/*
 * Handles clicks on a SourceGrid whose rows hold variables: it copies the clicked row's first two
 * column texts into the master's selected name and address fields, then enables writing only for
 * coil or holding-register variables.
 */
using SourceGrid;
using System;

namespace ModbusMonitor
{
    class VariableGridController : SourceGrid.Cells.Controllers.ControllerBase
    {
        private OBDAFEN.Modbus.vmModbusTcpMaster master;

        public VariableGridController(OBDAFEN.Modbus.vmModbusTcpMaster master)
        {
            this.master = master;
        }

        public override void OnClick(CellContext sender, EventArgs e)
        {
            base.OnClick(sender, e);
            int r = sender.Position.Row;
            master.m_strSelectedVariableName = master.srcgrid[r, 0].DisplayText;
            master.m_strAddr = master.srcgrid[r, 1].DisplayText;
            var v = master.srcgrid[r, 0].Tag as OBDAFEN.Modbus.Variable;
            // When the first cell's Tag is not a Variable, the write button keeps its previous
            // enabled state.
            if (v != null)
                master.btnWrite.Enabled = (v.RegType == OBDAFEN.Modbus.Variable.RegisterType.Coil || v.RegType == OBDAFEN.Modbus.Variable.RegisterType.HoldingRegister);
        }
    }
}
