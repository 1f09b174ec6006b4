/// <summary>
/// Groups fixed English UI text as public const strings in nested static classes: call status
/// labels, a heading, error and prompt messages, push notification texts and daily mission
/// descriptions. Nothing here is computed; callers use the values as they are.
/// </summary>
public class UTB_Strings
{
	/// <summary>
	/// Short progress labels, plus the two status words Success and Failure.
	/// </summary>
	public static class CallStatus
	{
		public const string CONNECTING = "Connecting...";
		public const string LOADING = "Loading...";
		public const string SYNCING = "Saving...";
		public const string COLLECTING = "Collecting...";
		public const string GETTING = "Getting...";

		public const string responseStatusSuccess = "Success";
		public const string responseStatusFailure = "Failure";
	}

	public static class Headings
	{
		/// <summary>
		/// A single heading text for the store.
		/// </summary>
		public const string STORE = "Store";
	}

	public static class Messages
	{
		/// <summary>
		/// All three response errors carry the same text, so the message alone does not tell a
		/// missing connection, a timeout and an exception apart.
		/// </summary>
		public const string Responce_NoInternetError = "Please check your internet connection.";
		public const string Responce_ServerTimedOut = "Please check your internet connection.";
		public const string Responce_ExceptionString = "Please check your internet connection.";

		public const string CashUpdate = "Not Enough Gold";
		public const string GemsUpdate = "Not Enough Gems";
	    public const string ItemNotExistsRespose = "It seems something getting wrong. Please try again after some time";
		public const string UpgradeHQ = "You need to upgrade your HeadQuarter first to upgrade this Item.";
		/// <summary>
		/// These two end at the word level with no number, so the sentence is incomplete until a
		/// level is added after it.
		/// </summary>
		public const string UpgradeToHQLevelToBuy = "To buy this item, You need to upgrade your HeadQuarter to level";
		public const string UpgradeToHQLevelToUpgrade = "To upgrade this item, You need to upgrade your HeadQuarter to level";
		public const string upgradeHQItems = "You need to upgrade your HeadQuarter to get more Items.";
		public const string maxlevel = "You are already at max level.";
        public const string AlREADY_MAX_COUNT = "You have already purchased max limit for this Tank";
        public const string MAX_COUNT_ISSUE = "Unfortunately max count for this tank is not correctly setup";
        public const string BallleUnitsLimit = "Please Upgrade HQ to deploy more tanks in battle.";
        public const string BallleUnitsLimitMaxHq = "Item deploy limit exceeded.";
        public const string LOADING_DATA = "Base is loading. Please wait.";
        public const string ComingSoon = "Coming Soon";
        public const string NOT_ENOGH_ENERGY = "Not enough energy to play.";
        public const string NO_TANK_TO_ATTACK = "You need to buy tank to attack. Go to Warehouse to buy tanks.";
        public const string NO_PLAYER_SELECTED = "Please select player to attack.";
        public const string No_Item = "No Item To Show";
		/// <summary>
		/// RankUp, EnergyRefillConfirmation and ChangeNameConfirm end mid-sentence with a trailing
		/// space, so the sentence reads on into whatever is appended.
		/// </summary>
		public const string RankUp = "You Have Been promoted to ";
		public const string Defense = "No One Attacked On You Yet";
		public const string EnergyAlreadyFull = "Your Energy is already full";
		public const string EnergyRefillConfirmation = "Are you sure you want to refill your Energy by ";
		public const string PleaseEnterName = "Name cannot be empty.";
		public const string NameNotValid = "Not a valid name";
		public const string ChangeNameConfirm = "Are you sure you want to change your base name as ";
		/// <summary>
		/// The 4 and 24 character limits here are only wording; nothing in this class enforces
		/// them.
		/// </summary>
		public const string NameLengthMin = "Name length is too short. Please enter name minimum of 4 characters";
        public const string NameLengthMax = "Name length is too large. Please enter name maximum of 24 characters";
        public const string NameHaveSpace = "Space is not allowed within name";
        public const string NameLimitExeeded = "Your name change limit has exceeded";
        public const string StringVerify = "You can use only Letters and Numbers. No space or special character allowed";
	}

	public static class PushMsgs
	{
		/// <summary>
		/// Each push text has a part before a colon; the last three also carry text after it, while
		/// the first five end at the colon.
		/// </summary>
		public const string TowerUpgraded = "Tower Upgraded:";
		public const string DefenseBuildPlaced = "Defense Building Placed:";
		public const string TankUpgraded = "Tank Upgraded:";
		public const string tankRecovered = "Tank Recovered:";
		public const string HQupgraded = "HQ Upgraded:";
		public const string EnergyFull = "Energy Full:Energy is Full! Come Back And Fight.";
		public const string HQcash = "Gold Is Ready:Gold is Ready! Please Come and Collect.";
		public const string UserNotify = "Come Back:The Whole World want you see in the Battle.";
	}

    public static class DMMessages
    {
        /// <summary>
        /// Mission description texts; each ends with a call to go, and the three story ones name
        /// the goal: destroy the Headquarter, reach the safe area, or both in that order.
        /// </summary>
        public const string DescriptionRandom = "New Challenge ! Complete this exciting daily mission to get reward. Lets GO to complete this mission.";
        public const string DescriptionRegular = "Challenge ! Complete this exciting daily mission to get reward. Lets GO and complete this mission.";
        public const string DescriptionTimebased = "Destory all Enemies within given time to complete this exciting daily mission and get exciting reward. Lets GO!";
        public const string DescriptionStory1 = "Destroy Headquarter to complete this daily mission and get exciting reward. Lets GO!";
        public const string DescriptionStory2 = "Reach the safe area by avoiding enemies to complete this daily mission and get exciting reward. Lets GO!";
        public const string DescriptionStory3 = "Destroy Headquarter and then reach safe area to complete this daily mission and get exciting reward. Lets GO!";
    }
}
