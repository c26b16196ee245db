/*
 * Equips the player's currently chosen weapon on a frontend hero model that sits under this
 * object, and plays that weapon's idle animation on the hero. SetActiveIdleWeapon does the work
 * and runs on enable, or when the assigned DeviceSpecificObject invokes the callback installed in
 * Start. It first lazily resolves the equipment parameters, the persistent player state, the hero
 * transform and its WeaponAttachment. It then rebuilds the weapon's element configuration in
 * CustomWeaponManager and requests a load, which completes in WeaponAssetLoaded. The weapon count
 * is stored in weaponCountReqd before the request, so that callback can assemble one or two
 * weapons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FrontendCharacterWeaponEquipper : MonoBehaviour
{
    /// <summary>
    /// Loaded from Resources on first use by RequiredVariablesAvailable and kept for later
    /// refreshes.
    /// </summary>
    GlobalEquipmentParameters ourEquipmentParams = null;
    CustomisationPlayer playerInstanceState = null;
    
    public DeviceSpecificObject dsoCreator = null;
    
    /// <summary>
    /// Written just before the load request and read in WeaponAssetLoaded; a value of 2 also
    /// attaches a weapon to the left hand.
    /// </summary>
    int weaponCountReqd = 1;
    
    /// <summary>
    /// Found once by name under this transform and cached; targetHeroAttachment is re-fetched
    /// whenever it no longer belongs to this hero.
    /// </summary>
    Transform targetHero = null;
    WeaponAttachment targetHeroAttachment = null;
        
    void Start()
    {
        if (dsoCreator != null)
        {
            // Assigning the delegate replaces any callback already set on dsoCreator, so only this
            // component is notified.
            DeviceSpecificObject.DeviceSpecificObjectInstantiated callback = new DeviceSpecificObject.DeviceSpecificObjectInstantiated(ForceIdleWeaponRefresh);
            dsoCreator.dsoInstantiated = callback;
        }
    }
    
    void OnEnable()
    {
        TestLog( "Polling for Weapon Equip" );
        SetActiveIdleWeapon();
    }
    
    public void ForceIdleWeaponRefresh()
    {
        SetActiveIdleWeapon();
    }
    
    private void SetActiveIdleWeapon()
    {
        // dsoInstantiated is set in Start, which Unity runs after the first OnEnable, so a refresh
        // before Start has run stops here.
        if (dsoCreator.dsoInstantiated == null)
        {
            return;
        }
        
        //First, Run some tests for required Objects
        if (!RequiredVariablesAvailable())
        {
            return;
        }
        
        //We need to have equipped some weapon in this weapon slot for us to run
        if ( !playerInstanceState.HasEquippedWeapon() )
        {
            return;
        }
        
        CustomisationMgr.WeaponType weaponResource = playerInstanceState.GetEquippedWeaponResource();
        
        string weaponTag = playerInstanceState.GetEquippedWeaponTag();
        int weaponLevel = playerInstanceState.GetEquippedWeaponLevel();
        string weaponPattern = playerInstanceState.GetEquippedWeaponPattern( weaponTag, weaponLevel );
        string weaponName = weaponResource.GetFrontendName( weaponTag, weaponLevel );

        // Must be set before LoadElementFor so the load callback assembles the right number of
        // weapons for this request.
        weaponCountReqd = playerInstanceState.GetEquippedInGameWeaponCount();
        CustomisationMgr.WeaponPattern weaponPatternInfo = weaponResource.GetPattern( weaponPattern, weaponLevel );
        
        List<OwnedWeaponAttachment> attachmentList = playerInstanceState.GetEquippedWeaponAttachments( weaponTag, weaponLevel );

        // Clearing first stops base-mesh and attachment elements from an earlier weapon or pattern
        // from carrying into this build.
        CustomWeaponManager.Instance.ClearAllConfigFor(weaponName);
        if( weaponPatternInfo != null )
        {
            CustomWeaponManager.Instance.ConfigureElementFor( weaponName, "BaseMesh", weaponPatternInfo.skinNameFrontend );
        }
        foreach( OwnedWeaponAttachment attachedAttachment in attachmentList )
        {
            CustomisationMgr.WeaponAttachment attachmentInfo = weaponResource.GetAttachment( attachedAttachment.GetUniqueTag(), weaponLevel );
            // The element slot is the prefab-name prefix from GetWeaponCategory, so an attachment
            // prefab named "Scope_Long" configures the "Scope" slot.
            CustomWeaponManager.Instance.ConfigureElementFor( weaponName, GetWeaponCategory(attachmentInfo.attachmentPrefab), attachmentInfo.attachmentPrefab );
        }
        // The result arrives in WeaponAssetLoaded with the weapon name and a success flag.
        CustomWeaponManager.Instance.LoadElementFor( weaponName, WeaponAssetLoaded );
        
        //--Animation Playback
        //1. Get some info about the idle anim required, from the attached WeaponType resource
        string idleAnimReqd = weaponResource.GetIdleAnimName( weaponLevel );
        TestLog( "idleAnimReqd: " + idleAnimReqd );
        
        //2. Find a suitable EquipmentParameters resource with this name
        string heroNameKey = playerInstanceState.GetFrontendCharacterName();
        // The loops do not break on a match, so every matching character entry and animation name
        // is loaded and played in turn.
        for ( int i = 0; i < ourEquipmentParams.characterEquipment.Length; ++i )
        {
            GlobalEquipmentParameters.CharacterEquipment checkEquipment = ourEquipmentParams.characterEquipment[ i ];
            if ( checkEquipment.characterName == heroNameKey )
            {
                for ( int j = 0; j < checkEquipment.equipmentData.Length; ++j )
                {
                    if ( checkEquipment.equipmentData[ j ] == idleAnimReqd )
                    {
                        NTExtensions.LogTime( this + " - Loading EquipmentParameter: Weapon/" + checkEquipment.subfolder + "/" + checkEquipment.equipmentData[ j ] );
                        // The resource path is "Weapon/<subfolder>/<animation name>", taken from
                        // the matching CharacterEquipment entry.
                        EquipmentParameters equipParams = Resources.Load( "Weapon/" + checkEquipment.subfolder + "/" + checkEquipment.equipmentData[ j ] ) as EquipmentParameters;
                        
                        //3. Play its idleParams and/or launchParams on the targetHero with corresponding speeds
                        //NOTE: We stagger the WrapModes because it seems like playing a :1 Launch and :2 Idle after eachother
                        //creates an odd pause between the anims
                        AnimationClip launchParams = equipParams.equipmentIdleLaunchAnim as AnimationClip;
                        AnimationClip idleParams = equipParams.equipmentIdleAnim as AnimationClip;
                        
                        TestLog( "targetHero: " + targetHero + ", toPlay: " + idleParams );
                        if ( targetHero != null )
                        {
                            if ( launchParams != null )
                            {
                                launchParams.wrapMode = WrapMode.Once;
                                targetHero.gameObject.PlayAnimation( launchParams, 1 );
                            }
                            if ( idleParams != null )
                            {
                                idleParams.wrapMode = WrapMode.Loop;
                                // The idle clip is added to the hero and queued with a zero-length
                                // fade, so it begins only when the launch clip (if any) has
                                // finished.
                                targetHero.gameObject.AddAnimation( idleParams, 1, false );
                                targetHero.gameObject.animation.CrossFadeQueued( idleParams.name, 0f );
                            }
                        }
                    }
                }
            }
        }
    }
    
    void WeaponAssetLoaded( string weaponName, bool succeeded )
    {
        if( succeeded )
        {
            TestLog( weaponName + " successfully loaded!" );
            // Assembly uses weaponCountReqd as it stands when the callback runs, so a later
            // refresh that changes it before this load completes would affect this assembly.
            targetHeroAttachment.AssembleWeapon( weaponName, weaponCountReqd );
            targetHeroAttachment.AttachWeaponToRightHand();
            if( weaponCountReqd == 2 )
            {
                targetHeroAttachment.AttachWeaponToLeftHand();
            }
        }
        else
        {
            TestLog( weaponName + " load failed!" );
        }
    }
    
    void TestLog( string logString )
    {
    }
    
    /// <summary>
    /// Returns the text before the first underscore, or an empty string when there is no
    /// underscore; "Barrel_A_01" gives "Barrel" and "Barrel" gives "".
    /// </summary>
    protected string GetWeaponCategory( string name )
    {
        string[] splitNames = name.Split( new char[]{'_'} );
        if (splitNames .Length < 2)
        {
            return string.Empty;
        }
        return splitNames[0];
    }
    
    private bool RequiredVariablesAvailable()
    {
        if (ourEquipmentParams == null)
        {
            ourEquipmentParams = Resources.Load( "GlobalEquipmentParameters" ) as GlobalEquipmentParameters;
        }
        
        if ( playerInstanceState == null )
        {
            playerInstanceState = CustomisationPlayer.GetPersistentInstance();
        }
        
        //Find the frontend hero in this panel
        if (targetHero == null)
        {
            string heroNameKey = playerInstanceState.GetFrontendCharacterName();
            // The hero is looked up as a direct child named after the character with Unity's
            // "(Clone)" suffix, e.g. "Knight(Clone)".
            targetHero = transform.FindChild( heroNameKey + "(Clone)" ) as Transform;
        }
        
        // Re-fetches the attachment when none is cached or when the cached one sits on a different
        // object than the current hero.
        if (targetHero != null && (targetHeroAttachment == null || targetHeroAttachment.gameObject != targetHero.gameObject) )
        {
            targetHeroAttachment = targetHero.GetComponent<WeaponAttachment>() as WeaponAttachment;
        }
        
        // All four references are required; any null logs a warning and the whole equip is
        // abandoned.
        if ( ourEquipmentParams == null || playerInstanceState == null || targetHero == null || targetHeroAttachment == null )
        {
            NTExtensions.LogWarningTime( this + " - GlobalEquipmentParameters: " + ourEquipmentParams + "\nor CustomisationPlayer: " + playerInstanceState + "\nor targetHero: " + targetHero + "\nor targetHeroAttachment: " + targetHeroAttachment + "\nfound to be null, aborting Weapon Equip!" );
            return false;
        }
        
        return true;
    }
}
