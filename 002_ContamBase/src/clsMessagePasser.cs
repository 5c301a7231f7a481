using System;
using System.Collections.Generic;
using System.IO;
using ContamBase.Common;

namespace ContamBase
{
    /// <summary>
    /// Collects the errors raised while reading and converting project files. Raising an error
    /// only records it: the caller carries on and decides what the error means.
    /// </summary>
    public class clsMessagePasser
    {
        public enum ErrorLevels
        {
            rtError = 2
        }

        /// <summary>Every message raised, oldest first.</summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>The log file RaiseAndLogError appends to; none while null.</summary>
        public string LogFile;

        public void RaiseError(int severity, string message)
        {
            Messages.Add(severity.ToString() + ": " + message);
        }

        public void RaiseError(A3dException.ErrorSeverity severity, string message)
        {
            RaiseError((int)severity, message);
        }

        public void RaiseAndLogError(int severity, string message)
        {
            RaiseError(severity, message);
            if (LogFile == null)
                return;
            try
            {
                File.AppendAllText(LogFile, message + Environment.NewLine);
            }
            catch (Exception e)
            {
                Messages.Add("log file not written: " + e.Message);
            }
        }

        public void RaiseAndLogError(ErrorLevels level, string message)
        {
            RaiseAndLogError((int)level, message);
        }
    }
}
