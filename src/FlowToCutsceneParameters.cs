/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class FlowToCutsceneParameters : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
