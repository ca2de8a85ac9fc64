using System.Drawing;
using System.Windows.Forms;

namespace JumpCommon
{
    /// <summary>
    /// Layout helpers for forms.
    /// </summary>
    public static class WinFormTools
    {
        /// <summary>
        /// Moves the control so that it sits in the horizontal middle of its parent's client area.
        /// A control without a parent is left where it is.
        /// </summary>
        public static void PlaceControlInCenter(Control control)
        {
            if (control.Parent == null)
            {
                return;
            }

            control.Left = (control.Parent.ClientSize.Width - control.Width) / 2;
        }

        /// <summary>
        /// Returns the location that centres a child of <paramref name="childSize"/> over a parent
        /// at <paramref name="parentLocation"/> with <paramref name="parentSize"/>.
        /// </summary>
        public static Point CalculateCenterParent(Point parentLocation, Size childSize, Size parentSize)
        {
            return new Point(
                parentLocation.X + (parentSize.Width - childSize.Width) / 2,
                parentLocation.Y + (parentSize.Height - childSize.Height) / 2);
        }
    }
}
