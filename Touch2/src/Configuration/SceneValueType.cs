namespace Configuration
{
    /// <summary>
    /// Width of a scene channel's value.
    /// </summary>
    public enum SceneValueType : byte
    {
        Value1Bit = 0,
        Value8Bit = 1
    }
}
