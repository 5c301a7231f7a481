using System;

namespace ContamBase.Common
{
    /// <summary>
    /// An error of the toolkit, with its severity.
    /// </summary>
    public class A3dException : Exception
    {
        public enum ErrorSeverity
        {
            Critical = 3
        }
    }
}
