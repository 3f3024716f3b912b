/*
 * Supplies the seed rows for the dictionary category table: a single enabled category with code
 * org_type, whose Id the item seed rows use as their CategoryId.
 */
using Rendanix.DataAccess;
using Rendanix.Dictionary.DataEntity;
using Rendanix.Model;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典类别种子数据
/// </summary>
public class DictionaryCategorySeedData : IEntitySeedData<DictionaryCategory>
{
    /// <inheritdoc />
    public IEnumerable<DictionaryCategory> HasData()
    {
        return new[] {
                new DictionaryCategory { Id = 1300000000201, Name = "机构类型", Code = "org_type", OrderNo = 201, Remark = "机构类型", Status = BaseStatus.Enabled, CreateTime = DateTime.Parse("2023-02-10 00:00:00") }

        };
    }
}
