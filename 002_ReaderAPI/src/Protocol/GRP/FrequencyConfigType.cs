namespace ReaderAPI.Protocol.GRP
{
    /// <summary>
    /// How a frequency setting is given: FrequencyParameter.FreqType.
    /// </summary>
    enum FrequencyConfigType : byte
    {
        /// <summary>
        /// A band (or a TEST list) with its channels.
        /// </summary>
        FreqArea = 1,
        /// <summary>
        /// An index range.
        /// </summary>
        FreqIndex = 2,
        /// <summary>
        /// Start, spacing and count.
        /// </summary>
        FreqCustom = 3
    }
}
