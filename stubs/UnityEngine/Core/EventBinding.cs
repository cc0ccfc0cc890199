// Part of the stand-in for Unity's serialized event wiring (engine not available here): a view file's <Event>, added as a listener and re-bound on Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed partial class EventBinding
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly ConditionalWeakTable<Component, List<EventBinding>> _bindings = new ConditionalWeakTable<Component, List<EventBinding>>();

        internal string EventMember;
        internal Object Target;
        internal string MethodName;
        internal string Arg;
        internal GameObject ArgObject;

        /// <summary>Records the binding on the owner and adds it to the owner's event as a listener.</summary>
        internal static void Add(Component owner, EventBinding binding)
        {
            _bindings.GetOrCreateValue(owner).Add(binding);
            binding.Listen(owner);
        }

        /// <summary>Binds the clone's events as the source's, with targets inside the copied tree mapped to their copies.</summary>
        internal static void CopyTo(Component source, Component clone, Dictionary<Object, Object> map)
        {
            if (!_bindings.TryGetValue(source, out List<EventBinding> list))
            {
                return;
            }
            foreach (EventBinding b in list)
            {
                Object target = b.Target != null && map.TryGetValue(b.Target, out Object mapped) ? mapped : b.Target;
                GameObject argObject = b.ArgObject != null && map.TryGetValue(b.ArgObject, out Object mappedArgObject) ? (GameObject)mappedArgObject : b.ArgObject;
                Add(clone, new EventBinding { EventMember = b.EventMember, Target = target, MethodName = b.MethodName, Arg = b.Arg, ArgObject = argObject });
            }
        }

        private void Listen(Component owner)
        {
            MemberInfo member = FindReadable(owner.GetType(), EventMember);
            if (member == null)
            {
                Debug.LogWarning("[Resources] " + owner.GetType().Name + " has no event " + EventMember);
                return;
            }
            object evt = AssetXml.GetMember(member, owner);
            if (evt == null)
            {
                evt = Activator.CreateInstance(AssetXml.MemberType(member), true);
                AssetXml.SetMember(member, owner, evt);
            }
            MethodInfo add = evt.GetType().GetMethod("AddListener", BindingFlags.Instance | BindingFlags.Public);
            Type delegateType = add.GetParameters()[0].ParameterType;
            ParameterExpression[] parameters = delegateType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression body = Expression.Call(
                Expression.Constant(this),
                typeof(EventBinding).GetMethod(nameof(Fire), Flags),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => (Expression)Expression.Convert(p, typeof(object)))));
            // The binding goes in as an ordinary listener through AddListener, whereas Unity keeps
            // Inspector-set calls as persistent calls, which RemoveAllListeners does not remove.
            add.Invoke(evt, new object[] { Expression.Lambda(delegateType, body, parameters).Compile() });
        }

        private void Fire(object[] eventArgs)
        {
            if (Target == null)
            {
                return;
            }
            int wanted = Arg != null || ArgObject != null || eventArgs.Length > 0 ? 1 : 0;
            MethodInfo method = FindMethod(Target.GetType(), wanted) ?? FindMethod(Target.GetType(), 1 - wanted);
            if (method == null)
            {
                Debug.LogError("[Event] " + Target.GetType().Name + " has no method " + MethodName);
                return;
            }
            object[] args = null;
            if (method.GetParameters().Length == 1)
            {
                Type type = method.GetParameters()[0].ParameterType;
                args = new[] { ArgObject != null ? (type == typeof(GameObject) ? ArgObject : (object)ArgObject.GetComponent(type))
                    : Arg != null ? AssetXml.ParseValue(Arg, type) : (eventArgs.Length > 0 ? eventArgs[0] : null) };
            }
            MagicMethods.InvokeUnwrapped(method, Target, args);
        }

        private MethodInfo FindMethod(Type type, int parameterCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == MethodName && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static MemberInfo FindReadable(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, Flags | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }
    }
}
