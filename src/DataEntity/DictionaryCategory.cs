using Rendanix.DataAccess.Abstractions;
using Rendanix.Model;
using Rendanix.Model.Dictionaries;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Rendanix.Dictionary.DataEntity
{
    /// <summary>
    /// 系统字典类别表
    /// 说明:
    /// 1. 分类、类别的区别：
    ///    分类(Category)：一个完整且级联的分类树(1-n级)，每个类别(item)位于哪一级、上下级没有严格的要求；
    ///    类别(Item)：每个类别(Item)，都必须归属一个分类(Category)；
    /// 2.枚举类型的Code字段默认为Name的小写形式
    /// </summary>
    [Serializable]
    [SugarTable("DictionaryCategory", "系统字典类别表")]
    [SugarIndex("index_{table}_C", nameof(Code), OrderByType.Asc, false)]
    [SugarIndex("index_{table}_N", nameof(Name), OrderByType.Asc, false)]
    [Table("DictionaryCategory")] //用于 EF 的注解，Sugar 忽略此注解
    [SysTableAttribute]
    [DisplayName("系统字典类别数据模型实体类")]
    public class DictionaryCategory : Rendanix.Model.Dictionaries.DictionaryCategory<DictionaryItem, Rendanix.Model.User>, IDataEntity
    {
        #region 数据库映射

/// <summary>
        /// 主键Id
        /// 一般用雪花Id
        /// </summary>
        [Key]
        
        [Required]
        [Display(Name = "主键Id")]
        [DisplayName("主键Id")]
        
		[SugarColumn(IsPrimaryKey = true , ColumnDescription = "主键Id" )]
		public override long Id { get;  set; }
        
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "名称")]
        [DisplayName("名称")]
        [MaxLength(64)]
        [SugarColumn(Length = 64 , DefaultValue = "" , ColumnDescription = "名称" )]
		public override string Name { get;  set; }
        
        /// <summary>
        /// 编码(建议英文名或拼音)
        /// </summary>
        [Display(Name = "编码")]
        [DisplayName("编码")]
        [MaxLength(64)]
        [SugarColumn(Length = 64 , DefaultValue = "" , ColumnDescription = "编码" )]
		public override string Code { get;  set; }
        
        /// <summary>
        /// 排序
        /// </summary>
        [Display(Name = "排序")]
        [DisplayName("排序")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "排序" )]
		public override int OrderNo { get;  set; }
        
        /// <summary>
        /// 备注
        /// </summary>
        [Display(Name = "备注")]
        [DisplayName("备注")]
        [MaxLength(256)]
        [SugarColumn(Length = 256 , DefaultValue = "" , ColumnDescription = "备注" )]
		public override string Remark { get;  set; }

        /// <summary>
        /// 创建者姓名
        /// </summary>
        [Display(Name = "创建者姓名")]
        [DisplayName("创建者姓名")]
        [MaxLength(64)]
        [SugarColumn(Length = 64 , DefaultValue = "" , ColumnDescription = "创建者姓名" , IsOnlyIgnoreUpdate=true)]
        public override string CreateUserName { get;  set; }
        
        /// <summary>
        /// 创建者Id
        /// </summary>
        [Display(Name = "创建者Id")]
        [DisplayName("创建者Id")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "创建者Id" , IsOnlyIgnoreUpdate=true)]
		public override long CreateBy { get;  set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [Display(Name = "创建者")]
        [DisplayName("创建者")]
		[Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
		[Navigate(NavigateType.OneToOne, nameof(CreateBy))]
		public override Rendanix.Model.User CreateUser { get;  set; }
        /// <summary>
        /// 修改者姓名
        /// </summary>
        [Display(Name = "修改者姓名")]
        [DisplayName("修改者姓名")]
        [MaxLength(64)]
        [SugarColumn(Length = 64 , DefaultValue = "" , ColumnDescription = "修改者姓名" )]
        public override string ModifyUserName { get;  set; }
        
        /// <summary>
        /// 修改者Id
        /// </summary>
        [Display(Name = "修改者Id")]
        [DisplayName("修改者Id")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "修改者Id" )]
		public override long ModifyBy { get;  set; }

        /// <summary>
        /// 修改者
        /// </summary>
        [Display(Name = "修改者")]
        [DisplayName("修改者")]
		[Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
		[Navigate(NavigateType.OneToOne, nameof(ModifyBy))]
		public override Rendanix.Model.User ModifyUser { get;  set; }
        
        /// <summary>
        /// 是否已删除
        /// </summary>
        [Display(Name = "是否已删除")]
        [DisplayName("是否已删除")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "是否已删除" )]
		public override bool IsDeleted { get;  set; }
        
                /// <summary>
        /// 字典值集合
        /// </summary>
        [Display(Name = "字典值集合")]
        [DisplayName("字典值集合")]
		[Navigate(NavigateType.OneToMany, nameof(DictionaryItem.CategoryId))]
		public override IEnumerable<DictionaryItem> Children { get;  set; }

         /// <summary>
        /// 状态
        /// </summary>
        [Display(Name = "状态")]
        [DisplayName("状态")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "状态" )]
		public override BaseStatus Status { get;  set; } = BaseStatus.Enabled;

		/// <summary>
        /// 创建时间
        /// </summary>
        [Display(Name = "创建时间")]
        [DisplayName("创建时间")]
        
		[SugarColumn(IsOnlyIgnoreUpdate=true , ColumnDescription = "创建时间" )]
		public override DateTime? CreateTime { get;  set; } = DateTime.Now;

		/// <summary>
        /// 修改时间
        /// </summary>
        [Display(Name = "修改时间")]
        [DisplayName("修改时间")]
        
		[SugarColumn( ColumnDescription = "修改时间" )]
		public override DateTime? ModifyTime { get;  set; } = DateTime.Now;
		#endregion
	}
}
