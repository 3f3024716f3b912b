// 替身: 代替 Furion(NuGet 未提供)。动态 API 控制器: 实现 IDynamicApiController 的公开类即控制器，
// 路由为 api/{Module}/{去掉 Service 的类名}/{动作}，均为小写短横线形式。
using Furion.FriendlyException;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Furion.DynamicApiController;

/// <summary>
/// 动态 API 控制器标记
/// </summary>
public interface IDynamicApiController
{
}

/// <summary>
/// 接口描述: 类上的 Module 为路由模块，方法上的 Name 为动作名
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class ApiDescriptionSettingsAttribute : Attribute
{
    public ApiDescriptionSettingsAttribute(params string[] groups)
    {
        Groups = groups;
    }

    public string[] Groups { get; }

    public string Name { get; set; }

    public string Module { get; set; }

    public int Order { get; set; }
}

/// <summary>
/// 注册动态 API 控制器
/// </summary>
public static class DynamicApiControllerExtensions
{
    private static readonly string[] Verbs = { "Get", "Post", "Put", "Delete", "Patch" };

    public static IMvcBuilder AddDynamicApiControllers(this IMvcBuilder builder)
    {
        builder.ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(new DynamicApiControllerFeatureProvider()));
        builder.Services.Configure<MvcOptions>(options =>
        {
            options.Conventions.Add(new DynamicApiControllerConvention());
            options.Filters.Add<FriendlyExceptionFilter>();
        });
        return builder;
    }

    internal static string Kebab(string name) => Regex.Replace(name, "(?<!^)([A-Z])", "-$1").ToLowerInvariant();

    internal static string ActionName(MethodInfo method)
    {
        var name = method.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Name;
        if (name != null)
        {
            return name;
        }
        name = method.Name.EndsWith("Async") ? method.Name[..^5] : method.Name;
        var verb = Verbs.FirstOrDefault(v => name.StartsWith(v) && name.Length > v.Length);
        return verb == null ? name : name[verb.Length..];
    }
}

internal class DynamicApiControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
        => typeInfo.IsPublic && typeInfo.IsClass && !typeInfo.IsAbstract && typeof(IDynamicApiController).IsAssignableFrom(typeInfo);
}

internal class DynamicApiControllerConvention : IApplicationModelConvention
{
    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers.Where(c => typeof(IDynamicApiController).IsAssignableFrom(c.ControllerType)))
        {
            var module = controller.ControllerType.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Module;
            var name = controller.ControllerType.Name;
            var prefix = $"api/{module}/{DynamicApiControllerExtensions.Kebab(name.EndsWith("Service") ? name[..^7] : name)}";
            foreach (var action in controller.Actions)
            {
                // The verb comes only from an explicit HTTP attribute or a Get prefix, so any
                // other action, DeleteAsync included, is routed as POST; Furion's own convention
                // also maps name prefixes such as Delete, Put, Update and Patch to their verbs.
                var verb = action.ActionMethod.GetCustomAttribute<HttpMethodAttribute>()?.HttpMethods.First()
                    ?? (action.ActionMethod.Name.StartsWith("Get") ? "GET" : "POST");
                var selector = new SelectorModel
                {
                    AttributeRouteModel = new AttributeRouteModel(new RouteAttribute($"{prefix}/{DynamicApiControllerExtensions.Kebab(DynamicApiControllerExtensions.ActionName(action.ActionMethod))}"))
                };
                selector.ActionConstraints.Add(new HttpMethodActionConstraint(new[] { verb }));
                selector.EndpointMetadata.Add(new HttpMethodMetadata(new[] { verb }));
                action.Selectors.Clear();
                action.Selectors.Add(selector);

                if (verb == "POST")
                {
                    foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null && p.ParameterType.IsClass && p.ParameterType != typeof(string)))
                    {
                        parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
                    }
                }
            }
        }
    }
}
