/*
 * Exception whose Message returns the string given to the constructor, kept in an object field and
 * cast back on each read.
 */
using System;

namespace ServiceSupport
{
    internal class HistoryException : Exception
    {
        private object message;

        internal HistoryException(string message)
        {
            this.message = message;
        }

        public override string Message
        {
            get
            {
                return (string)message;
            }
        }
    }
}
