using UnityEngine;

/// <summary>
/// Destroys its object when an OnClick message reaches it.
/// </summary>
public class DestroyOnClick : MonoBehaviour
{
	void OnClick()
	{
		Destroy(gameObject);
	}
}
