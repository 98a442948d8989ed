/*
 * Creates two fixed named axes as static instances. Each one registers itself in a shared list
 * when it is constructed.
 */
using System.Collections.Generic;

namespace GarbeTec
{
    /// <summary>
    /// 軸定義クラス
    /// </summary>
    public sealed class Axis : InputValue
    {
        private Axis(string AxisName) : base(AxisName)
        {
            // AllAxisData is declared before Horizontal and Vertical, and static initializers run
            // in textual order, so the list exists before either constructor adds to it.
            AllAxisData.Add(this);
        }

        public static readonly List<Axis> AllAxisData = new List<Axis>();
        
        // コントローラ
        public static Axis Horizontal = new Axis("Horizontal");
        public static Axis Vertical = new Axis("Vertical");

        public override string ToString()
        {
            return String;
        }
    }
}
