using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Evrerel
{
    /// <summary>
    /// 示例数据库上下文：用库中的实体类型保存 Identity 数据
    /// </summary>
    public class ExampleDbContext : IdentityDbContext<SystemUser, SystemRole, string, SystemUserClaim, SystemUserRole, SystemUserLogin, SystemRoleClaim, SystemUserToken>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="options"></param>
        public ExampleDbContext(DbContextOptions<ExampleDbContext> options) : base(options) { }
    }
}
