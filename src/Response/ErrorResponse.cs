/*
 * Code and message only; mapped onto the concrete response types by AutoMapperConfigure.
 */
using VelraTro.Security.Model;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Response
{
    public class ErrorResponse : BaseResponse
    {
    }
}
