/*
 * Declares an empty socket type asset and SocketData, which pairs a socket type with a child name
 * and position and rotation offsets.
 */
using UnityEngine;

public class SocketType : ScriptableObject
{

}

[System.Serializable]
public class SocketData
{
	[ObjectAsType("Parameters/Names/SocketTypes")]
	public SocketType SocketType;
	public string ChildName;
	public Vector3 LocationOffset;
	public Vector3 RotationOffset;
}
