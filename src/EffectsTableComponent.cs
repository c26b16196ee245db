/*
 * MonoBehaviour front end for TableInternal. Awake builds it from the assigned table, or from an
 * empty one, together with this object's CombatEffects. Update advances its timeline every frame,
 * and the public methods forward plays and overrides to it.
 */
using UnityEngine;

public class EffectsTableComponent : MonoBehaviour
{
    public EffectsTable Table;

	protected TableInternal internalTable;

    void Awake()
    {
		CombatEffects ep = gameObject.GetOrCreateComponent< CombatEffects >();

        if (Table == null) Table = ScriptableObject.CreateInstance< EffectsTable >();
		internalTable = new TableInternal( ep, Table.Table );
    }


    void Update()
    {
        internalTable.UpdateTable(Time.deltaTime);
    }
    
    public void PlayEffect( EffectTag inTag )
    {
    	internalTable.PlayEffect( inTag );
    }

    public void PlayEffectOn( EffectTag inTag, CombatEffects effectsPlayer )
    {
    	internalTable.PlayEffectOn( inTag, effectsPlayer );
    }
    
    public void AnimEvent_PlayEffect( EffectTag inTag )
    {
    	PlayEffect( inTag );
    }
    
    public void RequestOverrideDuration( EffectBinding bind, float duration )
    {
    	internalTable.RequestOverrideDuration( bind, duration );
    }
    
    /// <summary>
    /// Bindings are pushed in list order, so for duplicate tags the table's later entries take
    /// precedence.
    /// </summary>
    public void RequestOverride( EffectsTable table )
    {
		foreach( EffectBinding eb in table.Table )
		{
			internalTable.RequestOverride( eb );		
		}
    }
    
    public void RequestOverrideDuration( EffectsTable table, float duration )
    {
		foreach( EffectBinding eb in table.Table )
		{
			internalTable.RequestOverrideDuration( eb, duration );		
		}
    }
    
    /// <summary>
    /// Removes one occurrence of each binding in the table.
    /// </summary>
    public void RemoveOverride( EffectsTable table )
    {
		foreach( EffectBinding eb in table.Table )
		{
			internalTable.RemoveOverride( eb );		
		}    
    }
}
