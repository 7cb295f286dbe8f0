/// <summary>
/// Describes an entry with an id, name, icon string, level and description, which move through the
/// stream in that order.
/// </summary>
public class OpenLevelDefine : ConsoleApplication1.Complex {
    public int id;                    
    public string name;                    
    public string ico;                    
    public int level;                    
    public string description;                    

    public OpenLevelDefine():base(){

    }

    public override void Read(ReceiveMsg rm) {
        id = rm.ReceiveInt();
        name = rm.ReceiveString();
        ico = rm.ReceiveString();
        // level sits between two strings, so any change to its width shifts the point from which
        // description is read.
        level = rm.ReceiveInt();
        description = rm.ReceiveString();
    }
					
	public override void Write (Message msg) {
		msg.Send(id);
		msg.Send(name);
		msg.Send(ico);
		msg.Send(level);
		msg.Send(description);
    }
}
