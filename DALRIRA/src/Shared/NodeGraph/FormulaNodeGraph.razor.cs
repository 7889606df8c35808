using Calculators;
using DataProvider.Models.FormulaSuggestion;
using FlowState.Components;
using FlowState.Models;
using FlowState.Models.Events;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace DALRIRA.Shared.NodeGraph;

/// <summary>
/// Renders the row of dependency/calculation nodes.
/// </summary>
public partial class FormulaNodeGraph : ComponentBase
{


    /// <summary>
    /// Since we hope not to modify much this graph, absolute positions are okay'ish.
    /// </summary>
    private const double LayerSpacingX = 260.0;
    private const double NodeSpacingY = 130.0;

    private bool _canvasLoaded;
    private ElementReference _containerRef;
    [Inject] private IJSRuntime JS { get; set; } = null!;

   
    [Parameter, EditorRequired]
    public IReadOnlyList<CalculatedFormula> CalculatedResults { get; set; } = Array.Empty<CalculatedFormula>();

    [Parameter, EditorRequired]
    public IReadOnlyList<FormulaVariable> AllVariables { get; set; } = Array.Empty<FormulaVariable>();

    /// <summary>
    /// Value of each variable to add to the graph, within known ranges or directly entered by the user. Could also be anything.
    /// </summary>
    [Parameter, EditorRequired]
    public IReadOnlyDictionary<string, decimal> KnownValues { get; set; } = null!;

    /// <summary>
    /// From FlowState exemple, necessary to display nodes and sockets correctly. 
    /// </summary>
    private readonly FlowGraph _graph = new();


    private readonly Dictionary<string, List<string>> _edgeIdsByNode = new();

    /// <summary>
    /// Needed for the highlight on edges with hover.
    /// </summary>
    private readonly HashSet<string> _allEdgeIds = new();

    protected override void OnInitialized()
    {
        // Both node types must be registered before CreateNodeAsync can build them during a
        // rebuild.
        _graph.RegisterNode<GraphVariableNode>();
        _graph.RegisterNode<GraphFormulaNode>();
    }

    private async Task OnCanvasLoaded(CanvasLoadedEventArgs e)
    {
        _canvasLoaded = true;
        await RebuildGraphAsync();
    }

    /// <summary>
    /// Called by the parent after ResultsLock changes.
    /// </summary>
    public async Task RefreshAsync()
    {
        // Before the canvas has loaded, nothing is built; OnCanvasLoaded then builds from the
        // parameters current at that point.
        if (_canvasLoaded)
            await RebuildGraphAsync();
    }

    /// <summary>
    /// Falls back to the raw key when no variable matches; UnitFor falls back to an empty unit.
    /// </summary>
    private string LabelFor(string key)
        => AllVariables.FirstOrDefault(v => v.Key == key)?.DisplayName ?? key;

    private string UnitFor(string key)
        => AllVariables.FirstOrDefault(v => v.Key == key)?.Unit ?? "";

    private async Task RebuildGraphAsync()
    {
        // Every rebuild starts from an empty graph, and the edge lookups are cleared too so
        // dimming never refers to removed edges.
        _graph.SuspendRefresh();
        _graph.RemoveAllEdges();
        _graph.RemoveAllNodes();
        _edgeIdsByNode.Clear();
        _allEdgeIds.Clear();

        // Map OutputVariableKey -> calculation. Last one wins if duplicated.
        var producedBy = CalculatedResults
            .GroupBy(r => r.OutputVariableKey)
            .ToDictionary(g => g.Key, g => g.Last());

        // Compute the longest path from each output key (for leveling)
        var layerByKey = new Dictionary<string, int>();
        var countByLayer  = new Dictionary<int, int>();
        // Stacks nodes top-down within a column, e.g. the third node of layer 2 gets y = 40 + 2 *
        // 130 = 300.
        double NextYByLayer(int layer)
        {
            var n = countByLayer .GetValueOrDefault(layer);
            countByLayer [layer] = n + 1;
            return 40.0 + n * NodeSpacingY;
        }

        var nodeIdByKey = new Dictionary<string, string>();
        var pendingEdges = new List<(CalculatedFormula Formula, string FormulaNodeId)>();

        // Known values that no formula produces become free variable nodes.
        foreach (var kv in KnownValues.Where(kv => !producedBy.ContainsKey(kv.Key)))
        {
            layerByKey[kv.Key] = 0;
            var vals = new Dictionary<string, object?>
            {
                ["Title"] = LabelFor(kv.Key),
                ["Unit"] = UnitFor(kv.Key),
                ["Value"] = kv.Value
            };
            var node = await _graph.CreateNodeAsync<GraphVariableNode>(
                x: 40.0, y: NextYByLayer(0), values: vals);
            nodeIdByKey[kv.Key] = node.Id;
        }

        foreach (var result in CalculatedResults)
        {
            // A formula sits one column right of its deepest input already placed, e.g. inputs on
            // layers 0 and 2 give layer 3, x = 40 + 3 * 260 = 820. Inputs not yet placed are
            // ignored, so this relies on results coming after the formulas feeding them.
            var layer = 1;
            foreach (var inputKey in result.InputsUsed.Keys)
                if (layerByKey.TryGetValue(inputKey, out var deeper))
                    layer = Math.Max(layer, deeper + 1);
            layerByKey[result.OutputVariableKey] = layer;

            // List of inputs
            var sockets = result.InputsUsed.Keys
                .Select(k => new GraphInputSocket(k, LabelFor(k)))
                .ToList();

            // Keys must match the parameter names of GraphFormulaNode; "Inputs" drives its input
            // sockets.
            var vals = new Dictionary<string, object?>
            {
                ["Title"] = result.FormulaName,
                ["OutputLabel"] = result.OutputDisplayName,
                ["OutputUnit"] = result.OutputUnit,
                ["Result"] = result.Result,
                ["Inputs"] = sockets
            };

            var node = await _graph.CreateNodeAsync<GraphFormulaNode>(
                x: 40.0 + layer * LayerSpacingX, y: NextYByLayer(layer), values: vals);
            // With a duplicated output key each result still gets a node, but outgoing edges start
            // only from the last one.
            nodeIdByKey[result.OutputVariableKey] = node.Id;
            pendingEdges.Add((result, node.Id));
        }


        // Edges address sockets by name, and those sockets come from the node markup, so the new
        // nodes are given time to render first.
        await Task.Delay(100);
        // Then the edges
        foreach (var (result, formulaNodeId) in pendingEdges)
        {
             foreach (var inputKey in result.InputsUsed.Keys)
                if (nodeIdByKey.TryGetValue(inputKey, out var sourceId) && sourceId != formulaNodeId)
                {
                    // "Out" is the output socket name in both node types; inputKey is the Name of
                    // the matching input socket.
                    var sockets = await _graph.ConnectAsync(sourceId, formulaNodeId, "Out", inputKey);
                    var edge = sockets.Item1;
                    if (edge != null)
                    {
                         _allEdgeIds.Add(edge.Id);
                         // Each edge is listed under both ends so selecting either node keeps it
                         // lit.
                         AddEdgeForNode(sourceId, edge.Id);
                         AddEdgeForNode(formulaNodeId, edge.Id);
                    }
                }
        }

        _graph.ResumeRefresh();
    }

    private void AddEdgeForNode(string nodeId, string edgeId)
    {
        if (!_edgeIdsByNode.TryGetValue(nodeId, out var list))
        {
            list = new List<string>();
            _edgeIdsByNode[nodeId] = list;
        }
        list.Add(edgeId);
    }

    /// <summary>
    /// Event called when a node is selected (or when the selection is emptied). Gets the ID of associated edges and dims the rest.
    /// </summary>
    private async Task OnSelectionChanged(SelectionChangedEventArgs e)
    {

        // With zero or several nodes selected, no edge is dimmed.
        if (e.Count != 1)
        {
            await JS.InvokeVoidAsync("setDimmedEdges", _containerRef, Array.Empty<string>());
            return;
        }
        var nodeId = e.SelectedNodeIds.First();
        // A selected node without edges dims every edge.
        var related = _edgeIdsByNode.GetValueOrDefault(nodeId, new List<string>());
        var dimmed = _allEdgeIds.Except(related).ToArray();
        await JS.InvokeVoidAsync("setDimmedEdges", _containerRef, dimmed);
    }
}
