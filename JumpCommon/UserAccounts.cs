using System;

namespace JumpCommon
{
    /// <summary>
    /// Facts about user accounts.
    /// </summary>
    public static class UserAccounts
    {
        /// <summary>
        /// The current user's account in DOMAIN\user form. On a machine outside a domain, the
        /// domain part is the machine name.
        /// </summary>
        public static string CurrentUserFullAccountName()
        {
            return Environment.UserDomainName + @"\" + Environment.UserName;
        }
    }
}
