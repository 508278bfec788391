/*
 * Reply whose Data is a single School, plus the inherited code, message and Nums.
 */
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.ZenreLio.Model;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public class GetSchoolNameResponse : BaseResponse<School>
    {
    }
}
