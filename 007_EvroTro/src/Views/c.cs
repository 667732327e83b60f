namespace EvroTro.Views
{
    /// <summary>
    /// Names of the hidden bindable properties: each is the text of its number (nothing decoded).
    /// </summary>
    internal static class c
    {
        public static string pa(int n)
        {
            return n.ToString();
        }
    }
}
