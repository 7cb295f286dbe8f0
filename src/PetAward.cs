/// <summary>
/// Reports a pet result that holds the previous and the newly obtained PlayerPet side by side, with
/// a flag and a money amount.
/// </summary>
public class PetAward : ConsoleApplication1.Complex {
    public int petId;                    
    public PlayerPet old;                    
    public PlayerPet newgot;                    
    public bool isBetter;                    
    public int money;                    

    public PetAward():base(){

    }

    public override void Read(ReceiveMsg rm) {
        petId = rm.ReceiveInt();
        // old and newgot are read back to back with ReceiveObj, so the first object always lands
        // in old. Each cast throws if another type comes back.
        old = (PlayerPet)rm.ReceiveObj(typeof(PlayerPet));
        newgot = (PlayerPet)rm.ReceiveObj(typeof(PlayerPet));
        isBetter = rm.ReceiveBool();
        money = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(petId);
		msg.Send(old);
		msg.Send(newgot);
		msg.Send(isBetter);
		msg.Send(money);
    }
}
