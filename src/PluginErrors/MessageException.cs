/*
 * Exception whose Message returns the private message object cast to string, in place of the base
 * exception text.
 */
#region Using Directives

using System;

#endregion

// Namespace
namespace PluginErrors
{
    //Class
    internal class MessageException : Exception
    {
        private object message;

        //Overrides
        public override string Message
        {
            get
            {
                return ((string)message);
            }
        }
    }
}
