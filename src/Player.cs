/// <summary>
/// Holds the local player's full state: identity, energy and its recovery time, level and
/// experience, several currencies, VIP and face values, and a server timestamp. Read and Write walk
/// the twenty-six fields in one order. Only sex is narrowed, to a byte; playerId and the two
/// timestamps are longs, and everything else is a full int.
/// </summary>
public class Player : ConsoleApplication1.Complex {
    /// <summary>
    /// These values are named for itemLockState; 0, the default of an unset int, is the OFF state.
    /// </summary>
    public const int ITEM_LOCK_STATE_OFF = 0;                    
    public const int ITEM_LOCK_STATE_ON = 1;                    
    /// <summary>
    /// Neither Read nor Write checks level against MAX_LEVEL; level is taken from the stream as it
    /// is.
    /// </summary>
    public const int MAX_LEVEL = 100;                    
    /// <summary>
    /// The SEX codes 0 and 1 fit in the one byte that Read and Write use for sex.
    /// </summary>
    public const int SEX_WOMAN = 0;                    
    public const int SEX_MAN = 1;                    
    public long playerId;                    
    public string name;                    
    public int sex;                    
    public int energy;                    
    public int engeryRecover;                    
    public long lastEnergyRecoverTime;                    
    public int head;                    
    public int exp;                    
    public int level;                    
    public int diamond;                    
    public int bindDiamond;                    
    public int gold;                    
    public int score;                    
    public int apple;                    
    public int friendshipMedal;                    
    public int pvpMatchToken;                    
    public int itemLockState;                    
    public int vipLevel;                    
    public int face;                    
    public int faceLevel;                    
    public int levelFace;                    
    public int levelMaxFace;                    
    public int friendCountMax;                    
    public int sumCharge;                    
    public int levelMaxExp;                    
    public long serverTime;                    

    public Player():base(){

    }

    public override void Read(ReceiveMsg rm) {
        playerId = rm.ReceiveLong();
        name = rm.ReceiveString();
        // sex is the only field read as a byte, so its Write side must cast to byte to keep the
        // layout.
        sex = rm.ReceiveByte();
        energy = rm.ReceiveInt();
        engeryRecover = rm.ReceiveInt();
        lastEnergyRecoverTime = rm.ReceiveLong();
        head = rm.ReceiveInt();
        exp = rm.ReceiveInt();
        level = rm.ReceiveInt();
        diamond = rm.ReceiveInt();
        bindDiamond = rm.ReceiveInt();
        gold = rm.ReceiveInt();
        score = rm.ReceiveInt();
        apple = rm.ReceiveInt();
        friendshipMedal = rm.ReceiveInt();
        pvpMatchToken = rm.ReceiveInt();
        itemLockState = rm.ReceiveInt();
        vipLevel = rm.ReceiveInt();
        face = rm.ReceiveInt();
        faceLevel = rm.ReceiveInt();
        levelFace = rm.ReceiveInt();
        levelMaxFace = rm.ReceiveInt();
        friendCountMax = rm.ReceiveInt();
        sumCharge = rm.ReceiveInt();
        levelMaxExp = rm.ReceiveInt();
        // serverTime closes the record, so any new field must be added at the same place in both
        // Read and Write.
        serverTime = rm.ReceiveLong();
    }
					
	public override void Write (Message msg) {
		msg.Send(playerId);
		msg.Send(name);
		msg.Send((byte)sex);
		msg.Send(energy);
		msg.Send(engeryRecover);
		msg.Send(lastEnergyRecoverTime);
		msg.Send(head);
		msg.Send(exp);
		msg.Send(level);
		msg.Send(diamond);
		msg.Send(bindDiamond);
		msg.Send(gold);
		msg.Send(score);
		msg.Send(apple);
		msg.Send(friendshipMedal);
		msg.Send(pvpMatchToken);
		msg.Send(itemLockState);
		msg.Send(vipLevel);
		msg.Send(face);
		msg.Send(faceLevel);
		msg.Send(levelFace);
		msg.Send(levelMaxFace);
		msg.Send(friendCountMax);
		msg.Send(sumCharge);
		msg.Send(levelMaxExp);
		msg.Send(serverTime);
    }
}
