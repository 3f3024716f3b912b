namespace System;

/// <summary>
/// 外键特性
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ForeignKeyAttribute : Attribute
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="table">关联表</param>
    /// <param name="column">关联列</param>
    public ForeignKeyAttribute(string table, string column)
    {
        Table = table;
        Column = column;
    }

    /// <summary>
    /// 关联表
    /// </summary>
    public string Table { get; }

    /// <summary>
    /// 关联列
    /// </summary>
    public string Column { get; }
}
