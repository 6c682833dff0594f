// Stand-in for QuickGraph.Serialization, which no registry serves: writes and reads GraphML with
// System.Xml. Vertex properties marked [XmlAttribute] are kept as node data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using QuikGraph;

namespace QuickGraph.Serialization
{
    public static class GraphMLExtensions
    {
        static readonly XNamespace ns = "http://graphml.graphdrawing.org/xmlns";

        /// <summary>The public read/write properties marked [XmlAttribute], by attribute name.</summary>
        static Dictionary<string, PropertyInfo> DataProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.IsDefined(typeof(XmlAttributeAttribute), true))
                .ToDictionary(p => p.GetCustomAttribute<XmlAttributeAttribute>(true).AttributeName is string n && n != "" ? n : p.Name);
        }

        static string GraphMLType(Type type)
        {
            switch (type.IsEnum ? TypeCode.String : Type.GetTypeCode(type)) {
                case TypeCode.Boolean: return "boolean";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "long";
                case TypeCode.Single: return "float";
                case TypeCode.Double: return "double";
                default: return "string";
            }
        }

        public static void SerializeToGraphML<TVertex, TEdge, TGraph>(this TGraph graph, XmlWriter writer)
            where TEdge : IEdge<TVertex>
            where TGraph : IMutableBidirectionalGraph<TVertex, TEdge>
        {
            var properties = DataProperties(typeof(TVertex));
            var idProperty = typeof(TVertex).GetProperty("Id");
            var ids = new Dictionary<TVertex, string>();
            foreach (var v in graph.Vertices) {
                ids[v] = idProperty != null ? Convert.ToString(idProperty.GetValue(v), CultureInfo.InvariantCulture) : ids.Count.ToString();
            }

            // Edges are written with only id, source and target and no data, unlike QuickGraph,
            // which also writes edge properties marked [XmlAttribute].
            var g = new XElement(ns + "graph", new XAttribute("id", "G"), new XAttribute("edgedefault", "directed"),
                graph.Vertices.Select(v => new XElement(ns + "node", new XAttribute("id", ids[v]),
                    properties.Select(p => new { p.Key, Value = p.Value.GetValue(v) })
                        .Where(d => d.Value != null)
                        .Select(d => new XElement(ns + "data", new XAttribute("key", d.Key),
                            d.Value is bool b ? (b ? "true" : "false") : Convert.ToString(d.Value, CultureInfo.InvariantCulture))))),
                graph.Vertices.SelectMany(graph.OutEdges).Select((e, i) => new XElement(ns + "edge",
                    new XAttribute("id", i), new XAttribute("source", ids[e.Source]), new XAttribute("target", ids[e.Target]))));

            new XElement(ns + "graphml",
                properties.Select(p => new XElement(ns + "key", new XAttribute("id", p.Key), new XAttribute("for", "node"),
                    new XAttribute("attr.name", p.Key), new XAttribute("attr.type", GraphMLType(p.Value.PropertyType)))),
                g).WriteTo(writer);
        }

        public static void DeserializeFromGraphML<TVertex, TEdge>(this IMutableBidirectionalGraph<TVertex, TEdge> graph, XmlReader reader,
            Func<string, TVertex> vertexFactory, Func<TVertex, TVertex, string, TEdge> edgeFactory)
            where TEdge : IEdge<TVertex>
        {
            var properties = DataProperties(typeof(TVertex));
            var g = XDocument.Load(reader).Root.Element(ns + "graph");
            var vertices = new Dictionary<string, TVertex>();
            foreach (var node in g.Elements(ns + "node")) {
                string id = node.Attribute("id").Value;
                var v = vertexFactory(id);
                foreach (var data in node.Elements(ns + "data")) {
                    PropertyInfo p;
                    if (!properties.TryGetValue(data.Attribute("key").Value, out p)) continue;
                    var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    p.SetValue(v, type.IsEnum ? Enum.Parse(type, data.Value) : Convert.ChangeType(data.Value, type, CultureInfo.InvariantCulture));
                }
                vertices[id] = v;
                graph.AddVertex(v);
            }

            foreach (var edge in g.Elements(ns + "edge")) {
                // Edge data elements are not read here, unlike QuickGraph, which also sets edge
                // properties from them.
                graph.AddEdge(edgeFactory(vertices[edge.Attribute("source").Value], vertices[edge.Attribute("target").Value], edge.Attribute("id").Value));
            }
        }
    }
}
