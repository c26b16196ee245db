using System.Collections;

using UnityEngine;

/// <summary>
/// Steps through a sprite sheet of columns x rows tiles at framesPerSecond. sharedMaterial is used,
/// so every object using the material animates together.
/// </summary>
public class AnimateTiledTexture : MonoBehaviour

{

	public int columns = 2;

	public int rows = 2;



	public float framesPerSecond = 10f;



// Position in animation

	private int index = 0;
	void Start ()

	{

		// Size of every tile

		Vector2 size = new Vector2 (1.0f / columns, 1.0f / rows);



		// Set texture to shader's sharedMaterial

		// Assign size

		renderer.sharedMaterial.SetTextureScale ("_MainTex", size);

	}



	void OnEnable ()

	{

		// Start the Coroutine

		StartCoroutine (updateTiling ());

	}



	IEnumerator updateTiling ()

	{

		while (true)

		{

			index++;

			// Wraps after the last tile. The first frame shown is tile 1, because index is
			// incremented before use.
			if (index >= rows * columns) index = 0;


			// split into horizontal and vertical index

// build offset

			Vector2 offset = new Vector2 ((float)index / columns - index / columns, (float)(index / columns) / rows);



			// Set texture to shader's sharedMaterial

			// Assign offset

			renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);



			// Wait for a while, according to frames per second

			yield return new WaitForSeconds (1.0f / framesPerSecond);


		}

	}

}
