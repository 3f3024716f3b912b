/*
 * Registers the dictionary item service as a dynamic API controller in the "Dictionary" group,
 * module "dict". It holds the dependencies that the operations use. The item repository serves
 * every item read and write. The category repository serves only the list-by-category-code join.
 * The provider resolves the CAP publisher when a sync finishes.
 */
using Rendanix.Dictionary.DataEntity;
using Rendanix.Dictionary.Request;
using Rendanix.Dictionary.Response;
using Rendanix.Model;
using Rendanix.Model.Request;
using Rendanix.Model.Response;
using Rendanix.Service;
using DotNetCore.CAP;
using Furion;
using Furion.DependencyInjection;
using Furion.DynamicApiController;
using Mapster;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;
using System.ComponentModel;
using Yitter.IdGenerator;

namespace Rendanix.Dictionary.Service;

/// <summary>
/// 系统字典值服务类
/// </summary>
[ApiDescriptionSettings("Dictionary", Module = "dict", Order = 420)]
[DisplayName("系统字典值服务类")]
public partial class DictionaryItemService : IDynamicApiController, IDictionaryItemService
{
    #region Properties

    /// <summary>
    /// 服务注入对象
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// 系统字典值仓储
    /// </summary>
    private readonly ISqlSugarRepository<DictionaryItem> _repository;
    /// <summary>
    /// Category repository. It is the left side of the category-to-item join when listing items by
    /// category code.
    /// </summary>
    private readonly ISqlSugarRepository<DictionaryCategory> _repositoryCategory;

    #endregion Properties

    #region Constructors

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    public DictionaryItemService(IServiceProvider provider, ISqlSugarRepository<DictionaryItem> repository, ISqlSugarRepository<DictionaryCategory> repositoryCategory)
    {
        _serviceProvider = provider;
        _repository = repository;
        _repositoryCategory = repositoryCategory;
    }

    #endregion Constructors
}
