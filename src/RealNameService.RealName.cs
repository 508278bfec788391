/*
 * Maps an upstream Member to a Personnel record, passing the caller's status through and turning
 * UserType "2" into IdentityType 1 and every other value, null included, into 2.
 */
using VelraTro.Model;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.ZenreLio.Model;
using VelraTro.Security.Upstream.ZenreLio.Request;
using VelraTro.Security.Upstream.ZenreLio.Response;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using System.Net.Http;

namespace VelraTro.Security.Upstream.ZenreLio
{
    public partial class RealNameService
    {
        /// <summary>
        /// Callers in this class pass status 3 for deleted members and 2 for all others.
        /// </summary>
        private Personnel ToEmployees(Member member, int status)
            => new Personnel
            {
                Pin = member.UserId.ToLong(),
                CardId = member.CardId,
                Name = member.RealName,
                IdentityType = member.UserType == "2" ? (sbyte)1 : (sbyte)2,
                Status = status
            };
    }
}
