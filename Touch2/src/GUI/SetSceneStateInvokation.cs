namespace GUI
{
    /// <summary>
    /// Shows the storing of a scene on a scene button, on the button's thread.
    /// </summary>
    public delegate void SetSceneStateInvokation(VisualStateInterface.SceneInformation enSceneInformation);
}
