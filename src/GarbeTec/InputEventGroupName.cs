namespace GarbeTec
{
    /// <summary>
    /// Names of input event groups; a member's name is the group name (see ExtensionEnum). The
    /// game's code names no group.
    /// </summary>
    internal enum InputEventGroupName
    {
    }
}
