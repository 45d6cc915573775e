using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;


namespace Evrerel
{
    /// <summary>
    /// 系统用户登录
    /// </summary>
    [Comment("系统用户登录")]
    public class SystemUserLogin : IdentityUserLogin<string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemUserLogin() : base()
        {

        }
      
      

        


    }
}
