using System.Collections.Generic;

/// <summary>
/// Holds another player's profile, ending with three lists of roles, pets and bool card flags. Read
/// fills the scalar fields first and the lists last, and Write sends them in the same order.
/// OtherPlayerAndFriend appends its own field after these, so this order is also the prefix of that
/// subclass's layout.
/// </summary>
public class OtherPlayer : ConsoleApplication1.Complex {
    public long playerId;                    
    public string name;                    
    public int sex;                    
    public int vipLevel;                    
    public int fighting;                    
    public int level;                    
    public string leagueName;                    
    public int rank;                    
    public int faceTotal;                    
    public int faceLevel;                    
    public int head;                    
    public List<TinyPlayerRole> list;                    
    public List<PlayerPet> petList;                    
    public List<bool> cardList;                    

    public OtherPlayer():base(){

    }

    public override void Read(ReceiveMsg rm) {
        playerId = rm.ReceiveLong();
        name = rm.ReceiveString();
        sex = rm.ReceiveInt();
        vipLevel = rm.ReceiveInt();
        fighting = rm.ReceiveInt();
        level = rm.ReceiveInt();
        leagueName = rm.ReceiveString();
        rank = rm.ReceiveInt();
        faceTotal = rm.ReceiveInt();
        faceLevel = rm.ReceiveInt();
        head = rm.ReceiveInt();
        // Each list is cast through object. The cast is checked at run time and throws if
        // ReceiveList returns a list of another element type.
        list = (System.Collections.Generic.List<TinyPlayerRole>)(object)rm.ReceiveList(typeof(TinyPlayerRole));
        petList = (System.Collections.Generic.List<PlayerPet>)(object)rm.ReceiveList(typeof(PlayerPet));
        cardList = (System.Collections.Generic.List<bool>)(object)rm.ReceiveList(typeof(bool));
    }
					
	/// <summary>
	/// sex and every other int go out at full width here, unlike Player, which sends sex as a byte.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(sex);
		msg.Send(vipLevel);
		msg.Send(fighting);
		msg.Send(level);
		msg.Send(leagueName);
		msg.Send(rank);
		msg.Send(faceTotal);
		msg.Send(faceLevel);
		msg.Send(head);
		msg.Send(list);
		msg.Send(petList);
		msg.Send(cardList);
    }
}
