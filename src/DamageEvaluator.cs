using System.Collections.Generic;

public class DamageToken
{	
	protected float m_Multiplier = 1f;
	
	public DamageToken (float inFactor)
	{
		m_Multiplier = inFactor;
	}
	
	public float Multiplier
	{
		get { return m_Multiplier; }
	}
}

public class ConditionalDamageToken : DamageToken
{
	public InputCategory.TagCategory tagTypeNeeded;
	
	public ConditionalDamageToken (float inFactor, InputCategory.TagCategory tagType)
	:base(inFactor)
	{
		tagTypeNeeded = tagType;
	}
}

public class DamageEvaluator
{
	protected List<DamageToken> Tokens = new List<DamageToken>();
	
	/// <summary>
	/// Add a damage token to this evaluator.
	/// </summary>
	/// <param name='tokenToAdd'>
	/// Token to add.
	/// </param>
	public void AddToken(DamageToken tokenToAdd)
	{
		Tokens.Add(tokenToAdd);
	}
	
	/// <summary>
	/// Removes only the first matching instance; a token added twice stays once.
	/// </summary>
	public void RemoveToken(DamageToken tokenToRemove)
	{
		Tokens.Remove(tokenToRemove);
	}
	
	/// <summary>
	/// Multiplies the factors of all applicable tokens.
	/// </summary>
	/// <param name='attack'>
	/// Attack that needs to be evaluated.
	/// </param>
	public float Evaluate(CombatAttack attack, InputCategory inputMatcher)
	{
		float result = 1.0f;
		foreach (DamageToken token in Tokens)
		{
			if(token is ConditionalDamageToken && !inputMatcher.IsTagCategory(((ConditionalDamageToken)token).tagTypeNeeded,attack))
			{
				//this conditional damageToken is not valid so continue
				continue;
			}
			result *= token.Multiplier;
		}
		
		return result;
	}
	
}
