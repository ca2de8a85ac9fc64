/*
 * Proxy kinds where None, Http and Socks5 take 0 to 2, and Auto is set apart at 100.
 */
using Dradavio;

namespace Dradavio
{
    public enum ProxyType
    {
        None,
        Http,
        Socks5,
        Auto = 100
    }
}
