// Stand-in for QuickGraph, which no registry serves: the graph is handed on to QuikGraph.
using System.Collections.Generic;
using QuikGraph;

namespace QuickGraph
{
    /// <summary>An edge equal to any other edge with the same Source and Target.</summary>
    public class Edge<TVertex> : EquatableEdge<TVertex>
    {
        public Edge(TVertex source, TVertex target) : base(source, target) { }
    }

    public interface IMutableBidirectionalGraph<TVertex, TEdge> where TEdge : IEdge<TVertex>
    {
        IEnumerable<TVertex> Vertices { get; }
        IEnumerable<TEdge> OutEdges(TVertex vertex);
        IEnumerable<TEdge> InEdges(TVertex vertex);
        bool IsOutEdgesEmpty(TVertex vertex);
        bool AddVertex(TVertex vertex);
        int AddVertexRange(IEnumerable<TVertex> vertices);
        bool AddEdge(TEdge edge);
        bool RemoveEdge(TEdge edge);
        bool RemoveVertex(TVertex vertex);
        int RemoveVertexIf(VertexPredicate<TVertex> predicate);
        bool ContainsEdge(TVertex source, TVertex target);
        void Clear();
    }

    public class BidirectionalGraph<TVertex, TEdge> : QuikGraph.BidirectionalGraph<TVertex, TEdge>, IMutableBidirectionalGraph<TVertex, TEdge>
        where TEdge : IEdge<TVertex>
    {
    }
}
