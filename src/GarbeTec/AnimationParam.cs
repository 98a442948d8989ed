/*
 * Holds a state name and a parameter type as read-only fields. The constructor is protected, so
 * instances come only from derived classes, and ToString returns the name.
 */
namespace GarbeTec
{
    /// <summary>
    /// Animation定義クラス
    /// </summary>
    internal class AnimationParam
    {
        public readonly string String;
        public readonly AnimationParamType ParamType;
        protected AnimationParam(string stateName, AnimationParamType type)
        {
            String = stateName;
            ParamType = type;
        }
        public override string ToString()
        {
            return String;
        }
    }
}
