// Stand-in for Civil 3D's COM (ActiveX) plumbing: shows a plain object of this program as the interop interfaces
// that PelsaTia.dll embeds (Mono has no COM type equivalence), through a remoting proxy that calls its members by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Civil3DHost
{
    /// <summary>A COM object of the stand-in. Kinds: the interop interfaces it can be cast to (with their bases).
    /// A call of an interface member runs the member of the same name here (get_Item falls back to Item).</summary>
    public abstract class ComObject
    {
        public abstract string Kinds { get; }
        private static readonly Dictionary<object, ComObject> wrappers = new Dictionary<object, ComObject>();
        /// <summary>One wrapper per model object, so that one object keeps one COM identity.</summary>
        public static T Of<T>(object model, Func<T> make) where T : ComObject
        {
            if (!wrappers.TryGetValue(model, out ComObject w)) wrappers[model] = w = make();
            return (T)w;
        }
        internal static string NameOf(object o) => o.GetType().GetProperty("Name")?.GetValue(o) as string;
    }

    /// <summary>A COM collection: Count, Item by index or name, foreach.</summary>
    public class ComList : ComObject, IEnumerable
    {
        private readonly string kinds;
        private readonly Func<IEnumerable<ComObject>> items;
        public ComList(string kinds, Func<IEnumerable<ComObject>> items = null) { this.kinds = kinds; this.items = items; }
        public override string Kinds => kinds;
        protected virtual IEnumerable<ComObject> Items => items();
        protected List<ComObject> All => Items.ToList();
        public int Count => All.Count;
        /// <summary>
        /// A name with no match throws ArgumentException here; AutoCAD's COM collections, reached
        /// through interop, throw a COMException instead.
        /// </summary>
        public ComObject Item(object index) => index is string s
            ? All.FirstOrDefault(o => NameOf(o) == s) ?? throw new ArgumentException("No item named " + s)
            : All[Convert.ToInt32(index)];
        public IEnumerator GetEnumerator() => All.GetEnumerator();
    }

    public class ComProxy : RealProxy, IRemotingTypeInfo
    {
        /// <summary>The assembly whose embedded interop types the objects are shown as.</summary>
        public static Assembly Interop = typeof(PelsaTia.Alrinor).Assembly;
        private static readonly Dictionary<Assembly, Dictionary<string, Type>> types = new Dictionary<Assembly, Dictionary<string, Type>>();
        private static readonly Dictionary<ComObject, object> proxies = new Dictionary<ComObject, object>();
        public ComObject Target { get; }
        private ComProxy(Type type, ComObject target) : base(type) { Target = target; }
        public string TypeName { get; set; }

        private static Type Find(Assembly asm, string name)
        {
            if (!types.TryGetValue(asm, out Dictionary<string, Type> d))
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                types[asm] = d = new Dictionary<string, Type>();
                foreach (Type t in all.Where(t => t.IsInterface && !d.ContainsKey(t.Name))) d[t.Name] = t;
            }
            d.TryGetValue(name, out Type r);
            return r;
        }

        /// <summary>
        /// A real COM object answers a cast through QueryInterface. Here the cast is allowed when
        /// the target already is of that type, or when the type's assembly holds an interface named
        /// in Kinds that it can be assigned from.
        /// </summary>
        public bool CanCastTo(Type t, object o) => t.IsInstanceOfType(Target)
            || Target.Kinds.Split(' ').Select(k => Find(t.Assembly, k)).Any(k => k != null && t.IsAssignableFrom(k));

        /// <summary>The COM object (transparent proxy) for a stand-in object; arrays are wrapped item by item.</summary>
        public static object Wrap(object value, Type declared = null)
        {
            if (value is ComObject c)
            {
                if (!proxies.TryGetValue(c, out object p))
                {
                    Type t = declared != null && declared.IsInterface && declared != typeof(IEnumerable) ? declared
                        : c.Kinds.Split(' ').Select(k => Find(Interop, k)).First(k => k != null);
                    proxies[c] = p = new ComProxy(t, c).GetTransparentProxy();
                }
                return p;
            }
            return value is object[] a ? a.Select(v => Wrap(v)).ToArray() : value;
        }

        public static object Unwrap(object value) =>
            value != null && RemotingServices.IsTransparentProxy(value) && RemotingServices.GetRealProxy(value) is ComProxy p ? p.Target
            : value is object[] a ? a.Select(Unwrap).ToArray() : value;

        private static object Convert(object v, Type t)
        {
            if (t.IsByRef) t = t.GetElementType();
            // Missing, which late-bound COM callers pass for an omitted optional argument, becomes
            // null here rather than the parameter's default.
            if (v is Missing) return null;
            if (v == null || t == typeof(void) || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, System.Convert.ToInt32(v));
            return v is IConvertible && typeof(IConvertible).IsAssignableFrom(t) ? System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture) : v;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            Type ret = (call.MethodBase as MethodInfo)?.ReturnType ?? typeof(void);
            try
            {
                object result;
                object[] args = call.Args.Select(Unwrap).ToArray();
                if (call.MethodName == "GetEnumerator")
                    result = ((IEnumerable)Target).Cast<object>().Select(v => Wrap(v)).ToList().GetEnumerator();
                else
                {
                    string name = call.MethodName;
                    MethodInfo m = Method(name) ?? Method(name == "get_Item" ? "Item" : name == "Item" ? "get_Item" : null)
                        ?? throw new NotImplementedException("The stand-in has no " + Target.GetType().Name + "." + name);
                    ParameterInfo[] ps = m.GetParameters();
                    args = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
                    result = m.Invoke(Target, args);
                    args = args.Select((a, i) => Wrap(a)).ToArray();
                }
                return new ReturnMessage(Convert(Wrap(result, ret), ret), args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
            catch (Exception e) { return new ReturnMessage(e, call); }

            MethodInfo Method(string n) => Target.GetType().GetMethods().FirstOrDefault(x => x.Name == n && x.GetParameters().Length == call.ArgCount);
        }
    }
}
