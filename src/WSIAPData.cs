/// <summary>
/// Web-service reply that carries only the code and message fields from WSRootData.
/// </summary>
[System.Serializable]
public class WSIAPData : WSRootData
{
}
