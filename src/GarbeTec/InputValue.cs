namespace GarbeTec
{
    /// <summary>
    /// Base of the named input definitions such as Axis; String is the input's name.
    /// </summary>
    public abstract class InputValue
    {
        public readonly string String;

        /// <summary>
        /// Protected, so instances come only from derived classes.
        /// </summary>
        protected InputValue(string name)
        {
            String = name;
        }
    }
}
