// Stand-in for the platform's security libraries (VelraTro.Security.*): the models, attributes and
// the provider base class that the ZenreLio provider uses, with only the members it calls.
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelraTro.CAP;
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;

namespace VelraTro.Security.Model
{
    public abstract class RequestBase
    {
        public virtual Uri EndPointBaseUri { get; set; }

        [NotParameter]
        public ILogger Logger { get; set; }

        [NotParameter]
        public IServiceProvider Service { get; set; }
    }

    public abstract class ResponseBase
    {
        public abstract bool IsSuccessful { get; }
    }

    /// <summary>
    /// The property is not sent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotParameterAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class QueryAttribute : Attribute
    {
        public QueryAttribute(string key) => Key = key;

        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BodyAttribute : Attribute
    {
        public BodyAttribute(string key) => Key = key;

        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FileAttribute : Attribute
    {
        public FileAttribute(string key) => Key = key;

        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PostRequestAttribute : Attribute
    {
        public PostRequestAttribute(string resource, string contentType)
        {
            Resource = resource;
            ContentType = contentType;
        }

        public string Resource { get; }

        public string ContentType { get; }
    }

    public class BindDeviceRequest
    {
        public string ProjectOutId { get; set; }

        public string Channel { get; set; }
    }

    public class AttendanceItem
    {
        public long OrgId { get; set; }

        public string Sn { get; set; }

        public long CardId { get; set; }

        public byte[] FileData { get; set; }

        public DateTime Time { get; set; }
    }

    public class UpstreamResult
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public bool IsSuccessful { get; set; }
    }
}

namespace VelraTro.Security.Model.Labor
{
    public class Personnel
    {
        public long Pin { get; set; }

        public string CardId { get; set; }

        public string Name { get; set; }

        public sbyte IdentityType { get; set; }

        public int Status { get; set; }
    }

    public class EmployeeChanges
    {
        public IEnumerable<Personnel> AddOrUpdates { get; set; }

        public IEnumerable<Personnel> Deletes { get; set; }
    }
}

namespace VelraTro.Security.Abstractions
{
    public class AuthInfo
    {
        public string EndPoint { get; set; }

        public string AppKey { get; set; }

        public string AppSecret { get; set; }

        public string Signature { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ProviderAttribute : Attribute
    {
        public ProviderAttribute(string name) => Name = name;

        public string Name { get; }
    }
}

namespace VelraTro.Security.Upstream.Abstractions
{
    /// <summary>
    /// What the host calls on a real-name provider. The stand-in host writes a swipe's result to its log.
    /// </summary>
    public abstract class BaseRealNameService
    {
        private readonly ILogger _logger;

        protected BaseRealNameService(ICapPublisher capPublisher, IHostingEnvironment env, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<BaseRealNameService>();
        }

        public abstract Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth);

        public abstract Task<bool> PushAttendAsync(AttendanceItem item, AuthInfo auth);

        public abstract Task<PagedList<Personnel>> GetAllUsersAsync(string deviceSn, int page, AuthInfo auth);

        public abstract Task<EmployeeChanges> GetUsersAsync(string deviceSn, DateTime lastModifyTime, AuthInfo auth);

        protected Task SyncWriteResult(UpstreamResult result, AttendanceItem item)
        {
            _logger.LogInformation("attendance result: device {0}, card {1}, code {2}, message {3}", item.Sn, item.CardId, result.Code, result.Message);
            return Task.CompletedTask;
        }
    }
}
