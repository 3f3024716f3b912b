/*
 * Supplies seed rows for the dictionary item table: five enabled items that all belong to the
 * org_type category seeded alongside them, linked through CategoryId.
 */
using Rendanix.DataAccess;
using Rendanix.Dictionary.DataEntity;
using Rendanix.Model;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典数据种子数据
/// </summary>
public class DictionaryItemSeedData : IEntitySeedData<DictionaryItem>
{
    /// <inheritdoc />
    public IEnumerable<DictionaryItem> HasData()
    {
        // Each item repeats its Name as its Value and Remark. OrderNo runs from 100 to 104 in the
        // listed order, the Codes run from 101 to 501 and are all distinct, and the Ids increase
        // by one per row.
        return new[] {
                new DictionaryItem { Id = 1300000000701, CategoryId = 1300000000201, Name = "集团", Value="集团",Code = "101", OrderNo = 100, Remark = "集团", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") },
                new DictionaryItem { Id = 1300000000702, CategoryId = 1300000000201, Name = "公司", Value="公司",Code = "201", OrderNo = 101, Remark = "公司", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") },
                new DictionaryItem { Id = 1300000000703, CategoryId = 1300000000201, Name = "部门", Value="部门",Code = "301", OrderNo = 102, Remark = "部门", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") },
                new DictionaryItem { Id = 1300000000704, CategoryId = 1300000000201, Name = "区域", Value="区域",Code = "401", OrderNo = 103, Remark = "区域", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") },
                new DictionaryItem { Id = 1300000000705, CategoryId = 1300000000201, Name = "组", Value="组",Code = "501", OrderNo = 104, Remark = "组", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") }
        };
    }
}
