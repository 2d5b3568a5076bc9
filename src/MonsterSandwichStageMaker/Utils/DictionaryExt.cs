/*
 * Adds a Get lookup that returns the value for a key, or the type's default value when the key is
 * absent.
 */
using System.Collections.Generic;

namespace MonsterSandwichStageMaker.Utils
{
    public static class DictionaryExt
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key)
        {

            TValue resultValue;
            dic.TryGetValue(key, out resultValue);
            return resultValue;

        }

    }
}
