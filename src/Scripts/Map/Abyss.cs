/*
 * Serializable map data: a gap's start and end, and a teleport's endpoints with directions.
 */
using UnityEngine;


[System.Serializable]
public class Abyss {
	public Vector3 startPos;
	public Vector3 EndPos;
}
[System.Serializable]
public class Teleport {
	public Vector3 startPos;
	public byte startDir;
	public Vector3 endPos;
	public byte endDir;
}
