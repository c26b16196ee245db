using UnityEngine;

public class ProgressSaverFacebookFactory : ProgressSaverFactoryInterface
{
    public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
    {
        ProgressSaverFacebook loader = owner.AddComponent<ProgressSaverFacebook>();
        loader.Init(this);

        return loader;
    }
}
