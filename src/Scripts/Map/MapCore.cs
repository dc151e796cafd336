/*
 * Serializable tile data with a sprite, a rotation and four border flags, plus an end point
 * holding a cursor position and cursorCenterMap.
 */
using UnityEngine;


[System.Serializable]
public class TileBloc{
	public int spriteId;
	public float spriteRotation;
	public bool RotateMesh;
	public bool[] BorderEnable = new bool[4];
	[HideInInspector]
	public bool[] Border = new bool[4];
}

[System.Serializable]
public class EndPoint{
	public Vector3 cursorPos = new Vector3();
	public int cursorCenterMap = 0;
}
