/// <summary>
/// Flat snapshot of a player's account values for the UI, either filled by hand or copied from a
/// Player.
/// </summary>
public class UserData {
	public long playerId;
	public int diamond;
	public int energy;
	public int engeryRecover;
	public int exp;
	public int gold;
	public int head;
	public long id;
	public int integral;
	public int level;
	public int levelMaxExp;
	public string name;
	public long nextRecoverEnegryTime;
	public int itemLockState;
	public long servertime;
	public int vipLevel;
	public int faceLevel;
	public int face;
	public int arenaScore;
	public int levelFace;
	public int levelMaxFace;
	public int sex;
	public int pvpMatchToken;
	public int friendShip;
	public int maxFriendCount;
	public Player player;
	public UserData ()
	{
	}

	/// <summary>
	/// Copies fields from player and keeps a reference to it. score becomes arenaScore,
	/// friendshipMedal becomes friendShip and friendCountMax becomes maxFriendCount. id, integral,
	/// servertime and the energy recovery fields keep their defaults.
	/// </summary>
	public UserData (Player player)
	{
		this.playerId = player.playerId;
		this.name = player.name;
		this.gold = player.gold;
		this.diamond = player.diamond;
		this.exp = player.exp;
		this.level = player.level;
		this.itemLockState = player.itemLockState;
		this.head = player.head;
		this.energy = player.energy;
		// A negative energy value is stored as 0.
		if (this.energy < 0) {
			this.energy = 0;
		}
		this.vipLevel = player.vipLevel;
		this.faceLevel = player.faceLevel;
		this.arenaScore = player.score;
		this.levelMaxExp = player.levelMaxExp;
		this.levelFace = player.levelFace;
		this.levelMaxFace = player.levelMaxFace;
		this.face = player.face;
		this.sex = player.sex;
		this.pvpMatchToken = player.pvpMatchToken;
		this.friendShip = player.friendshipMedal;
		this.maxFriendCount = player.friendCountMax;
		this.player = player;
	}
}
