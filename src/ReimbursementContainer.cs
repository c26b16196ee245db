/*
 * Exposes the reimbursement state of the persistent CustomisationPlayer to a scene object,
 * fetching that instance anew on every property read and forwarding AwardReimbursement to its
 * DoReimbursement.
 */
using UnityEngine;

public class ReimbursementContainer : MonoBehaviour {
	
	public bool IsCustomisationPlayerReady
	{
		get
		{
			CustomisationPlayer playerInstance = CustomisationPlayer.GetPersistentInstance();
			return playerInstance.IsLoaded;
		}
	}
	
	public bool HasReimbursementsAvailable
	{
		get
		{
			CustomisationPlayer playerInstance = CustomisationPlayer.GetPersistentInstance();
			// True when either currency is owed; zero or negative balances count as nothing owed.
			return playerInstance.ReimbursementOutstandingCoins > 0 ||
				   playerInstance.ReimbursementOutstandingGold > 0;
		}
	}
	
	public int OutstandingCash
	{
		get
		{
			CustomisationPlayer playerInstance = CustomisationPlayer.GetPersistentInstance();
			return playerInstance.ReimbursementOutstandingCoins;
		}
	}
	
	public string OutstandingCashString
	{
		get
		{
			// {0:n0} groups thousands with no decimals in the current culture, so 12345 becomes
			// "12,345" under English, placed inside the colour markup.
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", OutstandingCash) + "[-]";
		}
	}
	
	public int OutstandingGold
	{
		get
		{
			CustomisationPlayer playerInstance = CustomisationPlayer.GetPersistentInstance();
			return playerInstance.ReimbursementOutstandingGold;
		}
	}
	
	public string OutstandingGoldString
	{
		get
		{
			return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", OutstandingGold) + "[-]";
		}
	}

    public void AwardReimbursement()
    {
        CustomisationPlayer playerInstance = CustomisationPlayer.GetPersistentInstance();
        playerInstance.DoReimbursement();
    }
}
