/*
 * A graph node for a free variable that is not produced by any formula; it shows a title, unit and
 * decimal value and, when executed, publishes that value.
 */
using FlowState.Components;
using FlowState.Models;
using FlowState.Models.Execution;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared.NodeGraph;

/// <summary>
/// Node for the graph that represents a free variable.
/// </summary>
public partial class GraphVariableNode : FlowNodeBase
{
    [Parameter] public string Title { get; set; } = "";
    [Parameter] public string Unit { get; set; } = "";
    [Parameter] public decimal Value { get; set; }

    public override ValueTask ExecuteAsync(FlowExecutionContext context)
    {
        // "Out" is the source socket name the formula graph connects edges from.
        context.SetOutputSocketData("Out", Value);
        return ValueTask.CompletedTask;
    }
}
