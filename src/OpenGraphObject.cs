using System;

/// <summary>
/// A game object shared on Facebook as an Open Graph object (type and id); the subclasses post the
/// game's actions on it (reach, complete, buy). The callback gets success and the error text.
/// </summary>
public abstract class OpenGraphObject
{
	readonly string objectType;
	readonly string objectId;

	protected OpenGraphObject(string inObjectType, string inObjectId)
	{
		objectType = inObjectType;
		objectId = inObjectId;
	}

	protected void PostAction(string action, bool explicitShare, Action<bool, string> onCompleted)
	{
		if (!FacebookProxy.Instance.IsLoggedIn)
		{
			if (onCompleted != null)
			{
				onCompleted(false, "Not logged in to Facebook");
			}
			return;
		}
		FacebookProxy.Instance.StartPostAction(action, objectType, objectId, explicitShare, null, delegate(ISocialMediaJob job, bool success, string error)
		{
			if (onCompleted != null)
			{
				onCompleted(success, error);
			}
		});
	}
}
