using System.Reflection;

namespace Tests
{
    // Reaches Form1's private members, as its own menu and event handlers do.
    static class Private
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Flags).GetValue(o);

        public static void Set(object o, string name, object value) => o.GetType().GetField(name, Flags).SetValue(o, value);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Flags).Invoke(o, args);
    }
}
