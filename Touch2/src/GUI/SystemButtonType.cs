namespace GUI
{
    /// <summary>
    /// The buttons of the main bar.
    /// </summary>
    public enum SystemButtonType
    {
        Home,
        NavigationHome,
        Up,
        Backward,
        Forward,
        SystemSettings
    }
}
