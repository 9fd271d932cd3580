/*
 * Wraps a TrackBar so it can be placed in a tool strip or menu, and exposes it through the
 * TrackBar property.
 */
using System.Windows.Forms;

namespace MonitorTemperatur
{
    public class ToolStripSlider : ToolStripControlHost
    {
        public TrackBar TrackBar => Control as TrackBar;

        /// <summary>
        /// The range is fixed at 20–100. AutoSize is turned off so the explicit 150×25 size is
        /// kept.
        /// </summary>
        public ToolStripSlider() : base(new TrackBar
        {
            Minimum = 20,
            Maximum = 100,
            TickStyle = TickStyle.None,
            AutoSize = false,
            Height = 25,
            Width = 150
        }) { }
    }
}
