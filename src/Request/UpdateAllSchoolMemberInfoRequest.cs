/*
 * Form-posts a device id and two time bounds to updateAllSchoolMemberInfo; both times are plain
 * strings, so their format is left to the caller.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/updateAllSchoolMemberInfo", contentType: "application/x-www-form-urlencoded")]
    public class UpdateAllSchoolMemberInfoRequest : BaseRequest
    {
        [Body(key: "deviceId")]
        public string DeviceId { get; set; }

        [Body(key: "lastUpdateTime")]
        public string LastUpdateTime { get; set; }

        [Body(key: "thisUpdateTime")]
        public string ThisUpdateTime { get; set; }
    }
}
