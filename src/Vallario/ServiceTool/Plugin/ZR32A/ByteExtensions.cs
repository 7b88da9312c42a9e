namespace Vallario.ServiceTool.Plugin.ZR32A
{
    /// <summary>
    /// Provides functionalty for working with bytes.
    /// </summary>
    public static class ByteExtensions
    {
        /// <summary>
        /// Gets the value of an index in a byte.
        /// </summary>
        /// <param name="b">Byte in which one index is fetched.</param>
        /// <param name="index">Index value is fetched from.</param>
        /// <returns>Value of the bit at index.</returns>
        public static bool GetBit(this byte b,
            int index)
        {
            return (b >> index & 0x1) == 0x1;
        }
    }
}
