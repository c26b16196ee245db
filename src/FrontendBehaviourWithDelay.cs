/*
 * Base class for clickable frontend elements whose action fires through a FrontendDelayTrigger. A
 * click arms the delay and fires at once if the delay is instant; otherwise Update fires the
 * action once IsTriggered reports true. Subclasses implement Trigger and can hook into Start and
 * Update through InnerStart and InnerUpdate.
 */
using UnityEngine;

public abstract class FrontendBehaviourWithDelay : MonoBehaviour
{
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

    protected FrontendBehaviourWithDelay()
        : base()
    {
    }

    protected virtual void InnerStart()
    {
    }

    protected virtual void InnerUpdate()
    {
    }

    private void Start()
    {
        this.delay.Reset();
        this.InnerStart();
    }

    private void Update()
    {
        this.InnerUpdate();
        if (this.delay.IsTriggered())
        {
            this.InternalTrigger();
        }
    }

    private void OnClick()
    {
        this.delay.Set();
        if (this.delay.IsInstant())
        {
            this.InternalTrigger();
        }
    }

    private void InternalTrigger()
    {
        this.Trigger();
        this.delay.Reset();
    }

    protected abstract void Trigger();
}
