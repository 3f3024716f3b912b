/*
 * Receives the CAP messages for dictionary values and forwards each one to IDictionaryItemService.
 * Every handler subscribes to one topic under "Rendanix.Dictionary.DictionaryItem:" (Set,
 * SetStatus, Sync, Delete, Deletes). It passes the base class's ExecuteAsync a lambda that calls
 * the service method of the same purpose with the message body and the caller's cancellation
 * token. The Deletes topic carries only a category id. Its handler calls the DeleteAsync overload
 * that takes a long rather than a key request. None of the handlers add logic of their own, and
 * the shown code enforces no order between them, so any checks or ordering rules live in the
 * service.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    public class DictionaryItemSubscriberService : Rendanix.Service.BaseCapSubscribe<IDictionaryItemService>, IDictionaryItemSubscriberService
    {
        /// <summary>
        /// The constructor only hands the scope factory to BaseCapSubscribe. This class declares no
        /// fields, so the handlers share nothing beyond what the base class keeps.
        /// </summary>
        public DictionaryItemSubscriberService(IServiceScopeFactory scopeFactory)
        : base(scopeFactory)
        {
        }

        #region DictionaryItem

        /// <summary>
        /// 设置
        /// </summary>
        [Description("设置系统字典值")]
        [Produces(typeof(Rendanix.Dictionary.Request.SetDictionaryItemRequest))]
        [CapSubscribe("Rendanix.Dictionary.DictionaryItem:Set")]
        public virtual Task SetAsync(Rendanix.Dictionary.Request.SetDictionaryItemRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.SetAsync(request, cancellationToken));

        /// <summary>
        /// 设置字典值启/禁用状态
        /// </summary>
        [Description("设置系统字典值启/禁用状态")]
        [Produces(typeof(Rendanix.Dictionary.Request.SetStatusDictionaryItemRequest))]
        [CapSubscribe("Rendanix.Dictionary.DictionaryItem:SetStatus")]
        public virtual Task SetStatusAsync(Rendanix.Dictionary.Request.SetStatusDictionaryItemRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.SetStatusAsync(request, cancellationToken));

        /// <summary>
        /// 同步字典值
        /// </summary>
        [DisplayName("同步系统字典值")]
        [Produces(typeof(Rendanix.Model.Request.SyncRequest<Rendanix.Dictionary.Request.SetDictionaryItemRequest>))]
        [CapSubscribe("Rendanix.Dictionary.DictionaryItem:Sync")]
        public virtual Task SyncAsync(Rendanix.Model.Request.SyncRequest<Rendanix.Dictionary.Request.SetDictionaryItemRequest> request, CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.SyncAsync(request, cancellationToken));

        #region delete

        /// <summary>
        /// 删除
        /// </summary>
        [Description("删除系统字典值")]
        [Produces(typeof(Rendanix.Dictionary.Request.KeyDictionaryItemRequest))]
        [CapSubscribe("Rendanix.Dictionary.DictionaryItem:Delete")]
        public virtual Task DeleteAsync(Rendanix.Dictionary.Request.KeyDictionaryItemRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.DeleteAsync(request, cancellationToken));

        /// <summary>
        /// 删除指定类型下的所有字典值
        /// </summary>
        [Description("删除系统字典值")]
        [Produces(typeof(Int64))]
        [CapSubscribe("Rendanix.Dictionary.DictionaryItem:Deletes")]
        public virtual Task DeletesAsync(long categoryId, CancellationToken cancellationToken = default)
            => ExecuteAsync(service => service.DeleteAsync(categoryId, cancellationToken));

        #endregion

        #endregion
    }
}
