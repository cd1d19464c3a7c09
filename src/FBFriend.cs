/// <summary>
/// Plain holder for a friend's user name and FBId, with no logic.
/// </summary>
public class FBFriend
{
    public FBFriend()
    {
        
    }

	public string UserName { get; set;}
	public string FBId { get; set; }
}
