#define NT_NOT_GOLDMASTER
using System;
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Used to store data relating to the players weapon customisation state (if they have bought anything or not).
/// This is persistent and should not be destroyed when scenes are switched.
/// Only one should exist.
/// </summary>
public partial class CustomisationPlayer : MonoBehaviour
{
	private const string CustomisationPlayerPrefKey  = "CustomisationState";
	private const string AnyWeaponKey                = "ANY";
	private const string DefaultVestMeshName = "heavyHero_vest_01-00";
	private const int    maxFloorUsesStacked = 10;
	
	//----------------------------------------------------------
	public  const string URLSwriveID = "http://203.0.113.10/FightBack_server/count_coin/game_main.php";
	private const string Ugc_WwwHosturl = "http://203.0.113.10/FightBack_server/count_coin/game_main.php";
	
 	//折扣请求url
	public const string DisCountUrl = "http://203.0.113.10/FightBack_server/login/item_rebate.php";
	//----------------------------------------------------------
	public 	CharacterNameContainer characterNames;
	//游戏时间
	System.TimeSpan playerstaytime; // 储存计算出来的时间
	int playerstayminutes; 
	int playerlastmin; // playerprefs 中储存的game time
	System.DateTime playerstartime; // 记录进游戏的时间
	
	#if UNITY_IPHONE
		string[] ChannleType={"1001","2002","2003","2004","2005","2006","2007","2001"};
	#endif
	
	#if UNITY_ANDROID
		string[] ChannleType={"1001","2002","2003","2004","2005","2006","2007","4001"};	
	#endif
	[HideInInspector]
	public bool IfShowDouble; //正常拿法 if true  不后退，else则则后退	
	string userid;
	bool ifBuyFree;
	[HideInInspector]
	public bool ifHaveDoneMapTutroial;
	[HideInInspector]
	public bool ifcompleteTutorialAddDamage; //教程中 增加伤害
	[HideInInspector]
	public bool ifCompleteTutorialSlowWeaponTime; //教程中是否加速
	
	int channelcode = 2;
	int currentCoins;
	int currentGold;
	int perks_ammon;
	int perks_doublelifves;
	int perks_powerhand;
	int preks_powerkick;
	int perks_Invincible;
	int PowerAddBlood;
	int PowerAddDamage;
	int PowerWeaponTime;
    int PowerAddTime;
	int StaminaBig;
	int StaminaSmall;
	int StaminaInfinity;
	string PlayerSelfName=string.Empty;
	string	Playerstar;
	string levleinfos="Tower2HTower2HTower2HTower3HTower3HTower3HTower3HTower4HTower4HTower4HTower5HTower5HTower5HTower6HTower6";
	string levlefloorinfos="2H6H10H4H8H12H16H2H8H14H1H8H16H2H10";
	string levleresults="falseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalseHfalse";
	string levelwarded ="0H0H0H0H0H0H0H0H0H0H0H0H0H0H0";
	string SinaFirstGold = "false";
	string QzoneFirstGold = "false";
	string WechatMomentFirstGold = "false";
	string LockArcadeMode ="LOCK"; //UNLOCKED/LOCK
	string AntiAddictionResult = "AARAdult"; 
	string FirstPurchaseCurrencyInfo="true"; //true  false
	string FirstPurchase="true";
	string FirstBeginTutorial="false";
	string FirstPassTutorial="false";
	string isPlayMovie = "Playing";
	
	int mEncryptKey=5162;
	
	private const string c_superSecretKey = "<secret-key>";
	
	string savelink = "http://203.0.113.10/FightBack_server/Game_data_sl/md5_save.php";
	string loadlink = "http://203.0.113.10/FightBack_server/Game_data_sl/load_main.php";
	
	CustomCharacterAssembler frontendCharacter;
	bool weaponUsedLastLevel;
	bool weaponPurchasedSinceLastLevel;
	bool upgradePurchasedSinceLastLevel;
	int m_WeaponUsesThisLevel;
	int mStoryModeStamina;
	int mEndlessStamina;
	string NetMessage;
	bool ifHaveError;
	public bool ifConnecting;
	public bool ifSuccessDownLoadMainString;
	
	public bool ifunityPowerAdd;
	bool isSaveDirty;
	EndlessSaveData endlessSaveData = new EndlessSaveData();
	ReimbursementSaveData reimbursementSaveData = new ReimbursementSaveData();
	RateMyAppStatus playerAppRateState;
	bool hasUsedVendingMachines;
	bool hasCompletedFirstTwentyMinutes;
	int invalidReceipts;
	int validReceipts;
	int failedReceipts;
	FrontendPerkDiscountContainer perkDiscountContainer = new FrontendPerkDiscountContainer();
	FrontendDiscountContainer boostDiscountContainer = new FrontendDiscountContainer();
	
	private const int c_ammoChangeVersion = 7;
	private const int c_equippedItemChangeVersion = 8;
	private const int c_weaponCustomisationVersion = 9;
	private const int c_weaponAttachmentVersion = 10;
	private const int c_currentHighestVersion = 13;
	private const int c_equippedItemDataNarrowVersion = 12;
	private Dictionary<int, bool> valuePacksBought = new Dictionary<int, bool>();
	private CharacterDataEquipmentSetContainer equipmentSetContainer = new CharacterDataEquipmentSetContainer();
	private PlayerXPState playerXPState;
	private bool isLevelHealthLocked;
	
	public bool IsLoaded{ get; private set; }
	
	[HideInInspector] 
	public System.Collections.Hashtable UnityDiscountHasTable=new System.Collections.Hashtable();
	
	public List<OwnedTattooItem> ownedTattoos
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedTattoos;
		}
	}
	
	private List<IUpgrade> permanentUpgrades = new List<IUpgrade>();
	private List<TemporaryUpgrade> temporaryUpgrades = new List<TemporaryUpgrade>();
	private List<TimeBasedUpgrade> timeBasedUpgrades = new List<TimeBasedUpgrade>();
	// these goes in the holster and as such
	// are transfered between scenes as well.
	private List<Upgrade> temporaryUpgradeLoadout = new List<Upgrade>();
	private List<string> foundUpgrades = new List<string>();
	private bool upgradesUpdated = true;
	private CustomisationMgr customisationMgr;
	private DojoSkills dojoSkills = new DojoSkills();

	public List<OwnedTattooItem> GetAllOwnedTattoos() {
		return ownedTattoos;
	}

	public string CurrentWeaponWearUniqueTag(){
		return equipmentSetContainer.GetAuthoritativeEquipmentSet ().equippedWeapon.weaponTag;
	}

	public string CurrentClothesWorn(){
		var _clothes = string.Empty;
		foreach (var _gear in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedClothing) {
			_clothes += _gear.uniqueTag;
		}
		return _clothes;
	}

	public string CurrentTatWorn(){
		var _tat = string.Empty;
		foreach (var _gear in equipmentSetContainer.GetAuthoritativeEquipmentSet().equippedTattoos) {
			_tat += _gear.uniqueTag;
		}
		return _tat;
	}
	
	public List<OwnedWeapon> ownedWeapons
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedWeapons;
		}
	}
	public EquippedWeapon equippedWeapon
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedWeapon;
		}
	}
	public List<WeaponCooldown> weaponCooldowns
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().weaponCooldowns;
		}
	}
	public List<OwnedGearItem> ownedClothing
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedClothing;
		}
	}
	public List<OwnedGearItem> ownedAccessories
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().ownedAccessories;
		}
	}
	
	public List<EquippedThing> equippedClothing
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedClothing;
		}
	}
	public List<EquippedThing> equippedAccessories
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedAccessories;
		}
	}
	
	public List<EquippedThing> equippedTattoos
	{
		get
		{
			return equipmentSetContainer.GetCurrentModeEquipmentSet().equippedTattoos;
		}
	}
	
	void BuildCurrentEquipmentSet()
	{
		var _defaultConfiguration = characterNames.GetDefaultPlayerConfiguration();
		
		//this is the first time we are building equipment, so it is not authoritive any more
		if(_defaultConfiguration != null)
		{
			equipmentSetContainer.GetCurrentModeEquipmentSet().isAuthoritative = false;
			equipmentSetContainer.ResetCurrentModeEquipmentSet();

			var _manager = CustomisationMgr.GetFromCustomisationCentral();
			if (ownedTattoos.Count == 0 || ownedClothing.Count == 0)
			{
				CustomisationMgr.GearItem _gearItem;
				if (_manager.FindGearItem (GearType.Clothing, _defaultConfiguration.Vest, out _gearItem)) {
					AcceptBoughtGear (_defaultConfiguration.Vest, GearType.Clothing, _gearItem.partTag, _gearItem.durability, _gearItem.shieldProtection);
				} else {
					EquipDefaultGearItem (GearType.Clothing);
				}
				
				EquipDefaultGearItem(GearType.Accessories);
				EquipDefaultGearItem(GearType.Tattoos);
			}	
			
			string pattern = _defaultConfiguration.WeaponPattern;
			CustomisationMgr.WeaponType _weaponType;
			if(pattern == string.Empty && _manager.FindWeaponType(_defaultConfiguration.WeaponTag, out _weaponType))
			{
				if(_defaultConfiguration.WeaponLevel == 1)
				{
					pattern = _weaponType.patterns[0].uniqueTag;
				}
				else
				{
					int index = _defaultConfiguration.WeaponLevel - 2; // subtract the base level and the index start at 0
					pattern = _weaponType.upgrades[index].patterns[0].uniqueTag;
				}
			}
			
			// accept the weapon
			AcceptWeaponLevel(_defaultConfiguration.WeaponTag, _defaultConfiguration.WeaponLevel - 1, pattern, false);
			
			// accept any attachments
			if(_defaultConfiguration.WeaponAttachments != null)
			{
				foreach (string _partTag in _defaultConfiguration.WeaponAttachments) {
					AcceptWeaponAttachment(_defaultConfiguration.WeaponTag, _defaultConfiguration.WeaponLevel - 1, _partTag);
				}
			}
			
			ConfigureInGameWeapon();
		}
	}
	
    public void RemoveTemporaryUpgrade(TemporaryUpgrade upgrade)
    {
        temporaryUpgrades.Remove(upgrade);
    }
	public void RemoveFoundUpgrade(string upgrade)
	{
		foundUpgrades.Remove( upgrade );
	}
	
	public void DoPerksLoadout( LevelType levelType ) {
		temporaryUpgradeLoadout.Clear();
		
		bool isEndless = levelType == LevelType.Endless;
		
		// Find perks that are valid for this game mode.
		foreach (TemporaryUpgrade t in temporaryUpgrades) {
			UpgradeBase.Mode mode = t.upgrade.ModeAvailable;
			if (mode == UpgradeBase.Mode.Endless && isEndless) {
				temporaryUpgradeLoadout.Add((Upgrade)t);
			} else if (mode == UpgradeBase.Mode.Tower && !isEndless) {
				temporaryUpgradeLoadout.Add((Upgrade)t);
			} else if (mode == UpgradeBase.Mode.Both) {
				temporaryUpgradeLoadout.Add((Upgrade)t);
			}
		}
		
		// Find which tattoo is equipped.
		string unique = string.Empty;
		string[] tattoos = GetEquippedGearTags( GearType.Tattoos );
		foreach (string tattooTag in tattoos) {
			if (tattooTag != string.Empty) {
				unique = tattooTag;
				break;
			}
		}

		OwnedTattooItem ownedTattoo = null;
		if ( unique != string.Empty ) {
			foreach (OwnedTattooItem item in ownedTattoos) {
				if(item.uniqueTag == unique){
					ownedTattoo = item;
					break;
				}
			}
		}
		
		if (ownedTattoo != null) {
			foreach (TimeBasedUpgrade u in ownedTattoo.Upgrades) {
				if ( u == null ) continue;
				UpgradeBase.Mode mode = u.upgrade.ModeAvailable;
				if (mode == UpgradeBase.Mode.Endless && isEndless) {
					temporaryUpgradeLoadout.Add((Upgrade)u);
				} else if (mode == UpgradeBase.Mode.Tower && !isEndless) {
					temporaryUpgradeLoadout.Add((Upgrade)u);
				} else if (mode == UpgradeBase.Mode.Both) {
					temporaryUpgradeLoadout.Add((Upgrade)u);
				}
			}
		}

		SanityCheckAmmo();
	}

	public static CustomisationPlayer GetPersistentInstance()
	{
		string customisationPlayerObjectTag = "CustomisationPlayerState";
		GameObject obj = GameObject.Find( customisationPlayerObjectTag );
		if( obj )
		{
			CustomisationPlayer result = obj.GetComponent<CustomisationPlayer>();
			if( result == null )
			{
				NTExtensions.LogErrorTime( "Found the \"" + customisationPlayerObjectTag + "\" game object but it does not have a CustomisationPlayer component on it" );
			}
			else
			{
				return result;
			}
		}
		else
		{
			NTExtensions.LogWarningTime( "Could not find the \"" + customisationPlayerObjectTag + "\" game object. It is created as part of the main menu and then persists" );
		}
		
		return null;
	}
	
	//---------------------------------------------------------------------------
	event WaitLoadHandel waitloadhandle;
	
	public string GetChanel{
		get{
		 	channelcode = PlayerPrefs.GetInt("fightbackpackagename");
			return ChannleType[channelcode];	
		}
	}
	
	string muserid{
		get{
			return userid;
		}set{
			userid = value;
		}
	}
		
	public string GetUserId{
		get{
			muserid = PlayerPrefs.GetString("fightbackuserid");
			muserid= WWW.UnEscapeURL(muserid);
			return muserid;
		}
	}
	public bool IfbuyFree{
		get{
			return ifBuyFree;
		}
		set{
			ifBuyFree=value;
		}
	}

	public int GetCurrentCoin{
		get{
			return mcurrentCoins;
		}
		private set{}
	}
		
	int mcurrentCoins{
		get{
			if(currentCoins==0 || currentCoins==mEncryptKey){
				return  currentCoins;
			}else{
				return currentCoins^mEncryptKey;
			}
		}set{
			currentCoins = value = (value==0 || value==mEncryptKey) ? value : value^mEncryptKey;
		}

	}
	
	int mcurrentGold{
		get{
			if(currentGold==0 || currentGold==mEncryptKey){
				return  currentGold;
			}else{
				return currentGold^mEncryptKey;
			}
		}set{
			currentGold = value = (value==0 || value==mEncryptKey) ? value : value^mEncryptKey;
		}
	}
	
	// Perks ammon
	int mperks_ammon{
		get{
			if(perks_ammon==0){
				return  perks_ammon;
			}else{
				return perks_ammon^mEncryptKey;
			}
		}set{
			perks_ammon = value = value^mEncryptKey;
		}
	}
	// Perks double life
	int mperks_doublelifves{
		get{
			if(perks_doublelifves==0){
				return  perks_doublelifves;
			}else{
				return perks_doublelifves^mEncryptKey;
			}
		}set{
			perks_doublelifves = value = value^mEncryptKey;
		}
	}
	// Perkshand
	int mperks_powerhand{
		get{
			if(perks_powerhand==0){
				return  perks_powerhand;
			}else{
				return perks_powerhand^mEncryptKey;
			}
		}set{
			perks_powerhand = value = value^mEncryptKey;
		}
	}
	// Perkskick
	int mpreks_powerkick{
		get{
			if(preks_powerkick==0){
				return  preks_powerkick;
			}else{
				return preks_powerkick^mEncryptKey;
			}
		}set{
			preks_powerkick = value = value^mEncryptKey;
		}
	}
	// Perksaddtime
	int mperks_Invincible{
		get{
			if(perks_Invincible==0){
				return  perks_Invincible;
			}else{
				return perks_Invincible^mEncryptKey;
			}
		}set{
			perks_Invincible = value = value^mEncryptKey;
		}
	}
	// power add blood
	int mPowerAddBlood{
		get{
			if(PowerAddBlood==0){
				return  PowerAddBlood;
			}else{
				return PowerAddBlood^mEncryptKey;
			}
		}set{
			PowerAddBlood = value = value^mEncryptKey;
		}
	}
	int mPowerAddDamage{
		get{
			if(PowerAddDamage==0){
				return  PowerAddDamage;
			}else{
				return PowerAddDamage^mEncryptKey;
			}
		}set{
			PowerAddDamage = value = value^mEncryptKey;
		}
	}
	int mPowerWeaponTime{
		get{
			if(PowerWeaponTime==0){
				return  PowerWeaponTime;
			}else{
				return PowerWeaponTime^mEncryptKey;
			}
		}set{
			PowerWeaponTime = value = value^mEncryptKey;
		}
	}
	
	int mPowerAddTime{
		get{
			if(PowerAddTime==0){
				return  PowerAddTime;
			}else{
				return PowerAddTime^mEncryptKey;
			}
		}set{
			PowerAddTime = value = value^mEncryptKey;
		}
	}
	int mStaminaBig{
		get{
			if(StaminaBig==0){
				return  StaminaBig;
			}else{
				return StaminaBig^mEncryptKey;
			}
		}set{
			StaminaBig = value = value^mEncryptKey;
		}
	}
	int mStaminaSmall{
		get{
			if(StaminaSmall==0){
				return  StaminaSmall;
			}else{
				return StaminaSmall^mEncryptKey;
			}
		}set{
			StaminaSmall = value = value^mEncryptKey;
		}
	}
	int mStaminaInfinity{
		get{
			if(StaminaInfinity==0){
				return  StaminaInfinity;
			}else{
				return StaminaInfinity^mEncryptKey;
			}
		}set{
			StaminaInfinity = value = value^mEncryptKey;
		}
	}
	/// 玩家自己的名字
	string mPlayerSelfName{
		get{
			return PlayerSelfName;
		}set{
			PlayerSelfName = value;
		}
	}
	/// 各个关卡信息
	string mlevleinfos{
		get{
			return levleinfos;
		}set{
			levleinfos=value;
		}
	}
	/// 各个关卡的层数信息
	string mlevlefloorinfos{
		get{
			return levlefloorinfos;
		}set{
			levlefloorinfos=value;
		}
	}
	/// 各个关卡的信息
	string mlevleresults{
		get{
			return levleresults;
		}set{
			levleresults = value;
		}
	}
	/// 各个关卡通关的奖励的信息
	string mlevelwarded{
		get{
			return levelwarded;
		}set{
			levelwarded = value;
		}
	}
	/// 自己获得的打斗技
	string mPlayerstar{
		get{
			return Playerstar;
		}set{
			Playerstar = value;
		}
	}
	string mSinaFirstGold{
		get{
			return SinaFirstGold;
		}set{
			SinaFirstGold = value;
		}
	}
	string mQzoneFirstGold{
		get{
			return QzoneFirstGold;
		}set{
			QzoneFirstGold = value;
		}
	}
	string mWechatMomentFirstGold{
		get{
			return WechatMomentFirstGold;
		}set{
			WechatMomentFirstGold = value;
		}
	}
	string mLockArcadeMode{
		get{
			return LockArcadeMode;
		}set{
			LockArcadeMode = value;
		}
	}
	string mAntiAddictionResult{
		get{
			return AntiAddictionResult;
		}set{
			AntiAddictionResult=value;
		}
	}
	string mFirstPurchaseCurrencyInfo{
		get{
			return FirstPurchaseCurrencyInfo;
		}set{
			FirstPurchaseCurrencyInfo = value;
		}
	}
	string mFirstPurchase{
		get{
			return FirstPurchase;
		}set{
			FirstPurchase = value;
		}
	}
	string mFirstBeginTutorial{
		get{
			return FirstBeginTutorial;
		}set{
			FirstBeginTutorial = value;
		}
	}
	string mFirstPassTutorial{
		get{
			return FirstPassTutorial;
		}set{
			FirstPassTutorial = value;
		}
	}
	string misPlayMovie{
		get{
			return isPlayMovie;
		}set{
			isPlayMovie=value;
		}
	}
	
	
	public bool isCharacterModelDirty { get; private set; }
	public bool isCharacterRegeneratedGearDirty { get; set; }
	
	public bool HasCompletedFirstTwentyMinutes{
		get{
			return hasCompletedFirstTwentyMinutes;
		}
	}
	
	public int EndlessHighestLevel{
		get{
			return endlessSaveData.HighestWaveReached;
		}
		set{
			endlessSaveData.RegisterHighestWaveReached(value);
			isSaveDirty = true;
		}
	}
	
	public int LastHighestWaveReached{
		get{
			return endlessSaveData.LastHighestWaveReached;
		}
	}
	
	public System.DateTime TimeHighestWaveReached{
		get{
			return endlessSaveData.TimeHighestWaveReached;
		}
	}
	
	public int SessionsSinceHighestWaveReached{
		get{
			return endlessSaveData.SessionsSinceHighestWaveReached;
		}
	}
	
	public System.DateTime TimeLastEndlessPerkBought{
		get{
			return endlessSaveData.TimeLastEndlessPerkBought;
		}
	}
	
	public int SessionsSinceLastEndlessPerkBought{
		get{
			return endlessSaveData.SessionsSinceLastEndlessPerkBought;
		}
	}
	
	public System.DateTime LastEndlessPlayTime{
		get{
			return endlessSaveData.LastEndlessPlayTime;
		}
	}
	
	public int HighestEndlessRank{
		get{
			return endlessSaveData.HighestRank;
		}
		set{
			endlessSaveData.RegisterHighestRank(value);
			isSaveDirty = true;
		}
	}
	
	public void RegisterWeeklyEndlessData(int waveReached, int enemiesKilled, int perksUsed)
	{
		endlessSaveData.RegisterWeeklyData(waveReached, enemiesKilled, perksUsed);
		isSaveDirty = true;
	}
	
	public int WeeklyEndlessHighestWaveReached{
		get{
			return endlessSaveData.WeeklyHighestWaveReached;
		}
	}
	
	public int WeeklyEndlessHighestEnemiesKilled{
		get{
			return endlessSaveData.WeeklyHighestEnemiesKilled;
		}
	}
	
	public int WeeklyEndlessPerksUsed{
		get{
			return endlessSaveData.WeeklyPerksUsed;
		}
	}
	
	public System.DateTime WeeklyEndlessLastSubmitTime{
		get{
			return endlessSaveData.WeeklySubmitTimestamp;
		}
	}
	
	public bool IsWeeklyEndlessDataValid()
	{
		return endlessSaveData.IsWeeklyDataStillValid();
	}
	
	public int ReimbursementOutstandingCoins{
		get{
			return reimbursementSaveData.CoinsOutstanding;
		}
	}
	
	public int ReimbursementOutstandingGold{
		get{
			return reimbursementSaveData.GoldOutstanding;
		}
	}
	
	public void DoReimbursement()
	{
		reimbursementSaveData.ApplyEndlessPerkRemove(this);
		reimbursementSaveData.ApplyTattooPerkRemove(this);
		reimbursementSaveData.ApplyOutstandingReimbursements(this);
		reimbursementSaveData.SetHasRecievedEndlessPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessTattooPerkReimbursement();
		reimbursementSaveData.SetHasRecievedEndlessProgressReimbursement();
		isSaveDirty = true;
	}
	
	public int InvalidReceipts{
		get{
			return invalidReceipts;
		}
	}
	
	public int ValidReceipts{
		get{
			return validReceipts;
		}
	}
	
	public int FailedReceipts{
		get{
			return failedReceipts;
		}
	}
	
	public void SetValuePackBought(int index, bool bought)
	{
		valuePacksBought[index] = bought;
	}
	
	public bool GetValuePackBought(int index)
	{
		if(!valuePacksBought.ContainsKey(index))
		{
			return false;
		}
		return valuePacksBought[index];
	}
	
	//---------------------------------------------------------------------------
	private bool oneTimeInit = false;
	static bool OnlyOne = false;
	
	void Awake()
	{
		ifHaveDoneMapTutroial = false;
		playerstartime = System.DateTime.Now;
		playerlastmin = PlayerPrefs.GetInt("playerstayminutes");
		
		waitloadhandle+=new WaitLoadHandel(WaitLoadMethod);
		//如果游戏里有2个以上操作数据的脚本 就删掉不用
		if(OnlyOne)
		{
			Destroy(this.gameObject);
			return;
		}
		OnlyOne=true;
        DontDestroyOnLoad(this.gameObject);
		ifSuccessDownLoadMainString = false;
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		playerXPState = new PlayerXPState(customisationMgr.xpToLevelTable);
		StartCoroutine( "Load" );
		StartCoroutine(ReadDiscountMessage ());
		
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += SanityCheckTemporaryUpgrades;
		SingletonBehaviour<LevelManager>.Instance.LevelFail += SanityCheckTemporaryUpgrades;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit += SanityCheckTemporaryUpgrades;
		SingletonBehaviour<LevelManager>.Instance.LevelRestarting += SanityCheckTemporaryUpgrades;
		
		IsLoaded = true;
	}
    void OnDestroy()
    {
        // save our player data
        Save();

        if (SingletonBehaviour<LevelManager>.Instance != null) {
            SingletonBehaviour<LevelManager>.Instance.LevelCleared -= SanityCheckTemporaryUpgrades;
            SingletonBehaviour<LevelManager>.Instance.LevelFail -= SanityCheckTemporaryUpgrades;
            SingletonBehaviour<LevelManager>.Instance.LevelQuit -= SanityCheckTemporaryUpgrades;
            SingletonBehaviour<LevelManager>.Instance.LevelRestarting -= SanityCheckTemporaryUpgrades;
        }
    }
	
	void OnApplicationPause(bool pauseStatus)
	{
		Save ();
	}
	
	void OnApplicationQuit()
	{
		Save ();
	}
	
	/// <summary>
	/// When a new level is loaded, refresh the customisation manager reference if one exists.
	/// </summary>
	void OnLevelWasLoaded()
	{
	    if (FindObjectOfType(typeof(CustomisationMgr)) != null) {
	            customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
	    }

	}
	
	void Init(){
		InvokeRepeating("ResolveTattooUpgrades", 3, 1 );
	}

	//called when the player has been loaded and is ready to build their characters
	private void BuildCharacterManagers()
	{
		//make sure the character manager has been built before we configure it
		if(CustomCharacterManager.Instance != null && !CustomCharacterManager.Instance.IsReady())
		{
			CustomObjectManager<SkinnedMeshRenderer>.ReadyDelegate del = new CustomObjectManager<SkinnedMeshRenderer>.ReadyDelegate(LoadSavedCustomCharacter);
			CustomCharacterManager.Instance.RegisterReadyDelegate(del);
		}
		else
		{
			LoadSavedCustomCharacter();
		}
		
		if(CustomWeaponManager.Instance != null && !CustomWeaponManager.Instance.IsReady())
		{
			CustomObjectManager<MeshRenderer>.ReadyDelegate del = new CustomObjectManager<MeshRenderer>.ReadyDelegate(ConfigureInGameWeapon);
			CustomWeaponManager.Instance.RegisterReadyDelegate(del);
		}
		else
		{
			ConfigureInGameWeapon();
		}
	}

	void OnGUI ()
	{
		
	}
	
	void Update()
	{
		int n = timeBasedUpgrades.RemoveAll( y => y.expireTime < DateTime.UtcNow );
		upgradesUpdated = upgradesUpdated || n > 0;

		if( !SingletonBehaviour<LevelManager>.Instance.PauseTimeinLevel ) {
			ReduceCooldownOnAllWeapons();
			ReduceAllCountdownUpgrades();
		}
		
		if(Input.GetKeyDown(KeyCode.R))
		{
			Debug.Log("refill weapons");
			AcceptWeaponAmmo(GetEquippedWeaponTag(), GetEquippedWeaponLevel(), 10, GetEquippedWeaponStats().maxClip);
		}
	}
	
	void ResolveTattooUpgrades()
	{
		foreach( OwnedTattooItem item in ownedTattoos ) {
			for( int i = 0; i < item.Slots; ++i ) {
				// check that our time-based upgrade and that is has expired
				if( item.Upgrades[i] != null && item.Upgrades[i].expireTime < DateTime.UtcNow ) {
					NTExtensions.LogTime( "Removing upgrade: " + item.Upgrades[i].upgrade.uniqueID + " at time: " + DateTime.UtcNow + " with expiry time: " + item.Upgrades[i].expireTime );
					if( temporaryUpgradeLoadout != null && temporaryUpgradeLoadout.Contains( (Upgrade)item.Upgrades[i] ) ) {
						// update temporary upgrades
						temporaryUpgradeLoadout.Remove( (Upgrade)item.Upgrades[i] );
					}
					item.Upgrades[i] = null;
					
					// Sanitycheck any weapon whose clipsize was increased by chance card here so that it isn't over-capped.
					SanityCheckAmmo();
					
					isSaveDirty = true;
				}
			}
		}
	}
	
	public void SanityCheckAmmo() {
		// Ensure any owned weapon levels have no more ammunition left than their clip size.
		// This would be because chance card ended or equipment or temporary upgrades changed.
		foreach( OwnedWeapon owned in ownedWeapons ) {
			foreach( OwnedWeaponLevel level in owned.levels ) {
				int clipSize = GetOwnedWeaponStats(level).maxClip;
				clipSize += GetAmmoPoolModifier();
				if( level.usesLeft > clipSize ) {
					level.usesLeft = clipSize;
				}
			}
		}
	}
	
	public void SanityCheckTemporaryUpgrades()
	{
		List<TemporaryUpgrade> toRemove = new List<TemporaryUpgrade>();
		foreach( TemporaryUpgrade upgrade in temporaryUpgrades ) {
			if( upgrade is CountdownUpgrade ) {
				toRemove.Add( upgrade );
			}
		}
		
		foreach( TemporaryUpgrade u in toRemove ) {
			temporaryUpgrades.Remove( u );
		}
	}
	
	private static bool IsUpgradeUsedUp(TemporaryUpgrade rhs)
	{
		// discard used up Countdown Upgrade.
		if( rhs.upgrade is TriggerableUpgrade || rhs is CountdownUpgrade ) {
			return false;
		} else {
			return rhs.numOfLimit < 1;
		}
	}
	
	private static void ApplyMultiplier( IUpgrade upgrade, ref float xpMultiplier, ref float cashMultiplier ) {
		MultiplierUpgrade multiplierUpgrade = upgrade as MultiplierUpgrade;
		if( multiplierUpgrade != null ) {
			if( multiplierUpgrade.toWhat == MultiplierToWhat.Cash ) {
				cashMultiplier = cashMultiplier * multiplierUpgrade.multiplier;
			} else if ( multiplierUpgrade.toWhat == MultiplierToWhat.XP ) {
				xpMultiplier = xpMultiplier * multiplierUpgrade.multiplier;
			}
		}
	}
}
