/// <summary>
/// Display row for one ranking entry, built by RankListView and drawn by RankItem.
/// </summary>
public class RankListItem
{
	public long uId;

	public int rank;

	public string headIcon;

	public string[] paramList;

	public string faceStr;

	public int rebirth;
}
