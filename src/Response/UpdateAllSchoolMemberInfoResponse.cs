using VelraTro.Security.Model;
using VelraTro.Security.Upstream.ZenreLio.Model;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public class UpdateAllSchoolMemberInfoResponse : BaseResponse<UpdateSchoolAllMemeber>
    {
    }

    /// <summary>
    /// Delta between sync times: members added, updated and deleted since the last sync.
    /// </summary>
    public class UpdateSchoolAllMemeber
    {
        /// <summary>
        /// Newtonsoft ignores this System.Text.Json attribute, but still reads "schoolmaster" by
        /// matching the name case-insensitively.
        /// </summary>
        [JsonPropertyName(name: "schoolmaster")]
        public School SchoolMaster { get; set; }

        public IEnumerable<Member> Add { get; set; }

        public IEnumerable<Member> Update { get; set; }

        public IEnumerable<Member> Delete { get; set; }
    }
}
