// Stand-in for Unity 4's Boo.Lang.Runtime and UnityScript.Lang (not the real libraries): what compiled UnityScript calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + Text(rhs);

        public static object Coerce(object value, Type toType) =>
            value is null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);

        internal static string Text(object o) => o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o?.ToString();
    }
}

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
        public string join(string separator) => string.Join(separator, InnerList.Cast<object>().Select(Boo.Lang.Runtime.RuntimeServices.Text));

        public static implicit operator Array(System.Array array) => new Array(array.Cast<object>().ToArray());
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();
        public static void Update(IEnumerator enumerator, object value) { }
    }
}
