/*
 * An empty marker component that requires a UILabel on its object.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("Frontend/Weapons Purchase Label")]
public class FrontendWeaponsPurchaseLabel : MonoBehaviour
{
}
