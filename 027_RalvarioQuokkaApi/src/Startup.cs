/*
 * Configures an ASP.NET Core host. ConfigureServices registers MVC with five global filters and
 * Newtonsoft JSON, Razor pages, SignalR, an open CORS policy, cookie authentication, a reverse
 * proxy, Quartz singletons and two Swagger documents. It then binds configuration into the
 * process-wide StaticConfig and QuokkaStaticConfig settings. Configure reads those static settings
 * to pick the hosting environment name and build the middleware pipeline. The pipeline ends in a
 * catch-all proxy and, when enabled, starts Quartz jobs. Configure and proxy depend on the static
 * state that AddQuokkaSettings fills, so ConfigureServices has to run first, as the host does.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Hosting;
using NJsonSchema;
using NSwag.AspNetCore;
using NSwag.Generation;
using ProxyKit;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Bus;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.Api.Extensions;
using Ralvario.Quokka.Api.Filters;
using Ralvario.Quokka.Api.Middleware;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Utils;
using Ralvario.Quokka.Data.Service;
using Ralvario.Quokka.DataAssistant;
using Ralvario.Quokka.Facade.Config;
using Ralvario.Quokka.Facade.Kernel;
using Ralvario.Quokka.SimpleTask.Extensions;
using Ralvario.Quokka.SimpleTask.Filters;
using Ralvario.Quokka.SimpleTask.Models;
using Ralvario.Quokka.SimpleTask.Utility;
using static Ralvario.Quokka.SimpleTask.Extensions.QuartzNETExtension;
using static Ralvario.Quokka.SimpleTask.Extensions.StaticHttpContextExtensions;

namespace Ralvario.Quokka.Api
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Within this class, only AddQuokkaSettings reads it, to bind the BaseSetting and
        /// AppSetting sections.
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// This method gets called by the runtime. Use this method to add services to the container.
        /// </summary>
        /// <param name="services"></param>
        public void ConfigureServices(IServiceCollection services)
        {
            // Null handling, reference-loop handling and the contract resolver come from this
            // object; date-time zone handling is forced to Unspecified whatever these settings
            // carry.
            var jsonSettings = new CustomJsonSerializerSettings();

            //WebApi 过滤器配置
            services.AddControllersWithViews(
                option =>
                {
                    // Global filters apply to every controller action; among filters of the same
                    // kind and scope, the order of addition is the order they run.
                    option.Filters.Add<RequestAuthorizeAttribute>();
                    option.Filters.Add<QuokkaExceptionFilterAttribute>();
                    option.Filters.Add<ValidateReqModelFilter>();
                    option.Filters.Add<TaskAuthorizeFilter>();
                    option.Filters.Add<ResponseTimeActionFilter>();
                }).AddNewtonsoftJson(options =>
                {
                    options.SerializerSettings.DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Unspecified;
                    options.SerializerSettings.NullValueHandling = jsonSettings.NullValueHandling;
                    options.SerializerSettings.ReferenceLoopHandling = jsonSettings.ReferenceLoopHandling;
                    options.SerializerSettings.ContractResolver = jsonSettings.ContractResolver;
                }).SetCompatibilityVersion(Microsoft.AspNetCore.Mvc.CompatibilityVersion.Version_3_0);

            services.AddRazorPages()
                .AddRazorRuntimeCompilation();

            services.Configure<Microsoft.AspNetCore.Mvc.ApiBehaviorOptions>(options =>
            {
                // With the automatic 400 response switched off, invalid model state reaches the
                // action and the global filters instead of being rejected before them.
                options.SuppressModelStateInvalidFilter = true;
            });

            // 150 × 1024 × 1024 = 157,286,400 bytes; larger request bodies are refused by Kestrel.
            services.Configure<Microsoft.AspNetCore.Server.Kestrel.Core.KestrelServerOptions>(options =>
            {
                // 设置请求体大小限制为150MB
                options.Limits.MaxRequestBodySize = 157286400;
            });

            //signalr 配置
            services.AddSignalR();
            services.AddMvc().AddWebApiConventions();

            //HttpClient
            services.AddHttpClient();

            services.AddHttpContextAccessor();
            //配置跨域处理
            services.AddCors(option =>
            {
                // Allows any origin, header and method, but takes effect only where
                // UseCors("cors") is applied in Configure.
                option.AddPolicy("cors", policy =>
                {
                    policy.AllowAnyHeader();
                    policy.AllowAnyMethod();
                    policy.AllowAnyOrigin();
                });
            });
            // 添加cookie的支持
            services.AddAuthentication(options =>
            {
                // Making the cookie scheme the default means authenticate, challenge and sign-in
                // all use it, so unauthenticated challenges redirect to /Account/Login.
                options.DefaultScheme = CookieAuthenticationDefaults.AuthenticationScheme;
            }).AddCookie(CookieAuthenticationDefaults.AuthenticationScheme, options =>
            {
                options.Cookie.HttpOnly = true;
                options.LoginPath = new PathString("/Account/Login");
                options.ClaimsIssuer = CookieAuthenticationDefaults.AuthenticationScheme;

                // 滑动有效期
                options.SlidingExpiration = true;
                // With sliding expiration, the cookie is reissued with a fresh hour when a request
                // arrives after more than half the window has passed, so active users stay signed
                // in.
                options.ExpireTimeSpan = TimeSpan.FromMinutes(60); //1小时过期
            }); ;
            //代理
            services.AddProxy();
            // Registers the scheduler factory, job factory and hosted monitor that the Quartz
            // startup at the end of Configure relies on.
            AddSingletonService(services);
            //swagger
            AddSwaggerService(services);
            // add quokka setting
            AddQuokkaSettings(services);
            //支持多语言功能
            LocalizationConfig.Initialize();
        }
        /// <summary>
        /// Each static settings object is created only when null, so an existing instance is reused
        /// and overwritten by the keys present in its section. When StaticConfig.Environment is
        /// None, the AppSetting Environment string picks it: "gray" gives Gray. Any other value,
        /// including "dev", "Prod" or a missing key, throws NotSupportedException and stops
        /// startup, since the comparison is exact.
        /// </summary>
        private void AddQuokkaSettings(IServiceCollection services)
        {
            #region 添加ZiiStudio设置

            if (StaticConfig.Settings == null)
            {
                StaticConfig.Settings = new AppSetting();
            }
            // Bind sets only the properties whose keys exist, so a missing section leaves the
            // object as it was.
            Configuration.GetSection("BaseSetting").Bind(StaticConfig.Settings);

            if (Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings == null)
            {
                Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings = new QuokkaAppSetting();
            }
            Configuration.GetSection("AppSetting").Bind(Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings);

            #endregion

            // Called after both binds, so anything it reads from the static settings already holds
            // the configured values.
            RalvarioAppInitializer.InitProfileSettings();

            var environment=StaticConfig.Environment;
            if (environment==RunEnvironmentTypeEnum.None)
            {
                if (Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.Environment=="prod")
                {
                    environment = RunEnvironmentTypeEnum.Production;
                }
                else if (Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.Environment == "gray")
                {
                    environment = RunEnvironmentTypeEnum.Gray;
                }
                else if (Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.Environment == "qa")
                {
                    environment = RunEnvironmentTypeEnum.QA;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            // The resolved environment and the configured deploy type are passed on here.
            RalvarioAppInitializer.InitGlobal(Ralvario.Quokka.Common.Config.QuokkaStaticConfig.Settings.DeployType, environment);
        }

        private void AddSingletonService(IServiceCollection services)
        {
            services.AddSingleton<Microsoft.AspNetCore.Http.IHttpContextAccessor, Microsoft.AspNetCore.Http.HttpContextAccessor>();
            services.AddSingleton<IPathProvider, PathProvider>();
            services.AddSingleton<ISchedulerFactory, StdSchedulerFactory>();
            //Add services of day job.
            services.AddSingleton<IJobFactory, IOCJobFactory>();
            services.AddSingleton<IJobFactory, IOCJobFactory>();
            // The host starts this hosted service together with the application.
            services.AddSingleton<Microsoft.Extensions.Hosting.IHostedService, Ralvario.Quokka.Api.QuartzStateMonitoryService>();
        }

        private void AddSwaggerService(IServiceCollection services)
        {
            // Controllers are split by API group name: "app" ones go into this document and
            // "admin" ones into the next. PostProcess stamps each document's base path, version
            // and title at generation time.
            services.AddSwaggerDocument(config =>
            {
                config.DocumentName = "AppAPI";
                config.ApiGroupNames = ["app"];
                config.PostProcess = document =>
                {
                    document.BasePath = "api/";
                    document.Info.Version = VersionUtils.GetVersion();
                    document.Info.Title = "Ralvario POS App API";
                    document.Info.Description = "Ralvario POS App API";
                };
            });

            services.AddSwaggerDocument(config =>
            {
                config.DocumentName = "ConfigurationAPI";
                config.ApiGroupNames = ["admin"];
                config.PostProcess = document =>
                {
                    document.BasePath = "api/admin";
                    document.Info.Version = VersionUtils.GetVersion();
                    document.Info.Title = "Ralvario POS Configuration API";
                    document.Info.Description = "Ralvario POS Configuration API";
                };
            });
        }

        /// <summary>
        /// This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="env"></param>
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            //设定环境变量
            if (StaticConfig.Environment == RunEnvironmentTypeEnum.Production)
            {
                env.EnvironmentName = "Production";
            }
            else if (StaticConfig.Environment == RunEnvironmentTypeEnum.Gray)
            {
                env.EnvironmentName = "Staging";
            }
            else if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
            {
                env.EnvironmentName = "Development";
            }

            // Production maps to Production, Gray to Staging and QA to Development; any other
            // value keeps the host's own name. For example, QA becomes Development, so
            // IsDevelopment is true and the developer exception page is shown.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // Outside Development, unhandled exceptions re-execute the request against
                // /Home/Error.
                app.UseExceptionHandler("/Home/Error");
            }

            //解决代理后域名的问题
            app.UseForwardedHeaders(new ForwardedHeadersOptions
            {
                ForwardedHeaders = Microsoft.AspNetCore.HttpOverrides.ForwardedHeaders.XForwardedFor | Microsoft.AspNetCore.HttpOverrides.ForwardedHeaders.XForwardedProto
            });

            // Runs before the event bus and later middleware so that encodings, kernels and
            // startup tasks are in place first.
            Init(env);
            app.UseEventBus(); //使用事件总线
            app.UseStaticFiles();

            //启用swagger
            app.UseOpenApi();
            app.UseSwaggerUi();

            //启用路由
            app.UseRouting();

            //启用授权
            app.UseAuthentication();
            app.UseAuthorization();

            // Applies the policy registered in ConfigureServices under the same name.
            app.UseCors("cors"); ///启用跨域
            UseLog4net();

            #region websocket
            //启用websocket
            app.UseWebSockets(new WebSocketOptions
            {
                KeepAliveInterval = TimeSpan.FromSeconds(60), //心跳时间单位秒
                ReceiveBufferSize = 1024
            });
            // Depends on UseWebSockets above for upgrade handling: 60-second keep-alive pings and
            // a 1024-byte receive buffer.
            app.UseMiddleware<WebsocketHandlerMiddleware>();
            #endregion

            //启用MVC路由
            app.UseEndpoints(endpoints =>
            {
                // Conventional routes default to Home/Index; the SignalR hub is served at /efthub.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Home}/{action=Index}/{id?}");
                endpoints.MapHub<EftHub>("/efthub");
            });
            //启用代理pos-console
            app.RunProxy(context =>
            {
                // RunProxy is terminal: any request that no endpoint matched falls through to here
                // and is forwarded by proxy.
                return proxy(context);
            });

            //定时任务
            if (QuokkaStaticConfig.Settings.EnableScheduler)
            {
                LogHelper.Info("开始启动job");
                try
                {
                    // Runs only when EnableScheduler is set; a failure is logged and not rethrown,
                    // so the site keeps serving without scheduled jobs.
                    app.UseQuartz(env.ContentRootPath, new TaskDefinition().InitTaskDefinitions()).UseStaticHttpContext();
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"启动job失败", ex);
                }
            }
        }

        /// <summary>
        /// Chooses the upstream base address. A non-blank WebPortalUrl wins; otherwise QA and Gray
        /// each get a fixed address, and Production or any other environment uses
        /// QuokkaConstants.PROXY_WEB_URL. The current request is then forwarded there.
        /// </summary>
        private Task<HttpResponseMessage> proxy(Microsoft.AspNetCore.Http.HttpContext context)
        {
            var frontUrl = "";
            var path = context.Request.Path.ToUriComponent();
            if (!string.IsNullOrWhiteSpace(QuokkaStaticConfig.Settings.WebPortalUrl))
            {
                // A portal address in the settings is used in every environment.
                frontUrl = QuokkaStaticConfig.Settings.WebPortalUrl;
            }
            else if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
            {
                frontUrl = "https://web-portal-qa.example";
            }
            else if (StaticConfig.Environment == RunEnvironmentTypeEnum.Gray)
            {
                frontUrl = "https://web-portal-gray.example";
            }
            else
            {
                //线上配置从服务器configs 获取
                frontUrl = QuokkaConstants.PROXY_WEB_URL;
            }
            return context.ForwardTo(frontUrl).Send();
        }

        /// <summary>
        /// 初始化配置
        /// </summary>

        private void Init(IWebHostEnvironment env)
        {
            // Makes legacy code-page encodings available through Encoding.GetEncoding on .NET;
            // without this provider such lookups throw.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // Both kernels are created only while StaticUtility.Kernel is null; the startup tasks
            // below run on every call.
            if (StaticUtility.Kernel == null)
            {

                InjectUtility.CreateKernel();

                Ralvario.Kangaroo.Sync.Facade.Kernel.InjectUtility.CreateKernel();
            }
            RalvarioStartupTask.StartTasks();
        }

        /// <summary>
        /// 读取log4net 日志配置文件
        /// </summary>
        private void UseLog4net()
        {
            // Reads log4net.config from the base directory, or log4net-android.config when running
            // on Linux. FileMode.Open throws if the chosen file is absent, which aborts Configure.
            var configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config");
            if (QuokkaStaticConfig.IsLinuxPlatform())
            {
                configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net-android.config");
            }
            log4net.Config.XmlConfigurator.Configure(new FileStream(configPath, FileMode.Open));
        }
    }
}
