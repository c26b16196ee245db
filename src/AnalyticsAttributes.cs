/*
 * Defines the attribute objects that analytics events carry, each a subclass of Value that turns
 * its constructor arguments into an id and a text value once, at construction. The id is the
 * subclass's own type name, so renaming a class changes the key that gets reported; attributes
 * that take a suffix (an enum, a currency kind, a swrve ID) append it after a dot. Static
 * properties such as CurrentID or CurrentCumulativeTime read AnalyticsSubmitter's static fields
 * and build a fresh attribute on each access. AnalyticsEvent.ToDictionary then collects the Id and
 * TextValue pairs of these objects.
 */
using System;
using System.Globalization;

/// <summary>
/// The attributes that analytics events carry. Each is named after its class (plus a suffix for the
/// enemy, kick or swipe it counts) and holds its value as invariant text; times are sent in seconds.
/// </summary>
public partial class AnalyticsAttributes
{
	/// <summary>
	/// Every Value, and so every attribute here, implements this interface; it adds no members to
	/// IAnalyticsEventAttribute.
	/// </summary>
	public interface ISessionID : IAnalyticsEventAttribute { }

	public class Value : ISessionID
	{
		/// <summary>
		/// Used by attributes without a suffix, whose id is just the type name.
		/// </summary>
		protected Value(object value) : this(null, value) { }

		/// <summary>
		/// Suffix and value are fixed here; nothing changes them later, as both setters are
		/// private.
		/// </summary>
		protected Value(object suffix, object value)
		{
			// GetType() gives the runtime subclass, not Value, so EnemyActualDamageCaused(Ghoul,
			// 12) gets the id EnemyActualDamageCaused.Ghoul; an enum suffix joins as its member
			// name.
			Id = suffix == null ? GetType().Name : GetType().Name + "." + suffix;
			// A TimeSpan becomes its total seconds with fractions kept, so 90.5 seconds gives 90.5
			// with a point in any culture. Every other value goes through Convert.ToString with
			// the invariant culture, so a double 1.25 is 1.25 and a bool is True or False.
			TextValue = value is TimeSpan ? ((TimeSpan)value).TotalSeconds.ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Key under which AnalyticsEvent.ToDictionary stores this attribute; a later attribute
		/// with the same id in one event replaces this one.
		/// </summary>
		public string Id { get; private set; }
		public string TextValue { get; private set; }
	}

	public static class EnemyTypeHit
	{
		public enum EnemyType { BrokenWheel, ToxicYouth, Ghoul, KnifeHigh, KnifeLow, KnifeMixed, Barrel, Samurai, Albino, Voodoo, Baller, FatBoss }
	}

	/// <summary>
	/// Only a holder for the KickDirection enum, which the kick attributes take as their id suffix.
	/// </summary>
	public static class NumKicksExecuted
	{
		// All is last: the per-direction kick counters are indexed by this value.
		public enum KickDirection { Front, Back, Up, Down, Aerial, Floor, Spin, All }
	}

	public class SessionID : Value
	{
		public SessionID(string id) : base(id) { }
		/// <summary>
		/// Reads AnalyticsSubmitter.SessionID on every access, so once a new session starts (on the
		/// first frame, or on resuming after five minutes or more in the background) it reports the
		/// new id.
		/// </summary>
		public static SessionID CurrentID { get { return new SessionID(AnalyticsSubmitter.SessionID); } }
	}

	public class TimeOfDay : Value
	{
		/// <summary>
		/// Each part is zero-padded to two digits: hour 9, minute 5 gives 09:05.
		/// </summary>
		public TimeOfDay(int hour, int minute) : base(hour.ToString("00") + ":" + minute.ToString("00")) { }
		public static TimeOfDay CurrentLocalTime { get { DateTime now = DateTime.Now; return new TimeOfDay(now.Hour, now.Minute); } }
	}

	public class RealWorldCurrencyUsed : Value
	{
		public RealWorldCurrencyUsed(string currency) : base(currency) { }
		/// <summary>
		/// Takes the ISO currency symbol of LocaleManager's current region.
		/// </summary>
		public static RealWorldCurrencyUsed LocalCurrency { get { return new RealWorldCurrencyUsed(LocaleManager.CurrentRegion.ISOCurrencySymbol); } }
	}

	public class CumulativeGameTime : Value
	{
		public CumulativeGameTime(TimeSpan time) : base(time) { }
		/// <summary>
		/// TotalPlayTimeSec is a float of seconds; wrapped in a TimeSpan, it is sent as seconds
		/// again by the Value constructor.
		/// </summary>
		public static CumulativeGameTime CurrentCumulativeTime { get { return new CumulativeGameTime(TimeSpan.FromSeconds(AnalyticsSubmitter.TotalPlayTimeSec)); } }
	}

	public class CumulativeMissionTime : Value
	{
		public CumulativeMissionTime(TimeSpan time) : base(time) { }
		public static CumulativeMissionTime CurrentCumulativeTime { get { return new CumulativeMissionTime(TimeSpan.FromSeconds(AnalyticsSubmitter.MissionPlayTimeSec)); } }
	}

	public class CumulativeEndlessModeTime : Value
	{
		public CumulativeEndlessModeTime(TimeSpan time) : base(time) { }
		public static CumulativeEndlessModeTime CurrentCumulativeTime { get { return new CumulativeEndlessModeTime(TimeSpan.FromSeconds(AnalyticsSubmitter.EndlessPlayTimeSec)); } }
	}

	public class PurchaseOriginType : Value
	{
		public enum OriginType { Shop, IGM }
		/// <summary>
		/// Sent as the member name, Shop or IGM, because Convert.ToString on an enum gives its
		/// name.
		/// </summary>
		public PurchaseOriginType(OriginType origin) : base(origin) { }
	}

	// Player and session
	public class ApplicationVersion : Value { public ApplicationVersion(string v) : base(v) { } }
	public partial class PlayerLevel : Value { public PlayerLevel(int v) : base(v) { } }
	public class PlayerXP : Value { public PlayerXP(int v) : base(v) { } }
	public partial class CampaignProgress : Value { public CampaignProgress(int district, int tower, int floor) : base(district + "-" + tower + "-" + floor) { } }
	/// <summary>
	/// District and tower joined by a dash, so 2 and 3 give 2-3; unlike CampaignProgress there is
	/// no floor part.
	/// </summary>
	public class UserCampaignProgress : Value { public UserCampaignProgress(int district, int tower) : base(district + "-" + tower) { } }
	/// <summary>
	/// Builds a floor key such as D2_T3_F1, with _Endless appended for endless floors.
	/// </summary>
	public class FloorId : Value { public FloorId(int district, int tower, int floor, bool endless) : base("D" + district + "_T" + tower + "_F" + floor + (endless ? "_Endless" : "")) { } }
	/// <summary>
	/// Once the player has converted, the text is Converted; otherwise the seconds are truncated,
	/// so 125.9 becomes 125. The cast to object lets the two branches share a type.
	/// </summary>
	public class NonPayerPlayTime : Value { public NonPayerPlayTime(float seconds, bool converted) : base(converted ? "Converted" : (object)(long)seconds) { } }
	/// <summary>
	/// Whole days only: 2.9 days is reported as 2.
	/// </summary>
	public class RetainedPlayer : Value { public RetainedPlayer(double days) : base((int)days) { } }
	public class Conversion : Value { public Conversion(float ukPriceSpent) : base(ukPriceSpent) { } }
	public class FacebookGender : Value { public FacebookGender(string v) : base(v) { } }
	public class Territory : Value { public Territory(string v) : base(v) { } }
	/// <summary>
	/// Bools join in their Boolean.ToString form, giving for example Facebook:True,Other:False.
	/// </summary>
	public class SocialNetworks : Value { public SocialNetworks(bool facebook, bool other) : base("Facebook:" + facebook + ",Other:" + other) { } }
	public class AbTestGroups : Value { public AbTestGroups(string json) : base(json) { } }
	public class IsJailbroken : Value { public IsJailbroken(bool v) : base(v) { } }
	public class IsCracked : Value { public IsCracked(bool v) : base(v) { } }
	public class IsPlistPatched : Value { public IsPlistPatched(bool v) : base(v) { } }
	public class PlistFileSize : Value { public PlistFileSize(long v) : base(v) { } }
	public class FacebookAcceptedLegalText : Value { public FacebookAcceptedLegalText(bool v) : base(v) { } }
	public class FacebookActionSuccess : Value { public FacebookActionSuccess(bool v) : base(v) { } }

	// Screens and tutorial
	public class TimeViewed : Value { public TimeViewed(TimeSpan v) : base(v) { } }
	public class TimeSpentInMenu : Value { public TimeSpentInMenu(TimeSpan v) : base(v) { } }
	public class TimeTaken : Value { public TimeTaken(TimeSpan v) : base(v) { } }
	public class WasSkipped : Value { public WasSkipped(bool v) : base(v) { } }
	public class TimedOut : Value { public TimedOut(bool v) : base(v) { } }
	/// <summary>
	/// The count is the value and the facing enum is the suffix, so id and value are built in the
	/// reverse order of the parameters.
	/// </summary>
	public class NumIncorrectTaps : Value { public NumIncorrectTaps(int count, Enum facing) : base(facing, count) { } }
	public class NumIncorrectSwipes : Value { public NumIncorrectSwipes(int count, Enum direction) : base(direction, count) { } }

	// Currency and purchases
	public class GoldEarned : Value { public GoldEarned(int v) : base(v) { } }
	public class CashEarned : Value { public CashEarned(int v) : base(v) { } }
	public class GoldPurchased : Value { public GoldPurchased(int v) : base(v) { } }
	public class CashPurchased : Value { public CashPurchased(int v) : base(v) { } }
	public class GoldPurchasedID : Value { public GoldPurchasedID(string v) : base(v) { } }
	public class CashPurchasedID : Value { public CashPurchasedID(string v) : base(v) { } }
	public class TotalCurrentCurrency : Value { public TotalCurrentCurrency(int v) : base(v) { } }
	public class IAPPurchaseID : Value { public IAPPurchaseID(int v) : base(v) { } }
	public class ConvertedGUID : Value { public ConvertedGUID(int v) : base(v) { } }
	public class PaymentProvider : Value { public PaymentProvider(string v) : base(v) { } }
	public class LocalCurrency : Value { public LocalCurrency(string v) : base(v) { } }
	/// <summary>
	/// A double, so a fractional price keeps its decimals with a point, such as 0.99.
	/// </summary>
	public class LocalCost : Value { public LocalCost(double v) : base(v) { } }
	public class RealWorldCurrencySpent : Value { public RealWorldCurrencySpent(double v) : base(v) { } }
	public class CurrencyTypeReceived : Value { public CurrencyTypeReceived(Enum v) : base(v) { } }
	public class CurrencyReceived : Value { public CurrencyReceived(int v) : base(v) { } }
	public class VerificationStatus : Value { public VerificationStatus(Enum v) : base(v) { } }
	public class StoreProductId : Value { public StoreProductId(string v) : base(v) { } }
	public class StoreReceipt : Value { public StoreReceipt(string v) : base(v) { } }
	public class StoreSignature : Value { public StoreSignature(string v) : base(v) { } }
	public class ReceiptVerifyInvalids : Value { public ReceiptVerifyInvalids(int v) : base(v) { } }
	public class ReceiptVerifyValids : Value { public ReceiptVerifyValids(int v) : base(v) { } }
	public class ReceiptVerifyFails : Value { public ReceiptVerifyFails(int v) : base(v) { } }
	/// <summary>
	/// The category becomes the id suffix, as in SwrveIDs.Perks, and the value is the
	/// comma-separated id list.
	/// </summary>
	public class SwrveIDs : Value { public SwrveIDs(string what, string ids) : base(what, ids) { } }
	/// <summary>
	/// Each purchased item gets its own id, ItemPurchased.&lt;swrveID&gt;, with the quantity as the
	/// value.
	/// </summary>
	public class ItemPurchased : Value { public ItemPurchased(string swrveID, int quantity) : base(swrveID, quantity) { } }
	/// <summary>
	/// isCoins true means the Cash currency and false means Gold; the price becomes the value under
	/// CurrencySpent.Cash or CurrencySpent.Gold.
	/// </summary>
	public class CurrencySpent : Value { public CurrencySpent(bool isCoins, int price) : base(isCoins ? "Cash" : "Gold", price) { } }

	// Endless mode
	public class EndlessWaveReached : Value { public EndlessWaveReached(int v) : base(v) { } }
	public class EndlessWaveTime : Value { public EndlessWaveTime(TimeSpan v) : base(v) { } }
	/// <summary>
	/// The enemy type names the id and the damage is the value, so one event can carry one such
	/// attribute per enemy type.
	/// </summary>
	public class EnemyActualDamageCaused : Value { public EnemyActualDamageCaused(EnemyTypeHit.EnemyType enemy, int damage) : base(enemy, damage) { } }
	public class EnemyActualRangedDamageCaused : Value { public EnemyActualRangedDamageCaused(EnemyTypeHit.EnemyType enemy, int damage) : base(enemy, damage) { } }
	public class PunchDamage : Value { public PunchDamage(int v) : base(v) { } }
	/// <summary>
	/// Same pattern with a kick direction; KickDirection.All gives the id KicksDamage.All.
	/// </summary>
	public class KicksDamage : Value { public KicksDamage(int damage, NumKicksExecuted.KickDirection direction) : base(direction, damage) { } }
	public class WeaponDamage : Value { public WeaponDamage(int v) : base(v) { } }
	public class NumCombosExecuted : Value { public NumCombosExecuted(int v) : base(v) { } }
	public class NumPunchesContacted : Value { public NumPunchesContacted(int v) : base(v) { } }
	public class NumKicksContacted : Value { public NumKicksContacted(int count, NumKicksExecuted.KickDirection direction) : base(direction, count) { } }
	public class NumWeaponsContacted : Value { public NumWeaponsContacted(int v) : base(v) { } }
	public class HealthLost : Value { public HealthLost(int v) : base(v) { } }
	public class HealthAtWaveStart : Value { public HealthAtWaveStart(int v) : base(v) { } }
	public class SmartBombsUsed : Value { public SmartBombsUsed(int v) : base(v) { } }
	public class SmartBombsRemaining : Value { public SmartBombsRemaining(int v) : base(v) { } }
	public class CashBagsCollectedCount : Value { public CashBagsCollectedCount(int v) : base(v) { } }
	public class BonusBagsCollectedCount : Value { public BonusBagsCollectedCount(int v) : base(v) { } }
	/// <summary>
	/// The swrve IDs are joined with commas and no spaces; an empty array gives an empty text.
	/// </summary>
	public class BonusBagsContents : Value { public BonusBagsContents(string[] swrveIDs) : base(string.Join(",", swrveIDs)) { } }
	public class VestChargesRemaining : Value { public VestChargesRemaining(int v) : base(v) { } }
	public class VestChargesUsed : Value { public VestChargesUsed(int v) : base(v) { } }
	public class DidRevive : Value { public DidRevive(bool v) : base(v) { } }
	/// <summary>
	/// Takes any object; its invariant Convert.ToString text is what gets sent.
	/// </summary>
	public class Killer : Value { public Killer(object v) : base(v) { } }
	public class DiedFrom : Value { public DiedFrom(object v) : base(v) { } }
	public class EnemyMisses : Value { public EnemyMisses(int v) : base(v) { } }
	public class EnemiesOnScreen : Value { public EnemiesOnScreen(int v) : base(v) { } }

	// Slot machine
	public class SlotConsecutivePlay : Value { public SlotConsecutivePlay(int v) : base(v) { } }
	public class SlotCurrentAttempts : Value { public SlotCurrentAttempts(int v) : base(v) { } }
	/// <summary>
	/// Given in hours and sent as invariant double text, for example 1.5.
	/// </summary>
	public class SlotAverageTimeBetweenOpen : Value { public SlotAverageTimeBetweenOpen(double hours) : base(hours) { } }
	public class SlotMinTimeBetweenOpen : Value { public SlotMinTimeBetweenOpen(double hours) : base(hours) { } }
	public class SlotMaxTimeBetweenOpen : Value { public SlotMaxTimeBetweenOpen(double hours) : base(hours) { } }
	public class SlotAverageTimeBetweenOpenWithMultiplier : Value { public SlotAverageTimeBetweenOpenWithMultiplier(double hours) : base(hours) { } }
	public class SlotMinTimeBetweenOpenWithMultiplier : Value { public SlotMinTimeBetweenOpenWithMultiplier(double hours) : base(hours) { } }
	public class SlotMaxTimeBetweenOpenWithMultiplier : Value { public SlotMaxTimeBetweenOpenWithMultiplier(double hours) : base(hours) { } }
	public class SlotBoughtCashBeforeAttemptPurchase : Value { public SlotBoughtCashBeforeAttemptPurchase(bool v) : base(v) { } }
	/// <summary>
	/// Three reel values joined by dashes: 1, 4 and 4 give 1-4-4.
	/// </summary>
	public class SlotWinCombination : Value { public SlotWinCombination(int a, int b, int c) : base(a + "-" + b + "-" + c) { } }
	public class SlotGoldWinAmount : Value { public SlotGoldWinAmount(int v) : base(v) { } }
	public class SlotCashWinAmount : Value { public SlotCashWinAmount(int v) : base(v) { } }
	public class SlotCashSpentAmount : Value { public SlotCashSpentAmount(int v) : base(v) { } }
}
