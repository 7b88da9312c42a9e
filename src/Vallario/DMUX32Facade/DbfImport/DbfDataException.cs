using System;

namespace Vallario.DMUX32Facade.DbfImport
{
    /// <summary>
    /// dBASE(*.dbf)ファイルに関する例外を通知します。
    /// </summary>
    public class DbfDataException : Exception
    {
        /// <summary>
        /// 指定したエラーメッセージを使用して、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの原因を説明するメッセージ。</param>
        public DbfDataException(string message) : base(message)
        { }

        /// <summary>
        /// 指定したエラーメッセージと内部例外を使用して、新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの原因を説明するメッセージ。</param>
        /// <param name="innerException">現在のメッセージが表示される原因になった、通常は null 内のない例外。</param>
        public DbfDataException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
