/*
 * Identity role entity keyed by a string that adds an optional description of up to 100
 * characters. Both constructors assign a fresh identifier at creation.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;

namespace Evrerel
{
    /// <summary>
    /// 系统角色
    /// </summary>
    [Comment("系统角色")]
    public class SystemRole : IdentityRole<string>
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemRole() : base()
        {
            // Version 7 GUIDs start with a millisecond timestamp, so later ids sort roughly after
            // earlier ones; the text form is uppercased.
            this.Id= Guid.CreateVersion7().ToString().ToUpper();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="roleName"></param>
        public SystemRole(string roleName) : base(roleName)
        {
            // Overwrites any Id the base constructor set, the same way the parameterless
            // constructor does.
            this.Id = Guid.CreateVersion7().ToString().ToUpper();
        }


        /// <summary>
        /// 描述
        /// </summary>
        [StringLength(100)]
        [Comment("描述")]
        public string? Description { get; set; } = null;
      }
}
