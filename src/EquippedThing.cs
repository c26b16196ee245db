/// <summary>
/// A worn gear item: its tag and the body part it sits on.
/// </summary>
public class EquippedThing
{
	public string uniqueTag;
	public string bodyPart;

	public EquippedThing(string inUniqueTag, string inBodyPart)
	{
		uniqueTag = inUniqueTag;
		bodyPart = inBodyPart;
	}
}
