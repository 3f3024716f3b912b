/*
 * Configures and starts the web host. It registers dynamic API controllers and the SqlSugar
 * client, whose seed data is written during registration. It also sets up CAP with PostgreSQL
 * storage and an in-process queue, plus the dictionary, enum and subscriber services.
 */
using DotNetCore.CAP;
using Furion.DynamicApiController;
using Rendanix.Dictionary.Service;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers().AddDynamicApiControllers();
builder.Services.AddSqlSugar();
builder.Services.AddCap(options =>
{
    options.UsePostgreSql(builder.Configuration.GetConnectionString("Cap"));
    options.UseInMemoryMessageQueue();
});

builder.Services.AddTransient<IDictionaryItemService, DictionaryItemService>();
builder.Services.AddTransient<IDictionaryCategoryService, DictionaryCategoryService>();
builder.Services.AddTransient<IEnumService, EnumService>();
builder.Services.AddTransient<IDictionaryItemSubscriberService, DictionaryItemSubscriberService>();
builder.Services.AddTransient<IEnumSubscriberService, EnumSubscriberService>();

var app = builder.Build();
app.MapControllers();
app.Run();
