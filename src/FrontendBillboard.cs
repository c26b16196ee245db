/*
 * Keeps an object upright and facing the same heading as the camera that renders its layer. Start
 * picks, from all cameras, the last one whose culling mask includes the object's layer; Update
 * then copies only that camera's yaw and zeroes pitch and roll.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Billboard")]
public class FrontendBillboard : MonoBehaviour
{
    private void Start()
    {
        // Mask bit for this object's layer; for layer 5 it is 32.
        int num = 1 << base.gameObject.layer;
        foreach (Camera camera in Camera.allCameras)
        {
            if ((camera.cullingMask & num) != 0)
            {
                this.mCamera = camera;
            }
        }
    }

    private void Update()
    {
        Vector3 eulerAngles = this.mCamera.transform.eulerAngles;
        base.gameObject.transform.eulerAngles = new Vector3(0f, eulerAngles.y, 0f);
    }

    private Camera mCamera;
}
