// Stand-in replacement for the SourceGrid library's cell controllers, written from how the
// callers in src/ use them.
using System;
using System.Collections.Generic;

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Receives a cell's events; add it to a cell (Cell.AddController) or to every cell
    /// of a grid (Grid.Controller.AddController).</summary>
    public class ControllerBase
    {
        /// <summary>After a click on the cell; a check box cell has already toggled.</summary>
        public virtual void OnClick(CellContext sender, EventArgs e)
        {
        }

        /// <summary>After the cell's Value changed, by code, a click or an applied edit.</summary>
        public virtual void OnValueChanged(CellContext sender, EventArgs e)
        {
        }

        /// <summary>After an applied edit, when the cell holds the converted value.</summary>
        public virtual void OnEditEnded(CellContext sender, EventArgs e)
        {
        }
    }

    public class ControllerContainer
    {
        private readonly List<ControllerBase> controllers = new List<ControllerBase>();

        public void AddController(ControllerBase controller) => controllers.Add(controller);

        internal IEnumerable<ControllerBase> Controllers => controllers.ToArray();
    }
}
