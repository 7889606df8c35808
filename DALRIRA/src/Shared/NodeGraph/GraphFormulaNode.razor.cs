using FlowState.Components;
using FlowState.Models.Execution;
using FlowState.Models;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared.NodeGraph;

/// <summary>
/// Node for the graph that represents a calculated formula. 
/// </summary>
public partial class GraphFormulaNode : FlowNodeBase
{
    [Parameter] public string Title { get; set; } = "";
    [Parameter] public string OutputLabel { get; set; } = "";
    [Parameter] public string OutputUnit { get; set; } = "";
    /// <summary>
    /// Displayed with G6, so at most six significant digits are shown.
    /// </summary>
    [Parameter] public decimal Result { get; set; }

    /// <summary>
    /// Input sockets, from the inputs that each formula can have.
    /// </summary>
    [Parameter] public List<GraphInputSocket> Inputs { get; set; } = new();

    /// <summary>
    /// Publishes the precomputed Result on "Out", the socket edges start from; nothing is
    /// recomputed in the graph.
    /// </summary>
    public override ValueTask ExecuteAsync(FlowExecutionContext context)
    {
        context.SetOutputSocketData("Out", Result);
        return ValueTask.CompletedTask;
    }
}
