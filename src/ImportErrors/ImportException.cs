/*
 * Defines an import-failure exception that carries no message or inner exception.
 */
using System;

namespace ImportErrors
{
    internal class ImportException : Exception
    {
        public ImportException()
        {
        }

    }
}
