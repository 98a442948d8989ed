/*
 * Holds two inspector-filled object lists, one for normal pochas and one for SP pochas.
 */
using UnityEngine;
using System.Collections.Generic;

public class PTSelectCurretPT : MonoBehaviour {
	public List<GameObject> normalPTObj = new List<GameObject>();	//ノーマルモブポチャのオブジェクトを格納
	public List<GameObject> spPTObj = new List<GameObject>();		//SPモブポチャのオブジェクトを格納
}
