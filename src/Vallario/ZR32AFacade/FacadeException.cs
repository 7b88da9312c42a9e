/*
 * Exception carrying a numeric error code alongside an optional message.
 */
using System;

namespace Vallario.ZR32AFacade
{
    public class FacadeException : Exception
    {
        /// <summary>
        /// Set only from a uint, so it is never negative.
        /// </summary>
        private long _ErrorCode;
		
		public FacadeException(uint errorCode)
        {
            _ErrorCode = errorCode;
        }

        public FacadeException(uint errorCode, string message) : base(message)
        {
            _ErrorCode = errorCode;
        }

        public long ErrorCode
        {
            get { return _ErrorCode; }
        }
    }
}
