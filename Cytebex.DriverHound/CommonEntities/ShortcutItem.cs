namespace Cytebex.DriverHound.CommonEntities
{
    /// <summary>
    /// A shortcut to a screen: Code is the screen's code, Title the text shown for it.
    /// </summary>
    public class ShortcutItem
    {
        public string Title { get; set; }
        public string Code { get; set; }

        public ShortcutItem(string title, string code)
        {
            Title = title;
            Code = code;
        }
    }
}
