/*
 * Event data carrying the list of variables whose values changed, stored as the reference passed
 * in and exposed through a getter-only property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OBDAFEN.Modbus
{
    public class DataChangedEventArgs : EventArgs
    {
        private List<Variable> changedVariables;
        public List<Variable> ChangedVariables => changedVariables;

        public DataChangedEventArgs(List<Variable> vars)
        {
            changedVariables = vars;
        }
    }

}
