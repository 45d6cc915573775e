/*
 * Builds a service container with EF Core on a SQLite file and Identity core stores over
 * ExampleDbContext, then recreates the database. It writes a role and a user through RoleManager
 * and UserManager in one scope, attaching a role link, a claim, an external login, a token and a
 * lockout end. A second scope then reads them back by name and prints them, so the output shows
 * what reached the database.
 */
using System.Security.Claims;
using Evrerel;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

var services = new ServiceCollection();
services.AddDbContext<ExampleDbContext>(options => options.UseSqlite("Data Source=example.db"));
services.AddIdentityCore<SystemUser>().AddRoles<SystemRole>().AddEntityFrameworkStores<ExampleDbContext>();
using var provider = services.BuildServiceProvider();
using var scope = provider.CreateScope();

var db = scope.ServiceProvider.GetRequiredService<ExampleDbContext>();
// Deleting first means each run starts from an empty schema, so the fixed role and user names
// below are not already taken.
db.Database.EnsureDeleted();
db.Database.EnsureCreated();

var roleManager = scope.ServiceProvider.GetRequiredService<RoleManager<SystemRole>>();
var userManager = scope.ServiceProvider.GetRequiredService<UserManager<SystemUser>>();

var role = new SystemRole("Admin") { Description = "系统管理员" };
await roleManager.CreateAsync(role);

var user = new SystemUser
{
    UserName = "zhangsan",
    FirstName = "三",
    LastName = "张",
    DisplayName = "张三",
    DepartmentId = "IT",
    CreateUser = "admin",
    CreateTime = DateTimeOffset.Now,
};
await userManager.CreateAsync(user);
// AddToRoleAsync finds the role by its name, so the role must be created before this call; the !
// only silences nullability.
await userManager.AddToRoleAsync(user, role.Name!);
await userManager.AddClaimAsync(user, new Claim("department", "IT"));
await userManager.AddLoginAsync(user, new UserLoginInfo("AD", "CORP\\zhangsan", "Active Directory"));
await userManager.SetAuthenticationTokenAsync(user, "AD", "refresh", "token-value");
// Whether IsLockedOut prints true also depends on LockoutEnabled, as the tests show, not on this
// end time alone.
await userManager.SetLockoutEndDateAsync(user, DateTimeOffset.Now.AddMinutes(5));

// A new scope gives a new DbContext with nothing tracked, so the reads below come from the
// database.
using var readScope = provider.CreateScope();
var readRoles = readScope.ServiceProvider.GetRequiredService<RoleManager<SystemRole>>();
var readUsers = readScope.ServiceProvider.GetRequiredService<UserManager<SystemUser>>();
// The ! assumes the writes above produced these rows; the IdentityResult values returned there are
// not inspected.
var storedRole = (await readRoles.FindByNameAsync("Admin"))!;
var storedUser = (await readUsers.FindByNameAsync("zhangsan"))!;
Console.WriteLine($"Role: {storedRole.Id} {storedRole.Name} ({storedRole.Description})");
Console.WriteLine($"User: {storedUser.UserName} {storedUser.LastName}{storedUser.FirstName} ({storedUser.DisplayName})");
Console.WriteLine($"Roles: {string.Join(", ", await readUsers.GetRolesAsync(storedUser))}");
Console.WriteLine($"Claims: {string.Join(", ", (await readUsers.GetClaimsAsync(storedUser)).Select(c => $"{c.Type}={c.Value}"))}");
Console.WriteLine($"IsLockedOut: {storedUser.IsLockedOut}");
