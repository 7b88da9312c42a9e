/*
 * A localizable exception for a failure on a settings file. It reuses the inner exception's
 * message and keeps the file name. Its localized text comes from a localizer lookup that is passed
 * the file name as an argument. A null inner exception throws in the base call, before the name is
 * stored.
 */
#region Using Directives

using System;
using Vallario.ServiceTool.Plugin.CBCU;

#endregion

// Namespace
namespace SettingsFileErrors
{
    //Class
    internal class FileException : Support.Exceptions.LocalizableException
    {
        private string filename;

        //Constructor
        internal FileException(string filename, Exception innerException)
            : base(innerException.Message, innerException)
        {
            this.filename = filename;
        }

        //Accessors
        internal string GetFileName()
        {
            return this.filename;
        }

        /// <exclude/>
        public override string LocalizedMessage
        {
            get
            {
                return Vallario.ServiceTool.Plugin.Localizer.Find(StringDecoder.DecodeBase64Unicode(""), new object[] { this.GetFileName() });
            }
        }
    }
}
