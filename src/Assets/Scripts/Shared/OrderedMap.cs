/*
 * Keeps key-value pairs both in a Dictionary, for lookup and Count, and in a parallel List that
 * holds their order. Every change updates both, and list entries are found by matching the exact
 * key and current value.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Shared
{
    class OrderedMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _map = new Dictionary<TKey, TValue>();
        private readonly List<KeyValuePair<TKey, TValue>> _list = new List<KeyValuePair<TKey, TValue>>(); 

        public OrderedMap()
        {
        }

        public int Count
        {
            get { return _map.Count; }
        }

        /// <summary>
        /// Re-adding an existing key updates its value in both, keeping its list position.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            // A new key is appended; an existing key is replaced in place by finding the pair with
            // its old value.
            if (!_map.ContainsKey(key))
            {
                _list.Add(new KeyValuePair<TKey, TValue>(key,value));
            }
            else
            {
                _list[_list.IndexOf(new KeyValuePair<TKey, TValue>(key, _map[key]))] = new KeyValuePair<TKey, TValue>(key, value);
            }
            _map[key] = value;
        }

        public void Add(TKey key, TValue value, int index)
        {
            var kvpair = new KeyValuePair<TKey, TValue>(key, value);

            // The index applies after the old pair is removed: with [a,b,c], Add(a, v, 2) removes
            // a to get [b,c], then inserts at 2 to give [b,c,a].
            if (_map.ContainsKey(key))
            {               
                _list.Remove(new KeyValuePair<TKey, TValue>(key, _map[key]));                                
            }
            _map[key] = value; 
            _list.Insert(index, kvpair);
        }

        public void Remove(TKey key)
        {
            if (_map.ContainsKey(key))
            {
                _list.Remove(new KeyValuePair<TKey, TValue>(key,_map[key]));
                _map.Remove(key);
            }
        }

        public bool ContainsKey(TKey key)
        {
            return _map.ContainsKey(key);
        }

        public TValue GetItem(TKey key)
        {
            // Throws KeyNotFoundException for a missing key.
            return _map[key];
        }


        public TValue First()
        {
         // Throws ArgumentOutOfRangeException when empty.
         return _list[0].Value;
        }
        
        public void Clear()
        {
            _map.Clear();_list.Clear();
        }
    }
}
