/*
 * Five tree node kinds, numbered 0 to 4; ExecutionNode is the default.
 */
namespace Oracle.VsDevTools
{
  internal enum ADDMTreeNodeType
  {
    ExecutionNode = 0,
    FindingsNode = 1,
    FindingNode = 2,
    RecommendationNode = 3,
    ActionNode = 4
  }
}
