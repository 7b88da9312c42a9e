/*
 * Wraps a failure on a named file. The base message is the inner exception's text, while
 * LocalizedMessage looks up a localized text with the file name as its argument.
 */
namespace FileErrors {
    internal class FileException : Errors.LocalizedException {
        internal FileException(string filename, System.Exception innerException) : 
                base(innerException.Message, innerException) {
            FileName = filename;
        }

        /// <summary>
        /// The file name is passed to the localizer lookup as the only format argument.
        /// </summary>
        public override string LocalizedMessage {
            get {
                return Vallario.ServiceTool.Plugin.Localizer.Find(StringDecoder.DecodeBase64Unicode("yI8E9LF0mx9u68XB+GzVywlE9u2+FDZuiX2hd+gKE4GLevVM9bNDlQ2Ea+WN3z3MfB3HkxI9R8BSfU+pC66T+fByQDT19n2WG4t4WSVaWb0EIsYT4uJjehL+bLgewvJfYlk/eKMMxs92S/m06rUS1ueDchxQDzTlvDeTJC/gXg3zJzk/2nCt44LBceEoarRL/2ZJKNypqTm2miee+mhFd9OErvCrZsRBOfpWVigoJpmCJ5nEA4d+UODQ"), new object[] {
                            this.FileName
                        });
            }
        }

        internal string FileName { get; private set; }
    }
}
