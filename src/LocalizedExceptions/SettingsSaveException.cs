using System;
using Support.Exceptions;

namespace LocalizedExceptions
{
    /// <summary>The settings file could not be written; the message names the file.</summary>
    internal class SettingsSaveException : LocalizableException
    {
        internal SettingsSaveException(string fileName, Exception innerException)
            : base(fileName + ": " + innerException.Message, innerException)
        {
        }
    }
}
