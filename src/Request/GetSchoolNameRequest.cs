/*
 * Form-posts a school id to getSchoolName; the body holds only that field, and credentials go in
 * the query.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/getSchoolName", contentType: "application/x-www-form-urlencoded")]
    public class GetSchoolNameRequest : BaseRequest
    {
        [Body(key: "schoolId")]
        public string SchoolId { get; set; }
    }
}
