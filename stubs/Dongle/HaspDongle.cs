// Stand-in for the HASP licence dongle that the plug-ins' *CustomerSettings classes read.
// A licence device is not rebuilt: this stand-in always answers "no key" — no dongle present,
// no version, nothing enabled, no customer ids.
using System;
using System.Collections.Generic;

namespace Hasp
{
    public class HaspException : Exception
    {
        public HaspException(string message) : base(message)
        {
        }
    }

    public static class HaspDongle
    {
        public static bool IsKeyPresent(string product)
        {
            return false;
        }

        public static Version ReadMaximumVersion(string product)
        {
            throw new HaspException("No HASP key found for " + product + ".");
        }

        public static List<int> ReadEnabledFunctionalities(string product)
        {
            return new List<int>();
        }

        public static List<int> ReadCustomerIds(string product)
        {
            return new List<int>();
        }
    }
}
