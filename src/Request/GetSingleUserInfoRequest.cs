/*
 * Form-posts a single card id field to getSingleUserInfo, alongside the inherited query
 * credentials.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.ZenreLio.Request
{
    [PostRequest(resource: "/Api/Attend/getSingleUserInfo", contentType: "application/x-www-form-urlencoded")]
    public class GetSingleUserInfoRequest : BaseRequest
    {
        [Body(key: "cardId")]
        public string CardId { get; set; }
    }
}
