// Stand-in for the UnityScript and Boo runtimes (not the runtimes themselves): the few helpers
// that the scripts converted from UnityScript still call.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>
        /// Compares only with Equals, so a boxed int and an equal boxed float count as unequal
        /// here. Boo's runtime promotes numbers before comparing them.
        /// </summary>
        public static bool EqualityOperator(object a, object b) { return a == null ? b == null : a.Equals(b); }
        public static float UnboxSingle(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }
        public static string op_Addition(string a, object b) { return a + Convert.ToString(b, CultureInfo.InvariantCulture); }
        public static string op_Addition(string a, string b) { return a + b; }
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable Array.</summary>
    public class Array : ArrayList
    {
        public int length { get { return Count; } set { while (Count > value) RemoveAt(Count - 1); while (Count < value) Add(null); } }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) { return a.Length; }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string s)
        {
            int i; return int.TryParse((s ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
        }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object o) { return new Updatable(((IList)o)); }
        public static void Update(IEnumerator e, object value) { ((Updatable)e).Set(value); }

        class Updatable : IEnumerator
        {
            IList list; int i = -1;
            public Updatable(IList list) { this.list = list; }
            public object Current { get { return list[i]; } }
            public bool MoveNext() { return ++i < list.Count; }
            public void Reset() { i = -1; }
            public void Set(object v) { list[i] = v; }
        }
    }
}
