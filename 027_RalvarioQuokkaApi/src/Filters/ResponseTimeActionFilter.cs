/*
 * Times action execution by putting a Stopwatch in HttpContext.Items before the action and reading
 * it back afterwards. In the QA environment it traces every duration except for paths containing
 * "api/print". In any environment it logs requests over 1000 ms at debug level. The time covers
 * only the action itself, not writing the result.
 */
using System;
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc.Filters;
using Ralvario.Infrastructure.Common.Config;
using Ralvario.Infrastructure.Common.Helper;

namespace Ralvario.Quokka.Api.Filters
{
    /// <summary>
    /// 接口响应时间.
    /// </summary>
    public class ResponseTimeActionFilter : IActionFilter
    {
        private const string ResponseTimeKey = "ResponseTimeKey";

        public void OnActionExecuting(ActionExecutingContext context)
        {
            // HttpContext.Items belongs to one request, so concurrent requests each keep their own
            // stopwatch.
            context.HttpContext.Items[ResponseTimeKey] = Stopwatch.StartNew();
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            // The cast depends on OnActionExecuting having stored the stopwatch for this same
            // request.
            var stopwatch = (Stopwatch)context.HttpContext.Items[ResponseTimeKey];
            stopwatch.Stop();
            var timeSpan = stopwatch.Elapsed;

            if (StaticConfig.Environment == RunEnvironmentTypeEnum.QA)
            {
                if (!context.HttpContext.Request.Path.ToString().Contains("api/print"))
                    Trace.WriteLine($"{timeSpan.TotalMilliseconds}ms {context.HttpContext.Request.Path.ToString()}");
            }

            // Strictly greater than 1000, so 1000.0 ms is not logged but 1000.4 ms is.
            if (timeSpan.TotalMilliseconds > 1000)
            {
                LogHelper.Debug($"slow request: {timeSpan.TotalMilliseconds}ms {context.HttpContext.Request.Path.ToString()}");
            }
        }
    }
}
