/// <summary>
/// Moves four int progress values (chapter, section, win streak and PvP rank) through the stream,
/// each at full int width and in the same order on Read and Write.
/// </summary>
public class MyInfo : ConsoleApplication1.Complex {
    public int maxChapter;                    
    public int maxSection;                    
    public int maxConWin;                    
    public int pvpRank;                    

    public MyInfo():base(){

    }

    public override void Read(ReceiveMsg rm) {
        maxChapter = rm.ReceiveInt();
        maxSection = rm.ReceiveInt();
        maxConWin = rm.ReceiveInt();
        pvpRank = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(maxChapter);
		msg.Send(maxSection);
		msg.Send(maxConWin);
		msg.Send(pvpRank);
    }
}
