namespace Evrerel
{
    /// <summary>
    /// 用户实体
    /// </summary>
    public interface IUserEntity
    {
    }
}
