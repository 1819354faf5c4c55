// Stand-in for Unity 4's UnityScript.Lang (not the real library): the Array that the scripts keep.
using System.Collections;
using System.Linq;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public Array(params object[] items) => InnerList.AddRange(items);

        public int length => Count;

        public object this[int index]
        {
            get => InnerList[index];
            set => InnerList[index] = value;
        }

        public int push(object value) => InnerList.Add(value) + 1;
        public string join(string separator) => string.Join(separator, InnerList.Cast<object>());

        public static implicit operator Array(System.Array array) => new Array(array.Cast<object>().ToArray());
    }
}
