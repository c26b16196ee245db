/*
 * Adds a ProgressLoaderFacebook component to the owner and passes this factory to it as its
 * parameters.
 */
using UnityEngine;

public class ProgressLoaderFacebookFactory : ProgressLoaderFactoryInterface
{
    public override ProgressLoaderInterface ConstructProgressLoader(GameObject owner)
    {
        ProgressLoaderFacebook loader = owner.AddComponent<ProgressLoaderFacebook>();
        loader.Init(this);
        return loader;
    }
}
