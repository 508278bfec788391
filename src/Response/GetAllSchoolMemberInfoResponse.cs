using VelraTro.Security.Model;
using VelraTro.Security.Upstream.ZenreLio.Model;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public class GetAllSchoolMemberInfoResponse : BaseResponse<SchoolAllMemeber>
    {
    }

    /// <summary>
    /// SchoolMaster is read from the "schoolmaster" key; Member lists every member.
    /// </summary>
    public class SchoolAllMemeber
    {
        /// <summary>
        /// Newtonsoft ignores this System.Text.Json attribute, but still reads "schoolmaster" by
        /// matching the name case-insensitively.
        /// </summary>
        [JsonPropertyName(name: "schoolmaster")]
        public School SchoolMaster { get; set; }

        public IEnumerable<Member> Member { get; set; }
    }
}
