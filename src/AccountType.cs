namespace Evrerel
{
    /// <summary>
    /// 账号类型
    /// </summary>
    public enum AccountType
    {
    }
}
