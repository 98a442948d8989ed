/*
 * An Image subclass with static readonly arrays, shared by all instances, typed for vertex
 * positions, UVs and integer index data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIExtention
{
    /// <summary>
    /// 茶壶
    /// </summary>
    public class Teapot : Image
    {
        private static readonly int[,] c_Vertices;
        private static readonly Vector3[] c_Positions;
        private static readonly Vector2[] c_Uvs;
        private static readonly List<int> c_Indicies;
        /// <summary>
        /// Protected, so outside code can't construct it with new; only subclasses can call it.
        /// </summary>
        protected Teapot()
        { }
    }
}
