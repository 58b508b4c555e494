/*
 * Holds simple key and value pairs, either string-only with empty defaults or generic.
 */
namespace EvtaDor.Classes
{
    public class KeyValuePair
    {
        public string Key = string.Empty;
        public string Value = string.Empty;
    }

    public class KeyValuePairGener<K, V>
    {
        public K key;
        public V value;
    }
}
