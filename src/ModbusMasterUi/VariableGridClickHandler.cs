/*
 * Handles a click on a variable grid row: copies that row's name and address into the master's
 * fields and labels. It then enables writing only when the row's variable is a coil or holding
 * register.
 */
using System;
using System.Windows.Forms;

namespace ModbusMasterUi
{
    class VariableGridClickHandler : SourceGrid.Cells.Controllers.ControllerBase
    {
        OBDAFEN.Modbus.vmModbusRtuMaster master;

        public VariableGridClickHandler(OBDAFEN.Modbus.vmModbusRtuMaster master)
        {
            this.master = master;
        }

        public override void OnClick(SourceGrid.CellContext sender, EventArgs e)
        {
            base.OnClick(sender, e);

            int iRow = sender.Position.Row;
            master.m_strSelectedVariableName = master.variableGrid[iRow, 0].DisplayText;
            master.m_strAddr = master.variableGrid[iRow, 1].DisplayText;

            master.lblSelectedVariable.Text = master.m_strSelectedVariableName;
            master.lblAddr.Text = master.m_strAddr;

            // Column 0's Tag holds the Variable; when it is absent or another type, btnWrite keeps
            // its previous Enabled state.
            OBDAFEN.Modbus.Variable vbl = master.variableGrid[iRow, 0].Tag as OBDAFEN.Modbus.Variable;
            if (vbl != null)
                master.btnWrite.Enabled = vbl.RegType == OBDAFEN.Modbus.Variable.RegisterType.Coil || vbl.RegType == OBDAFEN.Modbus.Variable.RegisterType.HoldingRegister;
        }
    }
}
