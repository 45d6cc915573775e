using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;


namespace Evrerel
{
    /// <summary>
    /// 系统用户权限声明
    /// </summary>
    [Comment("系统用户权限声明")]
    public class SystemUserClaim : IdentityUserClaim<string> 
    {
      
        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemUserClaim() : base() { }

      
    }
}
