// Stand-in for the game engine: the answer for menu layouts, which are editor content that is not
// here. A control looked up by name in a missing layout is made blank on first use, of the type the
// calling code casts it to (read from the cast that follows the call in the caller's IL), else of
// the type the lookup returns. A loop over a blank control's children casts each one it reads (after
// IEnumerator.Current).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;

namespace Paris.Engine.Menu
{
    internal static class BlankMenuContent
    {
        /// <summary>The engine lookups whose result may be cast by the caller.</summary>
        private static readonly HashSet<string> LOOKUPS = new HashSet<string> { "GetMenuObjectByName", "GetChildObject", "get_Item", "FirstOrDefault", "GetEnumerator" };

        private static readonly Dictionary<short, OpCode> _opCodes = new Dictionary<short, OpCode>();

        static BlankMenuContent()
        {
            foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                OpCode opCode = (OpCode)field.GetValue(null);
                _opCodes[opCode.Value] = opCode;
            }
        }

        /// <summary>A blank control named <paramref name="name"/>, of the type the caller asks for.</summary>
        public static MenuObject Create(string name)
        {
            Type type = FindAskedType();
            if (type == null || type.IsAbstract || !typeof(MenuObject).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                type = typeof(MenuObject);

            MenuObject obj = (MenuObject)Activator.CreateInstance(type);
            obj.Name = name ?? "";
            obj.IsBlank = true;
            return obj;
        }

        private static Type FindAskedType()
        {
            Assembly engine = typeof(BlankMenuContent).Assembly;
            foreach (StackFrame frame in new StackTrace(1, false).GetFrames())
            {
                MethodBase method = frame.GetMethod();
                if (method == null || method.DeclaringType == null || method.DeclaringType.Assembly == engine)
                    continue;
                return FindCastAfterLookup(method, frame.GetILOffset(), engine);
            }
            return null;
        }

        /// <summary>
        /// Walks the caller's IL from the offset of its frame to the first engine lookup call, and
        /// returns the type of the castclass or isinst right after it (null when there is none).
        /// </summary>
        private static Type FindCastAfterLookup(MethodBase method, int offset, Assembly engine)
        {
            MethodBody body = method.GetMethodBody();
            if (body == null)
                return null;

            byte[] il = body.GetILAsByteArray();
            Module module = method.Module;
            Type[] typeArgs = method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
            Type[] methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;
            bool afterLookup = false;
            bool enumerating = false;

            int pos = 0;
            while (pos < il.Length)
            {
                int start = pos;
                short value = il[pos++];
                if (value == 0xFE && pos < il.Length)
                    value = unchecked((short)(0xFE00 | il[pos++]));
                if (!_opCodes.TryGetValue(value, out OpCode opCode))
                    return null;

                int token = 0;
                int operandSize = OperandSize(opCode.OperandType, il, pos);
                if (operandSize == 4 && pos + 4 <= il.Length)
                    token = BitConverter.ToInt32(il, pos);
                pos += operandSize;

                if (afterLookup)
                {
                    if (opCode == OpCodes.Nop || (enumerating && (opCode.Name.StartsWith("stloc") || opCode.Name.StartsWith("ldloc"))))
                        continue;
                    if (opCode == OpCodes.Castclass || opCode == OpCodes.Isinst)
                        return ResolveType(module, token, typeArgs, methodArgs);
                    return null;
                }

                if (start >= offset && (opCode == OpCodes.Call || opCode == OpCodes.Callvirt))
                {
                    MethodBase target = ResolveMethod(module, token, typeArgs, methodArgs);
                    if (enumerating)
                    {
                        afterLookup = target != null && target.Name == "get_Current";
                        continue;
                    }
                    afterLookup = target != null && target.DeclaringType != null && target.DeclaringType.Assembly == engine && LOOKUPS.Contains(target.Name);
                    enumerating = afterLookup && target.Name == "GetEnumerator";
                    afterLookup &= !enumerating;
                }
            }
            return null;
        }

        private static int OperandSize(OperandType operandType, byte[] il, int pos)
        {
            switch (operandType)
            {
                case OperandType.InlineNone:
                    return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar:
                    return 1;
                case OperandType.InlineVar:
                    return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR:
                    return 8;
                case OperandType.InlineSwitch:
                    return 4 + 4 * BitConverter.ToInt32(il, pos);
                default:
                    return 4;
            }
        }

        private static MethodBase ResolveMethod(Module module, int token, Type[] typeArgs, Type[] methodArgs)
        {
            try
            {
                return module.ResolveMethod(token, typeArgs, methodArgs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Type ResolveType(Module module, int token, Type[] typeArgs, Type[] methodArgs)
        {
            try
            {
                return module.ResolveType(token, typeArgs, methodArgs);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
