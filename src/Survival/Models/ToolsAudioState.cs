/*
 * Tool audio states, with None as the zero default value.
 */
namespace Survival.Models
{
    public enum ToolsAudioState
    {
        None,
        InAction,
        Action,
        DoneOutAction,
        Attack,
        FailOutAction
    }
}
