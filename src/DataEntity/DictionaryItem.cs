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
    /// 系统字典值表
    /// 1. 平台内置字典，Name(名称)、Code(编码)、Value(字典值)与Remark(备注)可编辑，系统内置用户不允许编辑；
    /// 2. 英文Name保存字典英文名称，不能为空。Code保存字典编码(建议采用英文名小写或拼音)，建议编码取值在1-99；
    /// 3. 预留1-99间的字典值，英文 name 从 System、UserTypeEnum 开始，到 Data 结束;
    /// 4. 中文name(显示给用户)从：系统、用户类型 开始，以 数据 结束
    /// </summary>
    [Serializable]
    [SugarTable("DictionaryItem", "系统字典值表")]
    [SugarIndex("index_{table}_C", nameof(Code), OrderByType.Asc , false)]
    [Table("DictionaryItem")] //用于 EF 的注解，Sugar 忽略此注解
    [SysTableAttribute]
	[DisplayName("系统字典值数据模型实体类")]
	public class DictionaryItem : Rendanix.Model.Dictionaries.DictionaryItem<DictionaryCategory, Rendanix.Model.User>, IDataEntity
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
        /// 字典类别 Id
        /// 关联 DictionaryCategory.Id
        /// </summary>
        [Display(Name = "字典类别 Id")]
        [DisplayName("字典类别 Id")]
        
		[SugarColumn(DefaultValue = "0" , ColumnDescription = "字典类别 Id" )]
		[System.ForeignKey(nameof(DictionaryCategory), nameof(DictionaryCategory.Id))]
		public override long CategoryId { get;  set; }
        
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "名称")]
        [DisplayName("名称")]
        [MaxLength(256)]
        [SugarColumn(Length = 256 , DefaultValue = "" , ColumnDescription = "名称" )]
		public override string Name { get;  set; }
        
        /// <summary>
        /// 值
        /// </summary>
        [Display(Name = "值")]
        [DisplayName("值")]
        [MaxLength(128)]
        [SugarColumn(Length = 128 , DefaultValue = "" , ColumnDescription = "值" )]
		public override string Value { get;  set; }
        
        /// <summary>
        /// 编码
        /// </summary>
        [Display(Name = "编码")]
        [DisplayName("编码")]
        [MaxLength(64)]
        [SugarColumn(Length = 64 , DefaultValue = "" , ColumnDescription = "编码" )]
		public override string Code { get;  set; }
        
        /// <summary>
        /// 显示样式-标签颜色
        /// </summary>
        [Display(Name = "显示样式-标签颜色")]
        [DisplayName("显示样式-标签颜色")]
        [MaxLength(16)]
        [SugarColumn(Length = 16 , DefaultValue = "" , ColumnDescription = "显示样式-标签颜色" )]
		public override string TagType { get;  set; }
        
        /// <summary>
        /// 显示样式-Style
        /// </summary>
        [Display(Name = "显示样式-Style")]
        [DisplayName("显示样式-Style")]
        [MaxLength(512)]
        [SugarColumn(Length = 512 , DefaultValue = "" , ColumnDescription = "显示样式-Style" )]
		public override string StyleSetting { get;  set; }
        
        /// <summary>
        /// 显示样式-Class
        /// </summary>
        [Display(Name = "显示样式-Class")]
        [DisplayName("显示样式-Class")]
        [MaxLength(512)]
        [SugarColumn(Length = 512 , DefaultValue = "" , ColumnDescription = "显示样式-Class" )]
		public override string ClassSetting { get;  set; }
        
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
        [MaxLength(2048)]
        [SugarColumn(Length = 2048 , DefaultValue = "" , ColumnDescription = "备注" )]
		public override string Remark { get;  set; }
        
        /// <summary>
        /// 拓展数据
        /// </summary>
        [Display(Name = "拓展数据")]
        [DisplayName("拓展数据")]
        
		[SugarColumn(ColumnDataType = "varcharmax,longtext,text,clob" , DefaultValue = "" , ColumnDescription = "拓展数据(保存业务功能的配置项)" )]
		public override string ExtData { get;  set; }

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
        /// 字典类别 
        /// </summary>
        [Display(Name = "字典类别 ")]
        [DisplayName("字典类别 ")]
		[Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
		[Navigate(NavigateType.OneToOne, nameof(CategoryId))]
		public override DictionaryCategory Category { get;  set; }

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
