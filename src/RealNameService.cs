/*
 * Connects the provider named by ProviderName to the base real-name service: it binds a device to
 * a school upstream and pushes attendance photos. SetRequestProject stamps each request with the
 * endpoint and credentials from AuthInfo before it goes out on the named HttpClient. Binding
 * reports failure by throwing, while attendance pushing turns every call outcome into an
 * UpstreamResult and hands it to the base class's SyncWriteResult.
 */
using VelraTro.CAP;
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio.Model;
using VelraTro.Security.Upstream.ZenreLio.Request;
using VelraTro.Security.Upstream.ZenreLio.Response;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace VelraTro.Security.Upstream.ZenreLio
{
    [ProviderAttribute(ProviderName)]
    [Description("星桥学苑")]
    public partial class RealNameService : BaseRealNameService
    {
        /// <summary>
        /// Serves both as the provider key in ProviderAttribute and as the name of the HttpClient
        /// that every call in this class creates.
        /// </summary>
        internal const string ProviderName = "ZenreLio";
        private readonly IHttpClientFactory _clientFactory;
        /// <summary>
        /// Handed to every request by SetRequestProject.
        /// </summary>
        private readonly IServiceProvider _service;
        private readonly ILogger _logger;
        private readonly ICapPublisher _capPublisher;

        public RealNameService(IHttpClientFactory clientFactory, IServiceProvider service, ICapPublisher capPublisher, IHostingEnvironment env, ILoggerFactory loggerFactory) : base(capPublisher, env, loggerFactory)
        {
            _clientFactory = clientFactory;
            _service = service;
            _logger = loggerFactory.CreateLogger<RealNameService>();
            _capPublisher = capPublisher;
        }

        public override async Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth)
        {
            // ProjectOutId becomes the upstream SchoolId and Channel becomes the DeviceId.
            BindingSchoolRequest req = new BindingSchoolRequest
            {
                SchoolId = request.ProjectOutId,
                DeviceId = request.Channel,
            };
            SetRequestProject(req, auth);

            using (HttpClient client = _clientFactory.CreateClient(ProviderName))
            {
                SimpleResponse response = await client.ExecuteAsyc<SimpleResponse, ErrorResponse>(req, isXWWWFormUrlEncoded: false);
                // A null or unsuccessful response throws FailException with the upstream message
                // (null when there was no response), so the method only ever returns true.
                if (response == null || !response.IsSuccessful)
                    throw new FailException(response?.Message);
                return response.IsSuccessful;
            }
        }

        public override async Task<bool> PushAttendAsync(AttendanceItem item, AuthInfo auth)
        {
            UpstreamResult uResult = null;
            UploadPhotoRequest request = new UploadPhotoRequest();
            SetRequestProject(request, auth);
            request.SchoolId = item.OrgId.ToString();
            request.DeviceId = item.Sn;
            request.CardId = item.CardId.ToString();
            request.Photo = item.FileData;
            // Attendance time goes up in Unix seconds, unlike the millisecond strings of the
            // member sync; 1970-01-01 00:01:00 UTC gives 60.
            request.Time = new DateTimeOffset(item.Time).ToUnixTimeSeconds();
            // Errors from the call itself are caught and recorded as code "-1", so a result still
            // reaches SyncWriteResult.
            try
            {
                SimpleResponse response = await _clientFactory.CreateClient(ProviderName).ExecuteAsyc<SimpleResponse, ErrorResponse>(request, isXWWWFormUrlEncoded: false);

                if (response != null)
                {
                    if (!response.IsSuccessful)
                        _logger.LogError("星桥学苑推送考勤日志，响应数据：{0}", response.ToString(SerializerFormat.Indented));

                    uResult = new UpstreamResult
                    {
                        Code = response.Code,
                        Message = response.Message,
                        IsSuccessful = response.IsSuccessful
                    };
                }
                else
                {
                    var message = string.Format("{0} 请求失败", request.GetType().FullName);
                    _logger.LogError("{0} 请求失败", request.GetType().FullName);

                    uResult = new UpstreamResult
                    {
                        Code = "-1",
                        Message = message,
                        IsSuccessful = false
                    };
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);

                uResult = new UpstreamResult
                {
                    Code = "-1",
                    Message = ex.Message,
                    IsSuccessful = false
                };
            }

            // Runs for all three outcomes, so the base class records success, upstream rejection
            // and transport failure alike.
            await base.SyncWriteResult(uResult, item);
            return uResult.IsSuccessful;
        }

        private void SetRequestProject(BaseRequest request, AuthInfo auth)
        {
            // new Uri needs an absolute address: a null EndPoint throws ArgumentNullException and
            // a relative one throws UriFormatException, both before any request is sent and, in
            // PushAttendAsync, outside its try block.
            request.EndPointBaseUri = new Uri(auth.EndPoint);
            request.AppKey = auth.AppKey;
            request.AppSecret = auth.AppSecret;
            request.Sign = auth.Signature;
            request.Logger = _logger;
            request.Service = _service;
        }
    }
}
