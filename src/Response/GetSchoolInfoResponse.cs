/*
 * Reply whose Data holds a SchoolSetting, alongside the inherited code, message and Nums.
 */
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.ZenreLio.Model;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public class GetSchoolInfoResponse : BaseResponse<SchoolSetting>
    {
    }
}
