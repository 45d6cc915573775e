/*
 * Tests the Identity entity types through UserManager and RoleManager on an in-memory SQLite
 * database. Each test gets a new instance, whose constructor opens one connection and builds the
 * schema on it, and Dispose closes both, so every test starts from empty tables. An in-memory
 * SQLite database lives only while its connection is open, so the connection is held for the
 * instance's lifetime and shared by every DbContext. Get resolves each service from a new scope,
 * so a read after a write goes through a fresh DbContext rather than instances already tracked.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Evrerel
{
    /// <summary>
    /// 通过 UserManager、RoleManager 与 SQLite 内存数据库测试实体类型的保存
    /// </summary>
    public class IdentityStoreTests : IDisposable
    {
        /// <summary>
        /// Owned by this class and opened in the constructor; closing it earlier would discard the
        /// database.
        /// </summary>
        private readonly SqliteConnection connection = new("Data Source=:memory:");
        private readonly ServiceProvider provider;

        /// <summary>
        /// 构造函数：打开内存数据库并建表
        /// </summary>
        public IdentityStoreTests()
        {
            connection.Open();
            var services = new ServiceCollection();
            // Passing the open connection rather than a connection string makes every context
            // reuse it; with a string each context would open its own empty in-memory database.
            services.AddDbContext<ExampleDbContext>(options => options.UseSqlite(connection));
            services.AddIdentityCore<SystemUser>().AddRoles<SystemRole>().AddEntityFrameworkStores<ExampleDbContext>();
            provider = services.BuildServiceProvider();
            // The schema is created on the shared connection after the provider exists, once per
            // test instance.
            Get<ExampleDbContext>().Database.EnsureCreated();
        }

        /// <summary>
        /// 从新的作用域取服务，读取来自数据库
        /// </summary>
        private T Get<T>() where T : notnull => provider.CreateScope().ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            provider.Dispose();
            connection.Dispose();
        }

        /// <summary>
        /// 角色：无描述与有描述都能保存，编号为大写的第 7 版 GUID 且按创建先后排序
        /// </summary>
        [Fact]
        public async Task RolesAreStoredWithOrderedIds()
        {
            var roles = Get<RoleManager<SystemRole>>();
            var first = new SystemRole("Admin");
            Assert.True((await roles.CreateAsync(first)).Succeeded);
            // Version 7 GUIDs begin with a millisecond timestamp, so the delay gives the second
            // role a later timestamp than the first.
            await Task.Delay(5);
            var second = new SystemRole { Name = "Editor", Description = "编辑" };
            Assert.True((await roles.CreateAsync(second)).Succeeded);

            var read = Get<RoleManager<SystemRole>>();
            // The first role is built with only a name, so its Description must read back as null.
            Assert.Null((await read.FindByIdAsync(first.Id))!.Description);
            Assert.Equal("编辑", (await read.FindByIdAsync(second.Id))!.Description);
            foreach (var id in new[] { first.Id, second.Id })
            {
                // An id equal to its invariant uppercase form contains no lowercase hex letters.
                Assert.Equal(id.ToUpperInvariant(), id);
                Assert.Equal(7, Guid.Parse(id).Version);
            }
            // In the standard GUID text the timestamp comes first, and uppercase hex digits sort
            // ordinally in numeric order, so an earlier role gives a smaller string.
            Assert.True(string.CompareOrdinal(first.Id, second.Id) < 0);
        }

        /// <summary>
        /// 用户：资料与审核字段保存后读回不变
        /// </summary>
        [Fact]
        public async Task UserProfileAndAuditFieldsAreStored()
        {
            // A fixed instant with a zero offset lets the round trip be checked by plain equality.
            var created = new DateTimeOffset(2026, 12, 1, 8, 30, 0, TimeSpan.Zero);
            // AccountType declares no members, so the value is set by casting an integer.
            var user = new SystemUser
            {
                UserName = "zhangsan", FirstName = "三", LastName = "张", DisplayName = "张三", DepartmentId = "IT",
                AccountType = (AccountType)2, ManageLevel = 3, ADAccount = "zhangsan", CreateUser = "admin", CreateTime = created,
            };
            Assert.True((await Get<UserManager<SystemUser>>().CreateAsync(user)).Succeeded);

            var read = (await Get<UserManager<SystemUser>>().FindByNameAsync("zhangsan"))!;
            // Comparing tuples checks every field in one assertion and shows the whole tuple on a
            // mismatch.
            Assert.Equal(("三", "张", "张三", "IT", (AccountType)2, 3), (read.FirstName, read.LastName, read.DisplayName, read.DepartmentId, read.AccountType, read.ManageLevel));
            Assert.Equal(("zhangsan", "admin", created), (read.ADAccount, read.CreateUser, read.CreateTime));
        }

        /// <summary>
        /// 锁定：仅在启用锁定且结束时间在将来时为真
        /// </summary>
        [Fact]
        public void IsLockedOutFollowsLockoutFields()
        {
            // Only an enabled lockout with a future end counts as locked; a past end, a null end
            // or a disabled lockout each give false.
            var future = DateTimeOffset.Now.AddMinutes(5);
            Assert.True(new SystemUser { LockoutEnabled = true, LockoutEnd = future }.IsLockedOut);
            Assert.False(new SystemUser { LockoutEnabled = true, LockoutEnd = DateTimeOffset.Now.AddMinutes(-5) }.IsLockedOut);
            Assert.False(new SystemUser { LockoutEnabled = true, LockoutEnd = null }.IsLockedOut);
            Assert.False(new SystemUser { LockoutEnabled = false, LockoutEnd = future }.IsLockedOut);
        }

        /// <summary>
        /// 声明、登录、Token 与角色关联：经管理器读回，且各存于库中对应类型的表
        /// </summary>
        [Fact]
        public async Task ClaimsLoginsTokensAndRoleLinksAreStored()
        {
            var roles = Get<RoleManager<SystemRole>>();
            var role = new SystemRole("Admin");
            await roles.CreateAsync(role);
            await roles.AddClaimAsync(role, new Claim("permission", "all"));
            var users = Get<UserManager<SystemUser>>();
            var user = new SystemUser { UserName = "zhangsan", FirstName = "三", LastName = "张" };
            await users.CreateAsync(user);
            await users.AddToRoleAsync(user, "Admin");
            await users.AddClaimAsync(user, new Claim("department", "IT"));
            await users.AddLoginAsync(user, new UserLoginInfo("AD", "CORP\\zhangsan", "AD"));
            await users.SetAuthenticationTokenAsync(user, "AD", "refresh", "token");

            var read = Get<UserManager<SystemUser>>();
            // Finding the user by provider and key proves the login row round-trips and points at
            // the right user.
            var stored = (await read.FindByLoginAsync("AD", "CORP\\zhangsan"))!;
            Assert.Equal(user.Id, stored.Id);
            Assert.Equal(["Admin"], await read.GetRolesAsync(stored));
            var claim = Assert.Single(await read.GetClaimsAsync(stored));
            Assert.Equal(("department", "IT"), (claim.Type, claim.Value));
            Assert.Equal("token", await read.GetAuthenticationTokenAsync(stored, "AD", "refresh"));
            Assert.Equal("all", Assert.Single(await Get<RoleManager<SystemRole>>().GetClaimsAsync(role)).Value);

            // Querying each set directly confirms that every record lands in the table of its
            // custom type, exactly one row each.
            var db = Get<ExampleDbContext>();
            Assert.Equal(role.Id, Assert.Single(db.Set<SystemUserRole>()).RoleId);
            Assert.Equal("IT", Assert.Single(db.Set<SystemUserClaim>()).ClaimValue);
            Assert.Equal("AD", Assert.Single(db.Set<SystemUserLogin>()).LoginProvider);
            Assert.Equal("token", Assert.Single(db.Set<SystemUserToken>()).Value);
            Assert.Equal("all", Assert.Single(db.Set<SystemRoleClaim>()).ClaimValue);
        }

        /// <summary>
        /// 结构：建表语句带有实体的注释，描述列可为空，用户名有索引
        /// </summary>
        [Fact]
        public void SchemaCarriesCommentsAndIndex()
        {
            var db = Get<ExampleDbContext>();
            // SqlQuery of a scalar type reads a column named Value, hence the alias; the
            // interpolated name is sent as a parameter.
            string Sql(string name) => db.Database.SqlQuery<string>($"SELECT sql AS Value FROM sqlite_master WHERE name = {name}").Single();
            // SQLite keeps the text of each CREATE statement, and the entity comments appear in it
            // as lines starting with --.
            Assert.Contains("-- 用户", Sql("AspNetUsers"));
            // Line endings are normalized so the \n in the expected text matches on any platform.
            Assert.Contains("-- 描述\n    \"Description\" TEXT NULL", Sql("AspNetRoles").ReplaceLineEndings("\n"));
            // The index name follows the IX_table_column pattern, and its statement must mention
            // the UserName column.
            Assert.Contains("\"UserName\"", Sql("IX_AspNetUsers_UserName"));
        }
    }
}
