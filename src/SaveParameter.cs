/*
 * Delegate type for callbacks that receive a ParamDefinition and return nothing.
 */
namespace VAPIXProtocol
{
    public delegate void SaveParameter(ParamDefinition pd);
}
