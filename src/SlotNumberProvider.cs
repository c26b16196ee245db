/// <summary>
/// Abstract integer source; subclasses supply random or fixed values.
/// </summary>
public abstract class SlotNumberProvider
{
    public abstract int GetNumber();
}
