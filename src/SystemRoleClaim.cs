using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Evrerel
{
    /// <summary>
    /// 系统角色权限声明
    /// </summary>
    [Comment("系统角色权限声明")]
    public class SystemRoleClaim : IdentityRoleClaim<string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemRoleClaim() : base() { }

     }
}
