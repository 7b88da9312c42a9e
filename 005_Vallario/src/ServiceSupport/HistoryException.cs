using System;

namespace ServiceSupport
{
    internal class HistoryException : Exception
    {
        private object message;

        public override string Message
        {
            get
            {
                return (string)message;
            }
        }
    }
}
