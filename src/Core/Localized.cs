using System.Resources;

namespace Lanvoza.Core
{
    /// <summary>The texts shown to the user, from Localized.resx.</summary>
    public static class Localized
    {
        private static readonly ResourceManager _resources = new ResourceManager(typeof(Localized));

        public static string Item(string key)
        {
            return (_resources.GetString(key) ?? key);
        }
    }
}
