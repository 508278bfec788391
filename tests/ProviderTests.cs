using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio;
using VelraTro.Security.Upstream.ZenreLio.Request;
using VelraTro.Security.Upstream.ZenreLio.Response;
using Xunit;

/// <summary>
/// The platform stand-in runs on a free 127.0.0.1 port with the shipped data; the provider is
/// built as the example's host builds it.
/// </summary>
public class ProviderTests : IAsyncLifetime
{
    // 2026-06-01T00:00:00Z, when the update of card 3002 and the delete of card 3005 happen.
    private const long June = 1780272000000;
    private WebApplication _server;
    private WebApplication _host;
    private BaseRealNameService _service;
    private AuthInfo _auth;

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS pick a free port. The actual address is known only after StartAsync,
        // which is why _auth is built after the server starts.
        _server = ZenreLioServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", Path.Combine(AppContext.BaseDirectory, "data.json") });
        await _server.StartAsync();
        _host = ExampleHost.Build();
        _service = _host.Services.GetRequiredService<BaseRealNameService>();
        _auth = new AuthInfo { EndPoint = _server.Urls.First(), AppKey = "demo-key", AppSecret = "demo-secret", Signature = "sign" };
    }

    public async Task DisposeAsync()
    {
        // The host is disposed first, so no provider call is still using the server when it stops.
        await _host.DisposeAsync();
        await _server.DisposeAsync();
    }

    private Task<bool> Bind(string schoolId) => _service.BindDeviceAsync(new BindDeviceRequest { ProjectOutId = schoolId, Channel = "gate-1" }, _auth);

    /// <summary>
    /// Posts the way the example's school-info, school-name and user commands do: a named client
    /// plus a request filled from _auth.
    /// </summary>
    private Task<TResponse> Execute<TResponse>(BaseRequest request)
        => _host.Services.GetRequiredService<IHttpClientFactory>().CreateClient("ZenreLio").ExecuteAsyc<TResponse, ErrorResponse>(ExampleHost.Fill(request, _auth, _host.Services), isXWWWFormUrlEncoded: false);

    [Fact]
    public void RegistersTheProvider() => Assert.IsType<RealNameService>(_service);

    [Fact]
    public async Task BindsADevice()
    {
        Assert.True(await Bind("1001"));
        // An unknown school makes the server reply 404. The provider turns that reply into a
        // FailException that carries the server's message unchanged.
        FailException refusal = await Assert.ThrowsAsync<FailException>(() => Bind("9999"));
        Assert.Equal("school 9999 not found", refusal.Message);
    }

    [Fact]
    public async Task ReadsTheRosterOfCardHolders()
    {
        await Bind("1001");
        PagedList<VelraTro.Security.Model.Labor.Personnel> users = await _service.GetAllUsersAsync("gate-1", 1, _auth);
        // Card "0" and a blank card are dropped; user type "2" is identity 1, any other 2.
        Assert.Equal(new[] { "3001", "3002", "3006" }, users.Select(u => u.CardId));
        Assert.Equal(new sbyte[] { 1, 2, 2 }, users.Select(u => u.IdentityType));
        Assert.Equal(new long[] { 1, 2, 6 }, users.Select(u => u.Pin));
        Assert.All(users, u => Assert.Equal(2, u.Status));
        // The server reports 5 members (its nums, and the count in the name record below), yet
        // TotalCount is 3. The provider therefore counts only the card holders it kept.
        Assert.Equal(3, users.TotalCount);
        // All three kept holders fit on page 1, so page 2 gives null rather than an empty list.
        Assert.Null(await _service.GetAllUsersAsync("gate-1", 2, _auth));
    }

    [Fact]
    public async Task ReadsTheChangesSinceTheLastSync()
    {
        await Bind("1001");
        var changes = await _service.GetUsersAsync("gate-1", new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc), _auth);
        Assert.Equal("3002", Assert.Single(changes.AddOrUpdates).CardId);
        var deleted = Assert.Single(changes.Deletes);
        // A deleted holder comes back with Status 3, while the roster's holders all have Status 2.
        Assert.Equal(("3005", 3), (deleted.CardId, deleted.Status));
    }

    [Fact]
    public async Task TheChangeWindowRunsFromAfterTheLastSyncToNow()
    {
        await Bind("1001");
        // Adds and updates are joined; the update due in 2030 lies after now.
        var changes = await _service.GetUsersAsync("gate-1", new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc), _auth);
        Assert.Equal(new[] { "3001", "3002" }, changes.AddOrUpdates.Select(u => u.CardId));
        // The server keeps only changes with changedAt greater than the last sync. Starting
        // exactly at June therefore excludes the 3002 update and the 3005 delete stamped at that
        // instant, so both lists are empty.
        changes = await _service.GetUsersAsync("gate-1", DateTimeOffset.FromUnixTimeMilliseconds(June).UtcDateTime, _auth);
        Assert.Empty(changes.AddOrUpdates);
        Assert.Empty(changes.Deletes);
    }

    [Fact]
    public async Task PushesASwipeWithItsPhoto()
    {
        AttendanceItem Swipe(long cardId) => new AttendanceItem { OrgId = 1001, Sn = "gate-1", CardId = cardId, FileData = new byte[] { 1, 2, 3 }, Time = DateTime.Now };
        Assert.True(await _service.PushAttendAsync(Swipe(3001), _auth));
        // Card 4444 is no member of school 1001, so the server refuses the upload and the provider
        // reports false instead of throwing.
        Assert.False(await _service.PushAttendAsync(Swipe(4444), _auth));
    }

    [Fact]
    public async Task ReadsTheSchoolSettings()
    {
        GetSchoolInfoResponse response = await Execute<GetSchoolInfoResponse>(new GetSchoolInfoRequest { SchoolId = "1001" });
        Assert.True(response.IsSuccessful);
        Assert.Equal("07:30", response.Data.AttendTime.StartTime);
        Assert.Equal("Beijing", response.Data.Weather.City.CityName);
    }

    [Fact]
    public async Task ReadsTheSchoolNameRecord()
    {
        GetSchoolNameResponse response = await Execute<GetSchoolNameResponse>(new GetSchoolNameRequest { SchoolId = "1001" });
        // Count is the server's count of members not marked deleted (5), not the 3 card holders
        // the roster keeps.
        Assert.Equal(("Riverside Primary School", 5), (response.Data.Name, response.Data.Count));
    }

    [Fact]
    public async Task LooksUpACardHolder()
    {
        SimpleResponse response = await Execute<SimpleResponse>(new GetSingleUserInfoRequest { CardId = "3002" });
        Assert.True(response.IsSuccessful);
    }

    [Fact]
    public async Task AnErrorReplyIsMappedOntoTheReplyType()
    {
        SimpleResponse response = await Execute<SimpleResponse>(new GetSingleUserInfoRequest { CardId = "4444" });
        // The server's 400 body carries only code and msg. It is mapped onto SimpleResponse, whose
        // IsSuccessful then reads false.
        Assert.Equal(("404", "card 4444 not found", false), (response.Code, response.Message, response.IsSuccessful));
        // The provider reads a mapped error reply as a failure: an unbound device, a wrong app key.
        Assert.Null(await _service.GetAllUsersAsync("gate-1", 1, _auth));
        await Bind("1001");
        // Changing the shared _auth is harmless, because each test gets a new instance and a new
        // _auth.
        _auth.AppKey = "wrong";
        Assert.Null(await _service.GetUsersAsync("gate-1", DateTime.Now, _auth));
    }

    [Fact]
    public async Task RetriesANotFoundReply()
    {
        // Appending a path segment leaves every posted resource unmatched, so each call gets a
        // not-found reply.
        _auth.EndPoint += "/missing";
        Stopwatch watch = Stopwatch.StartNew();
        Assert.Null(await _service.GetAllUsersAsync("gate-1", 1, _auth));
        // Three retries wait 200, 400 and 600 ms.
        Assert.True(watch.ElapsedMilliseconds >= 1200);
    }
}
