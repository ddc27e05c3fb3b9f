using System;
using System.Drawing;
using System.Windows.Forms;

namespace OBDAFEN.FloatControl
{
    /// <summary>
    /// A control attached to a DockExtender that can float in a tool window of its own.
    /// </summary>
    public interface IFloaty
    {
        bool DockOnInside { get; set; }
        bool DockOnHostOnly { get; set; }
        /// <summary>
        /// Moves the container into a tool window at this screen rectangle; closing the window puts
        /// it back into its host as it was.
        /// </summary>
        void MakeFloatable(int left, int top, int width, int height);
    }

    public class DockExtender
    {
        private Control host;

        public DockExtender(Control host)
        {
            this.host = host;
        }

        public IFloaty Attach(Control container, Control handle, Splitter splitter)
        {
            return new Floaty(host, container);
        }

        private class Floaty : IFloaty
        {
            private Control host;
            private Control container;
            private Form window;

            public Floaty(Control host, Control container)
            {
                this.host = host;
                this.container = container;
            }

            public bool DockOnInside { get; set; }
            public bool DockOnHostOnly { get; set; }

            public void MakeFloatable(int left, int top, int width, int height)
            {
                if (window != null)
                {
                    window.Activate();
                    return;
                }
                Control parent = container.Parent;
                DockStyle dock = container.Dock;
                Rectangle bounds = container.Bounds;
                int index = parent.Controls.GetChildIndex(container);

                window = new Form();
                window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                window.ShowInTaskbar = false;
                window.StartPosition = FormStartPosition.Manual;
                window.Bounds = new Rectangle(left, top, width, height);
                window.Text = container.Text;
                parent.Controls.Remove(container);
                container.Dock = DockStyle.Fill;
                window.Controls.Add(container);
                window.FormClosed += (sender, e) =>
                {
                    window.Controls.Remove(container);
                    container.Dock = dock;
                    container.Bounds = bounds;
                    parent.Controls.Add(container);
                    parent.Controls.SetChildIndex(container, index);
                    window = null;
                };
                window.Show(host.FindForm());
            }
        }
    }
}
