/*
 * Subscribes to the "Rendanix.Dictionary.Enum:ToDictionary" topic. The message has no body, and
 * the handler asks IEnumService to turn enums into dictionary entries through the base class's
 * ExecuteAsync.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rendanix.Dictionary.Request;
using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;

namespace Rendanix.Dictionary.Service
{
    /// <summary>
    /// 系统字典值 - 订阅服务
    /// </summary>
    [DisplayName("系统字典值订阅服务类")]
    public class EnumSubscriberService : Rendanix.Service.BaseCapSubscribe<IEnumService>, IEnumSubscriberService
    {
        /// <summary>
        /// The scope factory goes straight to the base class. No other state is kept here.
        /// </summary>
        public EnumSubscriberService(IServiceScopeFactory scopeFactory)
        : base(scopeFactory)
        {
        }

        #region enum

        /// <summary>
        /// 将枚举转字典
        /// </summary>
        [Description("将枚举转字典")]
        [CapSubscribe("Rendanix.Dictionary.Enum:ToDictionary")]
        public virtual Task ToDictionaryAsync(CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.ToDictionaryAsync(cancellationToken));

        #endregion
    }
}
