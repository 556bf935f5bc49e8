namespace DriverHoundApp.Controls
{
    /// <summary>
    /// What the left zone of a StatusBar shows: its StatusImage or its StatusText.
    /// </summary>
    public enum StatusItemType
    {
        Image,
        Text
    }
}
