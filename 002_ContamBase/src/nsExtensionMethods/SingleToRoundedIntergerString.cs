/*
 * Rounds a float half to even, so 2.5 gives "2" and 3.5 gives "4", then returns the int's text.
 */
using System;

namespace ContamBase.nsExtensionMethods
{
    public static class SingleToRoundedIntergerString 
    {
        public static string ToRoundedIntString(this float value)
        {
            return ((int)Math.Round(value)).ToString();
        }
       
    }
}
