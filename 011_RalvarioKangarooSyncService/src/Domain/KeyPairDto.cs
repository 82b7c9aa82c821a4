/*
 * KeyPair holds a column name and its literal text; KeyPairGeneric is a list of them that can be
 * looked up by position or by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvario.Kangaroo.Sync.Service.Domain
{
    [Serializable]
    public class KeyPair
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    [Serializable]
    public class KeyPairGeneric : List<KeyPair>
    {
        public new KeyPair this[int index]
        {
            get
            {
                try
                {
                    // This is a linear walk: an index at or past Count fails, and the failure is
                    // rethrown as a generic Exception.
                    return this.Skip(index).First();
                }
                catch
                {
                    throw new Exception("序列不包含任何元素");
                }
            }
        }

        public KeyPair this[string key]
        {
            get
            {
                try
                {
                    // The key must match exactly, with case counted; when keys repeat, the first
                    // match wins.
                    return this.First(p => p.Key == key);
                }
                catch
                {
                    throw new Exception("序列不包含任何元素");
                }
            }
        }
    }
}
