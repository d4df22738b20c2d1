// STAND-IN for Wildgrape.Aqua.Controls.Button, a styled WinForms button that no registry serves.
// It is a plain WinForms button; Pulse is kept but draws no pulsing glow.
namespace Wildgrape.Aqua.Controls
{
    public class Button : System.Windows.Forms.Button
    {
        public bool Pulse { get; set; }
    }
}
