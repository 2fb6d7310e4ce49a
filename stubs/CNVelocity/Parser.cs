/*
 * Stand-in for the CNVelocity template engine library (not the real CNVelocity): a recursive-descent
 * parser from template text to nodes (Nodes.cs). Text is copied as is; "$" starts a reference and "#"
 * a directive (set, if, elseif, else, end, foreach; also written #{end}) or comment (## and #* *#)
 * only where one is spelled, otherwise it is literal text. A directive alone on its line takes the
 * whole line with it. Syntax errors throw a FormatException naming the template and line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CNVelocity
{
    internal class Parser
    {
        private static readonly string[] Directives = { "set", "if", "elseif", "else", "end", "foreach" };
        private static readonly string[] Comparisons = { "==", "!=", ">=", "<=", ">", "<" };

        private readonly string name, src;
        private readonly List<int> lineStarts = new List<int> { 0 };
        private readonly StringBuilder text = new StringBuilder();
        private int pos;

        /// <summary>How a block ended: #end, #else or #elseif (with its condition), or null at the end of the text.</summary>
        private class Terminator { public string Name; public Expr Condition; public int Pos; }

        public Parser(string name, string src)
        {
            this.name = name;
            this.src = src;
            for (int i = 0; i < src.Length; i++)
                if (src[i] == '\n') lineStarts.Add(i + 1);
        }

        public List<Node> ParseTemplate()
        {
            Terminator end;
            List<Node> nodes = ParseBlock(out end);
            if (end != null) throw Error(end.Pos, "#" + end.Name + " without #if or #foreach");
            return nodes;
        }

        private int Line(int at)
        {
            int i = lineStarts.BinarySearch(at);
            return (i >= 0 ? i : ~i - 1) + 1;
        }

        private FormatException Error(int at, string message)
        {
            return new FormatException(string.Format("Template {0}, line {1}: {2}", name, Line(at), message));
        }

        private char Peek(int offset = 0)
        {
            return pos + offset < src.Length ? src[pos + offset] : '\0';
        }

        private static bool IsIdentStart(char c) { return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '_'; }
        private static bool IsDigit(char c) { return c >= '0' && c <= '9'; }
        private static bool IsIdentChar(char c) { return IsIdentStart(c) || IsDigit(c); }

        private string ReadIdent()
        {
            int start = pos;
            while (pos < src.Length && IsIdentChar(src[pos])) pos++;
            return src.Substring(start, pos - start);
        }

        private void Flush(List<Node> nodes)
        {
            if (text.Length > 0) nodes.Add(new TextNode(text.ToString()));
            text.Length = 0;
        }

        // ---- text mode ----

        private List<Node> ParseBlock(out Terminator end)
        {
            var nodes = new List<Node>();
            end = null;
            while (pos < src.Length)
            {
                char c = src[pos];
                if (c == '#' && Peek(1) == '#')
                {
                    int eol = src.IndexOf('\n', pos);
                    pos = eol < 0 ? src.Length : eol + 1;
                }
                else if (c == '#' && Peek(1) == '*')
                {
                    int close = src.IndexOf("*#", pos + 2, StringComparison.Ordinal);
                    if (close < 0) throw Error(pos, "comment #* not closed by *#");
                    pos = close + 2;
                }
                else if (c == '#' && DirectiveName() != null)
                {
                    int start = pos;
                    string directive = DirectiveName();
                    pos += directive.Length + (src[pos + 1] == '{' ? 3 : 1);
                    // the directive's header first, then (with its line gobbled) the block it opens
                    Node set = null;
                    Expr expr = null;
                    string variable = null;
                    if (directive == "set") set = ParseSet();
                    else if (directive == "if" || directive == "elseif") expr = ParseCondition();
                    else if (directive == "foreach") expr = ParseForeachHeader(out variable);
                    GobbleLine(start);
                    Flush(nodes);
                    if (directive == "set") nodes.Add(set);
                    else if (directive == "if") nodes.Add(ParseIf(start, expr));
                    else if (directive == "foreach") nodes.Add(ParseForeach(start, variable, expr));
                    else // end, else, elseif close the block being parsed
                    {
                        end = new Terminator { Name = directive, Condition = expr, Pos = start };
                        return nodes;
                    }
                }
                else if (c == '$' && TryTextReference(nodes)) { }
                else
                {
                    text.Append(c);
                    pos++;
                }
            }
            Flush(nodes);
            return nodes;
        }

        /// <summary>The directive spelled at pos ("#name" not followed by a name character, or "#{name}"), or null.</summary>
        private string DirectiveName()
        {
            int i = pos + 1;
            bool braced = i < src.Length && src[i] == '{';
            if (braced) i++;
            int start = i;
            while (i < src.Length && IsIdentStart(src[i])) i++;
            string word = src.Substring(start, i - start);
            if (Array.IndexOf(Directives, word) < 0) return null;
            if (braced) return i < src.Length && src[i] == '}' ? word : null;
            return i < src.Length && IsIdentChar(src[i]) ? null : word;
        }

        /// <summary>When the directive just parsed (from start to pos) stands alone on its line, drops the line.</summary>
        private void GobbleLine(int start)
        {
            int before = start;
            while (before > 0 && (src[before - 1] == ' ' || src[before - 1] == '\t')) before--;
            if (before > 0 && src[before - 1] != '\n') return;
            int after = pos;
            while (after < src.Length && (src[after] == ' ' || src[after] == '\t' || src[after] == '\r')) after++;
            if (after < src.Length && src[after] != '\n') return;
            int indent = start - before;
            if (text.Length >= indent) text.Length -= indent;
            pos = Math.Min(after + 1, src.Length);
        }

        private bool TryTextReference(List<Node> nodes)
        {
            int start = pos;
            bool quiet;
            RefExpr reference = ParseReference(false, out quiet);
            if (reference == null) return false;
            Flush(nodes);
            nodes.Add(new RefNode(reference, quiet, src.Substring(start, pos - start)));
            return true;
        }

        // ---- directives ----

        private void Expect(char c, string what)
        {
            SkipSpace();
            if (Peek() != c) throw Error(pos, "expected '" + c + "' " + what);
            pos++;
        }

        private Expr ParseCondition()
        {
            Expect('(', "after #if or #elseif");
            Expr condition = ParseOr();
            Expect(')', "to close the condition");
            return condition;
        }

        private string ParseVariable(string what)
        {
            SkipSpace();
            int at = pos;
            bool quiet;
            RefExpr variable = Peek() == '$' ? ParseReference(true, out quiet) : null;
            if (variable == null || variable.Segments.Count > 0) throw Error(at, "expected a $name " + what);
            return variable.Root;
        }

        private Node ParseSet()
        {
            Expect('(', "after #set");
            string variable = ParseVariable("to #set");
            Expect('=', "in #set");
            Expr value = ParseOr();
            Expect(')', "to close #set");
            return new SetNode(variable, value);
        }

        private Node ParseIf(int start, Expr condition)
        {
            var node = new IfNode();
            while (true)
            {
                Terminator end;
                List<Node> body = ParseBlock(out end);
                node.Branches.Add(new KeyValuePair<Expr, List<Node>>(condition, body));
                if (end == null) throw Error(start, "#if without #end");
                if (end.Name == "end") return node;
                if (end.Name == "elseif") { condition = end.Condition; continue; }
                node.Else = ParseBlock(out end);
                if (end == null || end.Name != "end") throw Error(end == null ? start : end.Pos, "#else not closed by #end");
                return node;
            }
        }

        private Expr ParseForeachHeader(out string variable)
        {
            Expect('(', "after #foreach");
            variable = ParseVariable("in #foreach");
            SkipSpace();
            if (!(Peek() == 'i' && Peek(1) == 'n' && !IsIdentChar(Peek(2)))) throw Error(pos, "expected 'in' in #foreach");
            pos += 2;
            Expr list = ParsePrimary();
            Expect(')', "to close #foreach");
            return list;
        }

        private Node ParseForeach(int start, string variable, Expr list)
        {
            Terminator end;
            List<Node> body = ParseBlock(out end);
            if (end == null || end.Name != "end") throw Error(end == null ? start : end.Pos, "#foreach not closed by #end");
            return new ForeachNode(variable, list, body);
        }

        // ---- references: $name $!name ${name} $!{name}, then .Property and .Method(args) ----

        /// <summary>
        /// Parses the reference at pos. In text mode a "$" that starts none gives null (pos unchanged), and a
        /// method call whose arguments do not parse ends the reference before it; in an expression both are errors.
        /// </summary>
        private RefExpr ParseReference(bool inExpr, out bool quiet)
        {
            int start = pos;
            pos++;
            quiet = Peek() == '!';
            if (quiet) pos++;
            bool braced = Peek() == '{';
            if (braced) pos++;
            if (!IsIdentStart(Peek())) return NoReference(start, inExpr, "expected a name after '$'");
            var reference = new RefExpr(ReadIdent());
            while (Peek() == '.' && IsIdentStart(Peek(1)))
            {
                int dot = pos;
                pos++;
                string member = ReadIdent();
                List<Expr> args = null;
                if (Peek() == '(')
                {
                    pos++;
                    try { args = ParseArguments(); }
                    catch (FormatException) { if (inExpr) throw; pos = dot; break; }
                }
                reference.Segments.Add(new RefExpr.Segment { Name = member, Args = args, Line = Line(dot) });
            }
            if (braced)
            {
                if (Peek() != '}') return NoReference(start, inExpr, "expected '}' to close ${");
                pos++;
            }
            return reference;
        }

        private RefExpr NoReference(int start, bool inExpr, string message)
        {
            if (inExpr) throw Error(pos, message);
            pos = start;
            return null;
        }

        private List<Expr> ParseArguments()
        {
            var args = new List<Expr>();
            SkipSpace();
            if (Peek() == ')') { pos++; return args; }
            while (true)
            {
                args.Add(ParsePrimary());
                SkipSpace();
                char c = Peek();
                pos++;
                if (c == ')') return args;
                if (c != ',') throw Error(pos - 1, "expected ',' or ')' in method arguments");
            }
        }

        // ---- expressions: || && comparisons ! ( ) literals references ----

        private void SkipSpace()
        {
            while (pos < src.Length && char.IsWhiteSpace(src[pos])) pos++;
        }

        private bool Match(string op)
        {
            SkipSpace();
            if (string.CompareOrdinal(src, pos, op, 0, op.Length) != 0) return false;
            pos += op.Length;
            return true;
        }

        private Expr ParseOr()
        {
            Expr left = ParseAnd();
            while (Match("||")) left = new BinaryExpr("||", left, ParseAnd());
            return left;
        }

        private Expr ParseAnd()
        {
            Expr left = ParseComparison();
            while (Match("&&")) left = new BinaryExpr("&&", left, ParseComparison());
            return left;
        }

        private Expr ParseComparison()
        {
            Expr left = ParseUnary();
            foreach (string op in Comparisons)
                if (Match(op)) return new BinaryExpr(op, left, ParseUnary());
            return left;
        }

        private Expr ParseUnary()
        {
            SkipSpace();
            if (Peek() == '!' && Peek(1) != '=')
            {
                pos++;
                return new NotExpr(ParseUnary());
            }
            return ParsePrimary();
        }

        private Expr ParsePrimary()
        {
            SkipSpace();
            char c = Peek();
            int start = pos;
            if (c == '(')
            {
                pos++;
                Expr inner = ParseOr();
                Expect(')', "to close '('");
                return inner;
            }
            if (c == '"' || c == '\'')
            {
                int close = src.IndexOf(c, pos + 1);
                if (close < 0) throw Error(pos, "string not closed by " + c);
                pos = close + 1;
                return new LiteralExpr(src.Substring(start + 1, close - start - 1));
            }
            if (IsDigit(c) || (c == '-' && IsDigit(Peek(1))))
            {
                pos++;
                while (IsDigit(Peek())) pos++;
                long number;
                if (!long.TryParse(src.Substring(start, pos - start), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
                    throw Error(start, "number too large");
                return new LiteralExpr(number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number);
            }
            if (c == '$')
            {
                bool quiet;
                return ParseReference(true, out quiet);
            }
            if (IsIdentStart(c))
            {
                string word = ReadIdent();
                if (word == "true" || word == "false") return new LiteralExpr(word == "true");
                pos = start;
            }
            throw Error(pos, pos < src.Length ? "unexpected '" + c + "'" : "unexpected end of template");
        }
    }
}
