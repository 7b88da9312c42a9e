using System;

namespace ConfigFileErrors
{
    /// <summary>A settings file that cannot be read.</summary>
    internal class ConfigFileException : Errors.LocalizedException
    {
        internal ConfigFileException(string fileName, Exception innerException) :
            base(fileName + ": " + innerException.Message, innerException)
        {
        }
    }
}
