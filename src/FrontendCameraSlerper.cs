/*
 * Frontend map camera built on CameraSlerper. While the base slerp runs, Update hands control to
 * SlerpUpdate. Otherwise the camera eases toward fingerPoint plus cameraOffset with SmoothDamp and
 * turns to look at fingerPoint from the offset plus camDestination. A transition only keeps time:
 * t counts up to totalTime, then onFinish is called once and cleared.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Camera Slerper")]
public class FrontendCameraSlerper : CameraSlerper
{
    public Transform fingerPoint;
    public float camHeight = 10f;
    private bool bInTransition;
    public float smoothFactorMovement = 0.5f;
    public float smoothFactorRotation = 6f;
    private Vector3 camVelocity = Vector3.zero;
    private Vector3 camDestination = Vector3.zero;
    public FrontendMapCameraController cameraController;
    public Vector3 cameraOffset = new Vector3(10f, 10f, -5f);

    private void Update()
    {
        if (this.IsSlerping())
        {
            base.SlerpUpdate();
        }
        else
        {
            if (this.bInTransition)
            {
                this.t += Time.deltaTime;
                if (this.t >= this.totalTime)
                {
                    this.t = this.totalTime;
                    this.bInTransition = false;
                    if (this.onFinish != null)
                    {
                        this.onFinish();
                        this.onFinish = null;
                    }
                }
            }
            Vector3 target = this.cameraOffset + this.fingerPoint.position;
            base.transform.position = Vector3.SmoothDamp(base.transform.position, target, ref this.camVelocity, this.smoothFactorMovement);
            Quaternion to = Quaternion.LookRotation(this.fingerPoint.position - (this.cameraOffset + this.camDestination));
            // Turn speed is scaled by 1/totalTime. With smoothFactorRotation 6 and totalTime 2,
            // each frame moves 3 × deltaTime of the way.
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * this.smoothFactorRotation / this.totalTime);
        }
    }

    /// <summary>
    /// Changes only the offset and marks a transition. t, totalTime and onFinish keep their earlier
    /// values, so if t has already reached totalTime the transition ends on the next frame.
    /// </summary>
    public void TriggerTransition(Vector3 newCameraOffset)
    {
        this.cameraOffset = newCameraOffset;
        this.bInTransition = true;
    }

    public void DoTransitionTo(Vector3 newCameraOffset, Vector3 newDestination, float timeToTransition, CameraSlerper.OnFinishDelegate whenDone)
    {
        // Refused while a slerp or a transition is running; the request is logged and dropped.
        if (this.bSlerping || this.bInTransition)
        {
            NTExtensions.LogErrorTime("Multiple slerps requested on top of each other");
            return;
        }
        this.bInTransition = true;
        this.cameraOffset = newCameraOffset;
        this.camDestination = newDestination;
        this.t = 0f;
        this.totalTime = timeToTransition;
        this.onFinish = whenDone;
    }
}
