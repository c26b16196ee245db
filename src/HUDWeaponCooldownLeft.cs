/*
 * Shows the whole seconds left on the equipped weapon's cooldown in the attached label, refreshing
 * about once per second of real time. While the count runs it plays countdown clips for the final
 * seconds, and it plays one closing clip when the cooldown ends.
 */
using UnityEngine;

[AddComponentMenu("HUD/Weapon/Cooldown left label")]
public class HUDWeaponCooldownLeft : MonoBehaviour
{
	private UILabel m_Label;
	private CustomisationPlayer m_CustomisationPlayer;
    public AudioClip[] weaponCountdownSounds;
    public AudioClip weaponCooldownEndedSound;

    private bool cooldownStarted = false;
    private float lastUpdateCalled = 0.0f;
	
	private void Update()
	{
        // update once per second (but way more won't kill)
        if (Time.realtimeSinceStartup - lastUpdateCalled >= 1.0f)
        {
			UpdateCooldown();
			lastUpdateCalled = Time.realtimeSinceStartup;
        }
	}
	
	private void UpdateCooldown()
	{
		if (m_CustomisationPlayer.HasEquippedWeapon() && m_CustomisationPlayer.IsEquippedWeaponOnCooldown)
		{
			float cooldownLeft = m_CustomisationPlayer.EquippedWeaponCooldownLeft;
			m_Label.text = Mathf.CeilToInt(cooldownLeft).ToString();
			m_Label.enabled = true;
			
			cooldownStarted = true;
					
			// Clips map from the end of the array: with 3 clips, 3 s left plays clip 0 and 1 s
			// left plays clip 2. Counts above the clip count play nothing.
			int cooldownSec = Mathf.CeilToInt(cooldownLeft);
			if(cooldownSec <= weaponCountdownSounds.Length && cooldownSec > 0)
			{
				NGUITools.PlaySound(weaponCountdownSounds[weaponCountdownSounds.Length - cooldownSec]);
			}
		}
		else
		{
			m_Label.enabled = false;
            // The end clip plays once per cooldown, and only if a refresh actually saw the
            // cooldown running.
            if (cooldownStarted)
            {
                NGUITools.PlaySound(weaponCooldownEndedSound);
                cooldownStarted = false;
            }
		}
	}
	
	private void Start()
	{
		m_Label = GetComponent<UILabel>();
		m_Label.enabled = false;
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();

        // Starting the timer here delays the first refresh by a second, so the label stays hidden
        // until then.
        lastUpdateCalled = Time.realtimeSinceStartup;
	}
}
