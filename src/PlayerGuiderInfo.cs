/// <summary>
/// Holds one guide position as big, small and tiny step numbers. It is built either from a
/// configured GuiderInfo entry or from a saved PlayerGuide. PlayerGuiderInstance keeps one of these
/// as its current position and replaces or resets it as the guide advances.
/// </summary>
public class PlayerGuiderInfo {

	private int currentBig;
	private int currentSmall;
	private int tiny;
	public PlayerGuide playerGuide;

	public static PlayerGuiderInfo From (GuiderInfo gi)
	{
		PlayerGuiderInfo pg = new PlayerGuiderInfo ();
		pg.SetStep (gi.bigid, gi.smallid, gi.tinyId);
		return pg;
	}

	public static PlayerGuiderInfo From (PlayerGuide pg)
	{
		PlayerGuiderInfo guider = new PlayerGuiderInfo ();
		// PlayerGuide supplies no tiny step, so tinyStep stays at its default of 0 here.
		guider.SetStep (pg.bigStep, pg.smallStep);
		return guider;
	}

	public int bigStep {
		get {
			return currentBig;
		}
	}

	public int smallStep {
		get {
			return currentSmall;
		}
	}

	public int tinyStep {
		get {
			return tiny;
		}
	}

	public void ResetStep ()
	{
		SetStep (-1, -1);
	}

	public void SetStep (int big, int small)
	{
		this.currentBig = big;
		this.currentSmall = small;
	}

	public void SetStep (int big, int small, int tiny)
	{
		this.currentBig = big;
		this.currentSmall = small;
		this.tiny = tiny;
	}

	public void ResetSmallStep ()
	{		
		this.currentSmall = 0;
	}
}
