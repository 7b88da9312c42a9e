/*
 * Exception type that adds nothing beyond the base Exception.
 */
using System;

namespace HistoryErrors
{
    internal class HistoryException : Exception
    {
        public HistoryException()
        {
        }
    }
}
