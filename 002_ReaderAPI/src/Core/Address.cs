namespace ReaderAPI.Core
{
    /// <summary>
    /// Device addresses with a special meaning.
    /// </summary>
    enum Address : byte
    {
        /// <summary>
        /// Broadcast to all devices.
        /// </summary>
        Overall = 0xFF
    }
}
