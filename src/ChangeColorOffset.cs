/*
 * Every frame, drives a shader's time input on each assigned object's material.
 */
using UnityEngine;

public class ChangeColorOffset : MonoBehaviour
{
		#region Member
		[SerializeField] private GameObject[]	mainObj;
		private float							timeOffset;
		#endregion


		#region MonoBehaviour
		void Awake()
		{
				// A random start offset from 0 to 60 keeps separate instances out of phase.
				timeOffset = Random.Range( 0f, 60f );
		}
		void Update()
		{
				foreach( var obj in mainObj )
				{
						if( obj != null )
						{
								obj.GetComponent<Renderer>().material.SetFloat( "_InputTime", Time.realtimeSinceStartup * 0.05f + timeOffset );
						}
				}
		}
		#endregion
}
