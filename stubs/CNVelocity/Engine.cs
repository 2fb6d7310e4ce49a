/*
 * Stand-in for the CNVelocity template engine library (not the real CNVelocity): the engine reads a
 * template file from the folder of property "file.resource.loader.path" (encoding "input.encoding",
 * no caching; other properties are accepted and ignored), parses it (Parser.cs) and merges it with a
 * context of named values (Nodes.cs). Only the Velocity subset the module's templates use is there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Commons.Collections
{
    /// <summary>Engine configuration: a key may be added more than once (its values then form a list).</summary>
    public class ExtendedProperties
    {
        private readonly Dictionary<string, List<object>> values = new Dictionary<string, List<object>>();

        public void AddProperty(string key, object value)
        {
            List<object> list;
            if (!values.TryGetValue(key, out list))
                values[key] = list = new List<object>();
            list.Add(value);
        }

        internal IEnumerable<object> GetValues(string key)
        {
            List<object> list;
            return values.TryGetValue(key, out list) ? list : new List<object>();
        }
    }
}

namespace CNVelocity.Context
{
    public interface IContext
    {
        /// <summary>Sets a named value; a null value removes the name.</summary>
        void Put(string key, object value);
        /// <summary>The named value, or null when there is none.</summary>
        object Get(string key);
    }
}

namespace CNVelocity
{
    public class VelocityContext : CNVelocity.Context.IContext
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);

        public void Put(string key, object value)
        {
            if (value == null) values.Remove(key);
            else values[key] = value;
        }

        public object Get(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : null;
        }
    }

    /// <summary>A parsed template; Merge renders it with a context's values.</summary>
    public class Template
    {
        private readonly string name;
        private readonly List<Node> nodes;

        internal Template(string name, string text)
        {
            this.name = name;
            nodes = new Parser(name, text).ParseTemplate();
        }

        public void Merge(CNVelocity.Context.IContext context, TextWriter writer)
        {
            var state = new RenderState(context ?? new VelocityContext(), name);
            Node.RenderAll(nodes, state, writer);
        }
    }
}

namespace CNVelocity.App
{
    public class VelocityEngine
    {
        private Commons.Collections.ExtendedProperties props = new Commons.Collections.ExtendedProperties();

        public void Init(Commons.Collections.ExtendedProperties props)
        {
            this.props = props ?? new Commons.Collections.ExtendedProperties();
        }

        /// <summary>Reads and parses a template file; throws FileNotFoundException or FormatException (with the line).</summary>
        public Template GetTemplate(string fileName)
        {
            Encoding encoding = Encoding.UTF8;
            foreach (object value in props.GetValues("input.encoding"))
                encoding = Encoding.GetEncoding(Convert.ToString(value));
            var folders = new List<string>();
            foreach (object value in props.GetValues("file.resource.loader.path"))
                folders.Add(Convert.ToString(value));
            if (folders.Count == 0) folders.Add(".");
            foreach (string folder in folders)
            {
                string path = Path.Combine(folder, fileName);
                if (File.Exists(path))
                    return new Template(fileName, File.ReadAllText(path, encoding));
            }
            throw new FileNotFoundException("Template not found: " + fileName, Path.Combine(folders[0], fileName));
        }
    }
}

namespace CN.VelocityEngine.Visitors
{
    /// <summary>Placeholder: the module imports this namespace but uses nothing from it.</summary>
    internal static class Placeholder
    {
    }
}
