/*
 * Form-posts only a device id, with the inherited query credentials, to getAllSchoolMemberInfo.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/getAllSchoolMemberInfo", contentType: "application/x-www-form-urlencoded")]
    public class GetAllSchoolMemberInfoRequest : BaseRequest
    {
        [Body(key: "deviceId")]
        public string DeviceId { get; set; }
    }
}
