/*
 * Mirrors enums into the dictionary tables. Each enum becomes a category whose code is its type
 * name in lower case, and each member becomes an item under that category with its numeric value
 * stored as text. Categories and items are looked up before insert, so repeated runs add only what
 * is missing and leave existing rows unchanged.
 */
using Rendanix.Dictionary.DataEntity;
using Rendanix.Model;
using System.ComponentModel;
using System.Reflection;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 枚举服务类: Rendanix.Model 中的每个枚举转为一个字典类别，其成员转为字典值
/// </summary>
[DisplayName("枚举服务类")]
public class EnumService : IEnumService
{
    private readonly ISqlSugarRepository<DictionaryCategory> _repositoryCategory;
    private readonly ISqlSugarRepository<DictionaryItem> _repository;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="repositoryCategory"></param>
    /// <param name="repository"></param>
    public EnumService(ISqlSugarRepository<DictionaryCategory> repositoryCategory, ISqlSugarRepository<DictionaryItem> repository)
    {
        _repositoryCategory = repositoryCategory;
        _repository = repository;
    }

    /// <summary>
    /// 将枚举转字典(已存在的类别与字典值不重复添加)
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public virtual async Task ToDictionaryAsync(CancellationToken cancellationToken = default)
    {
        // Only enums in BaseStatus's assembly and in exactly its namespace are taken, so enums in
        // sub-namespaces are skipped.
        var enums = typeof(BaseStatus).Assembly.GetTypes().Where(x => x.IsEnum && x.Namespace == typeof(BaseStatus).Namespace);
        foreach (var type in enums)
        {
            //枚举类型的Code字段默认为Name的小写形式
            var code = type.Name.ToLower();
            // FirstAsync yields null when nothing matches, which is tested next with HasVal. The
            // repository query applies the soft-delete filter, so a deleted category with this
            // code is not found and a new category is created.
            var category = await _repositoryCategory.AsQueryable().FirstAsync(x => x.Code == code, cancellationToken);
            if (!category.HasVal())
            {
                category = new DictionaryCategory { Name = type.Name, Code = code, Remark = type.Name };
                // InsertAsync writes the generated Id onto this same object, and the item loop
                // below uses that Id as CategoryId.
                await _repositoryCategory.InsertAsync(category, cancellationToken);
            }

            // The index i into this array becomes each item's OrderNo.
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            for (var i = 0; i < fields.Length; i++)
            {
                var itemCode = fields[i].Name.ToLower();
                // Items are matched by category and code, so a member that is already stored is
                // skipped without touching its Name, Value or OrderNo.
                if (await _repository.IsAnyAsync(x => x.CategoryId == category.Id && x.Code == itemCode, cancellationToken))
                {
                    continue;
                }

                // Convert.ToInt64 accepts any integral underlying type. For BaseStatus, Enabled
                // and Normal both store "0" and Disable stores "1". Enabled and Normal still
                // become two items because their codes differ.
                await _repository.InsertAsync(new DictionaryItem
                {
                    CategoryId = category.Id,
                    Name = fields[i].Name,
                    Code = itemCode,
                    Value = Convert.ToInt64(fields[i].GetRawConstantValue()).ToString(),
                    OrderNo = i,
                    Remark = fields[i].Name
                }, cancellationToken);
            }
        }
    }
}
