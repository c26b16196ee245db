/*
 * Maps each category to a set of attack tags, and reports whether a combo step or a performed
 * attack carries any tag in that category. It also picks an analytics kick direction from an
 * attack's tags.
 */
using UnityEngine;

public class InputCategory : ScriptableObject
{
  [System.Serializable]
  public class TagList
  {
    public TagCategory category;
    public AttackTag[] tags;
  }

  [System.Serializable]
  public class AnalyticsTagList
  {
    public AnalyticsAttributes.NumKicksExecuted.KickDirection kickDirection;
	  public AttackTag[] tags;
  }
  
  public enum TagCategory
  {
    Punch,
    Kick,
    Weapon,
    Aerial,
    Floor,
    Normal,
    Ranged
  };
  
  public TagList[] tagCategories;
  public AnalyticsTagList[] analyticsTagCategories;
    
  /// <summary>
  /// The first list whose category matches is used, and null is returned when no list has that
  /// category.
  /// </summary>
  private AttackTag[] GetTagCategory(TagCategory wantedCategory)
  {  
    foreach(TagList list in tagCategories)
    {
      if(wantedCategory == list.category)
      {
        return list.tags;
      }
    }
    return null;
  }
  
  public bool IsInputAttackCategory(TagCategory wantedCategory, InputAttack attack)
  {
    AttackTag[] tagCategory = GetTagCategory(wantedCategory);
    
    // This returns true as soon as any pair of tags is equal.
    foreach(AttackTag tagTarget in tagCategory)
    {
      foreach(AttackTag tagSource in attack.tag)
      {
        if(tagSource == tagTarget)
        {
          return true;
        }
      }
    }
    return false;
  }
  
  public bool IsTagCategory(TagCategory wantedCategory, CombatAttack attack)
  {
    AttackTag[] tagCategory = GetTagCategory(wantedCategory);
    
    foreach(AttackTag tagTarget in tagCategory)
    {
      foreach(AttackTag tagSource in attack.AttackParameters.TagsNew)
      {
        if(tagSource == tagTarget)
        {
          return true;
        } 
      }
    }
    return false;
  }

	/// <summary>
	/// Lists are checked in array order and the first one sharing a tag with the attack decides the
	/// direction. When no tag matches, the result is All.
	/// </summary>
	public AnalyticsAttributes.NumKicksExecuted.KickDirection GetKickDirection(CombatAttack attack)
	{
		foreach( AnalyticsTagList tagList in analyticsTagCategories) 
		{
			AttackTag[] tagCategory = tagList.tags;
			foreach (AttackTag tagTarget in tagCategory)
			{
				foreach (AttackTag tagSource in attack.AttackParameters.TagsNew)
				{
					if (tagSource == tagTarget)
					{
						return tagList.kickDirection;
					}
				}
			}
		}
		return AnalyticsAttributes.NumKicksExecuted.KickDirection.All;
	}
}
