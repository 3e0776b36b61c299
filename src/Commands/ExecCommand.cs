/*
 * Delegate type for callbacks that receive a CmdBase instance and return nothing.
 */
namespace VAPIXProtocol.Commands
{
    public delegate void ExecuteCommand(CmdBase cmd);
}
