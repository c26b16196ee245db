using System;

/// <summary>
/// One runtime step of a level, built from a FlowParameters asset; calls Completed once when done.
/// </summary>
public abstract class LevelFlow
{
	public Action Completed;

	public virtual void Start() { }
	public virtual void Update(float deltaTime) { }
	public virtual void Cancel() { }

	protected void Complete()
	{
		Action done = Completed;
		Completed = null;
		if (done != null)
		{
			done();
		}
	}
}
