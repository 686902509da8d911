/// <summary>
/// One entry of T_GameManager.PoolList: the name of the pool it fetches from.
/// </summary>
[System.Serializable]
public class T_ReadyPoolInfo
{
    public string srcName;
}
