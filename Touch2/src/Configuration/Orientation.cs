namespace Configuration
{
    /// <summary>
    /// Mounting orientation of the panel (configurator: Twelve = 0, Three = 1, Six = 2,
    /// Nine = 3; Three and Nine are portrait).
    /// </summary>
    public enum Orientation : byte
    {
        Landscape = 0,
        LandscapeMirror = 2
    }
}
