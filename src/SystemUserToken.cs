using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;


namespace Evrerel
{
    /// <summary>
    /// 系统用户Token
    /// </summary>
    [Comment("系统用户Token")]
    public class SystemUserToken : IdentityUserToken<string>
    {
       
      
        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemUserToken() : base()
        {

        }

      
    }
}
