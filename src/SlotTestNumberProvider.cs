/// <summary>
/// Number provider that returns the same constructor-supplied value on every call.
/// </summary>
public class SlotTestNumberProvider : SlotNumberProvider
{
    private int number;

    public SlotTestNumberProvider(int number)
    {
        this.number = number;
    }

    public override int GetNumber()
    {
        return number;
    }
}
