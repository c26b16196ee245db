using UnityEngine;

/// <summary>
/// An interface that indicates that the context is a GameObject.
/// </summary>
public interface GameObjectContextInterface
{
	/// <summary>
	/// Gets the GameObject.
	/// </summary>
	/// <value>The GameObject.</value>
	GameObject GetGameObject { get; }
}
