/*
 * Serializable containers that hold localized strings as an array of key and value pairs.
 */
namespace CALLAVEL
{
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }
}
