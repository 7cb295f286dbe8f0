/// <summary>
/// Holds a model id with a name and a description; Read and Write move them in that order.
/// </summary>
public class NpcRoleConfig : ConsoleApplication1.Complex {
    public int modelId;                    
    public string name;                    
    public string description;                    

    public NpcRoleConfig():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // modelId travels here as a full int, while NpcRole sends its modelId as a short.
        modelId = rm.ReceiveInt();
        name = rm.ReceiveString();
        description = rm.ReceiveString();
    }
					
	public override void Write (Message msg) {
		msg.Send(modelId);
		msg.Send(name);
		msg.Send(description);
    }
}
