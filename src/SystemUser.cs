/*
 * Identity user entity that extends the framework's user with name, profile, organisation,
 * directory-account and audit columns. EF Core attributes set the column lengths and database
 * comments, and add an index on UserName. The Display attributes give labels for UI binding.
 * IsLockedOut is the only member with logic: it derives a live lockout state from the inherited
 * LockoutEnabled and LockoutEnd fields instead of storing one. The audit region holds creator and
 * updater ids plus timestamps; nothing in the class fills them in, so whatever saves the user must
 * set them.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Evrerel
{
    /// <summary>
    /// 用户
    /// </summary>
    [Comment("用户")]
    [Index(nameof(UserName))]
    public class SystemUser : IdentityUser, IUserEntity
    {
        /// <summary>
        /// 名
        /// </summary>
        [Display(Name = "名")]
        [StringLength(40)]
        [Comment("名")]
        public string FirstName { get; set; }

        /// <summary>
        /// 姓
        /// </summary>
        [Display(Name = "姓")]
        [StringLength(40)]
        [Comment("姓")]
        public string LastName { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        [Display(Name = "显示名称")]
        [StringLength(200)]
        [Comment("显示名称")]
        public string? DisplayName { get; set; }

        /// <summary>
        /// 全名
        /// </summary>
        [Display(Name = "全名")]
        [StringLength(200)]
        [Comment("全名")]
        public string? FullName { get; set; }

        /// <summary>
        /// 是否已锁定
        /// </summary>
        [Comment("是否已锁定")]
        public bool IsLockedOut
        {
            // Has no setter or backing field, so the value is worked out again on every read and
            // can go from true to false as time passes without the entity changing.
            get
            {
               // Both conditions must hold. LockoutEnd is nullable, and a lifted comparison with
               // null yields false, so a user with no end date is never reported as locked.
               // DateTimeOffset comparison uses the UTC instant, so the stored offset does not
               // matter. Example: LockoutEnabled true and LockoutEnd ten minutes from now gives
               // true; the same end with LockoutEnabled false gives false; an end one second in
               // the past gives false.
               return this.LockoutEnabled && this.LockoutEnd >= DateTimeOffset.Now;
            }
        }

        /// <summary>
        /// 是否有效
        /// </summary>
        [Display(Name = "是否有效")]
        [Comment("是否有效")]
        public bool Enabled { get; set; }

        /// <summary>
        /// 默认语言
        /// </summary>
        [Display(Name = "默认语言")]
        [StringLength(10)]
        [Comment("默认语言")]
        public string? DefaultLanguage { get; set; }

        /// <summary>
        /// 部门标识
        /// </summary>
        [Display(Name = "部门")]
        [StringLength(40)]
        [Comment("部门")]
        public string? DepartmentId { get; set; }

        /// <summary>
        /// 账号类型
        /// </summary>
        [Display(Name = "账号类型")]
        [Comment("账号类型")]
        public AccountType AccountType { get; set; }

        /// <summary>
        /// 用户AD DN
        /// </summary>
        [Display(Name = "用户AD DN")]
        [Comment("用户AD DN")]
        public string? DN { get; set; }

        /// <summary>
        /// 直属上级
        /// </summary>
        [Display(Name = "直属上级")]
        [StringLength(40)]
        [Comment("直属上级")]
        public string? ReportTo { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        [Display(Name = "岗位")]
        [Comment("岗位")]
        public int ManageLevel { get; set; }


        /// <summary>
        /// 岗位
        /// </summary>
        [Display(Name = "岗位")]
        [StringLength(40)]
        [Comment("岗位")]
        public string? Position { get; set; }

        /// <summary>
        /// 所在国家/地区
        /// </summary>
        [Display(Name = "所在国家/地区")]
        [StringLength(40)]
        [Comment("所在国家/地区")]
        public string? Country { get; set; }

        /// <summary>
        /// 办公地点
        /// </summary>
        [Display(Name = "办公地点")]
        [StringLength(200)]
        [Comment("办公地点")]
        public string? Office { get; set; }

        /// <summary>
        /// 抬头
        /// </summary>
        [Display(Name = "抬头")]
        [Comment("Title")]
        [StringLength(200)]
        public string? Title { get; set; }

        /// <summary>
        /// 域账号
        /// </summary>
        [Display(Name = "域账号")]
        [Comment("域账号")]
        [StringLength(40)]
        public string? ADAccount { get; set; }

        /// <summary>
        /// 域OU
        /// </summary>
        [Display(Name = "域OU")]
        [StringLength(100)]
        [Comment("域OU")]
        public string? ADOU { get; set; }

        /// <summary>
        /// 离职代理人
        /// </summary>
        [Display(Name = "离职代理")]
        [Comment("离职代理")]
        [StringLength(40)]
        public string? DelegateUserId { get; set; }


        #region 审核字段
        /// <summary>
        /// 创建用户
        /// </summary>
        [StringLength(40)]
        [Comment("创建用户")]
        public string? CreateUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [Comment("创建时间")]
        public DateTimeOffset CreateTime { get; set; }

        /// <summary>
        /// 最后修改用户
        /// </summary>
        [StringLength(40)]
        [Comment("更新用户")]
        public string? UpdateUser { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        [Comment("更新时间")]
        public DateTimeOffset? UpdateTime { get; set; }
        #endregion

    }

}
