/*
 * Resolves effect tags to bindings and plays them. EffectsTable is the authored list.
 * TableInternal takes such a list as its defaults and keeps runtime overrides, which are searched
 * first. It plays the found binding's cue and particle prefab through a CombatEffects player.
 * Timed overrides are scheduled as events built by EffectEventFactory on an NTTimeline, and the
 * owner advances that timeline through UpdateTable.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectsTable: ScriptableObject
{
	public List< EffectBinding > Table = new List<EffectBinding>();
}

public class TableInternal
{
	protected CombatEffects EffectsPlayer;
	protected List< EffectBinding >	DefaultEffects;
	protected List< EffectBinding > Overrides = new List< EffectBinding >();
	protected NTTimeline			Timeline = new NTTimeline();

	public TableInternal( CombatEffects inEP, List< EffectBinding > inEffects )
	{
		EffectsPlayer = inEP;
		DefaultEffects = inEffects;
	}

	public void UpdateTable( float deltaTime )
	{
		Timeline.Update( deltaTime );
	}

	public void PlayEffect( EffectTag inTag )
	{
		PlayEffectOn( inTag, EffectsPlayer );
	}

	/// <summary>
	/// Cue and prefab are handled independently, so a binding with only one of them plays only that
	/// one; a tag with no binding plays nothing.
	/// </summary>
	public void PlayEffectOn( EffectTag inTag, CombatEffects inEffectsPlayer)
	{
		EffectBinding effect = FindEffect( inTag );
		if( effect != null )
		{
			if( effect.Cue != null ) PlayAudioCue( effect.Cue, inEffectsPlayer );
			if( effect.PFX != null ) PlayPFX( effect.PFX, effect.Socket, effect.AttachEffectToSocket, inEffectsPlayer);
		}
	}

	protected void PlayAudioCue( AudioCue inCue, CombatEffects inEffectsPlayer )
	{
		inEffectsPlayer.PlayAudioCue( inCue );
	}

	protected void PlayPFX( GameObject inPrefab, SocketData inSocket, bool inAttach, CombatEffects inEffectsPlayer )
	{
		if( inAttach )
		{
			inEffectsPlayer.PlayAndAttachEffect(inPrefab, inSocket.SocketType );
		}
		else
		{
			inEffectsPlayer.PlayEffect(inPrefab, inSocket.SocketType, true);
		}
	}

	/// <summary>
	/// Overrides are scanned newest first, so the last override added for a tag wins. Only when no
	/// override matches is the first default with that tag returned; otherwise the result is null.
	/// </summary>
	protected EffectBinding FindEffect( EffectTag inTag )
	{
		EffectBinding foundBinding = null;
		for (int i = Overrides.Count-1; i >= 0; i-- )
		{
			EffectBinding bind = Overrides[i];
			if(bind.Tag == inTag)
			{
				foundBinding = bind;
				break;
			}
		}
		
		if( foundBinding != null ) return foundBinding;
		
		EffectBinding defaultBinding = null;
		foreach( EffectBinding bind in DefaultEffects )
		{
			if( bind.Tag == inTag )
			{
				defaultBinding = bind;
				break;
			}
		}
		return defaultBinding;
	}
	
	public void RequestOverride( EffectBinding bind )
	{
		Overrides.Add( bind );
	}

	/// <summary>
	/// The override takes effect at once, and an NTCancelEffectOverride event for this binding is
	/// scheduled after duration; the timeline holding that event is advanced only by UpdateTable.
	/// </summary>
	public void RequestOverrideDuration( EffectBinding bind, float duration )
	{
		RequestOverride( bind );
		NTTimelineEvent e = EffectEventFactory.Create( bind, duration, this );
		Timeline.ScheduleEvent( e );
	}
	
	/// <summary>
	/// List.Remove drops only the first match, so a binding added twice stays in the overrides
	/// after one removal.
	/// </summary>
	public void RemoveOverride( EffectBinding bind )
	{
		Overrides.Remove( bind );
	}
}

public class EffectEventFactory
{
	public static NTTimelineEvent Create( EffectBinding bind, float duration, TableInternal inTable )
	{
		NTCancelEffectOverride c = new NTCancelEffectOverride( inTable, bind );
		
		NTTimelineEvent e = new NTTimelineEvent( duration, c );
		return e;
	}
}
