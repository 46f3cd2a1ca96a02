/*
 * A serializable record of saved data that holds one key list and one value list for each value
 * type, where entry i of a key list names entry i of the value list beside it.
 */
using System;
using System.Collections.Generic;

namespace Pelnelin
{
    [Serializable]
    public class DalData
    {
        /// <summary>
        /// Each inner list is wrapped in an object so that a list of lists becomes a list of
        /// objects, a shape Unity's JsonUtility can serialize, which it cannot do for nested lists
        /// directly.
        /// </summary>
        [Serializable]
        public class IntList
        {
            public List<int> list = new List<int>();
        }

        [Serializable]
        public class StringList
        {
            public List<string> list = new List<string>();
        }
        
        public List<int> intValues = new List<int>();
        public List<string> intKeys = new List<string>();

        public List<bool> boolValues = new List<bool>();
        public List<string> boolKeys = new List<string>();

        public List<long> longValues = new List<long>();
        public List<string> longKeys = new List<string>();

        public List<string> stringValues = new List<string>();
        public List<string> stringKeys = new List<string>();

        public List<float> floatValues = new List<float>();
        public List<string> floatKeys = new List<string>();
        
        public List<IntList> intListValues = new List<IntList>();
        public List<string> intListKeys = new List<string>();

        public List<StringList> stringListValues = new List<StringList>();
        public List<string> stringListKeys = new List<string>();
    }
}
