/*
 * Stand-in for the CNVelocity template engine library (not the real CNVelocity): the parsed template's
 * nodes and expressions, and how they render against a context. Members are found by reflection
 * (public properties and fields, dictionary keys, methods by name and argument count); a reference
 * that does not resolve, or is null, renders its own text ("" when written $!name). Errors while
 * rendering throw an InvalidOperationException naming the template and line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CNVelocity.Context;

namespace CNVelocity
{
    internal class RenderState
    {
        public readonly IContext Context;
        public readonly string Name;

        public RenderState(IContext context, string name) { Context = context; Name = name; }

        public Exception Error(int line, string message, Exception inner = null)
        {
            return new InvalidOperationException(string.Format("Template {0}, line {1}: {2}", Name, line, message), inner);
        }
    }

    // ---- nodes ----

    internal abstract class Node
    {
        public abstract void Render(RenderState state, TextWriter writer);

        public static void RenderAll(List<Node> nodes, RenderState state, TextWriter writer)
        {
            foreach (Node node in nodes) node.Render(state, writer);
        }
    }

    internal class TextNode : Node
    {
        private readonly string text;
        public TextNode(string text) { this.text = text; }
        public override void Render(RenderState state, TextWriter writer) { writer.Write(text); }
    }

    internal class RefNode : Node
    {
        private readonly RefExpr reference;
        private readonly bool quiet;
        private readonly string source;

        public RefNode(RefExpr reference, bool quiet, string source)
        {
            this.reference = reference;
            this.quiet = quiet;
            this.source = source;
        }

        public override void Render(RenderState state, TextWriter writer)
        {
            object value = reference.Eval(state);
            writer.Write(value != null ? Values.ToText(value) : quiet ? "" : source);
        }
    }

    internal class SetNode : Node
    {
        private readonly string variable;
        private readonly Expr value;

        public SetNode(string variable, Expr value) { this.variable = variable; this.value = value; }

        public override void Render(RenderState state, TextWriter writer)
        {
            object result = value.Eval(state);
            if (result != null) state.Context.Put(variable, result); // as in Velocity: a null value leaves the variable as it was
        }
    }

    internal class IfNode : Node
    {
        public readonly List<KeyValuePair<Expr, List<Node>>> Branches = new List<KeyValuePair<Expr, List<Node>>>();
        public List<Node> Else;

        public override void Render(RenderState state, TextWriter writer)
        {
            foreach (var branch in Branches)
                if (Values.IsTrue(branch.Key.Eval(state)))
                {
                    RenderAll(branch.Value, state, writer);
                    return;
                }
            if (Else != null) RenderAll(Else, state, writer);
        }
    }

    internal class ForeachNode : Node
    {
        private readonly string variable;
        private readonly Expr list;
        private readonly List<Node> body;

        public ForeachNode(string variable, Expr list, List<Node> body)
        {
            this.variable = variable;
            this.list = list;
            this.body = body;
        }

        public override void Render(RenderState state, TextWriter writer)
        {
            var items = list.Eval(state) as IEnumerable;
            if (items == null || items is string) return;
            IContext context = state.Context;
            object outerItem = context.Get(variable), outerCount = context.Get("velocityCount");
            try
            {
                int count = 0;
                foreach (object item in items)
                {
                    context.Put(variable, item);
                    context.Put("velocityCount", ++count);
                    RenderAll(body, state, writer);
                }
            }
            finally
            {
                context.Put(variable, outerItem);
                context.Put("velocityCount", outerCount);
            }
        }
    }

    // ---- expressions ----

    internal abstract class Expr
    {
        public abstract object Eval(RenderState state);
    }

    internal class LiteralExpr : Expr
    {
        private readonly object value;
        public LiteralExpr(object value) { this.value = value; }
        public override object Eval(RenderState state) { return value; }
    }

    internal class NotExpr : Expr
    {
        private readonly Expr operand;
        public NotExpr(Expr operand) { this.operand = operand; }
        public override object Eval(RenderState state) { return !Values.IsTrue(operand.Eval(state)); }
    }

    internal class BinaryExpr : Expr
    {
        private readonly string op;
        private readonly Expr left, right;

        public BinaryExpr(string op, Expr left, Expr right) { this.op = op; this.left = left; this.right = right; }

        public override object Eval(RenderState state)
        {
            if (op == "&&") return Values.IsTrue(left.Eval(state)) && Values.IsTrue(right.Eval(state));
            if (op == "||") return Values.IsTrue(left.Eval(state)) || Values.IsTrue(right.Eval(state));
            object a = left.Eval(state), b = right.Eval(state);
            if (op == "==") return Values.AreEqual(a, b);
            if (op == "!=") return !Values.AreEqual(a, b);
            int order;
            if (!Values.TryCompare(a, b, out order)) return false;
            switch (op)
            {
                case ">": return order > 0;
                case "<": return order < 0;
                case ">=": return order >= 0;
                default: return order <= 0;
            }
        }
    }

    /// <summary>$Root.Segment.Segment(...): null when a step does not resolve or gives null.</summary>
    internal class RefExpr : Expr
    {
        public class Segment { public string Name; public List<Expr> Args; public int Line; }

        public readonly string Root;
        public readonly List<Segment> Segments = new List<Segment>();

        public RefExpr(string root) { Root = root; }

        public override object Eval(RenderState state)
        {
            object value = state.Context.Get(Root);
            string path = "$" + Root;
            foreach (Segment segment in Segments)
            {
                if (value == null) return null;
                path += "." + segment.Name + (segment.Args == null ? "" : "()");
                object[] args = segment.Args == null ? null : segment.Args.Select(arg => arg.Eval(state)).ToArray();
                try { value = args == null ? Values.GetMember(value, segment.Name) : Values.Invoke(value, segment.Name, args); }
                catch (TargetInvocationException e)
                {
                    throw state.Error(segment.Line, path + ": " + e.InnerException.Message, e.InnerException);
                }
            }
            return value;
        }
    }

    // ---- values: text, truth, comparison, members ----

    internal static class Values
    {
        private const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static string ToText(object value)
        {
            if (value is bool) return (bool)value ? "true" : "false";
            return value.ToString() ?? "";
        }

        public static bool IsTrue(object value)
        {
            return value != null && !(value is bool && !(bool)value);
        }

        private static bool IsNumber(object value)
        {
            if (value == null || value is Enum) return false;
            TypeCode code = Type.GetTypeCode(value.GetType());
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        public static bool AreEqual(object a, object b)
        {
            if (a == null || b == null) return a == b;
            int order;
            if (IsNumber(a) && IsNumber(b)) return TryCompare(a, b, out order) && order == 0;
            if (a.GetType() == b.GetType()) return a.Equals(b);
            return ToText(a) == ToText(b);
        }

        public static bool TryCompare(object a, object b, out int order)
        {
            order = 0;
            if (a == null || b == null) return false;
            if (IsNumber(a) && IsNumber(b))
            {
                if (a is double || a is float || b is double || b is float)
                    order = Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                else
                    order = Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
                return true;
            }
            if (a.GetType() != b.GetType() || !(a is IComparable)) return false;
            order = ((IComparable)a).CompareTo(b);
            return true;
        }

        /// <summary>Dictionary key, public property or field (exact name first, then ignoring case); null when none.</summary>
        public static object GetMember(object target, string name)
        {
            var dictionary = target as IDictionary;
            if (dictionary != null && dictionary.Contains(name)) return dictionary[name];
            Type type = target.GetType();
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                PropertyInfo property = type.GetProperties(Public)
                    .FirstOrDefault(p => string.Equals(p.Name, name, comparison) && p.CanRead && p.GetIndexParameters().Length == 0);
                if (property != null) return property.GetValue(target, null);
                FieldInfo field = type.GetFields(Public).FirstOrDefault(f => string.Equals(f.Name, name, comparison));
                if (field != null) return field.GetValue(target);
            }
            var collection = target as ICollection; // arrays and others whose Count is not public
            if (collection != null && string.Equals(name, "Count", StringComparison.OrdinalIgnoreCase)) return collection.Count;
            return null;
        }

        /// <summary>
        /// Calls the public method of that name (exact first, then ignoring case) and argument count whose
        /// parameters take the arguments, converting them where needed; null when there is none.
        /// </summary>
        public static object Invoke(object target, string name, object[] args)
        {
            MethodInfo[] all = target.GetType().GetMethods(Public);
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                var candidates = all.Where(m => string.Equals(m.Name, name, comparison) && !m.IsGenericMethodDefinition
                                                && m.GetParameters().Length == args.Length).ToList();
                // methods that take the arguments as they are come before those that need conversions
                foreach (bool convert in new[] { false, true })
                    foreach (MethodInfo method in candidates)
                    {
                        object[] converted;
                        if (TryConvertArgs(method.GetParameters(), args, convert, out converted))
                            return method.Invoke(method.IsStatic ? null : target, converted);
                    }
            }
            return null;
        }

        private static bool TryConvertArgs(ParameterInfo[] parameters, object[] args, bool convert, out object[] converted)
        {
            converted = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object arg = args[i];
                if (type.IsByRef) return false;
                if (arg == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(arg))
                    converted[i] = arg;
                else if (!convert || !TryConvert(arg, Nullable.GetUnderlyingType(type) ?? type, out converted[i]))
                    return false;
            }
            return true;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            try
            {
                if (type.IsEnum)
                    result = value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                else if (type == typeof(string))
                    result = ToText(value);
                return result != null;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
