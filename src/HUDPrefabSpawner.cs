/*
 * Instantiates the menu bar prefab in Awake, parents it under this object, places it at the world
 * origin with unit scale and exposes the instance through menuBar.
 */
using UnityEngine;

public class HUDPrefabSpawner : MonoBehaviour {

    public GameObject menuBarRootPrefab;
    public GameObject menuBar
    {
        get;
        private set;
    }

    void Awake()
    {
        menuBar = (GameObject)Instantiate(menuBarRootPrefab, menuBarRootPrefab.transform.position, menuBarRootPrefab.transform.rotation);
        menuBar.transform.parent = gameObject.transform;
        // Set after parenting, so the bar sits at the world origin wherever this object is.
        menuBar.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        menuBar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);


    }
}
