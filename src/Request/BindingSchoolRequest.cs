/*
 * Form-posts a school id and a device id to bindingSchool, plus the inherited query credentials.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/bindingSchool", contentType: "application/x-www-form-urlencoded")]
    public class BindingSchoolRequest : BaseRequest
    {
        [Body(key: "schoolId")]
        public string SchoolId { get; set; }

        [Body(key: "deviceId")]
        public string DeviceId { get; set; }
    }
}
