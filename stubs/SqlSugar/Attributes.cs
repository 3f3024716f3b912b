// 替身: 代替 SqlSugar(SqlSugarCore，NuGet 未提供)。实体所用的特性。
namespace SqlSugar;

/// <summary>
/// 排序方式
/// </summary>
public enum OrderByType
{
    Asc,
    Desc
}

/// <summary>
/// 导航类型
/// </summary>
public enum NavigateType
{
    OneToOne,
    OneToMany
}

/// <summary>
/// 表名特性(无此特性时表名为类名)
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SugarTable : Attribute
{
    public SugarTable(string tableName, string tableDescription)
    {
        TableName = tableName;
        TableDescription = tableDescription;
    }

    public string TableName { get; }

    public string TableDescription { get; }
}

/// <summary>
/// 索引特性(内存表不建索引)
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SugarIndex : Attribute
{
    /// <summary>
    /// Every argument is dropped, so no index or uniqueness exists here; SqlSugar's CodeFirst
    /// builds the index, unique when isUnique is true.
    /// </summary>
    public SugarIndex(string indexName, string fieldName, OrderByType sortType, bool isUnique)
    {
    }
}

/// <summary>
/// 列特性
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class SugarColumn : Attribute
{
    public bool IsPrimaryKey { get; set; }

    public string ColumnDescription { get; set; }

    public int Length { get; set; }

    public string DefaultValue { get; set; }

    /// <summary>
    /// 更新时忽略(只在插入时写入)
    /// </summary>
    public bool IsOnlyIgnoreUpdate { get; set; }

    public string ColumnDataType { get; set; }
}

/// <summary>
/// 导航属性特性: 不是列，Includes 时按 Name 指定的字段填充
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class Navigate : Attribute
{
    public Navigate(NavigateType navigateType, string name)
    {
        NavigateType = navigateType;
        Name = name;
    }

    public NavigateType NavigateType { get; }

    public string Name { get; }
}
