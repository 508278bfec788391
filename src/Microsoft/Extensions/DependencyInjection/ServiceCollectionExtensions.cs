/*
 * Registers the ZenreLio provider: a named HttpClient wrapped in a Polly retry policy, the
 * AutoMapper profile that maps error replies onto typed responses, and RealNameService as the
 * BaseRealNameService.
 */
using Polly;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio;
using VelraTro.Security.Upstream.ZenreLio.Response;
using Microsoft.Extensions.Http;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Status codes that trigger a retry; any other status, success or failure, is returned at
        /// once.
        /// </summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying = new HttpStatusCode[]
        {
            HttpStatusCode.NotFound, // 404
            HttpStatusCode.RequestTimeout, // 408
            HttpStatusCode.InternalServerError, // 500
            HttpStatusCode.BadGateway, // 502
            HttpStatusCode.ServiceUnavailable, // 503
            HttpStatusCode.GatewayTimeout // 504
        };

        /// <summary>
        /// Adds the named HttpClient with its retry, the error reply maps and the provider.
        /// </summary>
        public static IServiceCollection AddZenreLio(this IServiceCollection services)
        {
            // The client is keyed by RealNameService.ProviderName; three retries wait 200, 400 and
            // 600 ms (200 × attempt), so one call makes at most four attempts.
            services.AddHttpClient(RealNameService.ProviderName)
                .AddPolicyHandler(Policy.HandleResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromMilliseconds(200 * retryAttempt)));
            services.AddAutoMapper(cfg => cfg.AddProfile<AutoMapperConfigure>());
            services.AddTransient<BaseRealNameService, RealNameService>();
            return services;
        }
    }
}
