using UnityEngine;

/// <summary>
/// Named attachment points of a character: a socket is the child whose name is the socket type's
/// name, or the character itself.
/// </summary>
public class CharacterSockets : MonoBehaviour
{
	public Transform GetSocket(SocketType socketType)
	{
		Transform socket = socketType != null ? transform.FindRecursively(socketType.name) : null;
		return socket != null ? socket : transform;
	}

	/// <summary>
	/// Places the object at the socket without parenting it.
	/// </summary>
	public void MoveToSocket(SocketType socketType, GameObject instance)
	{
		Transform socket = GetSocket(socketType);
		instance.transform.position = socket.position;
		instance.transform.rotation = socket.rotation;
	}

	public void AttachToSocket(SocketType socketType, Transform attached)
	{
		attached.parent = GetSocket(socketType);
		attached.localPosition = Vector3.zero;
		attached.localRotation = Quaternion.identity;
	}
}
