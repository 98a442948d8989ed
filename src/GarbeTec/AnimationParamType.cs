namespace GarbeTec
{
    /// <summary>
    /// The kind of an Animator parameter that an AnimationParam names.
    /// </summary>
    internal enum AnimationParamType
    {
    }
}
