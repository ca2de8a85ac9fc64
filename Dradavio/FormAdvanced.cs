/*
 * Declares only a parameterless delegate type for notifying that the advanced form closed.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Dradavio;

namespace Dradavio
{
    public delegate void AdvancedFormClosedEventHandler();
}
