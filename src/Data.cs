/// <summary>
/// State kept across scene loads.
/// </summary>
public class Data
{
	public static readonly Data instance = new Data();
	public string stageId;
	public bool isSoundOn = true;
}
