using FlowState.Models;

namespace DALRIRA.Shared.NodeGraph;

/// <summary>
/// A formula node's input socket. There can be multiple connections to one input -> One formula ( in my case ) can be used by multiple other formulas.
/// </summary>
public record GraphInputSocket(string Key, string Label);
