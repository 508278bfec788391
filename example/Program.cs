// Plays the host: builds the services as the platform would, then runs one command of the ZenreLio
// provider against the endpoint given and prints its result.
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net.Http;
using VelraTro.CAP;
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio.Request;
using VelraTro.Security.Upstream.ZenreLio.Response;

// args[0] picks the command and args[1] to args[4] give the endpoint, app key, app secret and
// signature. With fewer than five arguments, indexing args throws IndexOutOfRangeException before
// any service is built.
AuthInfo auth = new AuthInfo { EndPoint = args[1], AppKey = args[2], AppSecret = args[3], Signature = args[4] };
// Whatever follows the credentials is the command's own input. With exactly five arguments this
// slice is empty, and a command that reads arguments[0] then throws IndexOutOfRangeException,
// which the catch below does not handle.
string[] arguments = args[5..];
using WebApplication host = ExampleHost.Build();
// The provider is resolved through its abstract base, so the bind, users, changes and attend
// commands run whatever implementation AddZenreLio registers. Those commands pass AuthInfo and
// never build a request themselves.
BaseRealNameService service = host.Services.GetRequiredService<BaseRealNameService>();
// The last three commands skip the provider and post through this named client. Their requests
// therefore have to be filled by ExampleHost.Fill.
HttpClient client = host.Services.GetRequiredService<IHttpClientFactory>().CreateClient("ZenreLio");
try
{
    // Each arm awaits its call and boxes the result to object, so a bool, a list or a reply all
    // print the same way. For example, "users gate-1 2" becomes GetAllUsersAsync("gate-1", 2,
    // auth). The int, long and DateTime parsers throw FormatException on bad input, and nothing
    // here catches that.
    object result = args[0] switch
    {
        "bind" => await service.BindDeviceAsync(new BindDeviceRequest { ProjectOutId = arguments[0], Channel = arguments[1] }, auth),
        "users" => await service.GetAllUsersAsync(arguments[0], int.Parse(arguments[1]), auth),
        "changes" => await service.GetUsersAsync(arguments[0], DateTime.Parse(arguments[1]), auth),
        "attend" => await service.PushAttendAsync(new AttendanceItem { OrgId = long.Parse(arguments[0]), Sn = arguments[1], CardId = long.Parse(arguments[2]), Time = DateTime.Parse(arguments[3]), FileData = File.ReadAllBytes(arguments[4]) }, auth),
        "school-info" => await client.ExecuteAsyc<GetSchoolInfoResponse, ErrorResponse>(ExampleHost.Fill(new GetSchoolInfoRequest { SchoolId = arguments[0] }, auth, host.Services), isXWWWFormUrlEncoded: false),
        "school-name" => await client.ExecuteAsyc<GetSchoolNameResponse, ErrorResponse>(ExampleHost.Fill(new GetSchoolNameRequest { SchoolId = arguments[0] }, auth, host.Services), isXWWWFormUrlEncoded: false),
        "user" => await client.ExecuteAsyc<SimpleResponse, ErrorResponse>(ExampleHost.Fill(new GetSingleUserInfoRequest { CardId = arguments[0] }, auth, host.Services), isXWWWFormUrlEncoded: false),
        _ => throw new FailException("commands: bind, users, changes, attend, school-info, school-name, user")
    };
    // A null result prints the word null. The roster call returns null for a page past the last.
    Console.WriteLine(result?.ToString(SerializerFormat.Indented) ?? "null");
}
catch (FailException ex)
{
    // Only FailException is caught here. That covers the unknown-command arm and refusals the
    // provider raises, such as a school the server does not know.
    Console.WriteLine(ex.Message);
}

/// <summary>
/// The tests build the provider through this same class, so a change here also changes what
/// ProviderTests exercises.
/// </summary>
public static class ExampleHost
{
    /// <summary>
    /// The platform's services: console logging, its IHostingEnvironment and ICapPublisher, then the provider.
    /// </summary>
    public static WebApplication Build()
    {
        // No arguments are passed to the builder, so the positional command-line values never
        // reach configuration.
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        // Hides the Information-level request logs in the System.Net.Http category, so only the
        // printed result and warnings reach the console.
        builder.Logging.AddFilter("System.Net.Http", LogLevel.Warning);
        // Registered so the provider's ICapPublisher dependency can be resolved. It must be added
        // before Build, which freezes the registrations.
        builder.Services.AddSingleton<ICapPublisher, HostCapPublisher>();
        // Must supply the BaseRealNameService and the "ZenreLio" client factory that the top of
        // the program resolves with GetRequiredService. Either one missing throws at resolution.
        builder.Services.AddZenreLio();
        return builder.Build();
    }

    /// <summary>
    /// Fills a request as the provider's own SetRequestProject does.
    /// </summary>
    public static T Fill<T>(T request, AuthInfo auth, IServiceProvider services) where T : BaseRequest
    {
        // new Uri throws UriFormatException unless the endpoint is an absolute URI.
        request.EndPointBaseUri = new Uri(auth.EndPoint);
        request.AppKey = auth.AppKey;
        request.AppSecret = auth.AppSecret;
        request.Sign = auth.Signature;
        request.Logger = services.GetRequiredService<ILoggerFactory>().CreateLogger("example");
        // The HTTP helper resolves IMapper from this provider when it maps an error reply. A
        // request left without it cannot map one.
        request.Service = services;
        return request;
    }

    /// <summary>
    /// Exists only to satisfy the ICapPublisher registration; the interface declares no members to
    /// implement.
    /// </summary>
    private class HostCapPublisher : ICapPublisher
    {
    }
}
