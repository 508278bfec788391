/*
 * Form-posts a school id, with the inherited appKey, appSecret and sign query values, to
 * getSchoolInfo.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/getSchoolInfo", contentType: "application/x-www-form-urlencoded")]
    public class GetSchoolInfoRequest : BaseRequest
    {
        [Body(key: "schoolId")]
        public string SchoolId { get; set; }
    }
}
