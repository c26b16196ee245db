/*
 * Turns the serialized tag lists into two lookups, one from reference to tags and one from tag to
 * reference, and builds combo steps from parallel arrays of reference and facing strings. Init
 * must run before CreateAttack or GetAttackTags can find anything. Init clears only the
 * reference-to-tags table, so the tag-to-reference table keeps the first reference it ever saw for
 * each tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputAttackFactory : ScriptableObject 
{
  public InputInstruction instructionFactory;
  [System.Serializable]
  public class TagList
  {
    public string Reference;
    public List<AttackTag> tags;
  }

  public List<TagList> allTags;
  private Dictionary<AttackTag, string> tagToReferenceDict = new Dictionary<AttackTag, string>();
  private Dictionary<string, List<AttackTag>> referenceToTagsDict = new Dictionary<string, List<AttackTag>>();

  public Dictionary<AttackTag, string> TagToReferenceDict
  {
    get
    {
      return tagToReferenceDict;
    }
  }
  
  public void Init()
  {
    referenceToTagsDict.Clear();

    foreach(TagList list in allTags)
    {
      // Lists that share a Reference are merged, and their tags are appended under one key.
      if (!referenceToTagsDict.ContainsKey(list.Reference))
      {
        referenceToTagsDict.Add(list.Reference, new List<AttackTag>());
      }
      referenceToTagsDict[list.Reference].AddRange(list.tags);

      foreach(AttackTag tag in list.tags)
      {
        // When a tag appears in more than one list, it maps to the first list's reference.
        if(!tagToReferenceDict.ContainsKey(tag))
        {
          tagToReferenceDict.Add(tag, list.Reference);
        }
      }
    }
  }

  public List<InputAttack> CreateAttack(string[] tags, string[] facings)
  {
    List<InputAttack> attackList = new List<InputAttack>();
    // facings is read with the same index as tags, so it must be at least as long as tags.
    for (int i = 0; i < tags.Length; ++i)
    {
      // Empty, unknown or badly faced entries are skipped, so the result can be shorter than tags.
      if (string.IsNullOrEmpty(tags[i]))
      {
        continue;
      }

      string reference = tags[i].Trim();
      List<AttackTag> attackTags = GetAttackTags(reference);

      if (attackTags == null)
      {
        continue;
      }

      Facing facing = MatchFacing(facings[i]);
      
      InputInstruction.Instruction instruction = instructionFactory.GetInstruction(reference);

      // Any facing string other than exactly "Right" or "Left" drops the step.
      if(facing == Facing.Unknown)
      {
        continue;
      }

      attackList.Add(new InputAttack(reference, attackTags, facing, instruction));
    }
    return attackList;
  }
  
   public List<AttackTag> GetAttackTags(string tag)
  {
    if (!referenceToTagsDict.ContainsKey(tag))
    {
      return null;
    }
      
    return referenceToTagsDict[tag];
  }
  
  private Facing MatchFacing(string facing)
  {
    if(facing == "Right")
    {
      return Facing.Right;
    }
    else if(facing == "Left")
    {
      return Facing.Left;
    }

    return Facing.Unknown;
  }
}
