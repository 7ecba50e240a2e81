namespace Configuration
{
    /// <summary>
    /// Network stream object that opens the stream: none, or its 1 -> 0 or 0 -> 1 edge.
    /// </summary>
    public enum NetworkStream : byte
    {
        None = 0,
        OneZero = 1,
        ZeroOne = 2
    }
}
