/*
 * Holds an email address and a registration key, both starting as empty strings rather than null.
 */
using System;

namespace SyroMex
{
    public class RegInfo
    {
        public String EmailAddress;
        public String RegistrationKey;

        public RegInfo()
        {
            EmailAddress = String.Empty;
            RegistrationKey = String.Empty;
        }
    }
}
