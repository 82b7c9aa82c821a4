// A small local stand-in for the Numbat management cloud (AppSetting.NumbatServiceUrl), its device
// broker (AppSetting.IotEndpoint: MQTT over TLS on 8883, MQTTnet.Server) and its S3 storage (pictures
// and backups, path-style), written for this project from the local server's calls:
// tablet ordering config (031 OCService), branch config both ways (014 SyncCloudConfigFacade), cloud
// menus (014 MenuSyncDealFacade), the push centre (007 RalvarioNumbatRequestService), devices (018
// IotDeviceRegistrationJob, IotDeviceHeartbeatJob; 027 MqttIotManager; 028 BackupOrchestrator; 014
// OrderExportOrchestrator) and pictures (017 AmazonFileUploader). Everything is kept in memory; what a
// head office does (change a branch's config, publish a menu, set up the push channel, send a device a
// backup command) comes in through the /headoffice routes. Default address http://127.0.0.1:9004
// (--urls to change), broker port 8883 (--Broker:Port), broker host 127.0.0.1 (--Broker:Host).
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using NumbatServer;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

// merchant/branch -> what the cloud holds for it.
var configs = new ConcurrentDictionary<string, BranchConfig>();
var globalConfigs = new ConcurrentDictionary<string, JsonNode>();
var menus = new ConcurrentDictionary<string, List<JsonObject>>();

// The config kinds of the branch (028 ConfigTypeEnum) and the sections of the config each covers.
var configTypes = new Dictionary<string, string[]>
{
    ["ACCESS_MENU"] = new[] { "AccessMenus" },
    ["DISCOUNT_SCHEMA"] = new[] { "DiscountSchemas" },
    ["PAY_METHODS"] = new[] { "PaymentMethods" },
    ["PICTURES"] = new[] { "PictureMetas" },
    ["SHOP_LAYOUT"] = new[] { "TablePages" },
    ["SHOP_LAYOUT_PART"] = new[] { "TableSets" },
    ["USER_GROUP"] = new[] { "UserGroups" },
    ["OTHER"] = new[] { "ChargeScopes", "SpecialDays", "SelfSetting", "SysParameters", "Profile", "DefaultMenuDeals" },
};
// The record lists of a menu (014 CloudMenuContainer).
var menuLists = new[]
{
    "MenuGroupList", "MenuGroupLinkCategoryList", "CategoryList", "MenuGroupTimesList", "CategoryMenuItemList", "MenuItemList",
    "SubMenuLinkHeadList", "SubMenuLinkDetailList", "SubItemGroupList", "InstructionLinkGroupList", "InstructionLinkList",
    "MenuItemRelationList", "CourseList", "ItemGroupList", "PresetNoteGroupList", "PresetNotesList", "IngredientsList",
    "ItemTagList", "MenuItemTagList"
};
long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

// The local config a branch pushes becomes the cloud's copy; every kind counts as changed now, and a
// branch whose config the cloud holds takes its config from the cloud (BranchConfigType 1).
app.MapPost("/api/vs/config/{merchantId}/{branchId}/syncLocalConfig", (string merchantId, string branchId, JsonObject config) =>
{
    var held = configs.GetOrAdd(merchantId + "/" + branchId, _ => new BranchConfig());
    lock (held)
    {
        held.Config = config;
        held.BranchConfigType = 1;
        foreach (var type in configTypes.Keys) held.UpdatedAt[type] = Now();
    }
    return Reply.Ok("Config of " + config.Count + " sections kept.", "");
});

// SyncCloudConfigJob: the branch's config as the cloud holds it, with when each kind last changed.
app.MapPost("/api/vs/config/{merchantId}/{branchId}", (string merchantId, string branchId) =>
{
    if (!configs.TryGetValue(merchantId + "/" + branchId, out var held))
        return Reply.Ok("No config held for this branch.", new JsonObject { ["BranchConfigType"] = 0, ["ConfigLastUpdateTimeMap"] = new JsonObject() });
    lock (held)
    {
        var data = (JsonObject)held.Config.DeepClone();
        data["BranchConfigType"] = held.BranchConfigType;
        data["ConfigLastUpdateTimeMap"] = new JsonObject(held.UpdatedAt.Select(x => KeyValuePair.Create(x.Key, (JsonNode)x.Value)));
        return Reply.Ok(null, data);
    }
});

// Head office: the branch's config as held, and a change to some of its sections (BranchConfigType
// may be set too); the kinds covering a changed section count as changed now.
app.MapGet("/headoffice/{merchantId}/{branchId}/config", (string merchantId, string branchId) =>
    configs.TryGetValue(merchantId + "/" + branchId, out var held) ? Reply.Ok(null, held.Config) : Reply.Fail("No config held for this branch."));
app.MapMethods("/headoffice/{merchantId}/{branchId}/config", new[] { "PATCH" }, (string merchantId, string branchId, JsonObject change) =>
{
    var held = configs.GetOrAdd(merchantId + "/" + branchId, _ => new BranchConfig());
    var changed = new List<string>();
    lock (held)
    {
        foreach (var (section, value) in change)
        {
            if (section == "BranchConfigType") { held.BranchConfigType = (int)value; continue; }
            held.Config[section] = value?.DeepClone();
            foreach (var type in configTypes.Where(t => t.Value.Contains(section)).Select(t => t.Key))
            {
                held.UpdatedAt[type] = Now();
                changed.Add(type);
            }
        }
    }
    return Reply.Ok("Changed: " + string.Join(",", changed.Distinct()), changed.Distinct());
});

// Tablet ordering's global config (/api/oc/globalConfig), as the head office last set it.
app.MapGet("/api/vs/manage-dispose/{merchantId}/client/globalConfig", (string merchantId, string branchId) =>
    globalConfigs.TryGetValue(merchantId + "/" + branchId, out var config) ? Reply.Ok(null, config) : Reply.Fail("No tablet ordering config set for this branch."));
app.MapPut("/headoffice/{merchantId}/{branchId}/globalConfig", (string merchantId, string branchId, JsonObject config) =>
{
    globalConfigs[merchantId + "/" + branchId] = config;
    return Reply.Ok("Tablet ordering config set.", config);
});

// Head office publishes a menu (014 CloudMenuContainer: MenuId, MenuDisplayName, MenuDescription,
// EffectiveTime in Unix ms or as a date, default now, and the record lists; besides, VersionName and
// CanModifyCloudMenu) to a branch; it gets the next version number.
app.MapPost("/headoffice/{merchantId}/{branchId}/menus", (string merchantId, string branchId, JsonObject menu) =>
{
    var published = menus.GetOrAdd(merchantId + "/" + branchId, _ => new List<JsonObject>());
    lock (published)
    {
        var version = (published.Count + 1).ToString();
        menu["Version"] = version;
        menu["VersionName"] ??= "Version " + version;
        menu["MenuId"] ??= 1L;
        var given = menu["EffectiveTime"] as JsonValue;
        menu["EffectiveTime"] = given != null && given.TryGetValue(out long ms) ? ms
            : given != null && given.TryGetValue(out DateTime at) && at.Year > 1 ? new DateTimeOffset(at).ToUnixTimeMilliseconds() : Now();
        // The cloud sends every list of the container, empty where the head office gave none.
        foreach (var list in menuLists) menu[list] ??= new JsonArray();
        menu["TotalSize"] = menu.ToJsonString().Length;
        published.Add(menu);
        return Reply.Ok("Menu version " + version + " published.", version);
    }
});

// CloudMenuUpdateJob: the newest version published to the branch ("-1" while none is: no cloud menu).
app.MapGet("/api/vs/manage-menu/client/{merchantId}/menus/version", (string merchantId, string branchId) =>
{
    var menu = menus.TryGetValue(merchantId + "/" + branchId, out var published) ? published.LastOrDefault() : null;
    if (menu == null) return Reply.Ok("No menu published to this branch.", new { version = "-1" });
    return Reply.Ok(null, new
    {
        menuId = (long)menu["MenuId"],
        version = (string)menu["Version"],
        versionName = (string)menu["VersionName"],
        menuDisplayName = (string)menu["MenuDisplayName"],
        menuDescription = (string)menu["MenuDescription"],
        effectiveTime = (long)menu["EffectiveTime"],
        canModifyCloudMenu = (bool?)menu["CanModifyCloudMenu"] ?? false
    });
});

// The menu of one version, whole.
app.MapGet("/api/vs/manage-menu/client/{merchantId}/menus", (string merchantId, string branchId, string version) =>
{
    var menu = menus.TryGetValue(merchantId + "/" + branchId, out var published) ? published.FirstOrDefault(m => (string)m["Version"] == version) : null;
    return menu == null ? Reply.Fail("No menu version " + version + " for this branch.") : Reply.Ok(null, menu);
});

PushCenter.Map(app);
var broker = await Devices.StartBroker(app.Configuration);
Devices.Map(app, broker);
Storage.Map(app);

app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:9004");
