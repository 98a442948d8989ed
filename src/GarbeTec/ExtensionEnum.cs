namespace GarbeTec
{
    /// <summary>
    /// Returns the enum member name, so renaming a member changes the group or mixer parameter
    /// string it refers to.
    /// </summary>
    internal static class ExtensionEnum
    {

        /// <summary>
        /// InputEventGroupNameのeventName名を返却
        /// </summary>
        /// <param name="group">グループ名</param>
        /// <returns>入力イベント名の文字列表記</returns>
        public static string String(this InputEventGroupName group)
        {
            return group.ToString();
        }

        /// <summary>
        /// AudioMixerParamNameのparam名を返却
        /// </summary>
        /// <param name="param">AudioMixer Parameter名</param>
        /// <returns>AudioMixer Parameter名の文字列表記</returns>
        public static string String(this AudioMixerParamName param)
        {
            return param.ToString();
        }
    }
}
