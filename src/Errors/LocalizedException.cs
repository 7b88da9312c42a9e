/*
 * Defines an exception type whose LocalizedMessage a caller can read in place of Message, with the
 * four usual exception constructors.
 */
namespace Errors {
    internal class LocalizedException : System.Exception {
        internal LocalizedException() {
        }

        internal LocalizedException(string message) : 
                base(message) {
        }

        internal LocalizedException(string message, System.Exception innerException) : 
                base(message, innerException) {
        }

        internal LocalizedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }

        /// <summary>
        /// This is virtual so subclasses can supply translated text; the base version just returns
        /// Message through GetMessage.
        /// </summary>
        public virtual string LocalizedMessage {
            get {
                return (string) GetMessage(this);
            }
        }

        internal static object GetMessage(object exception) {
            return ((System.Exception) exception).Message;
        }
    }
}
