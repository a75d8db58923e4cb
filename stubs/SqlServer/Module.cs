// Stands in for SQL Server's module compiler: reads the header of a CREATE PROCEDURE / FUNCTION / VIEW / TRIGGER
// text (name, parameters, kind) and finds the body that EXEC, a function call or a view reference runs.
using System.Collections.Generic;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed class Param
    {
        public string Name, Type;
        public List<Token> Default;
        public bool Output;
    }

    sealed class Module
    {
        static readonly Dictionary<string, Module> cache = new Dictionary<string, Module>();

        public string Kind;                 // P, FN, IF, TF, V, TR
        public List<Token> Name, On;        // the module's name, and a trigger's table (null for a DDL trigger)
        public List<Param> Params = new List<Param>();
        public List<Token> Body;
        public string ReturnType;
        public bool InsteadOf;
        List<Stmt> statements;

        public List<Stmt> Statements => statements ?? (statements = Parser.Parse(Body));

        /// <summary>The parsed module of a definition text (kept, since a definition does not change).</summary>
        public static Module Of(string definition)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(definition, out var m))
                    cache.Add(definition, m = Parse(Lexer.Tokenize(definition)));
                return m;
            }
        }

        public static Module Parse(List<Token> t)
        {
            int i = t[1].Is("OR") ? 3 : 1;
            var m = new Module();
            string kind = t[i++].Upper;
            int start = i;
            while (i + 1 < t.Count && t[i + 1].IsSym(".")) i += 2;
            m.Name = t.GetRange(start, i - start + 1);
            i++;
            switch (kind)
            {
                case "PROC": case "PROCEDURE":
                    m.Kind = "P";
                    if (i < t.Count && t[i].IsSym("(")) { int c = Lexer.Close(t, i); m.Params = ReadParams(t, i + 1, c); i = c + 1; }
                    else { int e = i; while (e < t.Count && !t[e].Is("AS", "WITH", "FOR")) e++; m.Params = ReadParams(t, i, e); i = e; }
                    break;
                case "FUNCTION":
                    int close = Lexer.Close(t, i);
                    m.Params = ReadParams(t, i + 1, close);
                    i = close + 2;   // past RETURNS
                    if (t[i].Is("TABLE")) m.Kind = "IF";
                    else if (t[i].Kind == TokenKind.Variable) m.Kind = "TF";
                    else
                    {
                        m.Kind = "FN";
                        int e = t[i + 1].IsSym("(") ? Lexer.Close(t, i + 1) : i;
                        m.ReturnType = Lexer.TypeText(t.GetRange(i, e - i + 1));
                    }
                    break;
                case "VIEW":
                    m.Kind = "V";
                    break;
                case "TRIGGER":
                    m.Kind = "TR";
                    i++;   // ON
                    if (t[i].Is("DATABASE") || t[i].Is("ALL")) i++;
                    else { start = i; while (i + 1 < t.Count && t[i + 1].IsSym(".")) i += 2; m.On = t.GetRange(start, i - start + 1); }
                    break;
            }
            // Module options between the header and AS, such as WITH SCHEMABINDING, RECOMPILE,
            // ENCRYPTION or EXECUTE AS, are skipped and not kept. SQL Server applies them, for
            // example by blocking changes to objects that a schema-bound module references, or by
            // running the body as another user.
            int depth = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                else if (t[i].Is("INSTEAD")) m.InsteadOf = true;
                else if (depth == 0 && t[i].Is("AS") && !t[i - 1].Is("EXECUTE", "EXEC")) break;
            }
            if (i >= t.Count) throw new SqlException("Incorrect syntax near the keyword 'AS'.", 156);
            m.Body = t.GetRange(i + 1, t.Count - i - 1);
            if (m.Kind == "IF")
            {
                if (m.Body.Count > 0 && m.Body[0].Is("BEGIN")) m.Body = m.Body.GetRange(1, m.Body.Count - 2);
                if (m.Body[0].Is("RETURN")) m.Body.RemoveAt(0);
                if (m.Body[0].IsSym("(") && Lexer.Close(m.Body, 0) == m.Body.Count - 1) m.Body = m.Body.GetRange(1, m.Body.Count - 2);
            }
            while (m.Body.Count > 0 && m.Body[m.Body.Count - 1].IsSym(";")) m.Body.RemoveAt(m.Body.Count - 1);
            return m;
        }

        /// <summary>Parameter declarations: @name [AS] type [VARYING] [= default] [OUT | OUTPUT] [READONLY].</summary>
        public static List<Param> ReadParams(List<Token> t, int from, int to)
        {
            var list = new List<Param>();
            foreach (var d in Lexer.SplitCommas(t, from, to))
            {
                var p = new Param { Name = d[0].Text };
                int i = d.Count > 1 && d[1].Is("AS") ? 2 : 1, start = i;
                while (i < d.Count && !d[i].IsSym("=") && !d[i].Is("OUT", "OUTPUT", "READONLY", "VARYING")) i++;
                p.Type = Lexer.TypeText(d.GetRange(start, i - start));
                for (; i < d.Count; i++)
                {
                    if (d[i].IsSym("="))
                    {
                        int e = i + 1;
                        while (e < d.Count && !d[e].Is("OUT", "OUTPUT", "READONLY")) e++;
                        p.Default = d.GetRange(i + 1, e - i - 1);
                        i = e - 1;
                    }
                    else if (d[i].Is("OUT", "OUTPUT")) p.Output = true;
                }
                list.Add(p);
            }
            return list;
        }
    }
}
