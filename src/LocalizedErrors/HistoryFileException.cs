/*
 * Wraps a failure tied to a named file: the inner exception's message becomes the base message,
 * and the stored file name is the single format argument passed to the localizer whenever
 * LocalizedMessage is read.
 */
using System;

namespace LocalizedErrors
{
    internal class HistoryFileException : Errors.LocalizedException
    {
        private string fileName;

        public override string LocalizedMessage
        {
            get
            {
                return Vallario.ServiceTool.Plugin.Localizer.Find("", new object[1] { GetFileName() });
            }
        }

        /// <summary>
        /// innerException must not be null, because its Message is read while calling the base
        /// constructor.
        /// </summary>
        internal HistoryFileException(string filename, Exception innerException)
            : base(innerException.Message, innerException)
        {
            SetFileName(filename);
        }

        internal string GetFileName()
        {
            return fileName;
        }

        private void SetFileName(string value)
        {
            fileName = value;
        }
    }
}
