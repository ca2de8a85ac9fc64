/*
 * Two parameterless delegate types for reporting that VNC is fixed or missing.
 */
namespace Dradavio
{
    public delegate void VncIsFixedEventHandler();
    public delegate void VncIsMissingEventHandler();
}
