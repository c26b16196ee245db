using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// An easy holder for map data that deals with the data slightly better and easier to access
/// </summary>
public class CustomisationMapData : MonoBehaviour
{
	/**** Settings needed by the class ****/
	
	
    public CustomisationMapData()
    {
    }

	
	/**** Members used by the Class ****/
	
	/// <summary>
	/// The maps districts containers for all the maps
	/// </summary>
	List<MapDistrict>	mapDistricts		= null;

    // one shoot reload perk consumable
    private global::CustomisationMgr.ConsumableGroup                    oneShotAmmoPerk             = null;

    // The cost of the ten stamina - not assigned by default
    private CustomisationMapData.Price					tenStamina                  = new CustomisationMapData.Price();
    /// <summary>
    /// Set only in Start, to the stamina consumable whose modifierValue is 6 and that has a coin or
    /// gold price; until then it is a default-constructed entry.
    /// </summary>
    public CustomisationMgr.ConsumableType tenStaminaItem                = new CustomisationMgr.ConsumableType();

    // The cost of the revive (increases after each use)
    private List<CustomisationMapData.RevivePrice>		reviveCosts                 = new List<CustomisationMapData.RevivePrice>();
	/// <summary>
	/// The perks that can be bought
	/// </summary>
	private List<CustomisationMgr.ConsumableGroup>		oneShotPerks				= new List<CustomisationMgr.ConsumableGroup>();
	/// <summary>
	/// Replaced wholesale in Start by the lists from CustomisationMgr, so the empty lists here are
	/// only what callers see before Start runs.
	/// </summary>
	private List<CustomisationMgr.ConsumableGroup>		endlessPerks				= new List<CustomisationMgr.ConsumableGroup>();
    /// <summary>
    /// Filled by AddRange in Start, so a second Start on the same instance would append duplicate
    /// ammo entries rather than replace them.
    /// </summary>
    private List<CustomisationMgr.AmmoItem>             allAmmoItems                = new List<CustomisationMgr.AmmoItem>();
	
	/**** Class Types used ****/
	
	/// <summary>
	/// The container for information about each district
	/// </summary>
	class MapDistrict
	{
		/// <summary>
		/// The district id, easier to keep it for storage rather than simple list indexing
		/// </summary>
		public int districtID = 0;
		/// <summary>
		/// Holds one entry per tower in the district's rating data, added in that order, even for
		/// towers whose level parameters could not be found.
		/// </summary>
		public List<MapTower> towers = null;
		
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="inDistrictID">In district ID.</param>
		public MapDistrict(int inDistrictID)
		{
			districtID = inDistrictID;
			towers = new List<MapTower>();
		}
	};
	
	/// <summary>
	/// The container for each tower in the district
	/// </summary>
	class MapTower
	{
		/// <summary>
		/// The tower id, easier to keep it for storage rather than simple list indexing
		/// </summary>
		public int towerID = 0;
		public List<MapFloor> floors = null;
        /// <summary>
        /// Copied from CustomisationMgr at load and stays unscaled; GetStarRequirementForTower
        /// applies the player's multiplier on each call.
        /// </summary>
        public int starRequirement = 0;
		
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="inTowerID">In tower ID.</param>
		public MapTower(int inTowerID)
		{
			towerID = inTowerID;
			floors = new List<MapFloor>();
		}
	};
	
	/// <summary>
	/// The container for each floor in the tower
	/// </summary>
	public class MapFloor
	{
		/// <summary>
		/// The information about the floor that was given from the inspector or file
		/// </summary>
		public CustomisationMgr.FloorRatingData	floorData			   = null;
        /// <summary>
        /// Floors get this from CustomisationMgr by one-based floor number, which is the floor's
        /// position in the rating data plus one.
        /// </summary>
        public float replayModifier = 0f;
        public float failureModifier = 0f;
		public int					             floorBounty			   = 0;
		public int[]				             starBounty			       = null;
        public CustomisationMgr.RecommendedGear recommendedGear            = null;
	};

    /// <summary>
    /// A generic way to store a price, either gold or coin
    /// </summary>
    public class Price
    {
        private int     amount      = 0;
        private bool    isCoins     = false;

        /// <summary>
        /// Leaves amount 0 and isCoins false until Set is called, so an unset price reads as zero
        /// gold.
        /// </summary>
        public Price()
        {
            
        }

        public void Set( int inAmount, bool inIsCoins )
        {
            amount  = inAmount;
            isCoins = inIsCoins;
        }

        public int GetAmount()
        {
            return amount;
        }

        public bool IsCoins()
        {
            return isCoins;
        }
    }

    /// <summary>
    /// Used for determining the amount of coins you must pay for a revive
    /// The more you buy, the more expensive it gets
    /// </summary>
    public class RevivePrice
    {
        public Price    price           = null;
        public int      numPurchases    = 0;
        /// <summary>
        /// Stays "-1" until Set is called; GetRevivePrice starts its out value at the same string.
        /// </summary>
        public string   swrveID         = "-1";

        public RevivePrice()
        {

        }

        public void Set( int inAmount, bool inIsCoins, int inNumPurchases, string inSwrveID )
        {
            // A fresh Price is made on every Set, so GetAmount throws if Set was never called,
            // because price is still null.
            price               = new Price();
            price.Set( inAmount, inIsCoins );
            numPurchases        = inNumPurchases;
            swrveID             = inSwrveID;
        }

        public int GetAmount()
        {
            return price.GetAmount();
        }

        public int GetNumPurchasesRequired()
        {
            return numPurchases;
        }
    }

	
	/**** Public Methods to get the information ****/
	
	/// <summary>
	/// Makes sure only one instance persists.
	/// </summary>
	static bool	OnlyOne	= false;
    /// <summary>
    /// Looks the object up by its GameObject name, so renaming the scene object makes this return
    /// null even while the component exists.
    /// </summary>
    public static CustomisationMapData GetPersistentInstance()
	{
		// Single instance creation
		const string	className	= "CustomisationMapData";
		GameObject foundObject = GameObject.Find( className );
        if ( foundObject )
		{
            CustomisationMapData foundComponent = foundObject.GetComponent<CustomisationMapData>();
            if ( foundComponent == null )
            {
                NTExtensions.LogErrorTime("Found the \"" + className + "\" game object but it does not have a CustomisationMapData component on it");
            }
            else
            {
                return foundComponent;
            }
		}
        else
        {
            NTExtensions.LogWarningTime("Could not find the \"" + className + "\" game object. It is created as part of the main menu and then persists");
        }

		return null;
	}

    /// <summary>
    /// Finds the floor data for the district, tower and floor that are given
    /// Generates an error if it cannot find it
    /// </summary>
    /// <returns>The floor data.</returns>
    /// <param name="inDistrictID">In district I.</param>
    /// <param name="inTowerID">In tower I.</param>
    /// <param name="inFloorID">In floor I.</param>
    public MapFloor GetFloorData(int inDistrictID, int inTowerID, int inFloorID)
    {
        // Throws if called before Start has built mapDistricts, or if Start found no
        // CustomisationMgr and left it null.
        foreach (MapDistrict districts in mapDistricts)
        {
            if (districts.districtID == inDistrictID)
            {
                foreach (MapTower towers in districts.towers)
                {
                    if (towers.towerID == inTowerID)
                    {
                        foreach (MapFloor floors in towers.floors)
                        {
                            // Floors are matched on floorData.floorNumber, not list position, so
                            // the floor id must be the number stored in the rating data.
                            if (floors.floorData.floorNumber == inFloorID)
                            {
                                return floors;
                            }
                        }
                    }
                }
            }
        }

		// Reached on any miss in district, tower or floor; callers get null and must check it.
		NTExtensions.LogErrorTime("Floor data missing for District:" + inDistrictID + " Tower:" + inTowerID + " Floor:" + inFloorID);
        return null;
    }
	
	/// <summary>
	/// Gets the recommended gear for the given floor
	/// </summary>
	/// <param name="districtID">Determines which district to use</param>
	/// <param name="towerID">Determines which tower to use</param>
	/// <param name="floorID">The floor within the selected district and tower. If the floor is not found, null is returned</param>
	/// <returns>Recommended gear</returns>
	public CustomisationMgr.RecommendedGear GetRecommendedGear( int districtID, int towerID, int floorID )
	{
		MapFloor	                        floor	= GetFloorData( districtID, towerID, floorID );
        CustomisationMgr.RecommendedGear    gear    = null;
		
		if ( null != floor )
		{
			gear = floor.recommendedGear;
		}
		
		return gear;
	}

    /// <summary>
    /// Gets the number of stars needed to unlock the tower (based on which district id it is) / ( which tower id it is)
    /// The stored requirement is scaled by the player's star requirement multiplier
    /// </summary>
    /// <returns>The star requirement for tower.</returns>
    /// <param name="inDistrictID">In district I.</param>
    /// <param name="inTowerID">In tower I.</param>
    public int GetStarRequirementForTower(int inDistrictID, int inTowerID)
    {
        int starReq = 0;
        // The loops do not stop at the first match, so with duplicate ids the last matching tower
        // wins; an unknown tower gives 0.
        foreach (MapDistrict districts in mapDistricts)
        {
            if (districts.districtID == inDistrictID)
            {
                foreach (MapTower towers in districts.towers)
                {
                    if (towers.towerID == inTowerID)
                    {
                        starReq = towers.starRequirement;
                    }
                }
            }
        }

		// Idea to increase the difficulty via the star requirements
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if (player != null)
		{
			// The result is truncated toward zero, e.g. 7 stars times 1.5 gives 10.5 and returns
			// 10.
			float withMultiplier = ((float)starReq) * player.GetStarRequirementMultiplier();
			starReq = (int)withMultiplier;
		}

        return starReq;
    }

    /// <summary>
    /// Gets the data that is use to determine the cost of the ten stamina
    /// </summary>
    /// <returns>The ten stamina price.</returns>
    public Price GetTenStaminaPrice()
    {
        return tenStamina;
    }

	/// <summary>
	/// Gets the one shot perks that can be bought
	/// </summary>
	/// <returns>The perks.</returns>
	public List<CustomisationMgr.ConsumableGroup> GetAllOneShotPerks()
	{
		return oneShotPerks;
	}

    /// <summary>
    /// Get all the perks that must be active when you enter a level resource
    /// </summary>
    /// <returns>The active perks.</returns>
    public List<CustomisationMgr.ConsumableGroup> GetAllEndlessPerks()
    {
        return endlessPerks;
    }

    /// <summary>
    /// Gets the one shot ammo perk that was hooked up the scene
    /// </summary>
    /// <returns>The shot ammo perk.</returns>
    public global::CustomisationMgr.ConsumableGroup GetOneShotAmmoPerk()
    {
        return oneShotAmmoPerk;
    }

	/// <summary>
	/// Gets the revive price.
	/// </summary>
	/// <returns>The revive price.</returns>
	/// <param name="numAlreadyPurchased">Number already purchased for that level.</param>
    public int GetRevivePrice(int numAlreadyPurchased, out string swrveID)
	{
        // With an empty price table the out id stays "-1" and the cost is 0 with no player
        // modifier added.
        swrveID = "-1";
		int		cost	        = 0;
        int     priceModifier   = 0;
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        if (player != null)
        {
            priceModifier = player.GetRevivePriceModifier();
        }
		// reviveCosts is assumed sorted by numPurchases ascending; the scan stops at the first
		// entry needing more purchases than already made.
		if ( reviveCosts.Count > 0 )
		{
			// Set the cost we should get by default - helps if there are less numbers of indexes than necessary
			// This does have the draw back that it will be the minimum cost we get by default
            RevivePrice      reviveCost = reviveCosts[0];
			
			// Search for the number of purchases specified and choose the most costly revive item
            foreach (RevivePrice priceItem in reviveCosts)
			{
				// With tiers at 0, 2 and 5 purchases and 3 already bought, tier 2 is picked and
				// the scan returns when it reaches tier 5.
				if ( priceItem.numPurchases <= numAlreadyPurchased )
				{
					reviveCost = priceItem;
                    swrveID = priceItem.swrveID;
				}
				else
				{
                    swrveID = reviveCost.swrveID;
					cost = reviveCost.GetAmount() + priceModifier;
					return cost;
				}
			}
			
			// We got to the end of the loop and no items were greater than the item we wanted so just take the last item
            swrveID = reviveCost.swrveID;
			// Every tier was reached, so the last one is used, e.g. 7 purchases against tiers 0, 2
			// and 5 uses tier 5.
			cost = reviveCost.GetAmount() + priceModifier;
		}
		
		return cost;
	}

    public int GetCurrentAmmoRefillCost(string weaponName, int level, int currentClip, int maxClip)
    {
        string upperWeaponName = weaponName.ToUpper();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        // The level is mapped through the equipped weapon's upgrades, not the weapon named by
        // weaponName, so the two must agree.
        global::CustomisationMgr.WeaponType weapon = player.GetEquippedWeaponResource();

        if (level > 0)
        {
            // Level n reads upgrades[n - 1].level; a level beyond the upgrade list is kept as
            // given, and zero or below becomes 1.
            int levelIndex = level - 1;
            if (levelIndex < weapon.upgrades.Count)
            {
                level = weapon.upgrades[levelIndex].level;
            }
        }
        else
        {
            level = 1;
        }

        foreach (CustomisationMgr.AmmoItem ammo in allAmmoItems)
        {
            // Matching needs ammo weapon names stored in upper case, since only the argument is
            // upper-cased.
            if (ammo.weaponName == upperWeaponName && ammo.level == level)
            {
                // Cost is the missing rounds times the unit price, e.g. max 30, current 12, price
                // 2 gives 36.
                return (maxClip - currentClip) * ammo.coinPrice;
            }
        }

        // -1 signals no matching ammo entry, so callers must not treat it as a price.
        return -1;
    }

    public int GetSingleAmmoCost(string weaponName, int level)
    {
        string upperWeaponName = weaponName.ToUpper();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        global::CustomisationMgr.WeaponType weapon = player.GetEquippedWeaponResource();

        if (level > 0)
        {
            int levelIndex = level - 1;
            if (levelIndex < weapon.upgrades.Count)
            {
                level = weapon.upgrades[levelIndex].level;
            }
        }
        else
        {
            level = 1;
        }

        foreach (CustomisationMgr.AmmoItem ammo in allAmmoItems)
        {
            if (ammo.weaponName == upperWeaponName && ammo.level == level)
            {
                return ammo.coinPrice;
            }
        }

        return -1;
    }

    public string GetSingleAmmoSwrveID(string weaponName, int level)
    {
        string upperWeaponName = weaponName.ToUpper();
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        global::CustomisationMgr.WeaponType weapon = player.GetEquippedWeaponResource();

        if (level > 0)
        {
            int levelIndex = level - 1;
            if (levelIndex < weapon.upgrades.Count)
            {
                level = weapon.upgrades[levelIndex].level;
            }
        }
        else
        {
            level = 1;
        }

        foreach (CustomisationMgr.AmmoItem ammo in allAmmoItems)
        {
            if (ammo.weaponName == upperWeaponName && ammo.level == level)
            {
                return ammo.swrveID;
            }
        }

        return null;
    }

	
	/**** Class Methods ****/
	
	/// <summary>
	/// Called after the gameObject has been created and added to the scene.
	/// To be safe we enforce that it is executed at an early management setup.
	/// </summary>
	void Awake()
	{
		// A second copy, such as one from reloading the main menu, destroys its own GameObject so
		// the first, persisting one keeps its data.
		if ( OnlyOne )
		{
			Destroy( gameObject );
		}
		else
		{
        	OnlyOne = true;
        	// Was recently an issue where if you quit from the pause menu. Then start a new game, it would crash since there is still an persistent instance around
        	DontDestroyOnLoad( gameObject );
		}
	}
	
	/// <summary>
	/// Called when all the awakes in all scripts have been called
	/// </summary>
	void Start()
	{
        // Stays null if no CustomisationMgr is found, and then GetFloorData and
        // GetStarRequirementForTower throw on use.
        mapDistricts = null;
        
        // Setup the position information first
        LevelManager levelManager = LevelManager.Instance;
        if (levelManager == null)
        {
            NTExtensions.LogErrorTime("Couldn't find the LevelManager, WTF?");
        }
        
        
        
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        if (customisationMgr != null)
        {
            List<CustomisationMgr.DistrictRatingData> districtRatingDatas = customisationMgr.GetAllFloorRatingData();

            mapDistricts = new List<MapDistrict>();

            // Setup the floors on the map
            foreach (CustomisationMgr.DistrictRatingData districtRatingData in districtRatingDatas)
            {
                MapDistrict district = new MapDistrict(districtRatingData.districtNumber);
                mapDistricts.Add(district);
                foreach (CustomisationMgr.TowerRatingData towerRatingData in districtRatingData.towerRatingDatas)
                {
                    MapTower tower = new MapTower(towerRatingData.towerNumber);
                    district.towers.Add(tower);

                    // District and tower numbers are one-based in the rating data but the level
                    // manager takes zero-based indices; an error is only logged above if it is
                    // null, so this call would throw.
                    TowerParameters towerParams = levelManager.FindTowerParameters(district.districtID - 1, tower.towerID - 1);
                    if (towerParams == null)
                    {
                        // Skipping leaves the tower in the list with no floors and a star
                        // requirement of 0.
                        continue;
                    }
                    
                    int numFloors = towerParams.TotalFloorCount;
                    int starReq = customisationMgr.GetStarRequirementForTower(district.districtID, tower.towerID);
                    tower.starRequirement = starReq;

                    // The flag is true while nothing has been reported and set false after the
                    // first error, so each tower logs one mismatch at most.
                    bool reportedMismatchedData = true;
                    int floorNo = -1;
                    foreach (CustomisationMgr.FloorRatingData floorData in towerRatingData.floorRatingDatas)
                    {
                        floorNo += 1;
                        // Extra reward floors are still added after the error, so the floor list
                        // follows the rating data, not the tower's floor count.
                        if (reportedMismatchedData == true && floorNo >= numFloors)
                        {
                            NTExtensions.LogErrorTime("The Tower Reward number of floors are different from the Tower Info number of floors. (District: " + district.districtID + " Tower: " + tower.towerID);
                            reportedMismatchedData = false;
                        }

                        MapFloor mapFloor = new MapFloor();
                        tower.floors.Add(mapFloor);
                        mapFloor.replayModifier = customisationMgr.GetReplayModifier(district.districtID, tower.towerID, floorNo + 1);
                        mapFloor.failureModifier = customisationMgr.GetFailureModifier(district.districtID, tower.towerID, floorNo + 1);
                        mapFloor.floorBounty = customisationMgr.GetFloorBounty(district.districtID, tower.towerID, floorNo + 1, true, false);
                        mapFloor.starBounty = customisationMgr.GetStarBounty(district.districtID, tower.towerID, floorNo + 1);
                        mapFloor.floorData = floorData;
                        mapFloor.recommendedGear = customisationMgr.GetRecommendedGear(district.districtID, tower.towerID, floorNo + 1);
                    }
                }
            }

            // Store game data to improve loading times
            SingletonBehaviour<LevelProgressionData>.Instance.UpgradeLegacySaveData();


            CustomisationMgr.ConsumableGroup groupCheck       = null;
            if( customisationMgr.FindConsumableGroup(out groupCheck, CustomisationMgr.ConsumedEffect.Stamina) )
            {
                foreach( CustomisationMgr.ConsumableType check in groupCheck.consumables )
                {
                    // The stamina entry is picked by modifierValue 6; the first match with a coin
                    // price wins over gold, and one with neither is skipped.
                    if( check.modifierValue == 6 )
                    {
                        if( check.coinPrice > 0 )
                        {
                            tenStamina.Set( check.coinPrice, true );
                            tenStaminaItem = check;
                            break;
                        }
                        else if( check.goldPrice > 0 )
                        {
                            tenStamina.Set( check.goldPrice, false );
                            tenStaminaItem = check;
                            break;
                        }
                    }
                }
            }

            // Make the purchaseable consumable lists
            oneShotPerks            = customisationMgr.FindAllOneShotConsumables();
            endlessPerks            = customisationMgr.FindAllEndlessConsumables();

            oneShotAmmoPerk         = customisationMgr.FindOneShotAmmoPerk();

            // Appends to the list rather than replacing it.
            allAmmoItems.AddRange( customisationMgr.allAmmoItems );

            List<CustomisationMgr.RevivePriceItem> allRevives              = customisationMgr.allRevivePriceItems;
            foreach( CustomisationMgr.RevivePriceItem revive in allRevives )
            {
                RevivePrice price = new RevivePrice();
                // Every revive price is stored as gold, as the coins flag is always false.
                price.Set( revive.price, false, revive.numPurchased, revive.swrveID );
                reviveCosts.Add( price );
            }

        }
        else
        {
            NTExtensions.LogErrorTime("The CustomisationMapData should be starting on the MainMenu scene");
        }
	}
	
}
