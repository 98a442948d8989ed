namespace GarbeTec
{
    /// <summary>
    /// Names of exposed AudioMixer parameters; a member's name is the parameter name (see
    /// ExtensionEnum). The game's code names no parameter.
    /// </summary>
    internal enum AudioMixerParamName
    {
    }
}
