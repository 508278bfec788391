/*
 * Concrete response with only the inherited code and message and no typed data payload.
 */
using VelraTro.Security.Upstream.ZenreLio.Model;
using VelraTro.Security.Upstream.ZenreLio.Response;
using System.Text.Json.Serialization;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    public class SimpleResponse : BaseResponse
    {
    }
}
