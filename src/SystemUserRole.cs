using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;


namespace Evrerel
{
    /// <summary>
    /// 系统用户角色
    /// </summary>
    [Comment("系统用户角色")]
    public class SystemUserRole : IdentityUserRole<string>
    {
     

        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemUserRole() : base()
        {

        }


        
    }
}
